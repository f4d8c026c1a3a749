/*
 * Collects a five-part numeric activation code in five masked editors and hands the parsed numbers
 * back to the caller after the dialog closes. The constructor builds the controls, adds the
 * remaining count to the title and applies the same digit mask to every part. While the user
 * types, each editor accepts at most five digits and moves focus on once it is full, in the order
 * part 1, 5, 4, 3, 2 and then the Activate button. Activate parses the parts into m_ActivationCode
 * in that same order, or leaves it null if any part is not a number, and Cancel always leaves it
 * null. The caller reads the result through ActivationCodeEntered and GetActivationCodePart.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Text.RegularExpressions;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace ZalvaRa.UI.Activation
{
    /// <summary>
    /// Форма ввода кода активации базы данных Баланс II.
    /// </summary>
    public class ActivationCodeEnterForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Группа контролов для ввода кода активации.
        /// </summary>
        private DevExpress.XtraEditors.GroupControl groupControlActivationCode;
        /// <summary>
        /// Часть кода активации 1 - самые старшие цыфры.
        /// </summary>
        private TextEdit textEditActivationCodePart1;
        /// <summary>
        /// Кнопка "Активировать" - SimpleButton.
        /// </summary>
        private SimpleButton simpleButtonActivate;
        /// <summary>
        /// Часть кода активации 2.
        /// </summary>
        private TextEdit textEditActivationCodePart2;
        /// <summary>
        /// Часть кода активации 3.
        /// </summary>
        private TextEdit textEditActivationCodePart3;
        /// <summary>
        /// Часть кода активации 4.
        /// </summary>
        private TextEdit textEditActivationCodePart4;
        /// <summary>
        /// Часть кода активации 5.
        /// </summary>
        private TextEdit textEditActivationCodePart5;
        /// <summary>
        /// Введенный код активации. Пока он не проверен, он таковым не является.
        /// Это массив целых чисел, количество элементов в нем всегда равно 5.
        /// Для того, чтобы проверить, был ли код фактически введен, используйте
        /// метод ActivationCodeEntered, а для получения отдельных частей введенного
        /// кода - метод GetActivationCodePart.
        /// </summary>
        private int[] m_ActivationCode = null; 
        /// <summary>
        /// Кнопка "Отменить" - SimpleButton.
        /// </summary>
        private SimpleButton simpleButtonCancel;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ActivationCodeEnterForm(int iRemainder)
        {
            //
            // Необходимо для поддержки конструктора Windows Forms
            InitializeComponent();

            // Runs after InitializeComponent so that it extends the caption loaded from resources;
            // for iRemainder = 3 the title gains " (ещё 3)".
            this.Text = this.Text + @" (ещё " + iRemainder.ToString() + ")";

            //
            // Задаем необходимые свойства MaskProperties
            //
            SetMaskProperties( textEditActivationCodePart1 );
            // These calls must come after InitializeComponent, which creates the editors and gives
            // part 1 a mask from resources that SetMaskProperties then overwrites.
            SetMaskProperties( textEditActivationCodePart5 );
            SetMaskProperties( textEditActivationCodePart4 );
            SetMaskProperties( textEditActivationCodePart3 );
            SetMaskProperties( textEditActivationCodePart2 );

            //
            // Код еще не введен.
            //
            m_ActivationCode = null;
        }

        /// <summary>
        /// Возвращает true, если код активации введен, или false - в противном случае.
        /// </summary>
        public bool ActivationCodeEntered()
        {
            return (m_ActivationCode != null);
        }

        /// <summary>
        /// Возвращает часть №dwPartNumber введенного кода активации.
        /// 
        /// В случае ошибки возвращает отрицательное число (-1). 
        /// 
        /// Нумерация начинается с нуля, т.е. в частности, часть кода 2 - 5 цыфр мы
        /// получим, вызвав этот метод с аргументом dwPartNumber=4.
        /// </summary>
        public int GetActivationCodePart(int dwPartNumber)
        {
            // Returns -1 when no code was accepted and also when the index lies outside 0..4. A
            // real part is never negative, because digit-only text parses to a non-negative
            // number.
            if (!ActivationCodeEntered()) return -1;
            if (dwPartNumber < 0 || dwPartNumber > 4) return -1;

            // Index 0 holds part 1, and indices 1 to 4 hold parts 5, 4, 3 and 2, in the order
            // simpleButtonActivate_Click fills the array.
            return m_ActivationCode[dwPartNumber];
        }

        /// <summary>
        /// Заполняем все необходимые свойства объекта MaskProperties, чтобы получить соответствующий
        /// визуальный результат для textEditActivationCode
        /// </summary>
        private void SetMaskProperties( TextEdit te )
        {
            MaskProperties txt = te.Properties.Mask;

            txt.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
            // Allows zero to five digits, so a full part is at most 99999 and always fits an int
            // when parsed.
            txt.EditMask = @"\d{0,5}";
            txt.AutoComplete = DevExpress.XtraEditors.Mask.AutoCompleteType.Default;

            // A blank part is not treated as a mask error, so an empty field can be left; it is
            // caught only when Activate fails to parse it.
            txt.IgnoreMaskBlank = true; 
            txt.PlaceHolder = '_';
            txt.ShowPlaceHolders = false;
            txt.SaveLiteral = true;
            txt.BeepOnError = false;
            txt.UseMaskAsDisplayFormat = false;
        }

        /// <summary>
        /// Blocks the focus change unless the whole text is up to five digits. Because \d{0,5} also
        /// matches the empty string at index 0, Match always succeeds, and the index and length
        /// tests decide. For example, "12a" gives a 2-character match against 3 characters and is
        /// cancelled, "123456" matches only 5 of 6, and an empty field passes.
        /// </summary>
        private void textEditActivationCodePart_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string text = ((TextEdit)sender).Text;
            Match m = Regex.Match(text, @"\d{0,5}");
            if (!m.Success || m.Index != 0 || m.Length != text.Length)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Moves focus forward once a part holds five digits, using the same whole-text test as
        /// validation.
        /// </summary>
        private void textEditActivationCodePart_EditValueChanged(object sender, System.EventArgs e)
        {
            TextEdit editActivationCodePart = (TextEdit)sender;
            Match m = Regex.Match(editActivationCodePart.Text, @"\d{0,5}");
            if (m.Success && m.Index == 0 && m.Length == editActivationCodePart.Text.Length)
            {
                // The caret reaches 5 only when the fifth digit has just been typed at the end, so
                // "12345" moves on while "1234" stays.
                if (editActivationCodePart.SelectionStart == 5)
                {
                    Control focusControl = null;
                    // Compares references to pick the next control. The chain ends at the Activate
                    // button, and a sender that is not one of the five parts leaves focusControl
                    // null, so nothing moves.
                    if ((object)editActivationCodePart == (object)textEditActivationCodePart1)
                        focusControl = textEditActivationCodePart5;
                    else if ((object)editActivationCodePart == (object)textEditActivationCodePart5)
                        focusControl = textEditActivationCodePart4;
                    else if ((object)editActivationCodePart == (object)textEditActivationCodePart4)
                        focusControl = textEditActivationCodePart3;
                    else if ((object)editActivationCodePart == (object)textEditActivationCodePart3)
                        focusControl = textEditActivationCodePart2;
                    else if ((object)editActivationCodePart == (object)textEditActivationCodePart2)
                        focusControl = simpleButtonActivate;

                    if (focusControl != null)
                    {
                        focusControl.Focus();
                    }
                }
            }
        }

        private void textEditActivationCode_Leave(object sender, EventArgs e)
        {
            TextEdit edit = (TextEdit)sender;
            // Clears any selection and puts the caret at the start when focus leaves a part.
            edit.Select(0, 0);
        }

        /// <summary>
        /// Starts input in part 1, the head of the focus chain.
        /// </summary>
        private void FirstTimeEnterActivationCodeForm_Shown(object sender, EventArgs e)
        {
            textEditActivationCodePart1.Focus();
        }

        /// <summary>
        /// Cancel clears the code and closes on mouse-down as well as on click; both handlers leave
        /// ActivationCodeEntered returning false.
        /// </summary>
        private void simpleButtonCancel_MouseDown(object sender, MouseEventArgs e)
        {
            m_ActivationCode = null;
            this.Close();
        }

        private void simpleButtonCancel_Click(object sender, EventArgs e)
        {
            m_ActivationCode = null;
            this.Close();
        }

        private void repositoryItemTextEditPart_InvalidValue(object sender, InvalidValueExceptionEventArgs e)
        {
            // Any language other than "ru" gets the English message.
            string sLanguage = Program.GetBalanceCore().ActiveLanguage;
            e.ErrorText = (sLanguage == "ru")? 
                "Неправильное число" : 
                "Wrong number";
        }

        /// <summary>
        /// The button carries DialogResult.OK, so the dialog result is OK even when parsing fails.
        /// Callers must check ActivationCodeEntered rather than the dialog result.
        /// </summary>
        private void simpleButtonActivate_Click(object sender, System.EventArgs e)
        {
            m_ActivationCode = new int[5];
            // The || chain stops at the first failure. For example, an empty part 4 makes TryParse
            // fail at index 2, and parts 3 and 2 are never read.
            if (!int.TryParse(textEditActivationCodePart1.Text, out m_ActivationCode[0]) ||
                !int.TryParse(textEditActivationCodePart5.Text, out m_ActivationCode[1]) ||
                !int.TryParse(textEditActivationCodePart4.Text, out m_ActivationCode[2]) ||
                !int.TryParse(textEditActivationCodePart3.Text, out m_ActivationCode[3]) ||
                !int.TryParse(textEditActivationCodePart2.Text, out m_ActivationCode[4]))
            {
                // Discards the partly filled array so that a failed parse looks the same as no
                // entry.
                m_ActivationCode = null;
            }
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
        /// Only part 1 gets mask settings from resources here, and the constructor later replaces
        /// the mask of all five parts. Every part shares the same Validating, EditValueChanged,
        /// Leave and InvalidValue handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationCodeEnterForm));
            this.groupControlActivationCode = new DevExpress.XtraEditors.GroupControl();
            this.textEditActivationCodePart2 = new DevExpress.XtraEditors.TextEdit();
            this.textEditActivationCodePart3 = new DevExpress.XtraEditors.TextEdit();
            this.textEditActivationCodePart4 = new DevExpress.XtraEditors.TextEdit();
            this.textEditActivationCodePart5 = new DevExpress.XtraEditors.TextEdit();
            this.textEditActivationCodePart1 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButtonActivate = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButtonCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.groupControlActivationCode)).BeginInit();
            this.groupControlActivationCode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControlActivationCode
            // 
            this.groupControlActivationCode.Controls.Add(this.textEditActivationCodePart2);
            this.groupControlActivationCode.Controls.Add(this.textEditActivationCodePart3);
            this.groupControlActivationCode.Controls.Add(this.textEditActivationCodePart4);
            this.groupControlActivationCode.Controls.Add(this.textEditActivationCodePart5);
            this.groupControlActivationCode.Controls.Add(this.textEditActivationCodePart1);
            resources.ApplyResources(this.groupControlActivationCode, "groupControlActivationCode");
            this.groupControlActivationCode.Name = "groupControlActivationCode";
            // 
            // textEditActivationCodePart2
            // 
            resources.ApplyResources(this.textEditActivationCodePart2, "textEditActivationCodePart2");
            this.textEditActivationCodePart2.Name = "textEditActivationCodePart2";
            this.textEditActivationCodePart2.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.textEditActivationCodePart2.Properties.Appearance.Options.UseFont = true;
            this.textEditActivationCodePart2.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditActivationCodePart2.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditActivationCodePart2.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.repositoryItemTextEditPart_InvalidValue);
            this.textEditActivationCodePart2.Validating += new System.ComponentModel.CancelEventHandler(this.textEditActivationCodePart_Validating);
            this.textEditActivationCodePart2.EditValueChanged += new System.EventHandler(this.textEditActivationCodePart_EditValueChanged);
            this.textEditActivationCodePart2.Leave += new System.EventHandler(this.textEditActivationCode_Leave);
            // 
            // textEditActivationCodePart3
            // 
            resources.ApplyResources(this.textEditActivationCodePart3, "textEditActivationCodePart3");
            this.textEditActivationCodePart3.Name = "textEditActivationCodePart3";
            this.textEditActivationCodePart3.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.textEditActivationCodePart3.Properties.Appearance.Options.UseFont = true;
            this.textEditActivationCodePart3.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditActivationCodePart3.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditActivationCodePart3.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.repositoryItemTextEditPart_InvalidValue);
            this.textEditActivationCodePart3.Validating += new System.ComponentModel.CancelEventHandler(this.textEditActivationCodePart_Validating);
            this.textEditActivationCodePart3.EditValueChanged += new System.EventHandler(this.textEditActivationCodePart_EditValueChanged);
            this.textEditActivationCodePart3.Leave += new System.EventHandler(this.textEditActivationCode_Leave);
            // 
            // textEditActivationCodePart4
            // 
            resources.ApplyResources(this.textEditActivationCodePart4, "textEditActivationCodePart4");
            this.textEditActivationCodePart4.Name = "textEditActivationCodePart4";
            this.textEditActivationCodePart4.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.textEditActivationCodePart4.Properties.Appearance.Options.UseFont = true;
            this.textEditActivationCodePart4.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditActivationCodePart4.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditActivationCodePart4.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.repositoryItemTextEditPart_InvalidValue);
            this.textEditActivationCodePart4.Validating += new System.ComponentModel.CancelEventHandler(this.textEditActivationCodePart_Validating);
            this.textEditActivationCodePart4.EditValueChanged += new System.EventHandler(this.textEditActivationCodePart_EditValueChanged);
            this.textEditActivationCodePart4.Leave += new System.EventHandler(this.textEditActivationCode_Leave);
            // 
            // textEditActivationCodePart5
            // 
            resources.ApplyResources(this.textEditActivationCodePart5, "textEditActivationCodePart5");
            this.textEditActivationCodePart5.Name = "textEditActivationCodePart5";
            this.textEditActivationCodePart5.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.textEditActivationCodePart5.Properties.Appearance.Options.UseFont = true;
            this.textEditActivationCodePart5.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditActivationCodePart5.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditActivationCodePart5.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.repositoryItemTextEditPart_InvalidValue);
            this.textEditActivationCodePart5.Validating += new System.ComponentModel.CancelEventHandler(this.textEditActivationCodePart_Validating);
            this.textEditActivationCodePart5.EditValueChanged += new System.EventHandler(this.textEditActivationCodePart_EditValueChanged);
            this.textEditActivationCodePart5.Leave += new System.EventHandler(this.textEditActivationCode_Leave);
            // 
            // textEditActivationCodePart1
            // 
            resources.ApplyResources(this.textEditActivationCodePart1, "textEditActivationCodePart1");
            this.textEditActivationCodePart1.Name = "textEditActivationCodePart1";
            this.textEditActivationCodePart1.Properties.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F);
            this.textEditActivationCodePart1.Properties.Appearance.Options.UseFont = true;
            this.textEditActivationCodePart1.Properties.Appearance.Options.UseTextOptions = true;
            this.textEditActivationCodePart1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.textEditActivationCodePart1.Properties.Mask.EditMask = resources.GetString("textEditActivationCodePart1.Properties.Mask.EditMask");
            this.textEditActivationCodePart1.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("resource.MaskType"));
            this.textEditActivationCodePart1.Properties.Mask.ShowPlaceHolders = (bool)(resources.GetObject("resource.ShowPlaceHolders"));
            this.textEditActivationCodePart1.InvalidValue += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.repositoryItemTextEditPart_InvalidValue);
            this.textEditActivationCodePart1.Validating += new System.ComponentModel.CancelEventHandler(this.textEditActivationCodePart_Validating);
            this.textEditActivationCodePart1.EditValueChanged += new System.EventHandler(this.textEditActivationCodePart_EditValueChanged);
            this.textEditActivationCodePart1.Leave += new System.EventHandler(this.textEditActivationCode_Leave);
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
            this.simpleButtonCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.simpleButtonCancel_MouseDown);
            // 
            // ActivationCodeEnterForm
            // 
            this.AcceptButton = this.simpleButtonActivate;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.simpleButtonCancel);
            this.Controls.Add(this.groupControlActivationCode);
            this.Controls.Add(this.simpleButtonActivate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivationCodeEnterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Shown += new System.EventHandler(this.FirstTimeEnterActivationCodeForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.groupControlActivationCode)).EndInit();
            this.groupControlActivationCode.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEditActivationCodePart1.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
