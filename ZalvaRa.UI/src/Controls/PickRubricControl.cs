/*
 * Lets the user move rubric artifacts between an available grid and a chosen grid, and insert,
 * edit, move or delete rubrics through an edit panel below them. A caller assigns MasterList and
 * SlaveList and then calls Initialize, which fills the edition combo box and wraps each artifact
 * in a RubricEntry row for the two bound lists. Transfers in either direction update SlaveList and
 * the bound Selected list together, and MaxTransferCount caps how many rubrics SlaveList holds
 * after a forward transfer. Focusing a row in the available grid loads that rubric into the edit
 * fields, which Save and Delete then act on. Insert and Delete invalidate the shared cache of all
 * rubrics.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.ComponentModel;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.CommonUI.Localization;
using Evderen.PExplorer.Collections;
using ZalvaRa.UI.ArtifactViews;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace ZalvaRa.UI.Controls
{
	/// <summary>
	/// The constructor binds the two grids to the entry lists, and Initialize fills them; the edit
	/// panel works on the artifact focused in the available grid.
	/// </summary>
	public class PickRubricControl : DevExpress.XtraEditors.XtraUserControl
	{
    private DevExpress.XtraEditors.SplitContainerControl splitter;
    /// <summary>
    /// Rows of the available grid, built from masterlist; GetSelected indexes into it by data
    /// source row index.
    /// </summary>
    private BindingList<RubricEntry> Available = new BindingList<RubricEntry>();
    /// <summary>
    /// Rows of the chosen grid, kept in step with slavelist by the transfer, invert and delete
    /// handlers.
    /// </summary>
    private BindingList<RubricEntry> Selected = new BindingList<RubricEntry>();
    private DevExpress.XtraGrid.GridControl ctrAvailable;
    /// <summary>
    /// Main view of the available grid; multi-select and the auto-filter row are on, and its
    /// focused row drives the edit panel.
    /// </summary>
    private DevExpress.XtraGrid.Views.Grid.GridView grdAvailable;
    private DevExpress.XtraEditors.PanelControl buttonsPanel;
    private DevExpress.XtraEditors.SimpleButton bttForward;
    private DevExpress.XtraEditors.SimpleButton bttBackward;
    private DevExpress.XtraGrid.GridControl ctrSelected;
    private DevExpress.XtraGrid.Views.Grid.GridView grdSelected;
    private DevExpress.XtraGrid.Columns.GridColumn colName;
    private DevExpress.XtraGrid.Columns.GridColumn colSelectedName;
    private DevExpress.XtraEditors.PanelControl panel2;
    private DevExpress.XtraEditors.SimpleButton bttModify;
    private DevExpress.XtraEditors.SimpleButton bttDelete;
    private DevExpress.XtraEditors.SimpleButton bttInsert;
    private DevExpress.XtraEditors.TextEdit ctrNameEN;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.TextEdit ctrNameRU;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.ComboBoxEdit ctrEdition;
    private DevExpress.XtraEditors.LabelControl labelControl4;
    private DevExpress.XtraEditors.SpinEdit ctrRubric;
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Main view of the chosen grid; OnInvert reads the picked rows from it, and OnApply refreshes
    /// its current row.
    /// </summary>
    private DevExpress.XtraGrid.Views.Grid.GridView grdAvailSelected;
    private DevExpress.XtraGrid.Columns.GridColumn colIndex;
    private DevExpress.XtraGrid.Columns.GridColumn colSelectedIndex;
    /// <summary>
    /// Source rubrics for the available grid, read only by Populate.
    /// </summary>
    private List<RubricArtifact> masterlist;
    /// <summary>
    /// Holds the reference the caller assigned, so rubrics added or removed here change the
    /// caller's own list.
    /// </summary>
    private List<RubricArtifact> slavelist;
    /// <summary>
    /// Rubric shown in the edit panel; null when no data row is focused in the available grid.
    /// </summary>
    private Artifact artifact = null;


    public PickRubricControl()
		{
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      // Bound before any rows exist; later additions and removals on the binding lists show up in
      // the grids through their change notifications.
      ctrAvailable.DataSource = Available;
      ctrSelected.DataSource = Selected;
    }

    private void Populate()
    {
      // Appends without clearing, so Initialize clears Available before calling this.
      foreach (RubricArtifact art in masterlist)
        Available.Add(SelectRubricArtifact(art));
    }

    private void PopulateSelected()
    {
      foreach (RubricArtifact art in slavelist)
        Selected.Add(SelectRubricArtifact(art));
    }

    /// <summary>
    /// The rubric number is stored as an object and is parsed from its string form, so a value that
    /// is not an integer throws here.
    /// </summary>
    private RubricEntry SelectRubricArtifact(RubricArtifact art)
    {
      RubricEntry entry = new RubricEntry();
      // RubricCount feeds the rubric number column, and CaptionId the name column, in both grids.
      entry.RubricCount = int.Parse(art[Resources.RubricArtifactRubric].ToString());
      entry.Rubric = art;
      entry.RubricId = art[Resources.ArtifactParent];
      entry.CaptionId = art.GetName(Program.GetBalanceCore().ActiveLanguage);
      // The parent is cast to EditionArtifact, so a rubric whose parent is not an edition throws
      // an InvalidCastException.
      entry.RubricTransliterationName = ((EditionArtifact)art[Resources.ArtifactParent]).GetName(Program.GetBalanceCore().ActiveLanguage);
      return entry;
    }

    /// <summary>
    /// Refills an existing entry in place rather than replacing it, so that the bound lists keep
    /// the same object and row.
    /// </summary>
    private void CreateRubricEntry(RubricEntry entry, RubricArtifact art)
    {
      // Sets the same fields as SelectRubricArtifact; the two must stay in step or refreshed rows
      // will differ from new ones.
      entry.RubricCount = int.Parse(art[Resources.RubricArtifactRubric].ToString());
      entry.Rubric = art;
      entry.RubricId = art[Resources.ArtifactParent];
      entry.CaptionId = art.GetName(Program.GetBalanceCore().ActiveLanguage);
      entry.RubricTransliterationName = ((EditionArtifact)art[Resources.ArtifactParent]).GetName(Program.GetBalanceCore().ActiveLanguage);
    }

    private List<RubricArtifact> GetSelected(GridView view, BindingList<RubricEntry> list)
    {
      List<RubricArtifact> selected = new List<RubricArtifact>();

      List<int> rows = new List<int>();

      // Selected handles may include group rows; they are expanded by the loop below.
      rows.AddRange(view.GetSelectedRows());

      // With no multi-selection, the focused row alone is used; it may be a group row or negative,
      // which the loop below handles.
      if (rows.Count == 0)
        rows.Add(view.FocusedRowHandle);

      //
      // expand any groups in the selection
      //
      int index = 0;

      // Walks a growing list: a group row is removed and its child handles are appended at the
      // end, so nested groups are expanded on later passes. Negative handles that are not group
      // rows are skipped without advancing past the list.
      while (index < rows.Count)
      {
        if (view.IsGroupRow(rows[index]))
        {
          int groupRow = rows[index];

          // The index is not advanced here, since the next handle has shifted into this position.
          rows.RemoveAt(index);

          // The removed group's handle is kept in groupRow so its children can still be read after
          // it leaves the list.
          for (int i = 0; i < view.GetChildRowCount(groupRow); i++)
            rows.Add(view.GetChildRowHandle(groupRow, i));
        }
        else if (rows[index] >= 0)
        {
          // Row handles follow the grid's sort and grouping, so they are mapped back to the index
          // in the bound list before indexing it.
          int rowIndex = view.GetDataSourceRowIndex(rows[index]);

          // Rubric is cast back to RubricArtifact, so an entry built from another kind of artifact
          // throws here.
          selected.Add((RubricArtifact)list[rowIndex].Rubric);
          index++;
        }
        else
        {
          index++;
        }
      }

      // Plain rows come first in selection order, followed by the children of expanded groups.
      return selected;
    }

    /// <summary>
    /// Removes only the first entry whose artifact equals the given one.
    /// </summary>
    private void Remove(BindingList<RubricEntry> list, RubricArtifact artifact)
    {
      for (int index = 0; index < list.Count; index++)
      {
        // Matching uses Equals, so it follows the artifact type's own equality.
        if (list[index].Rubric.Equals(artifact))
        {
          list.RemoveAt(index);
          break;
        }
      }
    }

    /// <summary>
    /// Read only by Initialize; assigning a new list afterwards has no effect on the grids until
    /// Initialize runs again.
    /// </summary>
    public List<RubricArtifact> MasterList
    {
      get { return masterlist; }
      set { masterlist = value; }
    }

    /// <summary>
    /// The assigned list is edited in place by this control.
    /// </summary>
    public List<RubricArtifact> SlaveList
    {
      get { return slavelist; }
      set { slavelist = value; }
    }

    /// <summary>
    /// int.MaxValue by default means the selected list has no limit until MaxTransferCount is set.
    /// </summary>
    private int maxSelected = int.MaxValue;

    /// <summary>
    /// Checked only in OnTransfer; Initialize does not trim a SlaveList that is already longer than
    /// the limit.
    /// </summary>
    public int MaxTransferCount
    {
      get { return maxSelected; }
      set { maxSelected = value; }
    }

    /// <summary>
    /// MasterList and SlaveList must be assigned before this call; a null list becomes an empty
    /// one. Both grids are rebuilt from scratch, so calling it again does not duplicate entries.
    /// </summary>
    public void Initialize()
    {
      if (MasterList == null)
        MasterList = new List<RubricArtifact>();

      if (SlaveList == null)
        SlaveList = new List<RubricArtifact>();

      // Both lists are cleared first so that a repeated call rebuilds rather than appends.
      Available.Clear();
      Selected.Clear();

      // The edition choices are also rebuilt on every call.
      ctrEdition.Properties.Items.Clear();

      // Editions are loaded synchronously on first use so that the combo box is filled before the
      // grids are.
      if(!SearchArtifact.GetAllEditions.Result.IsLoaded)
        SearchArtifact.GetAllEditions.Result.StartLoadingSync();

      foreach (Artifact edition in SearchArtifact.GetAllEditions.Result.Artifacts)
      {
        // Each edition is wrapped so the combo box holds items whose Artif gives back the edition
        // artifact.
        ctrEdition.Properties.Items.Add(new ArtifactWrap(edition));

      }

      Populate();
      PopulateSelected();
      // Only the backward button's state is derived from the lists.
      UpdateButtonEnables();
    }

    public void Shutdown()
    {
    }

    public void ExpandAll()
    {
      grdAvailable.ExpandAllGroups();
    }

    public void ExpandSelected()
    {
      grdSelected.ExpandAllGroups();
    }

    private void OnTransfer(object sender, EventArgs e)
    {
      // Also reached by double-click, which does not pass through the button, so its enabled state
      // is checked here.
      if (!bttForward.Enabled)
        return;

      // Handles from grdAvailable are mapped to rows of Available, the list bound to that grid.
      List<RubricArtifact> selected = GetSelected(grdAvailable, Available);

      // Room left for the new picks. For example, with a limit of 5, 3 already chosen and 4
      // picked, invert is 1, so every chosen rubric from the second onward is dropped first.
      int invert = MaxTransferCount - selected.Count;

      int count = 0;

      // Trims the chosen list from position invert onward, removing each entry from both SlaveList
      // and the bound Selected list so the two stay in step. If invert is zero or negative, every
      // chosen rubric is dropped.
      while (count < SlaveList.Count)
      {
        // count is not advanced after a removal, because the next chosen rubric has shifted into
        // the same position.
        if (count >= invert)
        {
          Remove(Selected, SlaveList[count]);
          SlaveList.RemoveAt(count);
        }
        else
        {
          count++;
        }
      }

      // A rubric already in SlaveList is not checked for here, so picking it again adds a second
      // entry.
      foreach (RubricArtifact art in selected)
      {
        // Picks beyond the limit are ignored, so transferring more than MaxTransferCount rubrics
        // keeps only the first ones in grid order.
        if (SlaveList.Count >= MaxTransferCount)
          break;

        // SlaveList and Selected are appended together so their contents match.
        SlaveList.Add(art);
        Selected.Add(SelectRubricArtifact(art));
      }

      UpdateButtonEnables();
    }

    private void OnInvert(object sender, EventArgs e)
    {
      // The Delete key and double-click reach this too, so a disabled backward button blocks all
      // three.
      if (!bttBackward.Enabled)
        return;

      // Picks are read from the chosen grid's main view and mapped to rows of Selected.
      List<RubricArtifact> selected = GetSelected(grdAvailSelected, Selected);

      foreach (RubricArtifact artifact in selected)
      {
        // List.Remove drops the first equal item, and Remove does the same for Selected.
        SlaveList.Remove(artifact);
        Remove(Selected, artifact);
      }

      UpdateButtonEnables();
    }

    private void UpdateButtonEnables()
    {
      // The backward button is enabled whenever the chosen list has at least one row.
      bttBackward.Enabled =
        Selected.Count != 0;
    }

    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      // Delete in the selected grid acts like the backward button.
      if (e.KeyData == Keys.Delete)
        OnInvert(sender, null);
    }

    private void OnDoubleClick(object sender, MouseEventArgs e)
    {
      // OnTransfer reads neither argument, so passing this and null is enough.
      OnTransfer(this, null);
    }

    private void OnBackwardDoubleClick(object sender, MouseEventArgs e)
    {
      OnInvert(this, null);
    }

    private Artifact GetCurrentArtifact()
    {
      return artifact;
    }

    /// <summary>
    /// A null artifact clears the edit fields and disables Save and Delete; otherwise the fields
    /// are loaded from the artifact in both languages.
    /// </summary>
    private void SetCurrentArtifact(Artifact value)
    {
      artifact = value;

      // Save and Delete are usable only while an artifact is loaded into the panel.
      bttModify.Enabled = bttDelete.Enabled = !(artifact == null);

      if (artifact == null)
      {
        ctrEdition.SelectedIndex = -1;
        ctrNameRU.Text = ctrNameEN.Text = string.Empty;
        ctrRubric.Value = 0;
      }
      else
      {
        // Selects the edition whose wrapped artifact is the rubric's parent edition; if none
        // matches, the selection is null.
        ctrEdition.SelectedItem = Evderen.PExplorer.Collections.PLinq.FirstOrDefault(ctrEdition.Properties.Items, match => ArtifactMatches(match));
        ctrNameEN.Text = artifact.GetName(Resources.LocaleEN);
        ctrNameRU.Text = artifact.GetName(Resources.LocaleRU);
        // The spin edit gets the number parsed from its string form, as in SelectRubricArtifact.
        ctrRubric.Value = int.Parse(artifact[Resources.RubricArtifactRubric].ToString());
      }
    }

    /// <summary>
    /// Wired only to grdAvailable, so focusing a row in the chosen grid leaves the edit panel
    /// unchanged.
    /// </summary>
    private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      // Group rows and negative handles, such as the auto-filter row, have no data row, so
      // focusing them clears the current artifact.
      if (e.FocusedRowHandle >= 0 && !grdAvailable.IsGroupRow(e.FocusedRowHandle))
        SetCurrentArtifact((RubricArtifact)Available[grdAvailable.GetDataSourceRowIndex(e.FocusedRowHandle)].Rubric);
      else
        SetCurrentArtifact(null);
    }

    /// <summary>
    /// With notify false the check is silent, which is how OnChange uses it on every keystroke.
    /// </summary>
    public bool ValidateControl(bool notify)
    {
      // An edition and both names are required; the rubric number may stay at zero.
      if (ctrEdition.SelectedItem == null || string.IsNullOrEmpty(ctrNameRU.Text) || string.IsNullOrEmpty(ctrNameEN.Text))
      {
        if (notify)
        {
          // Title and message come from the localizer in the active language.
          XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("RubricChübabei", Program.GetBalanceCore().ActiveLanguage),
            StringLocalizer.Instance.GetString("Nobskääuiöuop", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        return false;
      }

      return true;
    }

    private void OnInsert(object sender, EventArgs e)
    {
      if (!ValidateControl(true))
        return;

      // The cast cannot see a null item, since ValidateControl has just required a selected
      // edition.
      Artifact editartifact = ((ArtifactWrap)ctrEdition.SelectedItem).Artif;

      // The chosen edition's children are searched for name clashes and receive the new rubric.
      ArtifactCollection range = (ArtifactCollection)editartifact[Resources.ArtifactChildren];

      // Loaded synchronously so the duplicate search below sees every existing child.
      if (!range.IsLoaded)
        range.StartLoadingSync();

      // A rubric is rejected when either its Russian or its English name already exists in the
      // chosen edition.
      Artifact childartifact = PLinq.FirstOrDefault(range.Artifacts, test =>
        ((test[Resources.RubricArtifactNameRU]).ToString() == ctrNameRU.Text) ||
        ((test[Resources.RubricArtifactNameEN]).ToString() == ctrNameEN.Text));

      if (childartifact != null)
      {
        XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("RubricUkuulbei", Program.GetBalanceCore().ActiveLanguage),
          StringLocalizer.Instance.GetString("Nobskääuiöuop", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      // A new stub is filled from the panel and then saved through the collection, which returns
      // the stored artifact.
      ArtifactStub newstub = range.AddNewChild();

      newstub[Resources.RubricArtifactNameRU] = ctrNameRU.Text;
      newstub[Resources.RubricArtifactNameEN] = ctrNameEN.Text;
      // The spin edit's decimal value is stored as is; readers parse it back through ToString.
      newstub[Resources.RubricArtifactRubric] = ctrRubric.Value;

      // The new rubric is added to the available grid only, not to the chosen list.
      Available.Add(SelectRubricArtifact((RubricArtifact)range.SaveChild(newstub)));

      // The cached list of all rubrics is invalidated so that later searches see the new rubric.
      SearchArtifact.GetAllRubrics.Result.Invalidate();

      // Run again after the insert so the Insert button is disabled, since the names now match the
      // rubric just added.
      OnChange(null, null);
    }

    private void OnApply(object sender, EventArgs e)
    {
      // The confirmation comes before validation, so declining leaves the artifact untouched.
      if (!ConfirmDialog("RubricChübabäch?"))
        return;

      if (!ValidateControl(true))
        return;

      // The fields are written and saved before any move, so a rubric moved to another edition
      // carries its new names and number.
      GetCurrentArtifact()[Resources.RubricArtifactNameRU] = ctrNameRU.Text;
      GetCurrentArtifact()[Resources.RubricArtifactNameEN] = ctrNameEN.Text;
      GetCurrentArtifact()[Resources.RubricArtifactRubric] = ctrRubric.Value;

      // Saves the edited fields before the possible move below.
      GetCurrentArtifact().Save();

      // When the chosen edition differs from the current parent, the rubric is detached from the
      // old edition's collection and attached to the new one. Both collections are loaded first.
      if (!((Artifact)GetCurrentArtifact()[Resources.RubricArtifactParentEdition]).Equals(((ArtifactWrap)ctrEdition.SelectedItem).Artif))
      {
        // The old parent edition is read from the artifact, which still points to it at this
        // stage.
        ArtifactCollection originRange =
          (ArtifactCollection)((Artifact)GetCurrentArtifact()[Resources.RubricArtifactParentEdition])[Resources.EditionArtifactRubrics];

        ArtifactCollection destRange =
          (ArtifactCollection)((ArtifactWrap)ctrEdition.SelectedItem).Artif[Resources.EditionArtifactRubrics];

        if (!originRange.IsLoaded)
          originRange.StartLoadingSync();

        if (!destRange.IsLoaded)
          destRange.StartLoadingSync();

        // Detached from the old edition before being attached to the new one.
        originRange.DisconnectChild(GetCurrentArtifact());
        destRange.AddExistingChild(GetCurrentArtifact());
      }

      // The type check guards the RubricArtifact casts used to refresh the entries.
      if (GetCurrentArtifact() is RubricArtifact)
      {
        // Entries are matched by ID rather than by reference, and are refreshed in place in both
        // lists.
        IEnumerable<RubricEntry> matches =
          PLinq.Where(Available, test => (test.Rubric as Artifact).ID == GetCurrentArtifact().ID);

        // Every Available entry with the same ID is refilled, so duplicates are refreshed too.
        PLinq.ForEach(matches, rubric => CreateRubricEntry(rubric, (RubricArtifact)GetCurrentArtifact()));

        matches =
          PLinq.Where(Selected, test => (test.Rubric as Artifact).ID == GetCurrentArtifact().ID);

        PLinq.ForEach(matches, rubric => CreateRubricEntry(rubric, (RubricArtifact)GetCurrentArtifact()));

        // Repaints the focused row in each grid so the refreshed fields show without rebinding.
        this.grdAvailable.UpdateCurrentRow();
        this.grdAvailSelected.UpdateCurrentRow();
      }
    }

    private void OnDelete(object sender, EventArgs e)
    {
      // No field validation is needed, since deletion uses only the loaded artifact.
      if (!ConfirmDialog("Anbxniöeidiüa"))
        return;

      // Needs a current artifact; the Delete button is enabled only while one is set.
      ArtifactCollection range = (ArtifactCollection)((Artifact)GetCurrentArtifact()[Resources.ArtifactParent])[Resources.EditionArtifactRubrics];

      // If the edition's collection is loaded, deletion goes through it so that the collection
      // stays consistent; otherwise the artifact deletes itself.
      if (range.IsLoaded)
        range.DeleteChild(GetCurrentArtifact());
      else
        GetCurrentArtifact().Delete();

      //
      // remove the entries from the lists
      //
      // Held before its row is removed: that moves the focused row, which replaces the current
      // artifact.
      Artifact deletedArtifact = GetCurrentArtifact();
      // If no entry matches, entity is null and Remove finds nothing to take out.
      RubricEntry entity = PLinq.FirstOrDefault(Available, test => test.Rubric.Equals(deletedArtifact));
      Available.Remove(entity);

      // Entries in the chosen list are matched by ID rather than by Equals.
      entity = PLinq.FirstOrDefault(Selected, test => (test.Rubric as Artifact).ID == deletedArtifact.ID);
      Selected.Remove(entity);

      if (deletedArtifact is RubricArtifact)
      {
        // The artifact is also taken out of the caller's SlaveList.
        SlaveList.Remove(deletedArtifact as RubricArtifact);
        Remove(Selected, deletedArtifact as RubricArtifact);
      }

      // Both grids are redrawn from their lists after the removals.
      ctrSelected.RefreshDataSource();
      ctrAvailable.RefreshDataSource();

      UpdateButtonEnables();
      // Invalidated as in OnInsert so later searches no longer see the deleted rubric.
      SearchArtifact.GetAllRubrics.Result.Invalidate();
    }

    private bool ConfirmDialog(string text)
    {
      // True only when the user answers Yes; the key passed in selects the localized question.
      return XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(text, Program.GetBalanceCore().ActiveLanguage),
        StringLocalizer.Instance.GetString("Russdäudayr", Program.GetBalanceCore().ActiveLanguage),
        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    /// <summary>
    /// Insert is enabled only when the form is valid and no rubric in the chosen edition already
    /// has either name.
    /// </summary>
    private void OnChange(object sender, EventArgs e)
    {
      // An incomplete form disables Insert without a message.
      if (!ValidateControl(false))
      {
        bttInsert.Enabled = false;
        return;
      }

      // Safe to cast here because ValidateControl has required a selected edition.
      Artifact range = ((ArtifactWrap)ctrEdition.SelectedItem).Artif;


      // Uses the same child collection that OnInsert searches and adds to.
      ArtifactCollection coll = (ArtifactCollection)range[Resources.ArtifactChildren];

      if (!coll.IsLoaded)
        coll.StartLoadingSync();

      // Binds to the Artifact overload, so this is the name clash check; Insert stays enabled only
      // with no clash.
      Artifact child = PLinq.FirstOrDefault(coll.Artifacts, test => ArtifactMatches(test));
      bttInsert.Enabled = child == null;
    }

    /// <summary>
    /// Compares a combo item with the current artifact's parent edition, and requires a current
    /// artifact.
    /// </summary>
    private bool ArtifactMatches(object test)
    {
      // Reached through the object overload, which the combo box items bind to in
      // SetCurrentArtifact after artifact is set.
      return ((ArtifactWrap)test).Artif.Equals(artifact[Resources.RubricArtifactParentEdition]);
    }

    /// <summary>
    /// Matches when either name equals the text typed in its box.
    /// </summary>
    private bool ArtifactMatches(Artifact test)
    {
      // Plain string equality, so the match is case-sensitive and exact.
      return (test[Resources.RubricArtifactNameRU]).ToString() == ctrNameRU.Text ||
            (test[Resources.RubricArtifactNameEN]).ToString() == ctrNameEN.Text;
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components holds designer-created components and is disposed only on an explicit Dispose.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.splitter = new DevExpress.XtraEditors.SplitContainerControl();
            this.ctrAvailable = new DevExpress.XtraGrid.GridControl();
            this.grdAvailable = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.grdSelected = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ctrSelected = new DevExpress.XtraGrid.GridControl();
            this.grdAvailSelected = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSelectedName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSelectedIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.buttonsPanel = new DevExpress.XtraEditors.PanelControl();
            this.bttForward = new DevExpress.XtraEditors.SimpleButton();
            this.bttBackward = new DevExpress.XtraEditors.SimpleButton();
            this.panel2 = new DevExpress.XtraEditors.PanelControl();
            this.ctrRubric = new DevExpress.XtraEditors.SpinEdit();
            this.bttDelete = new DevExpress.XtraEditors.SimpleButton();
            this.bttModify = new DevExpress.XtraEditors.SimpleButton();
            this.bttInsert = new DevExpress.XtraEditors.SimpleButton();
            this.ctrNameEN = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.ctrNameRU = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.ctrEdition = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            this.splitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrAvailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAvailable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAvailSelected)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).BeginInit();
            this.buttonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrRubric.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrNameEN.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrNameRU.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrEdition.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // splitter
            // 
            this.splitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitter.Location = new System.Drawing.Point(0, 0);
            this.splitter.Name = "splitter";
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.Controls.Add(this.ctrAvailable);
            this.splitter.Panel1.Text = "Panel1";
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.Controls.Add(this.ctrSelected);
            this.splitter.Panel2.Controls.Add(this.buttonsPanel);
            this.splitter.Panel2.Text = "Panel2";
            this.splitter.Size = new System.Drawing.Size(618, 359);
            this.splitter.SplitterPosition = 276;
            this.splitter.TabIndex = 9;
            this.splitter.Text = "splitter";
            // 
            // ctrAvailable
            // 
            this.ctrAvailable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrAvailable.EmbeddedNavigator.Name = "";
            this.ctrAvailable.Location = new System.Drawing.Point(0, 0);
            this.ctrAvailable.MainView = this.grdAvailable;
            this.ctrAvailable.Name = "ctrAvailable";
            this.ctrAvailable.Size = new System.Drawing.Size(272, 355);
            this.ctrAvailable.TabIndex = 0;
            this.ctrAvailable.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grdAvailable,
            this.grdSelected});
            this.ctrAvailable.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnDoubleClick);
            // 
            // grdAvailable
            // 
            this.grdAvailable.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colIndex});
            this.grdAvailable.GridControl = this.ctrAvailable;
            this.grdAvailable.GroupFormat = "[#image]{1}";
            this.grdAvailable.Name = "grdAvailable";
            this.grdAvailable.OptionsBehavior.Editable = false;
            this.grdAvailable.OptionsSelection.MultiSelect = true;
            this.grdAvailable.OptionsView.ShowAutoFilterRow = true;
            this.grdAvailable.OptionsView.ShowGroupPanel = false;
            this.grdAvailable.OptionsView.ShowIndicator = false;
            this.grdAvailable.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.OnFocusedRowChanged);
            // 
            // colName
            // 
            this.colName.Caption = "Диалекты";
            this.colName.FieldName = "CaptionId";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 1;
            this.colName.Width = 202;
            // 
            // colIndex
            // 
            this.colIndex.Caption = "Рубрика";
            this.colIndex.FieldName = "RubricCount";
            this.colIndex.Name = "colIndex";
            this.colIndex.Visible = true;
            this.colIndex.VisibleIndex = 0;
            this.colIndex.Width = 66;
            // 
            // grdSelected
            // 
            this.grdSelected.GridControl = this.ctrAvailable;
            this.grdSelected.Name = "grdSelected";
            // 
            // ctrSelected
            // 
            this.ctrSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrSelected.EmbeddedNavigator.Name = "";
            this.ctrSelected.Location = new System.Drawing.Point(39, -2);
            this.ctrSelected.MainView = this.grdAvailSelected;
            this.ctrSelected.Name = "ctrSelected";
            this.ctrSelected.Size = new System.Drawing.Size(295, 359);
            this.ctrSelected.TabIndex = 8;
            this.ctrSelected.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grdAvailSelected});
            this.ctrSelected.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OnBackwardDoubleClick);
            this.ctrSelected.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // grdAvailSelected
            // 
            this.grdAvailSelected.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSelectedName,
            this.colSelectedIndex});
            this.grdAvailSelected.GridControl = this.ctrSelected;
            this.grdAvailSelected.GroupFormat = "[#image]{1}";
            this.grdAvailSelected.Name = "grdAvailSelected";
            this.grdAvailSelected.OptionsBehavior.Editable = false;
            this.grdAvailSelected.OptionsSelection.MultiSelect = true;
            this.grdAvailSelected.OptionsView.ShowGroupPanel = false;
            this.grdAvailSelected.OptionsView.ShowIndicator = false;
            // 
            // colSelectedName
            // 
            this.colSelectedName.Caption = "Диалекты";
            this.colSelectedName.FieldName = "CaptionId";
            this.colSelectedName.Name = "colSelectedName";
            this.colSelectedName.Visible = true;
            this.colSelectedName.VisibleIndex = 1;
            this.colSelectedName.Width = 223;
            // 
            // colSelectedIndex
            // 
            this.colSelectedIndex.Caption = "Рубрика";
            this.colSelectedIndex.FieldName = "RubricCount";
            this.colSelectedIndex.Name = "colSelectedIndex";
            this.colSelectedIndex.Visible = true;
            this.colSelectedIndex.VisibleIndex = 0;
            this.colSelectedIndex.Width = 68;
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonsPanel.Controls.Add(this.bttForward);
            this.buttonsPanel.Controls.Add(this.bttBackward);
            this.buttonsPanel.Location = new System.Drawing.Point(2, 1);
            this.buttonsPanel.Name = "buttonsPanel";
            this.buttonsPanel.Size = new System.Drawing.Size(36, 353);
            this.buttonsPanel.TabIndex = 7;
            // 
            // bttForward
            // 
            this.bttForward.Location = new System.Drawing.Point(5, 165);
            this.bttForward.Name = "bttForward";
            this.bttForward.Size = new System.Drawing.Size(26, 23);
            this.bttForward.TabIndex = 5;
            this.bttForward.Text = ">";
            this.bttForward.Click += new System.EventHandler(this.OnTransfer);
            // 
            // bttBackward
            // 
            this.bttBackward.Location = new System.Drawing.Point(5, 194);
            this.bttBackward.Name = "bttBackward";
            this.bttBackward.Size = new System.Drawing.Size(26, 23);
            this.bttBackward.TabIndex = 6;
            this.bttBackward.Text = "<";
            this.bttBackward.Click += new System.EventHandler(this.OnInvert);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.labelControl3);
            this.panel2.Controls.Add(this.ctrRubric);
            this.panel2.Controls.Add(this.bttDelete);
            this.panel2.Controls.Add(this.bttModify);
            this.panel2.Controls.Add(this.bttInsert);
            this.panel2.Controls.Add(this.ctrNameEN);
            this.panel2.Controls.Add(this.labelControl1);
            this.panel2.Controls.Add(this.ctrNameRU);
            this.panel2.Controls.Add(this.labelControl2);
            this.panel2.Controls.Add(this.labelControl4);
            this.panel2.Controls.Add(this.ctrEdition);
            this.panel2.Location = new System.Drawing.Point(2, 365);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(616, 102);
            this.panel2.TabIndex = 10;
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Location = new System.Drawing.Point(400, 10);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(94, 13);
            this.labelControl3.TabIndex = 13;
            this.labelControl3.Text = "Номер рубрики:";
            // 
            // ctrRubric
            // 
            this.ctrRubric.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrRubric.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.ctrRubric.Location = new System.Drawing.Point(400, 24);
            this.ctrRubric.Name = "ctrRubric";
            this.ctrRubric.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.ctrRubric.Size = new System.Drawing.Size(120, 20);
            this.ctrRubric.TabIndex = 12;
            // 
            // bttDelete
            // 
            this.bttDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttDelete.Enabled = false;
            this.bttDelete.Location = new System.Drawing.Point(536, 74);
            this.bttDelete.Name = "bttDelete";
            this.bttDelete.Size = new System.Drawing.Size(75, 23);
            this.bttDelete.TabIndex = 11;
            this.bttDelete.Text = "Удалить";
            this.bttDelete.Click += new System.EventHandler(this.OnDelete);
            // 
            // bttModify
            // 
            this.bttModify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttModify.Enabled = false;
            this.bttModify.Location = new System.Drawing.Point(536, 45);
            this.bttModify.Name = "bttModify";
            this.bttModify.Size = new System.Drawing.Size(75, 23);
            this.bttModify.TabIndex = 8;
            this.bttModify.Text = "Сохранить";
            this.bttModify.Click += new System.EventHandler(this.OnApply);
            // 
            // bttInsert
            // 
            this.bttInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttInsert.Location = new System.Drawing.Point(536, 16);
            this.bttInsert.Name = "bttInsert";
            this.bttInsert.Size = new System.Drawing.Size(75, 23);
            this.bttInsert.TabIndex = 7;
            this.bttInsert.Text = "Вставить";
            this.bttInsert.Click += new System.EventHandler(this.OnInsert);
            // 
            // ctrNameEN
            // 
            this.ctrNameEN.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrNameEN.Location = new System.Drawing.Point(161, 69);
            this.ctrNameEN.Name = "ctrNameEN";
            this.ctrNameEN.Size = new System.Drawing.Size(231, 20);
            this.ctrNameEN.TabIndex = 5;
            this.ctrNameEN.EditValueChanged += new System.EventHandler(this.OnChange);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(161, 50);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(85, 13);
            this.labelControl1.TabIndex = 4;
            this.labelControl1.Text = "Название (ENG):";
            // 
            // ctrNameRU
            // 
            this.ctrNameRU.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctrNameRU.Location = new System.Drawing.Point(161, 24);
            this.ctrNameRU.Name = "ctrNameRU";
            this.ctrNameRU.Size = new System.Drawing.Size(233, 20);
            this.ctrNameRU.TabIndex = 3;
            this.ctrNameRU.EditValueChanged += new System.EventHandler(this.OnChange);
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(161, 5);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(84, 13);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Название (РУС):";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(5, 5);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(47, 13);
            this.labelControl4.TabIndex = 1;
            this.labelControl4.Text = "Издание:";
            // 
            // ctrEdition
            // 
            this.ctrEdition.Location = new System.Drawing.Point(5, 24);
            this.ctrEdition.Name = "ctrEdition";
            this.ctrEdition.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ctrEdition.Size = new System.Drawing.Size(150, 20);
            this.ctrEdition.TabIndex = 0;
            this.ctrEdition.EditValueChanged += new System.EventHandler(this.OnChange);
            // 
            // PickRubricControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.splitter);
            this.Name = "PickRubricControl";
            this.Size = new System.Drawing.Size(618, 467);
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ctrAvailable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAvailable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAvailSelected)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonsPanel)).EndInit();
            this.buttonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panel2)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrRubric.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrNameEN.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrNameRU.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctrEdition.Properties)).EndInit();
            this.ResumeLayout(false);

		}
    #endregion
  }
}
