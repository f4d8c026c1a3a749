/*
 * Plain value that pairs a document artifact with an integer position.
 */
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.UI.Controls {
    public struct LinkToAnchor {
        public DocumentArtifact document;
        public int position;
    }
}
