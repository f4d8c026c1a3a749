using System;
using System.Collections.Generic;

using DevExpress.XtraEditors;
using System.Windows.Forms;

using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;

using ZalvaRa.DomainLogic.Queries;
using ZalvaRa.UI.Controls;
using Evderen.PExplorer.Collections;

namespace ZalvaRa.UI.ArtifactViews
{
	internal class SrchResultsArtifactView : IArtifactView
	{
		public SrchResultsArtifactView(SrchResultsControl control)
		{
			_control = control;

			_name = @"SearchResultsArtifactView";
			Program.GetBalanceCore().RegisterView(this);
		}

		/// <summary>
		/// The name of this view.
		/// </summary>
		private string _name;

		/// <summary>
		/// Protected field for the SearchResultControl instance this class is connected to.
		/// </summary>
		private SrchResultsControl _control;

		/// <summary>
		/// Getter for the search results control instance that this class is connected to
		/// this class is responsible for filling that control with the different search results
		/// data given by the search server and formating that data in the right way.
		/// </summary>
		/// <returns>The SearchResultControl instance this class is connected to.</returns>
		public SrchResultsControl GetControl()
		{
			return _control;
		}

		/// <summary>
		/// Setter for the searc hresults control instance that this class is connected to
		/// this class is responsible for filling that control with the different search results
		/// data given by the search server and formating that data in the right way.
		/// </summary>
		/// <param name="value">
		/// The value that the SearchResultsControl will be set to.
		/// </param>
		public void SetControl(SrchResultsControl value)
		{
			_control = value;
		}

		/// <summary>
		/// Protected field for the SearchArtifact instance this class working on.
		/// This class uses this SearchArtifact instance in order to get the returned
		/// search results from the search server.
		/// </summary>
		private SearchArtifact _sArtifact;

		/// <summary>
		/// Getter for the SearchArtifact instance this class working on.
		/// This class uses this SearchArtifact instance in order to get the returned
		/// search results from the search server.
		/// </summary>
		/// <returns>
		/// The SearchArtifact instance this class working on.
		/// </returns>
		public SearchArtifact GetSearchArtif()
		{
			return _sArtifact;
		}

		/// <summary>
		/// Setter for the SearchArtifact instance this class working on.
		/// This class uses this SearchArtifact instance in order to get the returned
		/// search results from the search server.
		/// </summary>
		/// <param name="value">
		/// The value the SearchArtifact will be set to.
		/// </param>
		public void SetSearchArtif(SearchArtifact value)
		{
			_sArtifact = value;
		}

		/// <summary>
		/// This method sets the caption and the content of the
		/// SearchResultsControl that the class working on, and tells the user
		/// when no results were found.
		/// </summary>
		/// <param name="searchResults">
		/// The list of artifacts containing the returned documents from the search server.
		/// </param>
		private void SetContentAndCaptition(List<Artifact> searchResults)
		{
			// The caption count is taken after filtering, so it matches what the user actually
			// sees.
			_control.ChangeDockCaptition(searchResults.Count);
			// With zero results the control is cleared and the user is told in the active
			// language; the message box blocks until dismissed.
			if (searchResults.Count == 0)
			{
				_control.SetContentForNullResults();
				var msg = Program.GetBalanceCore().ActiveLanguage == @"ar-sa"
					? @"لم يتم العثور على نتائج."
					: @"No results were found";

				XtraMessageBox.Show(msg);
			}
			else if (searchResults[0] is DocumentArtifact)
			{
				_control.SetContentForDocuments(searchResults);
			}
		}

		#region IArtifactView Members

		/// <summary>
		/// Inherited from IArtifactView
		/// Getter of the name of this class.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Inherited from IArtifactView
		/// Initializes the search results control if needed.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Inherited from IArtifactView
		/// Clean up anything that should be cleaned at the proccess ending.
		/// </summary>
		public void Shutdown()
		{
		}

		/// <summary>
		/// Inherited from IArtifactView
		/// When an artifact that correspond to this view be updated, the argument artifact
		/// hold the updated artifact, and the second argument should be compared to
		/// the ArtifactUpdateKind.Modified and if equal to it, then the argument artifact
		/// will hold value changes done in it's properties.
		/// </summary>
		/// <param name="artifact">The updated artifact</param>
		/// <param name="updateKind">Define what was the kind of update occured to the artifact</param>
		public void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind updateKind)
		{
			// Reacts only to a modification of the very search artifact this view started; updates
			// to other artifacts or of other kinds are ignored.
			if ((artifact.Equals(GetSearchArtif())) && 
				(artifact as SearchArtifact != null) &&
				(updateKind == ArtifactUpdateKind.Modified))
			{
				var results = ((SearchArtifact)artifact).Result.Artifacts;

				// Works on a copy so that removing special and duplicate entries leaves the
				// artifact's own result collection untouched.
				var searchResults = new List<Artifact>(results);
				RemoveSpecialArticles(searchResults);

				SetContentAndCaptition(searchResults);
			}
		}

		/// <summary>
		/// Inherited from IArtifactView
		/// When the selected node in the tree view is changed, this method invoked
		/// from the MainForm so that the given artifact would hold the fact of the artifact
		/// that should be reflected in this class
		/// </summary>
		/// <param name="artifact">The artifact representing the selected tree node</param>
		/// <param name="prevArtifact">The last selected artifact</param>
		/// <param name="initiator">
		/// The view that made the artifact active (the argument can be null)
		/// </param>
		public void OnActiveArtifactChanged(Artifact artifact, Artifact prevArtifact, IArtifactView initiator)
		{
		}

		public void OnCurentCultureChanged(string newCulture, string oldCulture)
		{
			_control.OnCultureChanged();
		}

		#endregion IArtifactView Members

		#region Methods

		/** @fn public void Search(SearchParams searchParams)
		 * @brief Search For Documents containing the string given by the argument searchParams.
		 * @param searchParams contain the conditions for the query (filter, search range, search words)
		 */
		internal void Search(SearchHelper.SearchParams searchParams)
		{
			// The title and text columns of the active language ("en" shows the second language).
			var second = Program.GetBalanceCore().ActiveLanguage == @"en";
			var searchContent = SearchHelper.Search(searchParams, second ? "TitleUkr" : "TitleRus", second ? "TextUkr" : "TextRus");
			SetSearchArtif(searchContent);
			// Loading starts only after the artifact is stored, so the modification notice that
			// follows is matched by OnArtifactUpdated.
			SearchArtifact srchArtifact = searchContent;
			ArtifactCollection collection = srchArtifact.Result;
			collection.StartLoading();
		}

		/// <summary>
		/// A method to remove the un-wanted documents from search results
		/// </summary>
		/// <param name="searchResults">A list of the artifacts to be processed</param>
		private void RemoveSpecialArticles(List<Artifact> searchResults)
		{
			//Removes special articles from all search results
			
			//Note special article are identified when "Type"==""
			for (int i = 0; i < searchResults.Count; )
			{
				// An entry whose Type reads as an empty string counts as a special article; the
				// index advances only when nothing is removed, so adjacent special entries are not
				// skipped.
				if (searchResults[i][SqlConstants.TYPE].ToString() == "")
					searchResults.Remove(searchResults[i]);
				else
					i++;
			}

			//Remove results that are contained in the parent of a result with the same name
			Dictionary<string, List<Artifact>> specialCases = new Dictionary<string, List<Artifact>>();
			// Groups results by Arabic name, so entries are compared for containment only against
			// others with the same name.
			string p;
			List<Artifact> l;
			foreach (Artifact a in searchResults)
			{
				p = a.GetName("name_ar");
				l = null;
				if (!specialCases.TryGetValue(p, out l))
				{
					specialCases[p] = l = new List<Artifact>();
				}
				l.Add(a);
			}
			foreach (List<Artifact> o in specialCases.Values)
			{
				l = o;
				for (int i = 0; i < l.Count; i++)
				{
					var v1 = (ArtifactCollection)l[i][SqlConstants.PARENT];
					// The parent collection is loaded synchronously, which blocks until its
					// artifacts are available for the containment check.
					if (!v1.IsLoaded) v1.StartLoadingSync();
					for (int j = 0; j < l.Count; j++)
					{
						// An entry is removed when another same-named entry's parent contains it;
						// for example, if entry B sits inside the parent of entry A and both are
						// named alike, B is dropped and A kept.
						if (i == j || !searchResults.Contains(l[i])) continue;
						// The group list itself is not altered, so an entry already removed is
						// skipped as the parent side of later comparisons.
						if (v1.Artifacts.Contains(l[j])
							&& searchResults.Contains(l[j])) searchResults.Remove(l[j]);
					}
				}
			}
		}

		#endregion
	}
}
