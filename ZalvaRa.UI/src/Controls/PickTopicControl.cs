/*
 * Lets the user move topic artifacts between an available list and a selected list, and create,
 * edit or delete topics and supertopics from the panel below the grids. Callers set InitialList,
 * InitialSelectedList and optionally MaximumTopics, then call Initialize with an article; each
 * artifact becomes a TopicEntry row in one of two binding lists that back the grids, which group
 * rows by the ModifiedBy text. Adding and removing change the caller's InitialSelectedList in
 * place, so that list holds the selection afterwards. The radio group switches the editing panel
 * between supertopic mode (index 0, where the active item is a row's stream and the combo lists
 * all editions) and topic mode (the row's topic, with the article's streams as parents). Most
 * handlers finish by calling EnableSelectButtons or gvTopics_FocusedRowChanged, which bring button
 * states and editor fields back in line with the lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.ArtifactViews;
using System.Windows.Forms;
using ZalvaRa.CommonUI.Localization;
using DevExpress.XtraEditors;

using Evderen.PExplorer.Collections;

namespace ZalvaRa.UI.Controls
{
	public partial class PickTopicControl : DevExpress.XtraEditors.XtraUserControl
	{
    /// <summary>
    /// Joins a stream's display order and name into the ModifiedBy group text; order 4 and name
    /// "Tax" give "4 - Tax".
    /// </summary>
    private const string OrderNameSeparator = " - ";
		/// <summary>
		/// Rows of the left grid (gcTopics); entries are only added or removed, so the grid tracks
		/// them through BindingList notifications.
		/// </summary>
		private BindingList<TopicEntry> _topics = new BindingList<TopicEntry>();
		/// <summary>
		/// Rows of the right grid (gcSelectedTopics); kept in step with _initialSelectedList by the
		/// add, remove and delete handlers.
		/// </summary>
		private BindingList<TopicEntry> _selectedTopics = new BindingList<TopicEntry>();
    private List<TopicArtifact> _initialList;
    /// <summary>
    /// Owned by the caller but modified here: btnAdd_Click appends to it, while btnRemove_Click and
    /// btnDeleteTopic_Click remove from it.
    /// </summary>
    private List<TopicArtifact> _initialSelectedList;
    /// <summary>
    /// In supertopic mode this holds a row's stream, otherwise the row's topic; null when no data
    /// row is focused.
    /// </summary>
    private Artifact _activeTopic;
    /// <summary>
    /// int.MaxValue means no cap on the number of selected topics.
    /// </summary>
    private int _maximumTopics = int.MaxValue;
    /// <summary>
    /// Data source index of the focused left-grid row, or -1 when a group row or no row is focused.
    /// </summary>
    private int _focusedTopicIndex = -1;
    private Artifact _article;
    /// <summary>
    /// Disposed by the designer's Dispose override.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

		public PickTopicControl()
		{
      // Grids are bound only after InitializeComponent has created them; the lists stay the same
      // instances for the control's lifetime.
      InitializeComponent();
      gcTopics.DataSource = _topics;
      gcSelectedTopics.DataSource = _selectedTopics;
		}
    /// <summary>
    /// Appends without clearing; Initialize clears _topics first, so calling it twice does not
    /// duplicate rows.
    /// </summary>
    private void FillTopicTree()
    {
      foreach (var arti in _initialList)
        _topics.Add(ArtifactToTopicEntry(arti));
    }
    private void FillSelectedTopicTree()
    {
      foreach (var arti in _initialSelectedList)
        _selectedTopics.Add(ArtifactToTopicEntry(arti));
    }
    /// <summary>
    /// Builds a grid row from a topic, its stream and that stream's edition. Idx is the topic's
    /// display order and ID the stream's, while ModifiedBy is the group text. A stream with order 4
    /// named "Tax" gives ID 4 and ModifiedBy "4 - Tax". int.Parse throws if either DisplayOrder
    /// does not print as an integer.
    /// </summary>
    private TopicEntry ArtifactToTopicEntry(TopicArtifact x)
    {
      Artifact stream = x[CommonParam.Stream] as Artifact;
      Artifact edition = stream[CommonParam.Edition] as Artifact;
      TopicEntry entry = new TopicEntry();
      entry.Idx = int.Parse(x[CommonParam.DisplayOrder].ToString());
      entry.Topic = x;
      entry.Description = x.GetName(Program.GetBalanceCore().ActiveLanguage);
      entry.TopicType = stream;
      entry.ID = int.Parse(stream[CommonParam.DisplayOrder].ToString());
      entry.ModifiedBy = stream[CommonParam.DisplayOrder].ToString() + OrderNameSeparator + stream.GetName(Program.GetBalanceCore().ActiveLanguage);
      entry.Subscriber = edition;
      entry.SaleTasks = edition.GetName(Program.GetBalanceCore().ActiveLanguage);

      return entry;
    }

    /// <summary>
    /// Maps grid row handles to topic artifacts. A group row is expanded recursively into its child
    /// handles, so selecting one group adds all its topics, including those in nested groups.
    /// Negative handles that are not group rows are skipped. If a group row and one of its rows are
    /// both selected, that topic appears twice; the callers tolerate this through Contains and
    /// List.Remove.
    /// </summary>
    private List<TopicArtifact> GetTopicsFromView(DevExpress.XtraGrid.Views.Grid.GridView gridview, BindingList<TopicEntry> source, int[] rowHandles)
    {
      List<TopicArtifact> result = new List<TopicArtifact>();
      // GetChildRowHandles returns null for a group without children, which ends up here as an
      // empty result.
      if (rowHandles == null) return result;

      foreach (int rowHandle in rowHandles)
      {
        if (gridview.IsGroupRow(rowHandle))
        {
          result.AddRange(GetTopicsFromView(gridview, source, GetChildRowHandles(gridview, rowHandle)));
        }
        else
        {
          // gridview.GetDataSourceRowIndex(rowHandle) determines the correct index of the element even if sorted or filtered
          if (rowHandle >= 0) result.Add((TopicArtifact)source[gridview.GetDataSourceRowIndex(rowHandle)].Topic);
        }
      }
      return result;
    }

    /// <summary>
    /// Returns null instead of an empty array when the group has no children.
    /// </summary>
    private int[] GetChildRowHandles(DevExpress.XtraGrid.Views.Grid.GridView gridview, int groupHandle)
    {
      if (gridview.GetChildRowCount(groupHandle) == 0)
        return null;

      int[] rowHandles = new int[gridview.GetChildRowCount(groupHandle)];
      for (int i = 0; i < rowHandles.Length; ++i)
      {
        rowHandles[i] = gridview.GetChildRowHandle(groupHandle, i);
      }
      return rowHandles;
    }
    /// <summary>
    /// Removes only the first entry whose topic equals the artifact; no entry matching leaves the
    /// list unchanged.
    /// </summary>
    private void RemoveFromBindingList(BindingList<TopicEntry> bindingList, TopicArtifact artifact)
    {
      for (int i = 0; i < bindingList.Count; ++i)
      {
        if (bindingList[i].Topic.Equals(artifact))
        {
          bindingList.RemoveAt(i);
          break;
        }
      }
    }

    #region Property Publics
    public List<TopicArtifact> InitialList
    {
      get { return this._initialList; }
      set { this._initialList = value; }
    }

    public List<TopicArtifact> InitialSelectedList
    {
      get { return this._initialSelectedList; }
      set { this._initialSelectedList = value; }
    }

    /// <summary>
    /// Changing it does not update the buttons until the next Initialize, add or remove.
    /// </summary>
    public int MaximumTopics
    {
      get { return this._maximumTopics; }
      set { this._maximumTopics = value; }
    }
    #endregion

    #region Property Privates
    private Artifact Article
    {
      get { return this._article; }
      set { this._article = value; }
    }
		#endregion
    
    #region Methods
    /// <summary>
    /// Article is set before the mode handler runs, because topic mode reads its streams from
    /// Article. Null lists are replaced by empty ones that the caller can read back through the
    /// properties. Clearing the binding lists allows repeated calls, and EnableSelectButtons runs
    /// last so it sees the final counts.
    /// </summary>
    public void Initialize(Artifact article)
		{
      this.Article = article;
      if (this.InitialList == null)
        this.InitialList = new List<TopicArtifact>();
      if (this.InitialSelectedList == null)
        this.InitialSelectedList = new List<TopicArtifact>();
      _topics.Clear();
      _selectedTopics.Clear();
      // Refills the parent combo for the current mode and resets the active topic before any rows
      // exist.
      rbSupertopic_SelectedIndexChanged(null, null);
      this.FillTopicTree();
      this.FillSelectedTopicTree();
      this.EnableSelectButtons();
    }

    public void Shutdown()
		{
		}
    
    public void ExpandAll()
		{
      gvTopics.ExpandAllGroups();
		}
    
    public void ExpandSelected()
		{
      gvSelectedTopics.ExpandAllGroups();
		}
		#endregion

    /// <summary>
    /// Also reached by double-clicking the left grid, so the Enabled check stops adds once the cap
    /// is reached.
    /// </summary>
    private void btnAdd_Click(object sender, EventArgs e)
    {
      int[] selRows;
      List<TopicArtifact> topics;

      if (!btnAdd.Enabled)
        return;

      // With nothing selected, the focused row is used instead; a focused group row adds all its
      // topics, and a negative non-group handle adds nothing.
      selRows = gvTopics.GetSelectedRows();

      if (selRows.Length == 0)
      {
        // if there are no selected rows, insert the focused row
        selRows = new int[] { gvTopics.FocusedRowHandle };
      }

      topics = GetTopicsFromView(gvTopics, _topics, selRows);

      // Caps the total number of selected topics. With a maximum of 3, 2 already selected and 5 new
      // rows picked, only 1 is added, which gives 3 in all.
      for (int i = 0; i < topics.Count && _selectedTopics.Count < this.MaximumTopics; i++)
        if (!this._initialSelectedList.Contains(topics[i]))
        {
          this._initialSelectedList.Add(topics[i]);
          _selectedTopics.Add(ArtifactToTopicEntry(topics[i]));
        }
      this.EnableSelectButtons();
    }

    /// <summary>
    /// Also reached by double-click and the Delete key on the right grid, so the Enabled check
    /// blocks removal from an empty list.
    /// </summary>
    private void btnRemove_Click(object sender, EventArgs e)
    {
      int[] selRows;
      List<TopicArtifact> topics;

      if (!btnRemove.Enabled)
        return;
      
      selRows = gvSelectedTopics.GetSelectedRows();

      if (selRows.Length == 0)
      {
        // if there are no selected rows, insert the focused row
        selRows = new int[] { gvSelectedTopics.FocusedRowHandle };
      }

      topics = GetTopicsFromView(gvSelectedTopics, _selectedTopics, selRows);

      // List.Remove and RemoveFromBindingList both do nothing for a topic that is already gone, so
      // a topic listed twice is harmless.
      foreach (TopicArtifact topic in topics)
      {
        this._initialSelectedList.Remove(topic);
        RemoveFromBindingList(_selectedTopics, topic);
      }
      this.EnableSelectButtons();
    }

    /// <summary>
    /// Add is allowed while the count is below the cap (2 of 3 enables it, 3 of 3 disables it);
    /// Remove needs at least one selected row.
    /// </summary>
    private void EnableSelectButtons()
    {
      btnAdd.Enabled = _selectedTopics.Count < MaximumTopics;
      btnRemove.Enabled = _selectedTopics.Count != 0;
    }

    private void gcSelectedTopics_KeyDown(object sender, KeyEventArgs e)
    {
      // KeyData includes modifiers, so only a bare Delete key triggers removal.
      if (e.KeyData == Keys.Delete)
        btnRemove_Click(sender, null);
    }

    private void gcTopics_DoubleClick(object sender, EventArgs e)
    {
      btnAdd_Click(this, null);
    }

    private void gcSelectedTopics_DoubleClick(object sender, EventArgs e)
    {
      btnRemove_Click(this, null);
    }

    #region Properties for Editing a Topic
    private Artifact ActiveTopic
    {
      get { return this._activeTopic; }
    }

    /// <summary>
    /// Fills the editor from the active item. Setting the combo and text boxes raises their
    /// EditValueChanged, which runs cbxTopic_SelectedValueChanged and re-evaluates the Create
    /// button.
    /// </summary>
    private void SetActiveTopic(Artifact activeTopic)
    {
      this._activeTopic = activeTopic;

      // if there is no topic selected, we have to disable the buttons
      btnEditTopic.Enabled = btnDeleteTopic.Enabled = !(this._activeTopic == null);

      if (this._activeTopic == null)
      {
        // if there is no topic selected, clear textboxes and set cbx to empty
        this.cbxTopic.SelectedIndex = -1;
        this.tbDescription.Text = tbTitle.Text = String.Empty;
        this.spinner.Value = 0;
      }
      else
      {
        // fill the controls with the values from the selected topic
        cbxTopic.SelectedItem = PLinq.FirstOrDefault(cbxTopic.Properties.Items, this.rbSupertopic.SelectedIndex == 0 ? 
          new Predicate<object>(ArtifactPredicateForSuperTopics) :
          new Predicate<object>(ArtifactPredicateForTopics));
        this.tbDescription.Text = this._activeTopic[CommonParam.RemarkEnglish].ToString();
        this.tbTitle.Text = this._activeTopic[CommonParam.Data].ToString();
        // int.Parse throws if DisplayOrder does not print as an integer.
        this.spinner.Value = int.Parse(_activeTopic[CommonParam.DisplayOrder].ToString());
      }
    }

    /// <summary>
    /// Other methods call this with null arguments to re-read the focused row after the mode or the
    /// lists change. The data source index is used because sorting and grouping change the row
    /// order on screen.
    /// </summary>
    private void gvTopics_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
    {
      if (gvTopics.FocusedRowHandle >= 0 && !gvTopics.IsGroupRow(gvTopics.FocusedRowHandle))
      {
        _focusedTopicIndex = gvTopics.GetDataSourceRowIndex(gvTopics.FocusedRowHandle);
        SetActiveTopic(rbSupertopic.SelectedIndex == 0 ?
          (Artifact)_topics[_focusedTopicIndex].TopicType : 
          (Artifact)_topics[_focusedTopicIndex].Topic);
      }
      else
      {
        _focusedTopicIndex = -1;
        SetActiveTopic(null);
      }
    }

    private void btnEditTopic_Click(object sender, EventArgs e)
    {
      // The user confirms first, then all fields must be filled; either refusal leaves the
      // artifact unchanged.
      if (!AskYesNo("edit_topic_isubtopic") || !CheckForEmptyFields(true))
        return;
      this.ActiveTopic[CommonParam.Data] = this.tbTitle.Text;
      this.ActiveTopic[CommonParam.RemarkEnglish] = this.tbDescription.Text;
      this.ActiveTopic[CommonParam.DisplayOrder] = this.spinner.Value;
      // Field values are saved before reparenting, so they persist even when the parent stays the
      // same.
      this.ActiveTopic.Save();
      
      if (rbSupertopic.SelectedIndex == 0)
      {
        // remove from old parent, check if he disconnected from itself
        // and attach it to the new parent
        if (!_activeTopic[CommonParam.TZ_IMatches].Equals(((ArtifactWrap)cbxTopic.SelectedItem).Artif))
        {
          ArtifactCollection topicsToBeRemoved = (ArtifactCollection)((Artifact)_activeTopic[CommonParam.TZ_IMatches])[CommonParam.TT_ISubtopics_Subtopic];
          ArtifactCollection topicsToBeAttached = (ArtifactCollection)(((ArtifactWrap)cbxTopic.SelectedItem).Artif)[CommonParam.TT_ISubtopics_Subtopic];
          if (!topicsToBeRemoved.IsLoaded) topicsToBeRemoved.StartLoadingSync();
          if (!topicsToBeAttached.IsLoaded) topicsToBeAttached.StartLoadingSync();
          topicsToBeRemoved.DisconnectChild(_activeTopic);
          topicsToBeAttached.AddExistingChild(_activeTopic);
          topicsToBeRemoved.Invalidate();
          topicsToBeAttached.Invalidate();
        }
      }
      else
      {
        // if the new parent is different from the current
        if (!_activeTopic[CommonParam.TT_ISubtopics_Artifact].Equals(((ArtifactWrap)cbxTopic.SelectedItem).Artif))
        {
          Artifact newStream = ((ArtifactWrap)cbxTopic.SelectedItem).Artif;
          // remove from old parent, check if he disconnected from itself
          // and attach it to the new parent
          ArtifactCollection topicsToBeRemoved = (ArtifactCollection)((Artifact)_activeTopic[CommonParam.TT_ISubtopics_Artifact])[CommonParam.TZ_IMatches_Topic];
          ArtifactCollection topicsToBeAttached = (ArtifactCollection)newStream[CommonParam.TZ_IMatches_Topic];
          if (!topicsToBeRemoved.IsLoaded) topicsToBeRemoved.StartLoadingSync();
          if (!topicsToBeAttached.IsLoaded) topicsToBeAttached.StartLoadingSync();
          topicsToBeRemoved.DisconnectChild(_activeTopic);
          topicsToBeAttached.AddExistingChild(_activeTopic);
          topicsToBeRemoved.Invalidate();
          topicsToBeAttached.Invalidate();

          // also update the gridtable
          TopicEntry topicEntry = PLinq.FirstOrDefault(_topics, new Predicate<TopicEntry>(TopicPredicate));
          topicEntry.TopicType = newStream;
          topicEntry.ModifiedBy = newStream[CommonParam.DisplayOrder].ToString() + OrderNameSeparator +
            newStream.GetName(Program.GetBalanceCore().ActiveLanguage);
          topicEntry.ID = Int32.Parse(newStream[CommonParam.DisplayOrder].ToString());
          gvTopics.RefreshData();
        }
      }
    }
    #endregion

    #region Properties for Creating a Topic
    /// <summary>
    /// Shared EditValueChanged handler of the combo, title and description boxes. Create is enabled
    /// only when all three are filled and no existing child of the chosen parent has the same title
    /// or the same remark. With a child titled "A" with remark "B", typing title "A" and remark "C"
    /// still disables Create, because one match is enough.
    /// </summary>
    private void cbxTopic_SelectedValueChanged(object sender, EventArgs e)
    {
      if (!CheckForEmptyFields(false))
      {
        btnCreateTopic.Enabled = false;
        return;
      }

      Artifact selectedParent = ((ArtifactWrap)cbxTopic.SelectedItem).Artif;
      // In supertopic mode the parent is an edition and its children are supertopics; in topic
      // mode the parent is a stream and its children are topics.
      ArtifactCollection children = (ArtifactCollection)(rbSupertopic.SelectedIndex == 0 ?
        selectedParent[CommonParam.TT_ISubtopics_Subtopic] : selectedParent[CommonParam.TZ_IMatches_Topic]);
      if (!children.IsLoaded)
        children.StartLoadingSync();
      // a topic/supertopic can only be created if there is none with this name or description
      Artifact presentTopic = PLinq.FirstOrDefault(children.Artifacts, new Predicate<Artifact>(ArtifactPredicateForExistence));
      btnCreateTopic.Enabled = presentTopic == null;
    }

    /// <summary>
    /// showBox is false for the live check on each edit, so a message box only appears when the
    /// user presses Edit or Create.
    /// </summary>
    private bool CheckForEmptyFields(bool showBox)
    {
      if (cbxTopic.SelectedItem == null || String.IsNullOrEmpty(this.tbTitle.Text) || String.IsNullOrEmpty(this.tbDescription.Text))
      {
        if (showBox)
          XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("NotAllFields", Program.GetBalanceCore().ActiveLanguage),
            StringLocalizer.Instance.GetString("DataRecord", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Repeats the duplicate check and reports it in a message box, because the button state was
    /// computed at the last edit.
    /// </summary>
    private void btnCreateTopic_Click(object sender, EventArgs e)
    {
      if (!this.CheckForEmptyFields(true))
        return;

      Artifact selectedsupertopic = ((ArtifactWrap)cbxTopic.SelectedItem).Artif;
      ArtifactCollection subtopicsOfSupertopic = (ArtifactCollection)(this.rbSupertopic.SelectedIndex == 0 ? 
        selectedsupertopic[CommonParam.TT_ISubtopics_Subtopic] : selectedsupertopic[CommonParam.TZ_IMatches_Topic]);
      if (!subtopicsOfSupertopic.IsLoaded)
        subtopicsOfSupertopic.StartLoadingSync();
      // check if there is already a topic/supertopic with this name and description
      Artifact presentTopic = PLinq.FirstOrDefault(subtopicsOfSupertopic.Artifacts, new Predicate<Artifact>(ArtifactPredicateForExistence));
      if (presentTopic != null)
      {
        XtraMessageBox.Show(this, StringLocalizer.Instance.GetString("TopicAlreadyExists", Program.GetBalanceCore().ActiveLanguage), 
          StringLocalizer.Instance.GetString("DataRecord", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.OK, MessageBoxIcon.Error);
        return;
      }

      //this topic is new, so let's create it and put it to the grid
      ArtifactStub newTopic = subtopicsOfSupertopic.AddNewChild();
      newTopic[CommonParam.RemarkEnglish] = this.tbDescription.Text;
      newTopic[CommonParam.Data] = this.tbTitle.Text;
      newTopic[CommonParam.DisplayOrder] = this.spinner.Value;
      // A new supertopic gets no grid row, since rows are topics; only the cached supertopic
      // search is invalidated.
      if (this.rbSupertopic.SelectedIndex == 0)
      {
        subtopicsOfSupertopic.SaveChild(newTopic);
        SearchArtifact.GetAllSuperTopics.Result.Invalidate();
      }
      else
      {
        // A new topic is added to the left grid right away, built from the saved artifact.
        _topics.Add(ArtifactToTopicEntry((TopicArtifact)subtopicsOfSupertopic.SaveChild(newTopic)));
        SearchArtifact.GetAllTopics.Result.Invalidate();
      }
      // Re-evaluates the Create button against the parent's children after the save.
      cbxTopic_SelectedValueChanged(null, null);
    }
    #endregion

    #region Properties for Deleting a Topic
    /// <summary>
    /// content is a localization key; only a Yes answer returns true.
    /// </summary>
    private bool AskYesNo(string content)
    {
      return XtraMessageBox.Show(this, StringLocalizer.Instance.GetString(content, Program.GetBalanceCore().ActiveLanguage),
               StringLocalizer.Instance.GetString("areyousure", Program.GetBalanceCore().ActiveLanguage), MessageBoxButtons.YesNo, MessageBoxIcon.Question)
             == DialogResult.Yes;
    }

    /// <summary>
    /// The Delete button is only enabled when an active item exists, so _activeTopic is not null
    /// here.
    /// </summary>
    private void btnDeleteTopic_Click(object sender, EventArgs e)
    {
      ArtifactCollection topicsToBeRemoved;
      List<TopicEntry> entriesToBeRemoved;

      if (!AskYesNo(rbSupertopic.SelectedIndex == 0 ? "really_want_to_delete_supertopic" : "really_want_to_delete_topic"))
        return;

      // The collection that owns the active item: the edition's supertopics in supertopic mode,
      // the stream's topics in topic mode.
      topicsToBeRemoved = rbSupertopic.SelectedIndex == 0 ? 
        (ArtifactCollection)((Artifact)_activeTopic[CommonParam.Edition])[CommonParam.TT_ISubtopics_Subtopic] :
        (ArtifactCollection)((Artifact)_activeTopic[CommonParam.TT_ISubtopics_Artifact])[CommonParam.TZ_IMatches_Topic];
      // A supertopic's topics are deleted with it.
      if (rbSupertopic.SelectedIndex == 0)
      {
        ArtifactCollection subtopics = (ArtifactCollection)_activeTopic[CommonParam.TZ_IMatches_Topic];
        if (!subtopics.IsLoaded) subtopics.StartLoadingSync();
        // The children are copied into a new list first, so the loop does not enumerate the
        // collection it deletes from.
        foreach (Artifact topic in new List<Artifact>(subtopics.Artifacts)) subtopics.DeleteChild(topic);
      }
      // Deleting through a loaded owner collection keeps that collection's contents current;
      // otherwise the artifact deletes itself.
      if (topicsToBeRemoved.IsLoaded)
        topicsToBeRemoved.DeleteChild(_activeTopic);
      else 
        _activeTopic.Delete();
      // All rows whose stream is the deleted supertopic go, from both grids and from the caller's
      // selection. Both searches are invalidated because the supertopic's topics were deleted with
      // it.
      if (rbSupertopic.SelectedIndex == 0)
      {
        entriesToBeRemoved = new List<TopicEntry>();
        entriesToBeRemoved.AddRange(PLinq.Where(_topics, new Predicate<TopicEntry>(TopicEntryPredicate)));
        entriesToBeRemoved.AddRange(PLinq.Where(_selectedTopics, new Predicate<TopicEntry>(TopicEntryPredicate)));
        foreach (TopicEntry entry in entriesToBeRemoved)
        {
          _topics.Remove(entry);
          _selectedTopics.Remove(entry);
          this._initialSelectedList.Remove((TopicArtifact)entry.Topic);
        }
        SearchArtifact.GetAllSuperTopics.Result.Invalidate();
        SearchArtifact.GetAllTopics.Result.Invalidate();
      }
      else
      {
        // Topic mode removes the single row for the topic from each grid and from the caller's
        // selection.
        TopicEntry entryToBeRemoved = PLinq.FirstOrDefault(_topics, new Predicate<TopicEntry>(TopicPredicate));
        _topics.Remove(entryToBeRemoved);
        this._initialSelectedList.Remove((TopicArtifact)_activeTopic);
        RemoveFromBindingList(_selectedTopics, (TopicArtifact)_activeTopic);
        SearchArtifact.GetAllTopics.Result.Invalidate();
      }
      this.EnableSelectButtons();
      // Refreshes the editor for whichever row is now focused, or clears it.
      gvTopics_FocusedRowChanged(null, null);
    }
    #endregion

    #region Search Filter
    /// <summary>
    /// Accepts "year/number" text such as "1999/4" and focuses the first row whose StreamOrder is
    /// 1999 and ID (the parent order) is 4. Any non-digit counts as the separator, and anything after
    /// the second number is ignored.
    /// </summary>
    private void tbSearchBar_TextChanged(object sender, EventArgs e)
    {
      string text = this.tbSearchBar.Text;
      int year = 0, stream = 0;

      // An empty box leaves the focus and selection as they are.
      if (String.IsNullOrEmpty(text))
        return;

      // extract year and stream, example: 1999/4
      int posOfSlash = -1;
      int posAfterNumber = -1;
      // The first non-digit is taken as the separator; for "1999/4x" it is at index 4.
      for (int i = 0; i < text.Length; ++i)
      {
        if (!Char.IsDigit(text[i]))
        {
          posOfSlash = i;
          break;
        }
      }
      // No separator, or nothing after it, means no second number yet.
      if (posOfSlash == -1 || posOfSlash == text.Length - 1)
        return;

      for (int i = posOfSlash + 1; i < text.Length; ++i)
      {
        if (!Char.IsDigit(text[i]))
        {
          posAfterNumber = i;
          break;
        }
      }
      // Without a second non-digit the number runs to the end of the text; in "1999/4x" it ends at
      // index 6.
      posAfterNumber = posAfterNumber == -1 ? text.Length : posAfterNumber;
      
      // A difference below 2 means no digit follows the separator, as in "1999//4".
      if ((posAfterNumber - posOfSlash) < 2)
        return;

      string year_str = text.Substring(0, posOfSlash);
      string stream_str = text.Substring(posOfSlash + 1, posAfterNumber - posOfSlash - 1);

      // Fails for an empty year such as "/4" or numbers too large for Int32, so the focus is not
      // changed.
      if (!Int32.TryParse(year_str, out year) || !Int32.TryParse(stream_str, out stream)) 
        return;

      int rowWithExpr = -1;
      // Scans data rows in view order and stops at the first match; the cell values are unboxed
      // directly as int.
      for (int i = 0; i < gvTopics.DataRowCount; ++i)
      {
        int rowYear = (int)gvTopics.GetRowCellValue(gvTopics.GetRowHandle(i), "StreamOrder");
        int rowStream = (int)gvTopics.GetRowCellValue(gvTopics.GetRowHandle(i), "ID");
        
        if (rowStream == stream && rowYear == year)
        {
          rowWithExpr = i;
          break;
        }
      }
      		
			if (rowWithExpr == -1)
				return;
			
      // Collapsing all groups and expanding only the match's group leaves only that group open.
      gvTopics.ClearSelection();
      gvTopics.CollapseAllGroups();
      int parentRowHandle = gvTopics.GetParentRowHandle(gvTopics.GetRowHandle(rowWithExpr));
      gvTopics.ExpandGroupRow(parentRowHandle);
      gvTopics.FocusedRowHandle = gvTopics.GetRowHandle(rowWithExpr);
      gvTopics.SelectRow(gvTopics.GetRowHandle(rowWithExpr));
    }
    #endregion

    #region Handling Supertopics or Topics
    /// <summary>
    /// The combo is cleared and refilled for the new mode. Supertopic mode lists every edition,
    /// loading the search result synchronously if needed; topic mode lists the article's streams
    /// sorted by AWComparer, which needs Article to be set.
    /// </summary>
    private void rbSupertopic_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.cbxTopic.Properties.Items.Clear();
      this.lblParentTopic.Text = rbSupertopic.SelectedIndex == 0 ? "Supertopic" : "Topic";

      if (rbSupertopic.SelectedIndex == 0)
      {
        if (!SearchArtifact.GetAllEditions.Result.IsLoaded)
          SearchArtifact.GetAllEditions.Result.StartLoadingSync();
        foreach (Artifact stream in SearchArtifact.GetAllEditions.Result.Artifacts)
        {
          Artifact x = stream;
          cbxTopic.Properties.Items.Add(new ArtifactWrap(x));
        }
      }
      else
      {
        ArtifactCollection streams = (ArtifactCollection)Article[CommonParam.AT_ITopics_Matters];
        if (!streams.IsLoaded)
          streams.StartLoadingSync();

        List<ArtifactWrap> streamstrong = new List<ArtifactWrap>();

        foreach (Artifact stream in streams.Artifacts)
        {
          Artifact x = stream;
          streamstrong.Add(new ArtifactWrap(x));
        }
        streamstrong.Sort(new AWComparer());
        cbxTopic.Properties.Items.AddRange(streamstrong);
      }

      // The active item differs by mode (stream or topic), so the focused row is read again.
      gvTopics_FocusedRowChanged(null, null);
    }
    #endregion

    #region Predicates
    /// <summary>
    /// Matches the combo item holding the active supertopic's current edition.
    /// </summary>
    private bool ArtifactPredicateForSuperTopics(object x)
    {
      return ((ArtifactWrap)x).Artif.Equals(_activeTopic[CommonParam.TZ_IMatches]);
    }

    /// <summary>
    /// Matches the combo item holding the active topic's current stream.
    /// </summary>
    private bool ArtifactPredicateForTopics(object x)
    {
      return ((ArtifactWrap)x).Artif.Equals(_activeTopic[CommonParam.TT_ISubtopics_Artifact]);
    }

    /// <summary>
    /// An OR test: a child that matches either the title or the remark counts as already present.
    /// </summary>
    private bool ArtifactPredicateForExistence(Artifact x)
    {
      return x[CommonParam.Data].ToString() == this.tbTitle.Text || x[CommonParam.RemarkEnglish].ToString() == this.tbDescription.Text;
    }

    /// <summary>
    /// Finds the grid row whose topic is the active item.
    /// </summary>
    private bool TopicPredicate(TopicEntry x)
    {
      return x.Topic.Equals(ActiveTopic);
    }

    /// <summary>
    /// Finds the grid rows whose stream is the active item, used when a supertopic is deleted.
    /// </summary>
    private bool TopicEntryPredicate(TopicEntry x)
    {
      return x.TopicType.Equals(ActiveTopic);
    }
    #endregion
  }
}
