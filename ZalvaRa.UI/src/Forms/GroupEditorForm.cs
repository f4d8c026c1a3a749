/*
 * Lets the user view, add, rename and delete subscriber groups in a grid bound to a typed groups
 * table. On Shown the form registers itself with the core as a view and fills the table from the
 * loaded list of all groups, leaving out the groups with IDs 1, 2 and 3. If that list is not
 * loaded yet, the form starts the load and rebuilds once OnArtifactUpdated is called. Edits
 * committed in the grid are written back through AfterRowUpdate, which creates or saves group
 * artifacts. The Delete key first moves subscribers that belong only to a deleted group into the
 * all-subscribers group. Closing clears the table and unregisters the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;

using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;

using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.UI.Utils;

namespace ZalvaRa.UI.Forms
{
	public class GroupEditorForm : XtraForm, IArtifactView
	{
		/// <summary>
		/// Each row holds its GroupArtifact in groupArtifact and the name in NameRus;
		/// AfterRowUpdate tells new rows from edited ones by their RowState.
		/// </summary>
		private SubscribersDS.GroupsDataTable groupsTable = new SubscribersDS.GroupsDataTable();
		/// <summary>
		/// The three reserved groups are kept so edits and deletes can compare rows against them by
		/// reference, and so Delete can re-home subscribers into the all-subscribers group.
		/// </summary>
		private GroupArtifact allSubscribersGroup;
		private GroupArtifact secondReservedGroup;
		private GroupArtifact thirdReservedGroup;
		/// <summary>
		/// Every loaded group except the three reserved ones; InitializeDataSource rebuilds it and
		/// InitializeUI copies it into groupsTable.
		/// </summary>
		private List<GroupArtifact> editableGroups = new List<GroupArtifact>();
		private PanelControl panel;
		private GridControl groupsGrid;
		private GridView groupsView;
		private BindingSource groupsBindingSource;
		private SubscribersDS subscribersDS;
		private GridColumn nameColumn;
		private System.ComponentModel.IContainer components = null;

		public GroupEditorForm()
		{
			InitializeInAllScreen();

			DevExpress.UserSkins.BonusSkins.Register();
			DevExpress.UserSkins.OfficeSkins.Register();

			// The grid shows groupsTable, so the designer's NameRus column resolves against that
			// table.
			BindGrid();
		}

		private void BindGrid()
		{
			groupsGrid.DataSource = groupsTable;
		}

		private List<SubscribersDS.GroupsRow> GetSelectedGroupRows()
		{
			List<SubscribersDS.GroupsRow> rows = new List<SubscribersDS.GroupsRow>();

			// GetSelectedRows yields view row handles, which GetDataRow turns into the typed rows
			// behind them.
			foreach (int i in groupsView.GetSelectedRows())
				rows.Add((SubscribersDS.GroupsRow)groupsView.GetDataRow(i));

			return rows;
		}

		//
		//Subscriber collection
		//
		public static List<SubscriberArtifact> GetOnlyThisGroupSubscribers(GroupArtifact artifact)
		{
			// Loading here is synchronous because the delete path uses the result at once.
			if (!artifact.Subscribers.IsLoaded)
				artifact.Subscribers.StartLoadingSync();

			List<SubscriberArtifact> subscribers = new List<SubscriberArtifact>();
			foreach (SubscriberArtifact subscriber in artifact.Subscribers.Artifacts)
			{
				if (!((ArtifactCollection)subscriber["groups"]).IsLoaded)
					((ArtifactCollection)subscriber["groups"]).StartLoadingSync();

				// The subscriber was found in this group, so a count of exactly one means this
				// group is its only group, and deleting the group would leave it in none.
				if (((ArtifactCollection)subscriber["groups"]).Artifacts.Count == 1)
					subscribers.Add(subscriber);
			}

			return subscribers;
		}
		
		//
		//Initialize
		//
		private void ReloadData()
		{
			// Clearing first keeps repeated reloads from duplicating rows. When the group list is
			// not loaded, the table stays empty until a later notification calls this again.
			ClearDataSource();
			if (InitializeDataSource())
				InitializeUI();
		}

		private void InitializeUI()
		{
			foreach (GroupArtifact groupArtifact in editableGroups)
				groupsTable.AddGroupsRow(groupArtifact, groupArtifact.GetName(Program.GetBalanceCore().ActiveLanguage));

			// Marks the fresh rows Unchanged, so AfterRowUpdate only sees rows the user adds or
			// edits.
			groupsTable.AcceptChanges();
		}

		private bool InitializeDataSource()
		{
			editableGroups.Clear();

			// Returns true only when the group list is already loaded. Otherwise it starts an
			// asynchronous load and returns false.
			if (SearchArtifact.GetAllGroups.Result.IsLoaded)
			{
				// Groups 1, 2 and 3 ship with the schema (balancebase.sql); if one is missing the
				// comparison below dereferences null.
				allSubscribersGroup = (GroupArtifact)SearchArtifact.GetAllGroups.Result.Artifacts.Find(delegate(Artifact a) { return a.ID == 1; });
				secondReservedGroup = (GroupArtifact)SearchArtifact.GetAllGroups.Result.Artifacts.Find(delegate(Artifact a) { return a.ID == 2; });
				thirdReservedGroup = (GroupArtifact)SearchArtifact.GetAllGroups.Result.Artifacts.Find(delegate(Artifact a) { return a.ID == 3; });

				foreach (GroupArtifact groupArtifact in SearchArtifact.GetAllGroups.Result.Artifacts)
				{
					// Reserved groups are left out of the grid, but every group still has its
					// subscriber data loaded below.
					if (groupArtifact.ID != allSubscribersGroup.ID && groupArtifact.ID != secondReservedGroup.ID && groupArtifact.ID != thirdReservedGroup.ID)
						editableGroups.Add(groupArtifact);

					// Prepares the data GetOnlyThisGroupSubscribers reads. An unloaded subscriber
					// list gets its load started; for a loaded one, each subscriber's groups
					// collection is started instead.
					if (!groupArtifact.Subscribers.IsLoaded)
						groupArtifact.Subscribers.StartLoading();
					else
					{
						foreach (SubscriberArtifact subscriberArtifact in groupArtifact.Subscribers.Artifacts)
							((ArtifactCollection)subscriberArtifact["groups"]).StartLoading();
					}
				}

				return true;
			}
			else
			{
				SearchArtifact.GetAllGroups.Result.StartLoading();

				return false;
			}
		}

		private void ClearDataSource()
		{
			groupsTable.Clear();
		}

		//
		//Event handlers
		//
		private void AfterRowUpdate(object sender, RowObjectEventArgs e)
		{
			DataRowView source = (DataRowView)e.Row;
			// e.Row is the DataRowView the grid committed; its Row is the typed GroupsRow.
			SubscribersDS.GroupsRow row = (SubscribersDS.GroupsRow)source.Row;

			switch (row.RowState)
			{
				case DataRowState.Added:
					{
						// A committed new-item row has no artifact yet. A group is created under
						// the all-groups collection with only the Russian name set and saved, and
						// the saved artifact is stored back in the row.
						row.SetgroupArtifactNull();

						ArtifactStub stub = SearchArtifact.GetAllGroups.Result.AddNewChild();
						stub[ApplicationStrings.ATTR_NAME_KEY_RUS] = row.NameRus;
						Artifact artifact = SearchArtifact.GetAllGroups.Result.SaveChild(stub);

						row.groupArtifact = artifact;
						// Marking the row Unchanged means a later edit of the same row arrives as
						// Modified rather than Added.
						row.AcceptChanges();
						SearchArtifact.GetAllGroups.Result.Invalidate();
					}
					break;

				case DataRowState.Modified:
					{
						GroupArtifact groupArtifact = (GroupArtifact)row.groupArtifact;
						// Renaming a reserved group is undone by RejectChanges, which restores the
						// previous name in the row and saves nothing.
						if (groupArtifact == allSubscribersGroup || groupArtifact == secondReservedGroup || groupArtifact == thirdReservedGroup)
						{
							row.RejectChanges();
							break;
						}
											
						((GroupArtifact)row.groupArtifact)[ApplicationStrings.ATTR_NAME_KEY_RUS] = row.NameRus;
						((GroupArtifact)row.groupArtifact).Save();

						row.AcceptChanges();
					}
					break;
			}
		}

		private void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				// The selected rows are captured before the prompt because the loop below removes
				// rows from groupsTable.
				List<SubscribersDS.GroupsRow> rows = GetSelectedGroupRows();

				// было "rus": ядро знает только "ru"/"en"
				if (XtraMessageBox.Show(
					Program.GetBalanceCore().ActiveLanguage == "ru" ? "Вы действительно хотите удалить выбранные группы ?" : "Are you sure that you want to delete these groups ?",
					Program.GetBalanceCore().ActiveLanguage == "ru" ? "Внимание" : "Attention",
					MessageBoxButtons.OKCancel) == DialogResult.OK)
				{
					foreach (SubscribersDS.GroupsRow row in rows)
					{
						GroupArtifact artifact = (GroupArtifact)row.groupArtifact;
						// Reserved groups in the selection are skipped, while the other selected
						// groups are still deleted.
						if (artifact == allSubscribersGroup || artifact == secondReservedGroup || artifact == thirdReservedGroup)
							continue;

						//
						//Для того, чтобы не пропали подписчики из базы данных, все подписчики, принадлежащие ТОЛЬКО этой группе
						//прицепляются к группе "Все подписчики"
						//
						List<SubscriberArtifact> onlyThisGroupSubscribers = GetOnlyThisGroupSubscribers(artifact);
						foreach (SubscriberArtifact subscriber in onlyThisGroupSubscribers)
							allSubscribersGroup.Subscribers.AddExistingChild(subscriber);

						//
						//После этого они отцепляются от группы, которую удаляем
						//
						List<Artifact> subscribers = new List<Artifact>();
						// The loop walks a copy, so disconnecting subscribers cannot change the
						// sequence being iterated.
						subscribers.AddRange(artifact.Subscribers.Artifacts);
						foreach (Artifact subscriber in subscribers)
							artifact.Subscribers.DisconnectChild(subscriber);

						//Удаление группы
						artifact.Delete();

						row.AcceptChanges();
						// Both cached search results are invalidated because groups and subscriber
						// memberships have changed.
						SearchArtifact.GetAllGroups.Result.Invalidate();
						SearchArtifact.GetAllSubscribers.Result.Invalidate();

						groupsTable.RemoveGroupsRow(row);
					}
				}
			}
		}

		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Reverses FormLoad: the table and list are emptied and the form is no longer
			// registered as a view.
			ClearDataSource();
			editableGroups.Clear();
			Program.GetBalanceCore().UnregisterView(this);
		}

		private void FormLoad(object sender, EventArgs e)
		{
			// Registering before loading lets a group-list load started by ReloadData report back
			// through OnArtifactUpdated.
			Program.GetBalanceCore().RegisterView(this);
			ReloadData();
		}

		//interface IArtifactView
		string IArtifactView.Name
		{
			get { return Name; }
		}

		public void Initialize()
		{
			// Refills editableGroups or starts the group-list load; the grid rows are not touched
			// here.
			if (SearchArtifact.GetAllGroups.Result.IsLoaded)
				InitializeDataSource();
			else
				SearchArtifact.GetAllGroups.Result.StartLoading();
		}

		public void Shutdown()
		{
			ClearDataSource();
			editableGroups.Clear();
		}

		public void OnArtifactUpdated(DomainLogic.DomainModel.Artifact artifact, ArtifactUpdateKind kind)
		{
			// A completed load of the all-groups search refreshes editableGroups first; ReloadData
			// then rebuilds the grid from current data.
			if (artifact.Equals(SearchArtifact.GetAllGroups) && kind == ArtifactUpdateKind.Completed)
				InitializeDataSource();

			if (editableGroups != null)
				ReloadData();
		}

		public void OnActiveArtifactChanged(ZalvaRa.DomainLogic.DomainModel.Artifact active, ZalvaRa.DomainLogic.DomainModel.Artifact inactive, IArtifactView sender)
		{
		}

		public void OnCurentCultureChanged(string newCulture, string oldCulture)
		{
			StringLocalizer stringLocalizer = StringLocalizer.Instance;
			// The caption is looked up in the new culture.
			nameColumn.Caption = stringLocalizer.GetString("NameRus", newCulture);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeInAllScreen()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupEditorForm));
            this.panel = new DevExpress.XtraEditors.PanelControl();
            this.groupsGrid = new DevExpress.XtraGrid.GridControl();
            this.groupsView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.nameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.groupsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.subscribersDS = new ZalvaRa.UI.SubscribersDS();
            ((System.ComponentModel.ISupportInitialize)(this.panel)).BeginInit();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupsView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscribersDS)).BeginInit();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.Controls.Add(this.groupsGrid);
            resources.ApplyResources(this.panel, "aka");
            this.panel.Name = "aka";
            // 
            // groupsGrid
            // 
            resources.ApplyResources(this.groupsGrid, "akb");
            // 
            // groupsGrid.EmbeddedNavigator
            // 
            this.groupsGrid.EmbeddedNavigator.Name = "";
            this.groupsGrid.MainView = this.groupsView;
            this.groupsGrid.Name = "akb";
            this.groupsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.groupsView});
            // Delete handling is attached to the grid control, so it fires while the grid has
            // focus.
            this.groupsGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // groupsView
            // 
            this.groupsView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.nameColumn});
            this.groupsView.GridControl = this.groupsGrid;
            this.groupsView.Name = "akc";
            // The new-item row at the bottom is how groups are added; committing it raises
            // RowUpdated with a row in the Added state.
            this.groupsView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.groupsView.OptionsView.ShowAutoFilterRow = true;
            this.groupsView.OptionsView.ShowGroupPanel = false;
            this.groupsView.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.AfterRowUpdate);
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "akf");
            // Binds the column to the NameRus column of groupsTable.
            this.nameColumn.FieldName = "NameRus";
            this.nameColumn.Name = "akf";
            // 
            // groupsBindingSource
            // 
            this.groupsBindingSource.DataMember = "Groups";
            this.groupsBindingSource.DataSource = this.subscribersDS;
            // 
            // subscribersDS
            // 
            this.subscribersDS.DataSetName = "SubscribersDS";
            this.subscribersDS.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // GroupEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel);
            this.Name = "GroupEditorForm";
            // FormLoad is hooked to Shown, so registration and loading happen when the form is
            // first displayed.
            this.Shown += new System.EventHandler(this.FormLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.panel)).EndInit();
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupsView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subscribersDS)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

    }
}
