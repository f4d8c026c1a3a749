/*
 * Lets the user pick exactly one of five options shown as radio-style check editors and returns a
 * numeric code for the choice. The constructor gathers the editors into m_CheckEdit and turns the
 * code passed in into an index. The Shown handler checks the editor at that index, or
 * checkEditUniversal if there is none. checkEdit_CheckedChanged keeps exactly one editor checked
 * and tracks the current code in m_OfferedCode. Activate stores the checked option's code in
 * m_RequiredMemory, and Cancel resets it to -1.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace ZalvaRa.UI.Activation
{
	/// <summary>
	/// Форма для первичной активации базы данных Баланс II.
	/// </summary>
	public class FirstTimeActivationForm : DevExpress.XtraEditors.XtraForm
    {
        private DevExpress.XtraEditors.SimpleButton simpleButtonActivate;
        private DevExpress.XtraEditors.SimpleButton simpleButtonCancel;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.GroupControl groupControlMultiplatform;
        private DevExpress.XtraEditors.CheckEdit checkEditMultiplatform;
        private DevExpress.XtraEditors.CheckEdit checkEditGardevikMultiline;
        private DevExpress.XtraEditors.CheckEdit checkEditGardevikDesktop;
        private DevExpress.XtraEditors.CheckEdit checkEditGardevikHome;
        private DevExpress.XtraEditors.CheckEdit checkEditUniversal;

        /// <summary>
        /// Код варианта, выбранного при нажатии кнопки "Активировать".
        /// -1 - если вариант не выбран.
        /// </summary>
        private int m_RequiredMemory = -1;

        /// <summary>
        /// Код варианта, отмеченного в данный момент.
        /// -1 - если вариант не отмечен.
        /// </summary>
        private int m_OfferedCode = -1;

        /// <summary>
        /// Флаг занятости - процесс перенастройки в данный момент.
        /// </summary>
        private bool m_Busy = false;

        /// <summary>
        /// Holds the five editors in index order; GetEditControlNumber, GetCheckedControlNumber and
        /// m_CheckedControl all refer to positions in this array.
        /// </summary>
        private CheckEdit[] m_CheckEdit = null;

        /// <summary>
        /// Номер контрола, отмеченного в данный момент. 
        /// -1 - в случае ошибки
        /// </summary>
        private int m_CheckedControl = -1; 

        private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Конструктор.
		/// </summary>
		public FirstTimeActivationForm( int dwRequiredMemory )
		{
			//
			// Необходимо для поддержки конструктора Windows Forms
			//

			InitializeComponent();
            m_CheckEdit = new CheckEdit[5];
            m_CheckEdit[0] = this.checkEditUniversal;
            m_CheckEdit[1] = this.checkEditGardevikMultiline;
            m_CheckEdit[2] = this.checkEditGardevikDesktop;
            m_CheckEdit[3] = this.checkEditGardevikHome;
            m_CheckEdit[4] = this.checkEditMultiplatform;

            // Maps the incoming code to an array index now, but the editor is only checked later
            // in the Shown handler. For example, 256 gives index 4 and an unknown code gives -1.
            m_CheckedControl = GetCheckedControlNumberByCode( dwRequiredMemory );
            m_RequiredMemory = -1;
		}

        /// <summary>
        /// Возвращает true, если вариант выбран кнопкой "Активировать".
        /// Возвращает false - в противном случае.
        /// </summary>
        public bool ActivationCodeEntered()
        {
            // All option codes are positive, so the initial or reset value -1 reads as no choice.
            return m_RequiredMemory > 0;
        }

        /// <summary>
        /// Возвращает код варианта, выбранного при нажатии кнопки "Активировать", или -1.
        /// </summary>
        public int GetOfferedCode()
        {
            // Returns the code saved when Activate was pressed, not the currently marked one,
            // which GetCommandID returns.
            return m_RequiredMemory;
        }

        /// <summary>
        /// Возвращает код варианта, отмеченного в данный момент, или -1.
        /// </summary>
        public int GetCommandID()
        {
            return m_OfferedCode;
        }

        /// <summary>
        /// Keeps a single editor checked by hand. Setting EditValue on the other editors raises
        /// this event again, and m_Busy makes those nested calls return at once.
        /// </summary>
        private void checkEdit_CheckedChanged(object sender, System.EventArgs e)
        {
            if (m_Busy) return;

            m_Busy = true;

            CheckEdit edit = (CheckEdit)sender ;
            // Clicking an already checked editor would clear it, so setting it back to true keeps
            // one option always selected.
            if (!edit.Checked)
            {
                edit.EditValue = true;
            }

            int iEditIndex = GetEditControlNumber(edit);
            for (int i = 0; i < m_CheckEdit.Length; i++)
            {
                if (i == iEditIndex) continue;
                m_CheckEdit[i].EditValue = false;
            }
            // Recomputes the index from the editors' values and derives the current code. For
            // example, checking checkEditGardevikDesktop gives index 2 and code 2, while
            // checkEditUniversal gives index 0 and code 100.
            m_CheckedControl = GetCheckedControlNumber();
            m_OfferedCode = -1;
            if (m_CheckedControl > -1 && m_CheckedControl < m_CheckEdit.Length)
            {
                CheckEdit chkEdit = m_CheckEdit[m_CheckedControl];
                // Uses the same code table as simpleButtonActivate_Click and
                // GetCheckedControlNumberByCode; all three must change together.
                if (chkEdit == checkEditGardevikHome)
                    m_OfferedCode = 3;
                else if (chkEdit == checkEditGardevikMultiline)
                    m_OfferedCode = 1;
                else if (chkEdit == checkEditGardevikDesktop)
                    m_OfferedCode = 2;
                else if (chkEdit == checkEditMultiplatform)
                    m_OfferedCode = 256;
                else if (chkEdit == checkEditUniversal)
                    m_OfferedCode = 100;
            }

            m_Busy = false;
        }

        private int GetEditControlNumber(CheckEdit edit)
        {
            for (int i = 0; i < m_CheckEdit.Length; i++)
            {
                if ((object)edit == (object)m_CheckEdit[i]) return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index of the last editor whose EditValue is true, or -1 if there is none.
        /// After checkEdit_CheckedChanged has run, only the sender is true.
        /// </summary>
        private int GetCheckedControlNumber()
        {
            int iCount = 0;
            int iFound = -1;
            for (int i = 0; i < m_CheckEdit.Length; i++)
            {
                if ((bool)m_CheckEdit[i].EditValue)
                {
                    iFound = i;
                    iCount++;
                }
            }
            return iFound;
        }

        /// <summary>
        /// Checking an editor here raises CheckedChanged, which clears the others and sets
        /// m_OfferedCode, so the marked code is known before the user acts.
        /// </summary>
        private void FirstTimeActivationForm_Shown(object sender, EventArgs e)
        {
            if (m_CheckedControl > -1 && m_CheckedControl < m_CheckEdit.Length)
            {
                m_CheckEdit[m_CheckedControl].Checked = true;
                m_CheckEdit[m_CheckedControl].Focus();
            }
            else
            {
                // Universal is the default when the constructor's code matched no option.
                this.checkEditUniversal.Checked = true;
                this.checkEditUniversal.Focus();
            }
        }

        /// <summary>
        /// The button carries DialogResult.OK, so the dialog closes as OK even with nothing
        /// checked. In that case m_RequiredMemory stays -1 and ActivationCodeEntered returns false.
        /// </summary>
        private void simpleButtonActivate_Click(object sender, EventArgs e)
        {
            m_RequiredMemory = -1;

            m_CheckedControl = GetCheckedControlNumber();
            if (m_CheckedControl <= -1 || m_CheckedControl >= m_CheckEdit.Length) return;
            CheckEdit chkEdit = m_CheckEdit[m_CheckedControl];
            if( chkEdit == checkEditUniversal )
                m_RequiredMemory = 100;
            else if( chkEdit == checkEditGardevikMultiline )
                m_RequiredMemory = 1;
            else if( chkEdit == checkEditGardevikDesktop )
                m_RequiredMemory = 2;
            else if( chkEdit == checkEditGardevikHome )
                m_RequiredMemory = 3;
            else if( chkEdit == checkEditMultiplatform )
                m_RequiredMemory = 256;
        }

        /// <summary>
        /// Finds the editor for a code and returns its array position. For example, 3 gives
        /// checkEditGardevikHome at index 3, and any code outside 1, 2, 3, 100 and 256 gives -1.
        /// </summary>
        private int GetCheckedControlNumberByCode( int iCode )
        {
            if (iCode == 3) return GetEditControlNumber(this.checkEditGardevikHome);
            else if (iCode == 1) return GetEditControlNumber(this.checkEditGardevikMultiline);
            else if (iCode == 2) return GetEditControlNumber(this.checkEditGardevikDesktop);
            else if (iCode == 256) return GetEditControlNumber(this.checkEditMultiplatform);
            else if (iCode == 100) return GetEditControlNumber(this.checkEditUniversal);
            else return -1;
        }

        /// <summary>
        /// Resets the choice before closing so that ActivationCodeEntered returns false.
        /// </summary>
        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            m_RequiredMemory = -1;
            this.Close();
        }

        /// <summary>
        /// Cleanup Resources
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Every option editor uses the Radio check style and shares checkEdit_CheckedChanged, even
        /// though the editors sit in two separate group controls. Mutual exclusion across both
        /// groups comes only from that handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstTimeActivationForm));
            this.simpleButtonActivate = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.checkEditGardevikHome = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditGardevikDesktop = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditGardevikMultiline = new DevExpress.XtraEditors.CheckEdit();
            this.checkEditUniversal = new DevExpress.XtraEditors.CheckEdit();
            this.groupControlMultiplatform = new DevExpress.XtraEditors.GroupControl();
            this.checkEditMultiplatform = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGardevikHome.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGardevikDesktop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGardevikMultiline.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUniversal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMultiplatform)).BeginInit();
            this.groupControlMultiplatform.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMultiplatform.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButtonActivate
            // 
            this.simpleButtonActivate.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.simpleButtonActivate, "simpleButtonActivate");
            this.simpleButtonActivate.Name = "simpleButtonActivate";
            this.simpleButtonActivate.Click += new System.EventHandler(this.simpleButtonActivate_Click);
            // 
            // simpleButtonCancel
            // 
            this.simpleButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.simpleButtonCancel, "simpleButtonCancel");
            this.simpleButtonCancel.Name = "simpleButtonCancel";
            this.simpleButtonCancel.Click += new System.EventHandler(this.simpleButtonCancel_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.checkEditGardevikHome);
            this.groupControl1.Controls.Add(this.checkEditGardevikDesktop);
            this.groupControl1.Controls.Add(this.checkEditGardevikMultiline);
            this.groupControl1.Controls.Add(this.checkEditUniversal);
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // checkEditGardevikHome
            // 
            resources.ApplyResources(this.checkEditGardevikHome, "checkEditGardevikHome");
            this.checkEditGardevikHome.Name = "checkEditGardevikHome";
            this.checkEditGardevikHome.Properties.Caption = resources.GetString("checkEditGardevikHome.Caption");
            this.checkEditGardevikHome.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditGardevikHome.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // checkEditGardevikDesktop
            // 
            resources.ApplyResources(this.checkEditGardevikDesktop, "checkEditGardevikDesktop");
            this.checkEditGardevikDesktop.Name = "checkEditGardevikDesktop";
            this.checkEditGardevikDesktop.Properties.Caption = resources.GetString("checkEditGardevikDesktop.Caption");
            this.checkEditGardevikDesktop.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditGardevikDesktop.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // checkEditGardevikMultiline
            // 
            resources.ApplyResources(this.checkEditGardevikMultiline, "checkEditGardevikMultiline");
            this.checkEditGardevikMultiline.Name = "checkEditGardevikMultiline";
            this.checkEditGardevikMultiline.Properties.Caption = resources.GetString("checkEditGardevikMultiline.Caption");
            this.checkEditGardevikMultiline.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditGardevikMultiline.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // checkEditUniversal
            // 
            resources.ApplyResources(this.checkEditUniversal, "checkEditUniversal");
            this.checkEditUniversal.Name = "checkEditUniversal";
            this.checkEditUniversal.Properties.Caption = resources.GetString("checkEditUniversal.Caption");
            this.checkEditUniversal.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditUniversal.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // groupControlMultiplatform
            // 
            this.groupControlMultiplatform.Controls.Add(this.checkEditMultiplatform);
            resources.ApplyResources(this.groupControlMultiplatform, "groupControlMultiplatform");
            this.groupControlMultiplatform.Name = "groupControlMultiplatform";
            // 
            // checkEditMultiplatform
            // 
            resources.ApplyResources(this.checkEditMultiplatform, "checkEditMultiplatform");
            this.checkEditMultiplatform.Name = "checkEditMultiplatform";
            this.checkEditMultiplatform.Properties.Caption = resources.GetString("checkEditMultiplatform.Caption");
            this.checkEditMultiplatform.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.checkEditMultiplatform.CheckedChanged += new System.EventHandler(this.checkEdit_CheckedChanged);
            // 
            // FirstTimeActivationForm
            // 
            this.AcceptButton = this.simpleButtonActivate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControlMultiplatform);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.simpleButtonActivate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirstTimeActivationForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.FirstTimeActivationForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGardevikHome.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGardevikDesktop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditGardevikMultiline.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkEditUniversal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlMultiplatform)).EndInit();
            this.groupControlMultiplatform.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.checkEditMultiplatform.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
