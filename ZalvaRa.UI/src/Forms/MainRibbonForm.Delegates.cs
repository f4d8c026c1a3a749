/*
 * Declares delegate types for the main ribbon form and exposes the form's Name through
 * IArtifactView. A static predicate picks out an edition keeper whose EdName equals
 * BalanceEditions.Balance.
 */
namespace ZalvaRa.UI.Forms
{
	using ZalvaRa.DomainLogic.DomainModel;
	using ZalvaRa.DomainLogic.History;
	using ZalvaRa.DomainLogic.Interfaces;
	using ZalvaRa.UI.Utils;
	using DevExpress.XtraBars.Ribbon;

	public partial class MainRibbonForm : RibbonForm, HistoryOriginator, IArtifactView, IMainWindow
	{

		public delegate void Closer();

		public delegate void EditNoParameter();

		public delegate void EditorMarkerDeelg(string markerid);

		public delegate void EditorFontChange(string facename);

		public delegate void OnFontChangeDeleg(string font);

		delegate void SetTextDelegate(string text);

		delegate void ColorTranslationDelegate();

		delegate void FormDataDelegate();

		/// <summary>
		/// _createChildForm's signature, for opening a document's tab later on the GUI thread.
		/// </summary>
		delegate void CreateChildFormDelegate(Artifact overview, string uri, bool check, bool search);

		delegate void onDocumentCreatedOrUpdated(Artifact artifact);

		public delegate bool HyperInsertedDeleg(object sender);

		/// <summary>
		/// The predicate is true only when x.EdName equals BalanceEditions.Balance. It is static
		/// and reads no form state.
		/// </summary>
		private static bool initiateUpdateHandler(ZalvaRa.UI.Utils.EditionKeeper x) => x.EdName == BalanceEditions.Balance;


		#region IArtifactView Members

		/// <summary>
		/// Получает описание контрола, реализующего представление
		/// </summary>
		string IArtifactView.Name
		{
			// This is an explicit interface member, reachable only through IArtifactView, and it
			// returns the same value as Control.Name.
			get { return base.Name; }
		}
		#endregion
	}
}
