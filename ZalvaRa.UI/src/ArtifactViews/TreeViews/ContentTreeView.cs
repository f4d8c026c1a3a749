using System.Windows.Forms;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.UI.Utils;
using Evderen.PExplorer.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaRa.UI.ArtifactViews.TreeViews
{
	internal class ContentTreeView : EditionDependantTreeViewBase
	{
		public ContentTreeView(TreeView treeView, string treeViewName) : base(treeView, treeViewName)
		{
		}

		/// <summary>
		/// Only issues expand into topics; every other node yields null children.
		/// </summary>
		protected override System.Windows.Forms.TreeNode[] GetChildrenNodes(TreeNode node)
		{
			if (node.Tag is Artifact)
			{
				var artifact = node.Tag as Artifact;
				if (artifact is IssueArtifact)
				{
					//The children of an issue are topics.
					return LoadOrGetTreeNodes(artifact.GetChildren());
				}
			}

			return null;
		}

		/// <summary>
		/// Return the name that represent the argument node.
		/// by default this method return the node Text property.
		/// </summary>
		/// <param name="node">The node we want to retrieve name for</param>
		/// <returns>The name that represents the node in this tree</returns>
		/// <remarks>Override for the virtual GetName method in the Base object</remarks>
		protected override string GetName(TreeNode node)
		{
			//Node is the Year Note or the the Month Note
			if (node.Tag is string)
			{
				// Year nodes keep their number as text, while month names are rebuilt from the
				// node name so they follow the current culture.
				if ((node.Tag as string) == @"Year")
				{
					return node.Text;
				}
				else if ((node.Tag as string) == @"Month")
				{
					// The node name holds the month number, for example "3", which must parse as
					// an integer.
					return ResolveMonthName(int.Parse(node.Name));
				}
				else
				{
					//should never reach here
					Logger.Error(@"Node tag is not the right type");
					return string.Empty;
				}
			}
			//Node is the Month node
			else if (node.Tag is Dictionary<string, Artifact>)
			{
				return ResolveMonthName(int.Parse(node.Name));
			}
			else
			{
				return base.GetName(node);
			}
		}

		private string ResolveMonthName(int month)
		{
			// Month 3 becomes the key "~3~", looked up in the localizer for the current culture.
			var val = @"~" + month + "~";

			return StringLocalizer.Instance.GetString(val, Language);
		}

		private void AddToContentEditionNode(Artifact changedEdition, ArtifactCollection searchResults)
		{
			// A null edition or an unloaded result list leaves the tree as it was.
			if (changedEdition == null || searchResults.Artifacts == null) 
				return;

			EditionNode curEditionNode;

			//Get the EditionNode that the user is at 
			curEditionNode = EditionNodes.FirstOrDefault(e => e.CurrentArtifact == changedEdition);
			if (curEditionNode == null)
			{
				Logger.Error(@"There are wrong in the Editions Query");
				return;
			}

			//Prepare the nodes: year, then month, then the article itself
			curEditionNode.SubNodes.Clear();
			foreach (var artifact in searchResults.Artifacts)
			{
				// Every result must carry a parsable dDate value; articles are grouped under year,
				// then month, in the order results arrive.
				var date = DateTimeParser.Parse((artifact["dDate"]).ToString());
				var year = date.Year.ToString();
				var month = date.Month.ToString();

				var yearNode = curEditionNode.SubNodes.FirstOrDefault(n => n.Name == year);
				if (yearNode == null)
				{
					yearNode = new TreeNode(year) { Name = year, Tag = @"Year" };
					curEditionNode.SubNodes.Add(yearNode);
				}

				TreeNode monthNode;
				var foundNodes = yearNode.Nodes.Find(month, false);
				if (foundNodes.Length != 0)
				{
					monthNode = foundNodes[0];
				}
				else
				{
					string monthName = ResolveMonthName(date.Month);
					// The month node remembers the first article that created it.
					var monthTag = new Dictionary<string, Artifact> { { @"Month", artifact } };
					monthNode = new TreeNode(monthName) { Name = month, Tag = monthTag };
					yearNode.Nodes.Add(monthNode);
				}

				var articleNode = new TreeNode(artifact.GetName(Language)) { Tag = artifact };
				monthNode.Nodes.Add(articleNode);
			}
		}

		#region Event Handlers

		/// <summary>
		/// Derived from ArtifactTreeViewBase.
		/// When an artifact that correspond to this view is updated, the argument artifact
		/// holds the updated artifact, and the second argument should be compared to
		/// the ArtifactUpdateKind. In ContentTreeView this method is called for the edition
		/// artifact when the volume artifact change so this method uses it to cause
		/// the change in the TreeView to show the new distribution of articles according
		/// to the new edition.
		/// </summary>
		/// <param name="artifact">The updated artifact</param>
		/// <param name="updateKind">Define what was the kind of update occured to the artifact</param>
		public override void OnArtifactUpdated(Artifact artifact, ArtifactUpdateKind updateKind)
		{
			if (artifact is EditionArtifact && updateKind == ArtifactUpdateKind.Modified)
			{
				// Fill the EditionNode of this edition with its search results
				// and show it in the TreeView
				AddToContentEditionNode(artifact, (ArtifactCollection)artifact[@"issues"]);
				AddToTreeView(artifact);
			}
			else
				base.OnArtifactUpdated(artifact, updateKind);
		}
		#endregion

		#region Interface Members

		protected override bool HasChildren(TreeNode node)
		{
			return node.Tag is EditionArtifact;
		}

		#endregion

		#region Interface Members


		protected override void StartLoadingEdition(int index)
		{
			// An index past the built edition nodes loads nothing.
			var curArtifact = EditionNodes.Count <= index
								  ? null
								  : EditionNodes[index].CurrentArtifact;
			if (curArtifact != null)
			{
				var col = (ArtifactCollection)curArtifact[@"issues"];
				// Already loaded, non-empty results are shown at once; otherwise loading starts
				// and the tree fills when the modification notice arrives.
				if (col.IsLoaded && col.Artifacts.Count != 0)
					OnArtifactUpdated(curArtifact, ArtifactUpdateKind.Modified);
				else
					col.StartLoading();
			}
		}

		#endregion

        public TreeNode RecursiveSearch(string sort, string month, Artifact curArtifact)
		{
            // An empty month string selects the search that ignores months.
            if (month != string.Empty) return RecursiveSearch(Tree.Nodes, sort, month, curArtifact);
            else return RecursiveSearch(Tree.Nodes, sort, curArtifact);
		}

	}
}
