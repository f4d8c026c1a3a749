using System.Windows.Forms;

using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Utils;
using System.Collections.Generic;
using System.Linq;
using ZalvaRa.DomainLogic.Logging;
using System;
using ZalvaRa.UI.Utils;
using Evderen.PExplorer.Collections;

namespace ZalvaRa.UI.ArtifactViews.TreeViews
{
	internal abstract class EditionDependantTreeViewBase : ArtifactTreeViewBase
	{
		/// <summary>
		/// Event showing when the selection of edition chamged.
		/// </summary>
		public event EventHandler SelectedEditionChanged;

		#region Fields


		protected abstract void StartLoadingEdition(int count);

		/// <summary>
		/// Contains the current edition that the current active tab control use.
		/// </summary>
		EditionType _currentEdition = EditionType.Balance; //Main edition at startup

		/// <summary>
		/// Contain the EditionNode that represent the collection of response to search
		/// query search different editions.
		/// </summary>
		protected List<EditionNode> EditionNodes = new List<EditionNode>();

		/// <summary>
		/// The SearchArtifact that should return a collection of search result
		/// for query of all 3 editions.
		/// </summary>
		private Artifact searchArtifact = SearchArtifact.GetAllEditions;

		#endregion

		#region Properties

		/// <summary>
		/// Getter for the current showen edition.
		/// Tells which EditionNode showen right now.
		/// </summary>
		public EditionType CurrentEdition
		{
			get
			{
				return _currentEdition;
			}
		}

		/// <summary>
		/// Setter for the current edition showen by this TreeView.
		/// Change the nodes showen accordingly to the new 
		/// value value of the current edition.
		/// </summary>
		public void SetCurrentEdition(EditionType value)
		{
			// Setting the same edition again does nothing, which keeps the visible nodes from
			// being rebuilt needlessly.
			if (_currentEdition == value) return;
			//First set the new value
			_currentEdition = value;

			//Then show the nodes that correspond to the new edition
			SetEditionNodes();
		}

		/// <summary>
		/// Return the index of the EditionNode in the EditionNodes EditionNodes
		/// that correspond to the current edition.
		/// </summary>
		/// <returns>The indes of the EditionNode in the EditionNodes List.</returns>
		protected int GetCurrentEditionIndex()
		{
			// Relies on editions being numbered from 1 in the order they were added; Balance at
			// value 2 would map to index 1.
			return ((int)_currentEdition) - 1;
		}
		#endregion

		#region Supporting methods

		private void SetEditionNodes()
		{
			// Assumes the edition nodes are already built; an empty list makes this index lookup
			// throw.
			EditionNode currentEdition = EditionNodes[GetCurrentEditionIndex()];

			// An edition shown for the first time has no nodes yet: its load fills them.
			if (currentEdition.SubNodes.Count == 0)
				StartLoadingEdition(GetCurrentEditionIndex());
			SetRootNodeCollection(currentEdition);
		}

		/// <summary>
		/// Sets the current node to be the EditionNode that the user just moved in.
		/// </summary>
		/// <param name="editionNodeToSet">The EditionNode to make the current one</param>
		private void SetRootNodeCollection(EditionNode editionNodeToSet)
		{
			// The same TreeNode objects move between the edition list and the TreeView, so the
			// view is cleared before they are added again.
			Tree.Nodes.Clear();
			foreach (TreeNode childNode in editionNodeToSet.SubNodes)
			{
				Tree.Nodes.Add(childNode);
			}

			// Node text is refreshed for the current language whenever an edition is shown.
			RecursiveLanguageChange(Tree.Nodes);
		}

		/// <summary>
		/// Adding the TreeNodes of the given artifact Collection to the
		/// one of the EditionNode that holds the query response for this collection
		/// </summary>
		/// <param name="changedArtifact"></param>
		protected void AddToTreeView(Artifact changedArtifact)
		{
			var curEditionNode = EditionNodes.FirstOrDefault(edition => edition.CurrentArtifact.ID == changedArtifact.ID);

			// An edition with no sub nodes makes the current edition start loading, not
			// necessarily the edition that changed; a non-current edition with nodes stays hidden.
			if (curEditionNode.SubNodes.Count == 0)
				StartLoadingEdition(GetCurrentEditionIndex());
			else if (changedArtifact.ID == EditionNodes[GetCurrentEditionIndex()].CurrentArtifact.ID)
				SetRootNodeCollection(curEditionNode);
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the EditionDependantTreeViewBase class
		/// </summary>
		/// <param name="treeView">TreeView instance</param>
		/// <param name="treeViewName">Tree view name</param>
		public EditionDependantTreeViewBase(TreeView treeView, string treeViewName)
			: base(treeView, treeViewName)
		{
		}

		#endregion

		#region Interface Members

		/// <summary>
		/// Initializes the view and starts loading the editions if they are not loaded yet.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			// Uses loaded editions at once; otherwise waits for the modification notice raised
			// once they finish loading.
			if (searchArtifact.GetChildren().IsLoaded)
				OnArtifactUpdated(searchArtifact, ArtifactUpdateKind.Modified);
			else
				searchArtifact.GetChildren().StartLoading();
		}

		public override void Shutdown()
		{
			base.Shutdown();
		}

		/// <summary>
		/// Drived from the ArtifactTreeViewBase class
		/// When an artifact that correspond to this view is updated, the argument artifact
		/// holds the updated artifact, and the second argument should be compared to
		/// the ArtifactUpdateKind. Here, when the search artifact of all editions is
		/// modified, the EditionNodes are built and the current edition starts loading.
		/// </summary>
		/// <param name="artifact">The updated artifact</param>
		/// <param name="updateKind">Define what was the kind of update occured to the artifact</param>
		public override void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind updateKind)
		{
			if (artifact == searchArtifact && updateKind == ArtifactUpdateKind.Modified)
			{
				ArtifactCollection editions = artifact.GetChildren();

				// Builds edition nodes before loading, since StartLoadingEdition reads them by
				// index.
				AddEditionNodes(editions); 
				// The tree starts on the active edition.
				EditionNode active = EditionNodes.FirstOrDefault(node => node.CurrentArtifact.ID == ZalvaRa.Options.CommonOptions.ActiveEdition);
				if (active != null)
					_currentEdition = active.NodeType;

				// We invoke search for the fist type of the edition
				// to have the initial results loaded...
				StartLoadingEdition(GetCurrentEditionIndex());
			}
		}



		/// <summary>
		/// When the selected node in the tree view is changed, this method is invoked
		/// from the MainForm so that the given artifact would hold the fact of the artifact
		/// that should be reflected in this class
		/// </summary>
		/// <param name="artifact">The artifact representing the selected tree node</param>
		/// <param name="prevArtifact">The last selected artifact</param>
		/// <param name="initiator">
		/// The view that made the artifact active (the argument can be null)</param>
		public override void OnActiveArtifactChanged(Artifact artifact, Artifact prevArtifact, IArtifactView initiator)
		{
			//We just treat the edition OnActiveArtifactChanged as if it is a change in the 
			//edition type the treeView shows.
			if (artifact is EditionArtifact)
			{
				EditionNode editionNode = EditionNodes.FirstOrDefault(node => artifact.ID == node.CurrentArtifact.ID);

				if (editionNode != null)
				{
					//Only notify the listeners when the edition really changes
					if (CurrentEdition != editionNode.NodeType)
					{
						if (SelectedEditionChanged != null)
						{
							// Listeners are notified asynchronously, so they may run before or
							// after the edition switch below.
							SelectedEditionChanged.BeginInvoke(this, null, null, null);
						}
					}
					SetCurrentEdition(editionNode.NodeType);
				}
			}

			if (artifact is TopicArtifact)
			{
				// Topic results load only once; later selections reuse the loaded collection.
				if (!((ArtifactCollection)artifact["documents"]).IsLoaded)
					((ArtifactCollection)artifact["documents"]).StartLoading();
			}
		}

		#endregion Interface Methods

		#region Class Helper Methods

		protected void AddEditionNodes(ArtifactCollection editions)
		{
			if (editions == null) return;
			// Edition nodes are built only once, while the list is still empty.
			if (editions.IsLoaded && EditionNodes.Count == 0)
			{
				//This next Clear is just for the case that the user relogged into the program
				EditionNodes.Clear();

				//For each type of the edition we need to load the issues
				//and addd them to the TreeView

				var i = 1;
				foreach (Artifact edition in editions.Artifacts)
				{
					// Edition types are assigned by position in the loaded collection, starting at
					// 1, so the server order defines each edition's type.
					var editionNode = new EditionNode(edition, (EditionType)i);
					EditionNodes.Add(editionNode);
					i++;
				}
			}
		}

		/// <summary>
		/// Adding an artifacts to the one of the EditionNode sub nodes.
		/// </summary>
		/// <param name="parentArtifact"></param>
		/// <param name="searchResults"></param>
		protected void AddToEditionNode(Artifact parentArtifact, ArtifactCollection searchResults)
		{
			var editionNode = EditionNodes.FirstOrDefault(node => node.CurrentArtifact.ID == parentArtifact.ID);

			// Nodes are rebuilt only when none exist yet or their count differs from the loaded
			// results.
			if (editionNode != null && searchResults.IsLoaded && (editionNode.SubNodes.Count == 0
                || editionNode.SubNodes.Count != searchResults.Artifacts.Count))
			{
				List<Artifact> sortedArtifacts;

				editionNode.SubNodes.Clear();
				sortedArtifacts = new List<Artifact>();
				sortedArtifacts.AddRange(searchResults.Artifacts);
				sortedArtifacts.Sort(new ArtifComparer());

				foreach (var artifact in sortedArtifacts)
				{
					var newNode = new TreeNode(artifact.GetName(Language)) { Tag = artifact };
					// A placeholder child makes the node show an expand sign before its children
					// are loaded.
					if (HasChildren(newNode)) newNode.Nodes.Add(_dummyNodeText);
                    editionNode.SubNodes.Add(newNode);
				}
				SortGuide(parentArtifact, editionNode.SubNodes);
			}
		}

		protected void SortGuide(Artifact art, List<TreeNode> nodes)
		{
			// Only the guide artifact with ID 11 is reordered; other editions keep the comparer
			// order.
			if (art.ID == 11)
			{
				TreeNode[] spc = new TreeNode[3];
				// The index advances only when nothing is removed, so no node is skipped after a
				// removal.
				for (int i = 0; i < nodes.Count; )
				{
					string s = ((Artifact)nodes[i].Tag).GetName("name_ar");
					if (s == "Fathers")
					{
						spc[0] = nodes[i];
						nodes.RemoveAt(i);
					}
					else
						if (s == "Mothers")
						{
							spc[1] = nodes[i];
							nodes.RemoveAt(i);
						}
						else
							if (s == "Popes")
							{
								spc[2] = nodes[i];
								nodes.RemoveAt(i);
							}
							else i++;
				}
				// Inserting from the last slot back to the first puts Fathers, Mothers and Popes
				// at the top in that order, skipping any that were absent.
				for (int j = 2; j >= 0; j--) if (spc[j] != null) nodes.Insert(0, spc[j]);
			}

		}
		#endregion Supporting methods

		/// <summary>
		/// Hold the group of nodes that represents current edition that is showen in the 
		/// TreeView. (Usually the edition is represented by a collection of issues).
		/// </summary>
		protected class EditionNode
		{
			#region Fields

			private List<TreeNode> _subNodes = new List<TreeNode>();

			/// <summary>
			/// For each edition we want to preserve its edition type (standard,balance,complete)
			/// Because each node can hold a different type of edition.
			/// </summary>
			private EditionType _editionType;

			/// <summary>
			/// The edition artifact this node represents.
			/// </summary>
			private Artifact _archive;

			#endregion

			#region Properties

			/// <summary>
			/// Getter ofr the children nodes of this EditionNode.
			/// </summary>
			/// <returns>
			/// A list of nodes that this edition contains as child nodes.
			/// </returns>
			public List<TreeNode> SubNodes
			{
				get
				{
					return _subNodes;
				}
			}

			/// <summary>
			/// Getter for the current edition type of this edition.
			/// </summary>
			/// <returns>
			/// An enum value of either standard, balance or complete.
			/// </returns>
			public EditionType NodeType
			{
				get
				{
					return _editionType;
				}
			}

			/// <summary>
			/// Setter for the edition type of this edition.
			/// </summary>
			/// <param name="value">
			/// An enum value of either standard, balance or complete.
			/// </param>
			private void SetEditionType(EditionType value)
			{
				_editionType = value;
			}

			public Artifact CurrentArtifact
			{
				get
				{
					return _archive;
				}
			}

			private void SetArchive(Artifact value)
			{
				_archive = value;
			}

			#endregion

			#region Constructor

			/// <summary>
			/// Initializes a new instance of the EditionNode class.
			/// </summary>
			/// <param name="archive">Artifact storing all the issues in the EditionArtifact.</param>
			public EditionNode(Artifact archive, EditionType value)
			{
				SetArchive(archive);
				SetEditionType(value);
			}

			#endregion

			#region Inherited Members

			/// <summary>
			/// Method describing this EditionNode.
			/// </summary>
			/// <returns>
			/// String holding the edition artifact, the edition type
			/// and the number of sub nodes.
			/// </returns>
			public override string ToString()
			{
				// The doubled brace prints a single literal brace in the formatted text.
				return string.Format("%{{[{0}],[{1}],[{2}]", this.CurrentArtifact, this.NodeType.ToString(), this.SubNodes.Count);
			}

			#endregion
		}
	}
}
