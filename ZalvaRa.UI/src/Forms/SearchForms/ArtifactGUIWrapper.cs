/*
 * Wraps an Artifact so that a control which shows items through ToString shows its name in the
 * language set in CommonOptions.CurrentLanguage.
 */
using ZalvaRa.Options;
using ZalvaRa.UI.Localization;
using ZalvaRa.DomainLogic.DomainModel;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace ZalvaRa.UI.Forms.SearchForms
{
	public class ArtifactGUIWrapper
	{
		private Artifact _artifact = null;


		public ArtifactGUIWrapper(Artifact artifact)
		{
			Artifact = artifact;
		}


		public Artifact Artifact
		{
			get { return _artifact; }
			private set { _artifact = value; }
		}

		public override string ToString()
		{
			return Artifact.GetName(CommonOptions.CurrentLanguage);
		}
	}
}
