/*
 * Lets an operator write a licensing configuration to a connected user key, using a master key
 * whose serial is kept in a file in the common data folder. The constructor loads the subscriber's
 * stored license values and that serial, then starts HarpVerifyTimer. Once the master key at index
 * 0 has the recorded serial, HarpVerifyTimer hands over to CommVerifyTimer, which waits for a
 * second key. The timers and the input handlers share the error provider: a message set on ok or
 * search blocks btnOK_Click through IsError, and editing a field clears it. On OK the form parses
 * the fields into m_config, checks the keys and the license file, and has the master key fill a
 * 16-byte buffer and optionally a license update message. It writes both to the first non-master
 * user key, then saves the serial, date and update count back to the subscriber.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using ZalvaRa.PelrinorKeys;
using System.IO;
using System.Reflection;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.FileUtility;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.UI.Properties;

namespace ZalvaRa.UI.Forms
{
    /// <summary>
    /// Summary description for KeyConfigForm.
    /// </summary>
    public class KeyConfigForm : DevExpress.XtraEditors.XtraForm
    {
        #region Member Data
        /// <summary>
        /// Subscriber record read by DisplayConfig and updated and saved by btnOK_Click, indexed by
        /// SubscriberConfigKey values.
        /// </summary>
        private SubscriberArtifact m_subscriber;
        /// <summary>
        /// The field initializer gives a non-null structure before the first InitKeyConfig call,
        /// which replaces it on every attempt.
        /// </summary>
        private SecurityKey.KeyConfig m_config = new SecurityKey.KeyConfig();
        /// <summary>
        /// Serial of the recorded master key, or -1 for none. It is loaded by DisplayMasterKeyID
        /// and replaced by Search_Click. Every key search in this form compares serials against it:
        /// a master key must equal it, and any user key that differs counts as the communication
        /// key.
        /// </summary>
        private int m_idMaster = -1;
        private int m_idProg = 0;
        /// <summary>
        /// Full path of id.master. DisplayMasterKeyID reads it and Search_Click overwrites it.
        /// </summary>
        private string m_keyIdFile = null;
        #endregion
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.TextEdit licPath;
        private DevExpress.XtraEditors.TextEdit licName;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.TextEdit password;
        private DevExpress.XtraEditors.LabelControl label3;
        /// <summary>
        /// Its text also names the license file, IDProg plus ".lic", in the executable's folder.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit IDProg;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        private DevExpress.XtraEditors.LabelControl label5;
        /// <summary>
        /// Delays_1 to Delays_4 feed delays[0] to delays[3]. Interval_1 to Interval_3 below feed
        /// intervals[0] to intervals[2].
        /// </summary>
        private DevExpress.XtraEditors.TextEdit Delays_4;
        private DevExpress.XtraEditors.TextEdit Delays_3;
        private DevExpress.XtraEditors.TextEdit Delays_2;
        private DevExpress.XtraEditors.TextEdit Delays_1;
        private DevExpress.XtraEditors.TextEdit Interval_3;
        private DevExpress.XtraEditors.TextEdit Interval_2;
        private DevExpress.XtraEditors.TextEdit Interval_1;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.TextEdit Increment;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.TextEdit startDelay;
        private DevExpress.XtraEditors.LabelControl label8;
        private DevExpress.XtraEditors.GroupControl groupControl4;
        /// <summary>
        /// Decides whether btnOK_Click builds and writes a license update, and whether it stores
        /// updNum or 1 as the subscriber's update count.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit enableLic;
        private DevExpress.XtraEditors.SimpleButton search;
        private DevExpress.XtraEditors.SimpleButton cancel;
        private DevExpress.XtraEditors.SimpleButton ok;
        private DevExpress.XtraEditors.LabelControl label9;
        /// <summary>
        /// Resend count for the license update. It is enabled only while enableLic is checked.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit updNum;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Status bar text. The code sets it alongside most error provider messages and clears it
        /// with them.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem barStaticItem1;
        /// <summary>
        /// Besides showing input errors, its messages on ok and search act as the form's readiness
        /// state, which IsError reads before OK proceeds.
        /// </summary>
        private DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider errorProvider;
        /// <summary>
        /// Started by the constructor and again after an Unlicensed failure, and stopped once the
        /// master serial matches.
        /// </summary>
        private System.Windows.Forms.Timer HarpVerifyTimer;
        /// <summary>
        /// Started only by HarpVerifyTimer_Tick after the master matches, and stopped once a second
        /// key is found.
        /// </summary>
        private System.Windows.Forms.Timer CommVerifyTimer;

        /// <summary>
        /// Owns the bar manager, error provider and both timers, which are created with it in
        /// InitializeComponent.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Construction and Destruction
        /// <summary>
        /// Constructor.
        /// </summary>
        public KeyConfigForm( SubscriberArtifact subscriber )
        {
            // The file id.master in the common data folder holds the serial of the chosen master
            // key, so the choice outlasts this dialog. A value of -1 means no master key has been
            // chosen yet.
            m_keyIdFile = Path.Combine( FileUtility.GetCommonData(), @"id.master" );

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            //
            // Initialize user-defined values
            //
            this.m_subscriber = subscriber;
            // The password field starts from the user setting that is written back after a
            // successful configuration.
            this.password.Text = ZalvaRa.UI.Properties.Settings.Default.KeyPassword;

            // DisplayConfig throws if the subscriber's UpdateNum does not parse as an integer.
            // DisplayMasterKeyID throws if id.master does not hold an integer. Either exception
            // leaves the constructor.
            DisplayConfig();
            // Runs before the timer is enabled, so the first tick already compares against the
            // serial from the file.
            DisplayMasterKeyID();
            // Polls once a second (Interval 1000) until the connected master key matches
            // m_idMaster.
            this.HarpVerifyTimer.Enabled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        ///</summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Disposing the container also disposes the timers, the bar manager and the error
                // provider that were registered with it.
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base form disposes the child controls.
            base.Dispose( disposing );
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Update the form's controls.
        /// </summary>
        private void DisplayConfig()
        {
            //
            // Display the license information
            //
            licPath.Text = this.m_subscriber[BalanceDatabaseCache.SubscriberConfigKey.LicensePath].ToString();
            licName.Text = this.m_subscriber[BalanceDatabaseCache.SubscriberConfigKey.LicenseName].ToString();
            int updateNum = int.Parse( this.m_subscriber[BalanceDatabaseCache.SubscriberConfigKey.UpdateNum].ToString() );
            // An update count of 1 means license updates are off, and anything above 1 means they
            // are on. btnOK_Click stores 1 when the box is unchecked, so the two stay consistent.
            enableLic.Checked = updateNum > 1;
            // Setting Checked above raises UpdateEnable_CheckedChanged, which enables or disables
            // updNum. Assigning Text here runs updateNum_TextChanged, so a stored count of 300 is
            // shown as 255.
            updNum.Text = updateNum.ToString();
        }
        /// <summary>
        /// Get the master key ID
        /// </summary>
        private void DisplayMasterKeyID()
        {
            // On the first run the file is absent, and the default value it would hold must exist
            // before the read below.
            if( !File.Exists( m_keyIdFile ) )
            {
                // Seed the file with -1 so the parse below succeeds on first use. The timer then
                // reports that no master key was found.
                File.WriteAllText( m_keyIdFile, "-1" );
            }
            // int.Parse accepts leading and trailing white space, so a trailing newline written by
            // hand into the file still parses.
            string val = File.ReadAllText( m_keyIdFile );
            m_idMaster = int.Parse( val );
        }

        /// <summary>
        /// Display a general form error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        private void DisplayError( string message )
        {
            // message is a localization key, not display text. The message and the caption are
            // both looked up in the active language and shown modally, owned by this form.
            DialogResult key = XtraMessageBox.Show( this,
                                                    StringLocalizer.Instance.GetString( message, Program.GetBalanceCore().ActiveLanguage ),
                                                    StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.FormErrorCaption", Program.GetBalanceCore().ActiveLanguage ),
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Hand );
        }

        /// <summary>
        /// Display a formatted form error message.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <param name="args">The format arguments.</param>
        private void DisplayError( string message, string args )
        {
            // Despite its name, args is not a format argument. It is appended verbatim on its own
            // line below the localized text and is not localized.
            DialogResult key = XtraMessageBox.Show( this,
                                                    StringLocalizer.Instance.GetString( message, Program.GetBalanceCore().ActiveLanguage ) + Environment.NewLine + args + Environment.NewLine,
                                                    StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.FormErrorCaption", Program.GetBalanceCore().ActiveLanguage ),
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Hand );
        }

        /// <summary>
        /// Display a general form warning message.
        /// </summary>
        /// <param name="message">The warning message.</param>
        private void DisplayWarning( string message )
        {
            // Same lookup as DisplayError, with the warning caption and the exclamation icon.
            DialogResult key = XtraMessageBox.Show( this,
                                                    StringLocalizer.Instance.GetString( message, Program.GetBalanceCore().ActiveLanguage ),
                                                    StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.FormWarningCaption", Program.GetBalanceCore().ActiveLanguage ),
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Exclamation );
        }

        /// <summary>
        /// Display a general form information message.
        /// </summary>
        /// <param name="message">The information message.</param>
        private void DisplayInformation( string message )
        {
            // Same lookup as DisplayError, with the information caption and the asterisk icon.
            // btnOK_Click uses it only for the final success message.
            DialogResult key = XtraMessageBox.Show( this,
                                                    StringLocalizer.Instance.GetString( message, Program.GetBalanceCore().ActiveLanguage ),
                                                    StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.FormInfoCaption", Program.GetBalanceCore().ActiveLanguage ),
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Asterisk );
        }
        /// <summary>
        /// Initialize the key config structure.
        /// </summary>
        /// <returns>True if the initialization was successful, False otherwise.</returns>
        private bool InitKeyConfig()
        {
            try
            {
                // Start from a fresh structure so no value from an earlier failed attempt reaches
                // the keys.
                m_config = new SecurityKey.KeyConfig();

                // A non-numeric or out-of-range IDProg throws and ends in the InvalidFields branch
                // below.
                this.m_idProg = int.Parse( this.IDProg.Text );

                //
                // Set the required fields
                //
                m_config.password = this.password.Text;
                // The password error is set on the password control, not on ok. IsError does not
                // see it, so this return is what blocks OK for an empty password.
                if( string.IsNullOrEmpty( m_config.password ) )
                {
                    this.errorProvider.SetError( this.password, StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Error.InvalidPassword", Program.GetBalanceCore().ActiveLanguage ) );
                    this.barStaticItem1.Caption = StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Error.InvalidPassword", Program.GetBalanceCore().ActiveLanguage );
                    return false;
                }
                // ushort fields accept 0 to 65535 and Increment accepts 0 to 255. Empty text or a
                // value past the range throws, and the catch below reports InvalidFields.
                m_config.startDelay = ushort.Parse( this.startDelay.Text );
                // Increment_TextChanged already clamps the text to 0..255, so this parse normally
                // succeeds.
                m_config.increment = byte.Parse( this.Increment.Text );
                // The \d* masks let only digits in. The failures left here are empty text and
                // values above 65535, for example 70000, which throws OverflowException.
                m_config.intervals[ 0 ] = ushort.Parse( this.Interval_1.Text );
                m_config.intervals[ 1 ] = ushort.Parse( this.Interval_2.Text );
                m_config.intervals[ 2 ] = ushort.Parse( this.Interval_3.Text );
                // Each of the four delay fields takes the same 0 to 65535 range as the intervals.
                m_config.delays[ 0 ] = ushort.Parse( this.Delays_1.Text );
                m_config.delays[ 1 ] = ushort.Parse( this.Delays_2.Text );
                m_config.delays[ 2 ] = ushort.Parse( this.Delays_3.Text );
                m_config.delays[ 3 ] = ushort.Parse( this.Delays_4.Text );
                //
                // Create parameters for the license update
                //
                m_config.keyFile = Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), this.IDProg.Text + ".lic" );
                // lockRecID gets all 64 bits set and updateNum is fixed at 255. The resend count
                // given to the license update comes from updNum instead.
                m_config.lockRecID = 0xFFFFFFFFFFFFFFFF;
                m_config.updateNum = 255;
                return true; 
            }
            catch
            {
                // Any parse failure above lands here. The error is set on ok, so IsError keeps
                // reporting it until one of the field TextChanged handlers clears it.
                this.errorProvider.SetError( this.ok, StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Error.InvalidFields", Program.GetBalanceCore().ActiveLanguage ) );
                this.barStaticItem1.Caption = StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Error.InvalidFields", Program.GetBalanceCore().ActiveLanguage );
                return false;
            }           
        }
        /// <summary>
        /// Check for errors that have been displayed on the form so far.
        /// </summary>
        /// <returns>True if there are errors, False otherwise.</returns>
        private bool IsError()
        {
            // The verify timers also post their status messages as errors on ok. OK stays blocked
            // while a master key is being searched for, and after ReadyToLogon until
            // CommVerifyTimer clears it.
            return !string.IsNullOrEmpty( this.errorProvider.GetError( this.ok ) ) ||
                   !string.IsNullOrEmpty( this.errorProvider.GetError( this.search ) );
        }
        /// <summary>
        /// Verify the license path.
        /// </summary>
        /// <returns>True if it is valid, False otherwise</returns>
        private bool VerifyLicPath()
        {
           // Must match the keyFile path built in InitKeyConfig.
           string path = Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), this.IDProg.Text + ".lic" );
           // Only checks that the file exists. With the default IDProg of 0, the file looked for
           // is 0.lic next to the executable.
           return File.Exists( path );
        }
        #endregion
        
        #region Event Handling Methods
        /// <summary>
        /// Runs the configuration in a fixed order: overwrite prompt, IsError, InitKeyConfig,
        /// VerifyMasterKey, VerifyLicPath, then three passes over the connected keys. Each check
        /// returns before any key is touched, so a failure there writes nothing. The passes find
        /// the communication key's serial, have the recorded master fill bIdDevMaster and
        /// optionally build an update message addressed to that serial, then write both to the
        /// first non-master user key. Exceptions from anywhere in the handler are sorted by type in
        /// the catch.
        /// </summary>
        private void btnOK_Click( object sender, System.EventArgs e )
        {
            byte[] bIdDevMaster;
            // Stays null when license updates are off. It is read only under enableLic.Checked, in
            // both the master pass and the user key pass.
            byte[] bIdMessage = null;

            try
            {
                // A stored serial means this subscriber's keys were written before, so confirm
                // before writing over them.
                if( !string.IsNullOrEmpty( this.m_subscriber[BalanceDatabaseCache.SubscriberConfigKey.Serial].ToString() ) )
                {
                    DialogResult result = XtraMessageBox.Show( this,
                                                               StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.OverwriteKeys", Program.GetBalanceCore().ActiveLanguage ),
                                                               StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.FormWarningCaption", Program.GetBalanceCore().ActiveLanguage ),
                                                               MessageBoxButtons.YesNo,
                                                               MessageBoxIcon.Exclamation );
                    // Declining leaves the keys and the subscriber record untouched.
                    if( result == DialogResult.No ) return;
                }
                  
                //
                // Verify form
                //
                if( this.IsError() )
                {
                    // The message box is generic. The specific reason stays on the error icon and
                    // in the status bar text.
                    this.DisplayError( "Forms.KeyConfigDlg.Error.InvalidFields" );
                    return;
                }
                //
                // Parse form data
                //
                if( !InitKeyConfig() )
                {
                    // InitKeyConfig has already set the error and the status text, so no message
                    // box is shown here.
                    return;
                }

                //
                // Make sure we are licensed for it
                //
                if( !this.VerifyMasterKey() )
                {
                    DisplayError( "Forms.KeyConfigDlg.Error.Unlicensed" );
                    // Restart polling so the status bar follows the master key once it is
                    // reconnected.
                    this.HarpVerifyTimer.Enabled = true;
                    return;
                }
                //
                // Verify the license file exists
                //
                if( !this.VerifyLicPath() )
                {
                    // The text joins a localized prefix, the expected file name such as 0.lic, and
                    // a localized hint to check the path.
                    XtraMessageBox.Show( this,
                                         StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.InvalidLicName", Program.GetBalanceCore().ActiveLanguage ) + " " + IDProg.Text + ".lic" + " " + StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.LicCheckPath", Program.GetBalanceCore().ActiveLanguage ),
                                        StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.FormErrorCaption", Program.GetBalanceCore().ActiveLanguage ),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error );
                    return;
                }
                
                // 16-byte buffer that CreateUserKey fills. It is then written as the configuration
                // key into the user key.
                bIdDevMaster = new byte[ 16 ];

                //
                // Setup communication key and create the message id from latest master key
                //
                UInt32 lCommId;
                { 
                    int idx = 0;
                    // Walks the connected keys by index until one has a serial other than the
                    // master's; that key is the communication key. If the index runs past the
                    // connected keys and the constructor throws, the exception ends the whole
                    // handler in the catch below.
                    while( true )
                    {
                        // Each key object is disposed before the next index is opened, so only one
                        // is held at a time.
                        using( UserKey userKey = new UserKey( false, Convert.ToUInt32( idx ) ) )
                        {
                            // Serial converts implicitly to UInt32, so it is never negative. With
                            // m_idMaster at -1, the key at index 0 is taken.
                            if( userKey.Serial != m_idMaster )
                            {
                                lCommId = userKey.Serial;
                                break;
                            }
                        }
                        idx++;
                    }
                }
                {
                    int idx = 0;
                    while( true )
                    {
                        // Runs after lCommId is known, because the license update is addressed
                        // with it. The master is found by its recorded serial, not by its index.
                        using( MasterKey masterKey = new MasterKey( false, Convert.ToUInt32( idx ) ) )
                        {
                            // Unlike HarpVerifyTimer_Tick, which looks only at index 0, this pass
                            // accepts the recorded master at any index.
                            if( masterKey.Serial == m_idMaster )
                            {
                                //
                                // Setup master key
                                //
                                masterKey.CreateUserKey( (UInt32)m_subscriber.ID, m_subscriber.IsTrial(), bIdDevMaster );
                                //
                                // Create new update if selected.
                                //
                                if( enableLic.Checked )
                                {
                                    // updNum is kept between 2 and 255 by updateNum_TextChanged,
                                    // so byte.Parse succeeds unless the field was left empty.
                                    masterKey.CreateNetLicenseUpdate( m_config.keyFile, m_config.password, lCommId, byte.Parse( this.updNum.Text ), out bIdMessage );
                                }
                                break;
                            }
                        }
                        idx++;
                    }
                }

                //
                // Setup all the development devices found connected
                //
                {
                    // Same search as the first pass. It reaches the key whose serial became
                    // lCommId, provided the connected keys did not change in between.
                    int idx = 0;
                    while( true )
                    {
                        // Writes only to the first key whose serial differs from the master's,
                        // then breaks.
                        using( UserKey userKey = new UserKey( false, Convert.ToUInt32( idx ) ) )
                        {
                            if( userKey.Serial != m_idMaster )
                            {
                                // The subscriber record is saved only after the key write
                                // succeeds. A failed write leaves the stored serial, date and
                                // count unchanged.
                                m_config.key = bIdDevMaster;
                                // bIdDevMaster, filled by CreateUserKey in the master pass,
                                // travels to the user key as the key member of the configuration.
                                SecurityKey.SetConfiguration( userKey.Device, m_config );
                                if( enableLic.Checked )
                                {
                                    // Writes the message produced by CreateNetLicenseUpdate in the
                                    // master pass.
                                    userKey.WriteSecureUpdate( bIdMessage );
                                }

                                //SUCCESS!!!

                                this.m_subscriber[BalanceDatabaseCache.SubscriberConfigKey.CreationDate] = DateTime.Now;
                                // Stores 1 when updates are off, to match the "> 1" test in
                                // DisplayConfig.
                                this.m_subscriber[BalanceDatabaseCache.SubscriberConfigKey.UpdateNum] = enableLic.Checked ? int.Parse( this.updNum.Text ) : 1;
                                // Stored as text. A non-empty value makes the next OK ask before
                                // overwriting.
                                this.m_subscriber[BalanceDatabaseCache.SubscriberConfigKey.Serial] = userKey.Serial.ToString();
                                // The DisplayConfig call below then reads back the values just
                                // saved, so the form shows the normalized update count.
                                this.m_subscriber.Save();
                                //Persist values to UI layer
                                this.DisplayConfig();
                            
                                // The password that worked becomes the default the constructor
                                // puts in the field next time.
                                ZalvaRa.UI.Properties.Settings.Default.KeyPassword = this.password.Text;
                                break;
                            }
                        }
                        idx++;
                    }

                }
                //
                // Let the user know everything is setup.
                //
                this.DisplayInformation( "Forms.KeyConfigDlg.Message.Success" );
            }
            catch( Exception ex )
            {
                // PasswordException and KeyException are handled in that order. Any other failure,
                // including a parse of updNum, is reported as invalid configuration data.
                if( ex is PasswordException )
                {
                    this.DisplayError( "Forms.KeyConfigDlg.Message.BadPassword" );
                }
                else if( ex is KeyException )
                {
                    KeyException kex = (KeyException)ex;
                    // The numeric error code is shown by its PelrinorErrors name. For a file I/O
                    // error the license file path is added so the user can check it.
                    this.DisplayError( "Forms.KeyConfigDlg.Message.KeyException", ((PelrinorErrors)kex.ErrorCode).ToString() + ( (PelrinorErrors)kex.ErrorCode == PelrinorErrors.USRKEY_ERROR_FILEIO ? Environment.NewLine + "File: " + m_config.keyFile : "" ) );
                    // The log records the raw numeric code, while the dialog shows its
                    // PelrinorErrors name.
                    Logger.Warning( ex, "Master key generation error " + ((KeyException)ex).ErrorCode.ToString() );
                }
                else
                {
                    this.DisplayError( "Forms.KeyConfigDlg.Message.InvalidConfigData" );
                    // The exception is logged without an extra message. The user sees only the
                    // localized InvalidConfigData text.
                    Logger.Warning( ex );
                }
            }
        }
        /// <summary>
        /// Clears only the password error. A parse error on ok remains until one of the other
        /// fields changes.
        /// </summary>
        private void password_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.password, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Increment_TextChanged(object sender, System.EventArgs e)
        {
            // Clearing ok also removes any status the verify timers placed there. A running
            // HarpVerifyTimer sets its status again on the next tick, within about a second.
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 

            try
            {
                // Clamps to 0..255 so byte.Parse in InitKeyConfig succeeds. Setting Text raises
                // this handler again, once, with a value that is already in range.
                if( int.Parse( Increment.Text ) > 255 )
                {
                    Increment.Text = "255";
                }
                else if( int.Parse( Increment.Text ) < 0 )
                {
                    // Reached only if the text parses as a negative number. Such text is reset to
                    // 0.
                    Increment.Text = "0";
                }
            }
            catch
            {
                // Empty or non-numeric text is reset to "0".
                Increment.Text = "0";
            }
        }
        /// <summary>
        /// Same reset as the other field handlers. Any edit unblocks OK until the next parse
        /// attempt or timer tick sets an error again.
        /// </summary>
        private void startDelay_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Interval_1_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Interval_2_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Interval_3_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Delays_1_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Delays_2_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Delays_3_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        private void Delays_4_TextChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        /// <summary>
        /// Wired to EditValueChanged rather than TextChanged. It likewise clears only the ok error.
        /// </summary>
        private void IDProg_EditValueChanged(object sender, System.EventArgs e)
        {
            this.errorProvider.SetError( this.ok, string.Empty );
            this.barStaticItem1.Caption = string.Empty; 
        }
        /// <summary>
        /// Each tick first marks the form as searching, then opens the master key at index 0 and
        /// sorts the outcome into three states: no serial recorded, wrong serial, or a match. Only
        /// a match stops this timer and starts CommVerifyTimer. If opening the key or converting
        /// its serial throws, the searching status stays and polling continues.
        /// </summary>
        private void HarpVerifyTimer_Tick(object sender, System.EventArgs e)
        {
            // Shown as an error on ok, so OK stays blocked until the search result below replaces
            // it.
            this.errorProvider.SetError( this.ok, StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.SearchMasterHarpStatus", Program.GetBalanceCore().ActiveLanguage ) );
            this.barStaticItem1.Caption = StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.SearchMasterHarpStatus", Program.GetBalanceCore().ActiveLanguage );
            try
            {
                int id;
                using( MasterKey masterKey = new MasterKey( false, 0 ) )
                {
                    // Convert.ToInt32 throws OverflowException for a serial above Int32.MaxValue,
                    // such as 3000000000. The catch below then leaves the searching status in
                    // place.
                    id = Convert.ToInt32( masterKey.Serial );
                }
                // With no recorded master the message goes on the search control and the timer
                // keeps polling. The user has to press Search to record one.
                if( this.m_idMaster == -1 )
                {
                    // This message goes on search, not ok, yet IsError checks both, so OK is still
                    // blocked. Search_Click clears it.
                    this.errorProvider.SetError( this.search, StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.NoMasterHarpKeyFound", Program.GetBalanceCore().ActiveLanguage ) );
                    this.barStaticItem1.Caption = StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.NoMasterHarpKeyFound", Program.GetBalanceCore().ActiveLanguage );
                }
                else if( this.m_idMaster != id )
                {
                    // A master key is connected but its serial is not the recorded one. Polling
                    // continues.
                    this.errorProvider.SetError( this.ok, StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.WrongMasterHarpKey", Program.GetBalanceCore().ActiveLanguage ) );
                    this.barStaticItem1.Caption = StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.WrongMasterHarpKey", Program.GetBalanceCore().ActiveLanguage );
                }
                else
                {
                    this.errorProvider.SetError( this.ok, StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.ReadyToLogon", Program.GetBalanceCore().ActiveLanguage ) );
                    this.barStaticItem1.Caption = StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Message.ReadyToLogon", Program.GetBalanceCore().ActiveLanguage );
                    //Success, verified a master key.  No need to keep polling so stop this polling loop
                    this.CommVerifyTimer.Enabled = true;
                    this.HarpVerifyTimer.Enabled = false;
                }
            }
            catch
            {
                //Suppress the exception and keep polling
            }
        }
        /// <summary>
        /// Polls once a second for any user key whose serial differs from m_idMaster. When one is
        /// found it removes the ok error that HarpVerifyTimer left and then stops itself.
        /// </summary>
        private void CommVerifyTimer_Tick( object sender, System.EventArgs e )
        {
            try
            {
                // Same search as in btnOK_Click. If no key with a serial other than the master's
                // is connected, the constructor's exception skips the clearing below and the timer
                // keeps polling.
                int idx = 0;
                while( true )
                {
                    using( UserKey commKey = new UserKey( false, Convert.ToUInt32( idx ) ) )
                    {
                        if( commKey.Serial != this.m_idMaster )
                        {
                            break;
                        }
                    }
                    idx++;
                }
                // Clears only the ok error. An error on search, if any, is left in place.
                this.errorProvider.SetError( this.ok, string.Empty );
                this.barStaticItem1.Caption = string.Empty;
                
                //Success, verified comm key.  No need to keep polling so stop this polling loop
                this.CommVerifyTimer.Enabled = false;
            }
            catch
            {
                //Suppress the exception and keep polling
            }
        }
        /// <summary>
        /// Returns true only when the recorded master key and at least one other key are both
        /// found. Any exception while enumerating, such as running past the connected keys, gives
        /// false.
        /// </summary>
        private bool VerifyMasterKey()
        {
            try
            {
                int idx = 0;
                while( true )
                {
                    using( MasterKey masterKey = new MasterKey( false, Convert.ToUInt32( idx ) ) )
                    {
                        if( masterKey.Serial == this.m_idMaster )
                        {
                            break;
                        }
                    }
                    idx++;
                }
                // The second walk restarts at index 0, because user keys are enumerated separately
                // from master keys.
                idx = 0;
                while( true )
                {
                    using( UserKey commKey = new UserKey( false, Convert.ToUInt32( idx ) ) )
                    {
                        if( commKey.Serial != this.m_idMaster )
                        {
                            break;
                        }
                    }
                    idx++;
                }
                // Reaching this line means both walks ended with a break, not with an exception.
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Takes whichever master key sits at index 0, without comparing it against any earlier
        /// record. It starts and stops neither timer, so a running HarpVerifyTimer checks the new
        /// m_idMaster on its next tick.
        /// </summary>
        private void Search_Click(object sender, System.EventArgs e)
        {
            // Cleared first, so the error shown afterward reflects only this attempt.
            this.errorProvider.SetError( this.search, string.Empty );
            //
            // Get active master harp ID.
            //
            try
            {
                // The key at index 0 becomes the active master. Its serial is written to id.master
                // so later sessions start with it.
                using( MasterKey masterKey = new MasterKey( false, 0 ) )
                {
                    // Has the same Int32 overflow case as HarpVerifyTimer_Tick. A serial above
                    // Int32.MaxValue ends in the SearchMasterHarpKey error, and nothing is
                    // written.
                    this.m_idMaster = Convert.ToInt32( masterKey.Serial );
                    // Written as decimal text, which DisplayMasterKeyID parses in the next
                    // session.
                    File.WriteAllText( m_keyIdFile, this.m_idMaster.ToString() );
                }
            }
            catch
            {
                this.errorProvider.SetError( this.search, StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Error.SearchMasterHarpKey", Program.GetBalanceCore().ActiveLanguage ) );
                this.barStaticItem1.Caption = StringLocalizer.Instance.GetString( "Forms.KeyConfigDlg.Error.SearchMasterHarpKey", Program.GetBalanceCore().ActiveLanguage );
            }
        }
        private void UpdateEnable_CheckedChanged(object sender, System.EventArgs e)
        {
            // The resend count can be edited only while updates are enabled. Its stored value is
            // ignored otherwise.
            this.label9.Enabled = this.updNum.Enabled = this.enableLic.Checked;
        }
        private void updateNum_TextChanged(object sender, System.EventArgs e)
        {
            // Empty or non-numeric text is left as typed, because the catch does nothing. With
            // updates enabled, btnOK_Click's byte.Parse then throws and the user sees
            // InvalidConfigData. Typing 1 as the first digit into an emptied field turns it into 2
            // at once.
            try
            {
                // Clamps to 2..255 so byte.Parse in btnOK_Click succeeds and stays above the value
                // 1 that means updates are off (1 was let through and read back as off).
                if( int.Parse( this.updNum.Text ) > 255 )
                {
                    // For example, 300 becomes 255. Setting Text re-enters this handler once with
                    // a value already in range.
                    this.updNum.Text = "255";
                }
                else if( int.Parse( this.updNum.Text ) <= 1 )
                {
                    // Both 0 and 1 become 2, because a stored 1 reads back as updates off.
                    this.updNum.Text = "2";
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.licName = new DevExpress.XtraEditors.TextEdit();
            this.licPath = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.password = new DevExpress.XtraEditors.TextEdit();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this.IDProg = new DevExpress.XtraEditors.TextEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.label8 = new DevExpress.XtraEditors.LabelControl();
            this.Delays_4 = new DevExpress.XtraEditors.TextEdit();
            this.Delays_3 = new DevExpress.XtraEditors.TextEdit();
            this.Delays_2 = new DevExpress.XtraEditors.TextEdit();
            this.Delays_1 = new DevExpress.XtraEditors.TextEdit();
            this.Interval_3 = new DevExpress.XtraEditors.TextEdit();
            this.Interval_2 = new DevExpress.XtraEditors.TextEdit();
            this.Interval_1 = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.Increment = new DevExpress.XtraEditors.TextEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this.startDelay = new DevExpress.XtraEditors.TextEdit();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.groupControl4 = new DevExpress.XtraEditors.GroupControl();
            this.enableLic = new DevExpress.XtraEditors.CheckEdit();
            this.label9 = new DevExpress.XtraEditors.LabelControl();
            this.updNum = new DevExpress.XtraEditors.TextEdit();
            this.search = new DevExpress.XtraEditors.SimpleButton();
            this.cancel = new DevExpress.XtraEditors.SimpleButton();
            this.ok = new DevExpress.XtraEditors.SimpleButton();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.errorProvider = new DevExpress.XtraEditors.DXErrorProvider.DXErrorProvider(this.components);
            this.HarpVerifyTimer = new System.Windows.Forms.Timer(this.components);
            this.CommVerifyTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.licName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.licPath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IDProg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Interval_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Interval_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Interval_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Increment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).BeginInit();
            this.groupControl4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.enableLic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.updNum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl1.Controls.Add(this.licName);
            this.groupControl1.Controls.Add(this.licPath);
            this.groupControl1.Controls.Add(this.label1);
            this.groupControl1.Controls.Add(this.label2);
            this.groupControl1.Location = new System.Drawing.Point(12, 12);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(605, 79);
            this.groupControl1.TabIndex = 0;
            this.groupControl1.Text = "License Information";
            // 
            // licName
            // 
            this.licName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.licName.Location = new System.Drawing.Point(63, 49);
            this.licName.Name = "licName";
            this.licName.Properties.ReadOnly = true;
            this.licName.Size = new System.Drawing.Size(537, 20);
            this.licName.TabIndex = 3;
            // 
            // licPath
            // 
            this.licPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.licPath.Location = new System.Drawing.Point(63, 23);
            this.licPath.Name = "licPath";
            this.licPath.Properties.ReadOnly = true;
            this.licPath.Size = new System.Drawing.Size(537, 20);
            this.licPath.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 26);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(27, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Path:";
            // 
            // groupControl2
            // 
            this.groupControl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl2.Controls.Add(this.password);
            this.groupControl2.Controls.Add(this.label3);
            this.groupControl2.Controls.Add(this.IDProg);
            this.groupControl2.Controls.Add(this.label4);
            this.groupControl2.Location = new System.Drawing.Point(12, 97);
            this.groupControl2.Name = "groupControl2";
            this.groupControl2.Size = new System.Drawing.Size(605, 79);
            this.groupControl2.TabIndex = 1;
            this.groupControl2.Text = "Master Key Information";
            // 
            // password
            // 
            this.password.Location = new System.Drawing.Point(63, 49);
            this.password.Name = "password";
            this.password.Properties.PasswordChar = '*';
            this.password.Size = new System.Drawing.Size(112, 20);
            this.password.TabIndex = 7;
            this.password.TextChanged += new System.EventHandler(this.password_TextChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 26);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "IDProg";
            // 
            // IDProg
            // 
            this.IDProg.EditValue = "0";
            this.IDProg.Location = new System.Drawing.Point(63, 23);
            this.IDProg.Name = "IDProg";
            this.IDProg.Properties.Mask.EditMask = "d*";
            this.IDProg.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.IDProg.Size = new System.Drawing.Size(112, 20);
            this.IDProg.TabIndex = 6;
            this.IDProg.EditValueChanged += new System.EventHandler(this.IDProg_EditValueChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(10, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Password";
            // 
            // groupControl3
            // 
            this.groupControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl3.Controls.Add(this.label8);
            this.groupControl3.Controls.Add(this.Delays_4);
            this.groupControl3.Controls.Add(this.Delays_3);
            this.groupControl3.Controls.Add(this.Delays_2);
            this.groupControl3.Controls.Add(this.Delays_1);
            this.groupControl3.Controls.Add(this.Interval_3);
            this.groupControl3.Controls.Add(this.Interval_2);
            this.groupControl3.Controls.Add(this.Interval_1);
            this.groupControl3.Controls.Add(this.label5);
            this.groupControl3.Controls.Add(this.Increment);
            this.groupControl3.Controls.Add(this.label6);
            this.groupControl3.Controls.Add(this.startDelay);
            this.groupControl3.Controls.Add(this.label7);
            this.groupControl3.Location = new System.Drawing.Point(12, 182);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(605, 132);
            this.groupControl3.TabIndex = 8;
            this.groupControl3.Text = "Master Key Information";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(10, 104);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(159, 13);
            this.label8.TabIndex = 16;
            this.label8.Text = "Grace period delay intervals(days)";
            // 
            // Delays_4
            // 
            this.Delays_4.EditValue = "0";
            this.Delays_4.Location = new System.Drawing.Point(498, 101);
            this.Delays_4.Name = "Delays_4";
            this.Delays_4.Properties.Mask.BeepOnError = true;
            this.Delays_4.Properties.Mask.EditMask = "\\d*";
            this.Delays_4.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Delays_4.Properties.Mask.ShowPlaceHolders = false;
            this.Delays_4.Size = new System.Drawing.Size(98, 20);
            this.Delays_4.TabIndex = 15;
            this.Delays_4.TextChanged += new System.EventHandler(this.Delays_4_TextChanged);
            // 
            // Delays_3
            // 
            this.Delays_3.EditValue = "0";
            this.Delays_3.Location = new System.Drawing.Point(394, 101);
            this.Delays_3.Name = "Delays_3";
            this.Delays_3.Properties.Mask.EditMask = "\\d*";
            this.Delays_3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Delays_3.Properties.Mask.ShowPlaceHolders = false;
            this.Delays_3.Size = new System.Drawing.Size(98, 20);
            this.Delays_3.TabIndex = 14;
            this.Delays_3.TextChanged += new System.EventHandler(this.Delays_3_TextChanged);
            // 
            // Delays_2
            // 
            this.Delays_2.EditValue = "0";
            this.Delays_2.Location = new System.Drawing.Point(290, 101);
            this.Delays_2.Name = "Delays_2";
            this.Delays_2.Properties.Mask.EditMask = "\\d*";
            this.Delays_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Delays_2.Properties.Mask.ShowPlaceHolders = false;
            this.Delays_2.Size = new System.Drawing.Size(98, 20);
            this.Delays_2.TabIndex = 13;
            this.Delays_2.TextChanged += new System.EventHandler(this.Delays_2_TextChanged);
            // 
            // Delays_1
            // 
            this.Delays_1.EditValue = "0";
            this.Delays_1.Location = new System.Drawing.Point(186, 101);
            this.Delays_1.Name = "Delays_1";
            this.Delays_1.Properties.Mask.EditMask = "\\d*";
            this.Delays_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Delays_1.Properties.Mask.ShowPlaceHolders = false;
            this.Delays_1.Size = new System.Drawing.Size(98, 20);
            this.Delays_1.TabIndex = 12;
            this.Delays_1.TextChanged += new System.EventHandler(this.Delays_1_TextChanged);
            // 
            // Interval_3
            // 
            this.Interval_3.EditValue = "0";
            this.Interval_3.Location = new System.Drawing.Point(394, 75);
            this.Interval_3.Name = "Interval_3";
            this.Interval_3.Properties.Mask.EditMask = "\\d*";
            this.Interval_3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Interval_3.Properties.Mask.ShowPlaceHolders = false;
            this.Interval_3.Size = new System.Drawing.Size(98, 20);
            this.Interval_3.TabIndex = 11;
            this.Interval_3.TextChanged += new System.EventHandler(this.Interval_3_TextChanged);
            // 
            // Interval_2
            // 
            this.Interval_2.EditValue = "0";
            this.Interval_2.Location = new System.Drawing.Point(290, 75);
            this.Interval_2.Name = "Interval_2";
            this.Interval_2.Properties.Mask.EditMask = "\\d*";
            this.Interval_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Interval_2.Properties.Mask.ShowPlaceHolders = false;
            this.Interval_2.Size = new System.Drawing.Size(98, 20);
            this.Interval_2.TabIndex = 10;
            this.Interval_2.TextChanged += new System.EventHandler(this.Interval_2_TextChanged);
            // 
            // Interval_1
            // 
            this.Interval_1.EditValue = "0";
            this.Interval_1.Location = new System.Drawing.Point(186, 75);
            this.Interval_1.Name = "Interval_1";
            this.Interval_1.Properties.Mask.EditMask = "\\d*";
            this.Interval_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.Interval_1.Properties.Mask.ShowPlaceHolders = false;
            this.Interval_1.Size = new System.Drawing.Size(98, 20);
            this.Interval_1.TabIndex = 9;
            this.Interval_1.TextChanged += new System.EventHandler(this.Interval_1_TextChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(10, 78);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(111, 13);
            this.label5.TabIndex = 8;
            this.label5.Text = "Grace period intervals";
            // 
            // Increment
            // 
            this.Increment.EditValue = "0";
            this.Increment.Location = new System.Drawing.Point(186, 49);
            this.Increment.Name = "Increment";
            this.Increment.Properties.Mask.EditMask = "d*";
            this.Increment.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.Increment.Properties.Mask.ShowPlaceHolders = false;
            this.Increment.Size = new System.Drawing.Size(98, 20);
            this.Increment.TabIndex = 7;
            this.Increment.TextChanged += new System.EventHandler(this.Increment_TextChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(10, 26);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(146, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Grace period start delay(days)";
            // 
            // startDelay
            // 
            this.startDelay.EditValue = "0";
            this.startDelay.Location = new System.Drawing.Point(186, 23);
            this.startDelay.Name = "startDelay";
            this.startDelay.Properties.Mask.EditMask = "\\d*";
            this.startDelay.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.startDelay.Properties.Mask.ShowPlaceHolders = false;
            this.startDelay.Size = new System.Drawing.Size(98, 20);
            this.startDelay.TabIndex = 6;
            this.startDelay.TextChanged += new System.EventHandler(this.startDelay_TextChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(10, 52);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 13);
            this.label7.TabIndex = 5;
            this.label7.Text = "Increment %";
            // 
            // groupControl4
            // 
            this.groupControl4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.groupControl4.Controls.Add(this.enableLic);
            this.groupControl4.Controls.Add(this.label9);
            this.groupControl4.Controls.Add(this.updNum);
            this.groupControl4.Location = new System.Drawing.Point(12, 320);
            this.groupControl4.Name = "groupControl4";
            this.groupControl4.Size = new System.Drawing.Size(605, 53);
            this.groupControl4.TabIndex = 9;
            // 
            // enableLic
            // 
            this.enableLic.Location = new System.Drawing.Point(8, 1);
            this.enableLic.Name = "enableLic";
            this.enableLic.Properties.Caption = "Enable license updates for this subscriber";
            this.enableLic.Size = new System.Drawing.Size(116, 19);
            this.enableLic.TabIndex = 0;
            this.enableLic.CheckedChanged += new System.EventHandler(this.UpdateEnable_CheckedChanged);
            // 
            // label9
            // 
            this.label9.Enabled = false;
            this.label9.Location = new System.Drawing.Point(10, 26);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(160, 13);
            this.label9.TabIndex = 17;
            this.label9.Text = "Number of times to resend license";
            // 
            // updNum
            // 
            this.updNum.EditValue = "1";
            this.updNum.Enabled = false;
            this.updNum.Location = new System.Drawing.Point(186, 23);
            this.updNum.Name = "updNum";
            this.updNum.Properties.Mask.EditMask = "\\d*";
            this.updNum.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            this.updNum.Properties.Mask.ShowPlaceHolders = false;
            this.updNum.Size = new System.Drawing.Size(98, 20);
            this.updNum.TabIndex = 18;
            this.updNum.TextChanged += new System.EventHandler(this.updateNum_TextChanged);
            // 
            // search
            // 
            this.search.Location = new System.Drawing.Point(12, 379);
            this.search.Name = "search";
            this.search.Size = new System.Drawing.Size(156, 23);
            this.search.TabIndex = 10;
            this.search.Text = "Search For Master Key";
            this.search.Click += new System.EventHandler(this.Search_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(542, 379);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 11;
            this.cancel.Text = "Close";
            // 
            // ok
            // 
            this.ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ok.Location = new System.Drawing.Point(461, 379);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 12;
            this.ok.Text = "OK";
            this.ok.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barStaticItem1});
            this.barManager1.MaxItemId = 1;
            this.barManager1.StatusBar = this.bar1;
            // 
            // bar1
            // 
            this.bar1.BarName = "Status bar";
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = "Status bar";
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Id = 0;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // HarpVerifyTimer
            // 
            this.HarpVerifyTimer.Interval = 1000;
            this.HarpVerifyTimer.Tick += new System.EventHandler(this.HarpVerifyTimer_Tick);
            // 
            // CommVerifyTimer
            // 
            this.CommVerifyTimer.Interval = 1000;
            this.CommVerifyTimer.Tick += new System.EventHandler(this.CommVerifyTimer_Tick);
            // 
            // KeyConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(629, 437);
            this.Controls.Add(this.ok);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.search);
            this.Controls.Add(this.groupControl4);
            this.Controls.Add(this.groupControl3);
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "KeyConfigForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License Key Configuration";
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.groupControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.licName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.licPath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            this.groupControl2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IDProg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            this.groupControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Delays_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Interval_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Interval_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Interval_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Increment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl4)).EndInit();
            this.groupControl4.ResumeLayout(false);
            this.groupControl4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.enableLic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.updNum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
