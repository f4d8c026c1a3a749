/*
 * Runs a dialog where the user moves subscribers between two grids. The grid bound to
 * subscribersUnselectedBACKUP shows unselectedSubscribers, and the grid bound to
 * subscribersUnselectedForList shows selectedSubscribers. The caller sets SelectedSubscribers,
 * then SelectableSubscribers, shows the form, and reads SelectedSubscribers back. Buttons and
 * double-clicks take the artifacts behind the highlighted rows, shift them between the two lists,
 * add rows to the target table and drop rows with the same IDs from the source table. The check
 * button switches the row-adding rule and rebuilds both tables, and grid layouts are restored on
 * Shown and saved on closing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Logging;
using static ZalvaRa.UI.SubscribersDS;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.UserSkins;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using System.Data;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data;
using DevExpress.XtraEditors.Repository;

namespace ZalvaRa.UI.Forms {
    public partial class PickSubscriberForm : DevExpress.XtraEditors.XtraForm {
        /// <summary>
        /// When true, rows are added through moveRight, which skips an artifact whose ID already
        /// has a row in the table; when false, they are added through moveLeft, which always adds a
        /// row. It is read from checkButton1 on Shown and on each toggle.
        /// </summary>
        private bool enableDelete = true;
        private List<SubscriberArtifact> selectableSubscribers;
        private List<SubscriberArtifact> selectedSubscribers;
        private List<SubscriberArtifact> unselectedSubscribers = new List<SubscriberArtifact> ();
        /// <summary>
        /// Data behind the grid of unselected subscribers; UpdateSubscreberLists refills it from
        /// unselectedSubscribers.
        /// </summary>
        private SubscribersDataTable subscribersUnselectedBACKUP = new SubscribersDataTable ();
        /// <summary>
        /// Data behind the grid of selected subscribers; UpdateSubscreberLists refills it from
        /// selectedSubscribers.
        /// </summary>
        private SubscribersDataTable subscribersUnselectedForList = new SubscribersDataTable ();
        /// <summary>
        /// This path is read and written for gridViewSelectedSubscribers, and the next one for
        /// gridViewUnselectedSubscribers; save and restore use the same pairing, so each view gets
        /// back its own layout.
        /// </summary>
        private string unselectedGridViewLayoutPath = Path.Combine ( FileUtility.GetAppdataPath (), @"Custom\UI\13_unselectedViewLayout.xml" );
        private string selectedGridViewLayoutPath = Path.Combine ( FileUtility.GetAppdataPath (), @"Custom\UI\14_selectedViewLayout.xml" );

        /// <summary>
        /// Each grid is bound to its table once; later changes clear and refill these same tables,
        /// so the bindings never need replacing. simpleButton1 becomes the cancel button, so Escape
        /// also runs its Click handler.
        /// </summary>
        public PickSubscriberForm () {
            InitializeComponent ();
            BonusSkins.Register ();
            OfficeSkins.Register ();
            gridControlSelectedSubscribers.DataSource = subscribersUnselectedForList;
            gridControlUnselectedSubscribers.DataSource = subscribersUnselectedBACKUP;
            this.CancelButton = simpleButton1;
        }

        /// <summary>
        /// Keeps only subscribers whose ID matches no entry of selectedSubscribers, so
        /// SelectedSubscribers must be set first, or Exists is called on null. Example: selectable
        /// IDs 1, 2, 3 with selected ID 2 leave unselectedSubscribers holding 1 and 3. The tables
        /// are not filled here; that waits for Shown.
        /// </summary>
        public List<SubscriberArtifact> SelectableSubscribers {
            set {
                selectableSubscribers = value;
                unselectedSubscribers.Clear ();
                foreach ( SubscriberArtifact lSubscriber in selectableSubscribers ) {
                    if ( !selectedSubscribers.Exists ( delegate ( SubscriberArtifact lSelected ) { return lSelected.ID == lSubscriber.ID; } ) )
                        unselectedSubscribers.Add ( lSubscriber );
                }
            }
        }

        /// <summary>
        /// The caller's list is kept by reference, not copied: every move in the dialog adds to and
        /// removes from that same list.
        /// </summary>
        public List<SubscriberArtifact> SelectedSubscribers {
            get { return selectedSubscribers; }
            set { selectedSubscribers = value; }
        }

        /// <summary>
        /// ForceInitialize runs before each restore so the view exists to take the layout. A
        /// missing or unreadable file is only logged, and the grid keeps its designer layout. The
        /// tables are filled last, after enableDelete is read from the check button.
        /// </summary>
        private void SubscriberForm_Shown ( object sender,EventArgs e ) {
            gridControlSelectedSubscribers.ForceInitialize ();
            try {
                gridViewSelectedSubscribers.RestoreLayoutFromXml ( unselectedGridViewLayoutPath );
            } catch ( Exception ex ) {
                Logger.Warning ( ex,"Could not restore the layout of gridViewXXX3" );
            }
            gridControlUnselectedSubscribers.ForceInitialize ();
            try {
                gridViewUnselectedSubscribers.RestoreLayoutFromXml ( selectedGridViewLayoutPath );
            } catch ( Exception ex ) {
                Logger.Warning ( ex,"Could not restore the layout of gridView3" );
            }
            enableDelete = checkButton1.Checked;
            UpdateSubscreberLists ();
        }

        /// <summary>
        /// Rebuilds both tables from the two lists so the new row-adding rule applies to every row,
        /// not only to later moves.
        /// </summary>
        private void checkButton1_CheckedChanged ( object sender,EventArgs e ) {
            enableDelete = checkButton1.Checked;
            UpdateSubscreberLists ();
        }

        /// <summary>
        /// Each save has its own try block, so a failure on the first view still lets the second be
        /// saved; errors are only logged.
        /// </summary>
        private void PickSubscriberForm_FormClosing ( object sender,FormClosingEventArgs e ) {
            try {
                gridViewSelectedSubscribers.SaveLayoutToXml ( unselectedGridViewLayoutPath );
            } catch ( Exception ex ) {
                Logger.Warning ( ex,"Error saving the view" );
            }
            try {
                gridViewUnselectedSubscribers.SaveLayoutToXml ( selectedGridViewLayoutPath );
            } catch ( Exception ex ) {
                Logger.Warning ( ex,"Error saving the view" );
            }
        }

        private void gridView1_SelectionChanged ( object sender,SelectionChangedEventArgs e ) {
        }

        /// <summary>
        /// Moves the rows highlighted in the unselected grid to the selected side, the same as
        /// double-clicking that grid.
        /// </summary>
        private void simpleButton4_Click ( object sender,EventArgs e ) {
            moveLeftClick ();
        }

        /// <summary>
        /// Moves the rows highlighted in the selected grid back to the unselected side, the same as
        /// double-clicking that grid.
        /// </summary>
        private void simpleButton3_Click ( object sender,EventArgs e ) {
            moveRightClick ();
        }

        private void gridControl1_DoubleClick ( object sender,EventArgs e ) {
            moveLeftClick ();
        }

        private void gridControl2_DoubleClick ( object sender,EventArgs e ) {
            moveRightClick ();
        }

        private void simpleButton2_Click ( object sender,EventArgs e ) {
            DialogResult = DialogResult.OK;
            Close ();
        }

        /// <summary>
        /// Also runs on Escape, because this button is the form's CancelButton.
        /// </summary>
        private void simpleButton1_Click ( object sender,EventArgs e ) {
            this.CancelButton.DialogResult = DialogResult.Cancel;
            Close ();
        }

        /// <summary>
        /// Both tables are cleared before refilling, so a rebuild keeps no rows from the previous
        /// state.
        /// </summary>
        private void UpdateSubscreberLists () {
            subscribersUnselectedForList.Clear ();
            subscribersUnselectedBACKUP.Clear ();
            UpdateSubscriberList ( subscribersUnselectedForList,selectedSubscribers );
            UpdateSubscriberList ( subscribersUnselectedBACKUP,unselectedSubscribers );
        }

        /// <summary>
        /// Rows are first reduced to distinct artifacts, because a group row expands to all its
        /// children and several rows can carry the same artifact. An artifact already in
        /// unselectedSubscribers is not removed from selectedSubscribers.
        /// </summary>
        private void moveRightClick () {
            List<SubscribersRow> selectedSubsribersRow = GetSelectedSubscribers ( subscribersUnselectedForList,gridViewSelectedSubscribers );
            List<SubscriberArtifact> selectedSubscriberArtifacts = new List<SubscriberArtifact> ();
            foreach ( SubscribersRow lRow in selectedSubsribersRow ) {
                if ( !selectedSubscriberArtifacts.Contains ( (SubscriberArtifact)lRow.subscriberArtifact ) )
                    selectedSubscriberArtifacts.Add ( (SubscriberArtifact)lRow.subscriberArtifact );
            }
            foreach ( SubscriberArtifact lSubscriber in selectedSubscriberArtifacts ) {
                if ( !unselectedSubscribers.Contains ( lSubscriber ) ) {
                    unselectedSubscribers.Add ( lSubscriber );
                    selectedSubscribers.Remove ( lSubscriber );
                }
            }
            // The braced block after the else is not part of it: removal from the source table
            // runs after either branch.
            if ( enableDelete )
                moveRight ( subscribersUnselectedBACKUP,selectedSubscriberArtifacts );
            else
                moveLeft ( subscribersUnselectedBACKUP,selectedSubscriberArtifacts );
            {
                RemoveFromGridView ( subscribersUnselectedForList,selectedSubscriberArtifacts );
            }
        }

        /// <summary>
        /// Mirrors moveRightClick: artifacts behind the rows highlighted in the unselected grid go
        /// into selectedSubscribers and its table, and their rows leave the unselected table.
        /// </summary>
        private void moveLeftClick () {
            List<SubscribersRow> selectedSubsribersRow = GetSelectedSubscribers ( subscribersUnselectedBACKUP,gridViewUnselectedSubscribers );
            List<SubscriberArtifact> selectedSubscriberArtifacts = new List<SubscriberArtifact> ();
            foreach ( SubscribersRow lRow in selectedSubsribersRow ) {
                if ( !selectedSubscriberArtifacts.Contains ( (SubscriberArtifact)lRow.subscriberArtifact ) )
                    selectedSubscriberArtifacts.Add ( (SubscriberArtifact)lRow.subscriberArtifact );
            }



            foreach ( SubscriberArtifact lSubscriber in selectedSubscriberArtifacts ) {
                if ( !selectedSubscribers.Contains ( lSubscriber ) ) {
                    selectedSubscribers.Add ( lSubscriber );
                    unselectedSubscribers.Remove ( lSubscriber );
                }
            }


            if ( enableDelete )
                moveRight ( subscribersUnselectedForList,selectedSubscriberArtifacts );
            else
                moveLeft ( subscribersUnselectedForList,selectedSubscriberArtifacts );
            {
                RemoveFromGridView ( subscribersUnselectedBACKUP,selectedSubscriberArtifacts );
            }
        }

        private void RemoveFromGridView ( SubscribersDataTable dt,List<SubscriberArtifact> subscribers ) {
            foreach ( SubscriberArtifact lSubscriberArtifact in subscribers )
                RemoveFromGridView ( dt,lSubscriberArtifact );
        }

        /// <summary>
        /// Removes all rows with the subscriber's ID. Then, if a view's data source is a DataView
        /// over dt, that view's focused row is selected again, so a highlighted row remains for the
        /// next move.
        /// </summary>
        private void RemoveFromGridView ( SubscribersDataTable dt,SubscriberArtifact subscriber ) {
            List<SubscribersRow> lRemovingRows = FindColumn ( dt,subscriber );
            foreach ( SubscribersRow row in lRemovingRows ) {
                dt.RemoveSubscribersRow ( row );
            }
            if ( gridViewUnselectedSubscribers.DataSource is DataView && ( gridViewUnselectedSubscribers.DataSource as DataView ).Table == dt )
                gridViewUnselectedSubscribers.SelectRow ( gridViewUnselectedSubscribers.FocusedRowHandle );
            else if ( gridViewSelectedSubscribers.DataSource is DataView && ( gridViewSelectedSubscribers.DataSource as DataView ).Table == dt )
                gridViewSelectedSubscribers.SelectRow ( gridViewSelectedSubscribers.FocusedRowHandle );
        }

        private void moveRight ( SubscribersDataTable dt,List<SubscriberArtifact> subscribers ) {
            foreach ( SubscriberArtifact lSubscriberArtifact in subscribers ) {
                moveRight ( dt,lSubscriberArtifact );
            }
        }

        private void moveRight ( SubscribersDataTable dt,SubscriberArtifact subscriber ) {
            // В отличие от moveLeft строка добавляется, только если строки с таким ID ещё нет.
            if ( FindColumn ( dt,subscriber ).Count == 0 )
                dt.AddSubscribersRow ( SubscribersManagementForm.CreateSubscribersRow ( dt,subscriber ) );
        }

        private void moveLeft ( SubscribersDataTable dt,List<SubscriberArtifact> subscribers ) {
            foreach ( SubscriberArtifact lSubscriberArtifact in subscribers ) {
                moveLeft ( dt,lSubscriberArtifact );
            }
        }

        /// <summary>
        /// Adds a row without checking whether a row with the same ID is already in the table.
        /// </summary>
        private void moveLeft ( SubscribersDataTable dt,SubscriberArtifact subscriber ) {
            dt.AddSubscribersRow ( SubscribersManagementForm.CreateSubscribersRow ( dt,subscriber ) );
        }

        /// <summary>
        /// Fills dt from a list under the current enableDelete rule; callers clear the table before
        /// this runs.
        /// </summary>
        private void UpdateSubscriberList ( SubscribersDataTable dt,List<SubscriberArtifact> subscribers ) {
            if ( enableDelete )
                moveRight ( dt,subscribers );
            else
                moveLeft ( dt,subscribers );
        }

        /// <summary>
        /// Collects the data rows for every highlighted handle; a highlighted group row contributes
        /// all the rows under it.
        /// </summary>
        private List<SubscribersRow> GetSelectedSubscribers ( SubscribersDataTable dt,GridView view ) {
            int[] lSelectedSubscriberRowHandles = view.GetSelectedRows ();
            List<SubscribersRow> lRemovingRows = new List<SubscribersRow> ();
            foreach ( int row in lSelectedSubscriberRowHandles ) {
                lRemovingRows.AddRange ( GetSelectedArtifactFromSelectedSubscriberType ( dt,view,row ) );
            }
            return lRemovingRows;
        }

        /// <summary>
        /// Recurses through child handles, so nested groups also resolve to data rows. Example: a
        /// group row with three data children returns those three rows.
        /// </summary>
        private List<SubscribersRow> GetSelectedArtifactFromSelectedSubscriberType ( SubscribersDataTable dt,GridView view,int rowHandle ) {
            List<SubscribersRow> subscriberRows = new List<SubscribersRow> ();
            if ( view.IsGroupRow ( rowHandle ) ) {
                for ( int i=0; i < view.GetChildRowCount ( rowHandle ); i++ )
                    subscriberRows.AddRange ( GetSelectedArtifactFromSelectedSubscriberType ( dt,view,view.GetChildRowHandle ( rowHandle,i ) ) );
            } else {
                subscriberRows.Add ( (SubscribersRow)view.GetDataRow ( rowHandle ) );
            }
            return subscriberRows;
        }

        /// <summary>
        /// Maps rows to their artifacts, keeping the first occurrence of each in row order.
        /// </summary>
        private List<SubscriberArtifact> GetSubscriberFromSubscriberRow ( List<SubscribersRow> rows ) {
            List<SubscriberArtifact> subscribers = new List<SubscriberArtifact> ();
            foreach ( SubscribersRow lRow in rows ) {
                SubscriberArtifact lSubscriber = (SubscriberArtifact)lRow.subscriberArtifact;
                if ( !subscribers.Contains ( lSubscriber ) )
                    subscribers.Add ( lSubscriber );
            }
            return subscribers;
        }

        /// <summary>
        /// Matches by ID, not by artifact reference, and checks every row against every subscriber;
        /// an empty list or an empty table gives an empty result.
        /// </summary>
        private List<SubscribersRow> FindColumn ( SubscribersDataTable dt,List<SubscriberArtifact> subscribers ) {
            List<SubscribersRow> rows = new List<SubscribersRow> ();
            foreach ( SubscribersRow lRow in dt.Rows ) {
                foreach ( SubscriberArtifact lSubscriber in subscribers ) {
                    if ( lRow.ID == lSubscriber.ID )
                        rows.Add ( lRow );
                }
            }
            return rows;
        }

        /// <summary>
        /// Wraps one subscriber in a list so single lookups share the list overload.
        /// </summary>
        private List<SubscribersRow> FindColumn ( SubscribersDataTable dt,SubscriberArtifact subscriber ) {
            List<SubscriberArtifact> lSubscribers = new List<SubscriberArtifact> ();
            lSubscribers.Add ( subscriber );
            return FindColumn ( dt,lSubscribers );
        }
    }
}
