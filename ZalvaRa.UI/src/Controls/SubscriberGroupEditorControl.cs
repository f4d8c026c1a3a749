using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using ZalvaRa.UI.Utils;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.UI.Forms;

namespace ZalvaRa.UI.Controls
{
  /// <summary>
  /// Edits which lists a subscriber goes to by moving wrapped lists between "available" and
  /// "subscribed" boxes; the list with ID 1 is never shown in either box.
  /// </summary>
  public class SubscriberGroupEditorControl : DevExpress.XtraEditors.XtraUserControl
  {
    #region fields

    private ListBoxControl lbGroupSource;
    private ListBoxControl lbGroupTarget;

    /// <summary>
    /// An group for which we want to edit which other groups
    /// it subscribes to.
    /// </summary>
    private GroupArtifact groupReceiver = null;

    /// <summary>
    /// A reference to a form which opened this group editor.
    /// </summary>
    private SubscribersManagementForm parentForm = null;

    /// <summary>
    /// All existing groups.
    /// </summary>
    private List<GroupArtifact> allGroups = null;

    private DevExpress.XtraEditors.SimpleButton button1;
    private DevExpress.XtraEditors.SimpleButton button2;

    #endregion
    #region methods

    /// <summary>
    /// A public constructor.
    /// </summary>
    public SubscriberGroupEditorControl()
    {
      InitializeComponent();

      // Initializes lists source of the skins
      DevExpress.UserSkins.BonusSkins.Register();
      DevExpress.UserSkins.OfficeSkins.Register();
    }

    /// <summary>
    /// Sets a list of groups.
    /// </summary>
    /// <param name="groups">A list of groups.</param>
    public void SetGroups(List<GroupArtifact> groups)
    {
      // The list is kept by reference, not copied; SetGroups must run before
      // RefreshAvailableGroupItems, which reads allGroups and groupReceiver.
      this.allGroups = groups;

      // Find the 'master' group
      this.groupReceiver = groups.Find(delegate(GroupArtifact x) 
      {
        // If no list has ID 1, groupReceiver stays null and RefreshAvailableGroupItems throws on
        // groupReceiver.ID.
        return x.ID == 1;
      });
    }

    /// <summary>
    /// Refreshes the group editor.
    /// </summary>
    /// <param name="groupsReceiverSubscribesTo"></param>
    public void RefreshAvailableGroupItems(List<GroupArtifact> groupsReceiverSubscribesTo)
    {
      // Both boxes are cleared first so a repeated refresh never shows a list twice.
      this.lbGroupTarget.Items.Clear();
      this.lbGroupSource.Items.Clear();
      
      foreach (GroupArtifact g in this.allGroups)
      {
        // The receiver is skipped so it can never be moved into either box.
        if (g.ID == this.groupReceiver.ID) continue;

        // Contains uses GroupArtifact equality, so a list counts as subscribed only if it equals
        // an entry in the given list.
        if (groupsReceiverSubscribesTo.Contains(g))
          this.lbGroupTarget.Items.Add(new GroupArtifactWrapper(g));
        else
          this.lbGroupSource.Items.Add(new GroupArtifactWrapper(g));
      }
    }

    /// <summary>
    /// Gets a selected list of groups.
    /// </summary>
    /// <returns>A list of selected groups which to subscribe to.</returns>
    public List<GroupArtifact> GetSelectedGroups()
    {
      List<GroupArtifact> selected = new List<GroupArtifact>();
      
      // Every item in the target box must be a GroupArtifactWrapper, or the cast in the loop
      // throws.
      foreach (GroupArtifactWrapper gaw in this.lbGroupTarget.Items)
      {
        selected.Add((GroupArtifact)gaw.GetGroup());
      }
      
      // An empty target box yields the receiver alone, so the result always holds at least one
      // list; with two lists chosen it holds exactly those two.
      if (selected.Count == 0)
        selected.Add(this.groupReceiver);

      return selected;
    }

    /// <summary>
    /// Sets a parent form.
    /// </summary>
    /// <param name="form">A parent form which uses this group editor.</param>
    public void SetParentForm(SubscribersManagementForm form)
    {
      this.parentForm = form;
    }

    #region GUI event handlers

    private void btnGroupMoveRight_Click(object sender, EventArgs e)
    {
      ///
      /// Copy objects because C# doesn't allow deleting objects
      /// from collection while it's being iterated.
      ///
      List<object> selobj = new List<object>();
      // The selection is copied first because removing items from the source box changes
      // SelectedItems while it is being read.
      for (int i = 0; i < this.lbGroupSource.SelectedItems.Count; i++)
      {
        selobj.Add(lbGroupSource.SelectedItems[i]);
      }
      
      ///
      /// Perform item transfer from one ListBox to another.
      ///
      foreach (object o in selobj)
      {
        lbGroupTarget.Items.Add(o);
        // Add comes before Remove, so the item is never held by neither box.
        lbGroupSource.Items.Remove(o);
      }
    }
    
    private void btnGroupMoveLeft_Click(object sender, EventArgs e)
    {
      ///
      /// Copy objects because C# doesn't allow deleting objects
      /// from collection while it's being iterated.
      ///
      List<object> selobj = new List<object>();
      for (int i = 0; i < this.lbGroupTarget.SelectedItems.Count; i++)
      {
        selobj.Add(this.lbGroupTarget.SelectedItems[i]);
      }
      
      ///
      /// Perform item transfer from one ListBox to another.
      ///
      foreach (object o in selobj)
      {
        this.lbGroupSource.Items.Add(o);
        this.lbGroupTarget.Items.Remove(o);
      }
    }
    
    private void lbGroupSource_DoubleClick(object sender, EventArgs e)
    {
      this.btnGroupMoveRight_Click(sender, e);
    }
    
    private void lbGroupTarget_DoubleClick(object sender, EventArgs e)
    {
      this.btnGroupMoveLeft_Click(sender, e);
    }
    
    /// <summary>
    /// Despite the name, this moves only the selected items, the same as a double click.
    /// </summary>
    private void btnGroupMoveAllRight_Click(object sender, EventArgs e)
    {
      this.btnGroupMoveRight_Click(sender, e);
    }
    
    /// <summary>
    /// Moves only the selected items back, like btnGroupMoveAllRight_Click.
    /// </summary>
    private void btnGroupMoveAllLeft_Click(object sender, EventArgs e)
    {
      this.btnGroupMoveLeft_Click(sender, e);
    }

    #endregion

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      
      base.Dispose(disposing);
    }

    #region autogenerated method titled InitializeComponent

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lbGroupSource = new DevExpress.XtraEditors.ListBoxControl();
      this.lbGroupTarget = new DevExpress.XtraEditors.ListBoxControl();
      this.button1 = new DevExpress.XtraEditors.SimpleButton();
      this.button2 = new DevExpress.XtraEditors.SimpleButton();
      this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.lbGroupSource)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.lbGroupTarget)).BeginInit();
      this.SuspendLayout();
      // 
      // lbGroupSource
      // 
      this.lbGroupSource.Location = new System.Drawing.Point(21, 60);
      this.lbGroupSource.Name = "lbGroupSource";
      this.lbGroupSource.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.lbGroupSource.Size = new System.Drawing.Size(120, 217);
      this.lbGroupSource.TabIndex = 0;
      this.lbGroupSource.DoubleClick += new System.EventHandler(this.lbGroupSource_DoubleClick);
      // 
      // lbGroupTarget
      // 
      this.lbGroupTarget.Location = new System.Drawing.Point(179, 60);
      this.lbGroupTarget.Name = "lbGroupTarget";
      this.lbGroupTarget.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.lbGroupTarget.Size = new System.Drawing.Size(120, 217);
      this.lbGroupTarget.TabIndex = 1;
      this.lbGroupTarget.DoubleClick += new System.EventHandler(this.lbGroupTarget_DoubleClick);
      // 
      // button1
      // 
      this.button1.Location = new System.Drawing.Point(147, 134);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(26, 23);
      this.button1.TabIndex = 2;
      this.button1.Text = ">";
      this.button1.Click += new System.EventHandler(this.btnGroupMoveAllRight_Click);
      // 
      // button2
      // 
      this.button2.Location = new System.Drawing.Point(147, 164);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(26, 23);
      this.button2.TabIndex = 3;
      this.button2.Text = "<";
      this.button2.Click += new System.EventHandler(this.btnGroupMoveAllLeft_Click);
      // 
      // labelControl1
      // 
      this.labelControl1.Location = new System.Drawing.Point(25, 12);
      this.labelControl1.Name = "labelControl1";
      this.labelControl1.Size = new System.Drawing.Size(270, 13);
      this.labelControl1.TabIndex = 6;
      this.labelControl1.Text = "Add this subscriber to these lists (double click to move):";
      // 
      // labelControl2
      // 
      this.labelControl2.Location = new System.Drawing.Point(21, 41);
      this.labelControl2.Name = "labelControl2";
      this.labelControl2.Size = new System.Drawing.Size(61, 13);
      this.labelControl2.TabIndex = 7;
      this.labelControl2.Text = "Available lists:";
      // 
      // labelControl3
      // 
      this.labelControl3.Location = new System.Drawing.Point(179, 41);
      this.labelControl3.Name = "labelControl3";
      this.labelControl3.Size = new System.Drawing.Size(105, 13);
      this.labelControl3.TabIndex = 8;
      this.labelControl3.Text = "Used for subscribing:";
      // 
      // SubscriberGroupEditorControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.labelControl3);
      this.Controls.Add(this.labelControl2);
      this.Controls.Add(this.labelControl1);
      this.Controls.Add(this.button2);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.lbGroupTarget);
      this.Controls.Add(this.lbGroupSource);
      this.MaximumSize = new System.Drawing.Size(360, 320);
      this.MinimumSize = new System.Drawing.Size(320, 320);
      this.Name = "SubscriberGroupEditorControl";
      this.Size = new System.Drawing.Size(320, 320);
      ((System.ComponentModel.ISupportInitialize)(this.lbGroupSource)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.lbGroupTarget)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #region auto generated fields

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private DevExpress.XtraEditors.LabelControl labelControl1;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.LabelControl labelControl3;


    #endregion

    #endregion

  }
}
