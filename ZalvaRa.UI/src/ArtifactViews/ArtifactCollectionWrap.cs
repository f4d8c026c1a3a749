/*
 * Holds a list of artifacts of one Artifact subtype behind a read-write property; the constructor
 * stores the list reference it is given.
 */
using System.Collections.Generic;
using ZalvaRa.DomainLogic.DomainModel;

namespace ZalvaRa.UI.ArtifactViews
{
    class ArtifactCollectionWrap<T> where T : Artifact
    {
        List<T> _artList;

        public List<T> Artifacts
        {
            get { return _artList; }
            set { _artList = value; }
        }

        public ArtifactCollectionWrap(List<T> artifacts)
        {
            this.Artifacts = artifacts;
        }
    }
}
