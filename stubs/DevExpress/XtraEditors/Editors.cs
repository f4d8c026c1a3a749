// Stand-in for the DevExpress library (not available here), written from the program's calls:
// forms, buttons, labels, panels and the editors, each on the WinForms control nearest to it.
// Editors keep EditValue and raise EditValueChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum SplitFixedPanel { None }
    public enum NavigatorButtonsTextLocation { None, Center, Begin, End }

    public class XtraForm : Form
    {
        public XtraForm() { LookAndFeel = new UserLookAndFeel(); }
        public UserLookAndFeel LookAndFeel { get; private set; }
    }

    public class XtraUserControl : UserControl { }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
        public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(owner, text, caption, buttons); }
        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
        /// <summary>
        /// The lookAndFeel argument is ignored in this stub and a plain WinForms message box is
        /// shown, while DevExpress draws the box in that look and feel's skin.
        /// </summary>
        public static DialogResult Show(UserLookAndFeel lookAndFeel, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
    }

    public class SimpleButton : Button
    {
        public SimpleButton() { Appearance = new AppearanceObject(); Appearance.Changed += delegate { Appearance.ApplyTo(this); }; }
        public AppearanceObject Appearance { get; private set; }
    }

    public class CheckButton : CheckBox
    {
        public CheckButton() { base.Appearance = System.Windows.Forms.Appearance.Button; }
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; Appearance = new AppearanceObject(); Appearance.Changed += delegate { Appearance.ApplyTo(this); }; }
        public AppearanceObject Appearance { get; private set; }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle; }
        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl() { AutoScroll = true; Appearance = new AppearanceObject(); Appearance.Changed += delegate { Appearance.ApplyTo(this); }; }
        public AppearanceObject Appearance { get; private set; }
    }

    /// <summary>Content shown in a popup editor's drop-down; hidden where the designer puts it.</summary>
    public class PopupContainerControl : Panel, ISupportInitialize
    {
        public PopupContainerControl() { Visible = false; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class SplitContainerControl : SplitContainer, ISupportInitialize
    {
        int position = -1;
        public bool Horizontal { get { return Orientation == Orientation.Vertical; } set { Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplyPosition(); } }
        public int SplitterPosition { get { return SplitterDistance; } set { position = value; ApplyPosition(); } }
        public new SplitFixedPanel FixedPanel
        {
            get { return (SplitFixedPanel)(int)base.FixedPanel; }
            set { base.FixedPanel = (FixedPanel)(int)value; }
        }
        void ApplyPosition()
        {
            int room = (Orientation == Orientation.Vertical ? Width : Height) - Panel2MinSize - SplitterWidth;
            if (position >= Panel1MinSize && position <= room) SplitterDistance = position;
        }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (position >= 0) ApplyPosition(); }
        public void BeginInit() { }
        public void EndInit() { ApplyPosition(); }
    }

    /// <summary>A grid's record navigator: settings only, not shown.</summary>
    public class ControlNavigator : Control
    {
        public NavigatorButtonsTextLocation TextLocation { get; set; }
        public string ToolTip { get; set; }
        public ToolTipIconType ToolTipIconType { get; set; }
        public string ToolTipTitle { get; set; }
    }

    public class TextEdit : TextBox
    {
        readonly RepositoryItemTextEdit properties;
        object editValue;
        bool settingValue;
        static readonly ToolTip errorTip = new ToolTip();

        public TextEdit() { properties = CreateProperties(); properties.OwnerEdit = this; }
        protected virtual RepositoryItemTextEdit CreateProperties() { return new RepositoryItemTextEdit(); }
        public RepositoryItemTextEdit Properties { get { return properties; } }
        /// <summary>
        /// ShowToolTips is only stored in this stub and nothing reads it, while DevExpress editors
        /// use it to decide whether to show their tooltips.
        /// </summary>
        public bool ShowToolTips { get; set; }
        public object EditValue
        {
            get { return editValue; }
            set
            {
                settingValue = true;
                try
                {
                    editValue = value;
                    string text = value == null ? "" : value.ToString();
                    if (Text != text) Text = text; else OnEditValueChanged(EventArgs.Empty);
                }
                finally { settingValue = false; }
            }
        }
        public event EventHandler EditValueChanged;
        public event InvalidValueExceptionEventHandler InvalidValue;
        protected virtual void OnEditValueChanged(EventArgs e) { if (EditValueChanged != null) EditValueChanged(this, e); }
        protected override void OnTextChanged(EventArgs e)
        {
            if (!settingValue) editValue = Text;
            base.OnTextChanged(e);
            OnEditValueChanged(e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || char.IsControl(e.KeyChar)) return;
            // Mono counts a line break as two in the selection: it may reach past the text's end
            int start = Math.Min(SelectionStart, Text.Length);
            string result = Text.Substring(0, start) + e.KeyChar + Text.Substring(Math.Min(start + SelectionLength, Text.Length));
            if (properties.Mask.Accepts(result)) return;
            e.Handled = true;
            var args = new InvalidValueExceptionEventArgs("", result);
            if (InvalidValue != null) InvalidValue(this, args);
            if (!string.IsNullOrEmpty(args.ErrorText)) errorTip.Show(args.ErrorText, this, 0, Height, 3000);
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() { Multiline = true; ScrollBars = ScrollBars.Vertical; }
        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemMemoEdit(); }
        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }
    }

    /// <summary>Text editor with a button at its right that raises ButtonPressed.</summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit()
        {
            // This stub always adds one fixed button, whatever Properties.Buttons holds, while
            // DevExpress shows one button for each item of that collection. With the collection
            // empty, ButtonPressed gets a null button.
            var button = new Button { Dock = DockStyle.Right, Width = 20, Text = "…", Cursor = Cursors.Default, TabStop = false };
            button.Click += delegate { OnButtonPressed(); };
            Controls.Add(button);
        }
        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemButtonEdit(); }
        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }
        public event ButtonPressedEventHandler ButtonPressed;
        protected virtual void OnButtonPressed()
        {
            if (ButtonPressed != null) ButtonPressed(this, new ButtonPressedEventArgs(Properties.Buttons.Count > 0 ? Properties.Buttons[0] : null));
        }
    }

    /// <summary>Shows Properties.PopupControl in a drop-down; on close QueryResultValue gives the new EditValue.</summary>
    public class PopupContainerEdit : ButtonEdit
    {
        ToolStripDropDown dropDown;
        protected override RepositoryItemTextEdit CreateProperties() { return new RepositoryItemPopupContainerEdit(); }
        public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }
        protected override void OnButtonPressed() { base.OnButtonPressed(); ShowPopup(); }
        public void ShowPopup()
        {
            if (dropDown != null) return;
            dropDown = PopupHost.Show(Properties, this, this, new Rectangle(0, 0, Width, Height),
                delegate { dropDown = null; EditValue = Properties.RaiseQueryResultValue(this, EditValue); });
        }
        public void ClosePopup() { if (dropDown != null) dropDown.Close(); }
    }

    /// <summary>Drop-down that hosts a control, such as a popup editor's PopupContainerControl.</summary>
    internal static class PopupHost
    {
        public static ToolStripDropDown Show(Control content, Control at, Point location, Action closed, Font font = null)
        {
            content.Visible = true;
            var dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            // a popup container keeps the font it was laid out in: its controls scale up with the drop-down's larger one
            if (font != null) dropDown.Font = font;
            var host = new ToolStripControlHost(content) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = content.Size };
            dropDown.Items.Add(host);
            if (closed != null) dropDown.Closed += delegate { closed(); };
            dropDown.Show(at, location);
            // shown, the content takes the drop-down's font, and a MonthCalendar grows with it
            host.Size = content.Size;
            return dropDown;
        }

        public static ToolStripDropDown Show(RepositoryItemPopupContainerEdit item, object sender, Control at, Rectangle under, Action closed)
        {
            item.RaisePopup(sender);
            var content = item.PopupControl;
            if (content == null) { closed(); return null; }
            if (!item.PopupFormMinSize.IsEmpty)
                content.Size = new Size(Math.Max(content.Width, item.PopupFormMinSize.Width), Math.Max(content.Height, item.PopupFormMinSize.Height));
            return Show(content, at, new Point(under.Left, under.Bottom), closed, content.Font);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(); Properties.OwnerEdit = this; }
        public RepositoryItemComboBox Properties { get; private set; }
        public object EditValue { get { return SelectedItem ?? (object)Text; } set { SelectedItem = value; if (SelectedItem == null) Text = value == null ? "" : value.ToString(); } }
        public event EventHandler EditValueChanged;
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); if (EditValueChanged != null) EditValueChanged(this, e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); Properties.RaiseLeave(this); }
    }

    /// <summary>Date picker; empty (unchecked) gives EditValue null and DateTime DateTime.MinValue.</summary>
    public class DateEdit : DateTimePicker
    {
        public DateEdit() { ShowCheckBox = true; Checked = false; Properties = new RepositoryItemDateEdit(); Properties.OwnerEdit = this; }
        public RepositoryItemDateEdit Properties { get; private set; }
        public object EditValue
        {
            get { return Checked ? (object)Value : null; }
            set
            {
                if (value is DateTime && (DateTime)value >= MinDate && (DateTime)value <= MaxDate) { Value = (DateTime)value; Checked = true; }
                else Checked = false;
                OnValueChanged(EventArgs.Empty);
            }
        }
        public DateTime DateTime { get { return Checked ? Value : DateTime.MinValue; } set { EditValue = value; } }
        public event EventHandler EditValueChanged;
        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); if (EditValueChanged != null) EditValueChanged(this, e); }
        // Mono raises nothing when the check box is ticked or cleared, though EditValue changes with it
        protected override void WndProc(ref Message m) { bool was = Checked; base.WndProc(ref m); if (Checked != was) OnValueChanged(EventArgs.Empty); }
    }

    public class SpinEdit : NumericUpDown
    {
        public SpinEdit() { Minimum = decimal.MinValue; Maximum = decimal.MaxValue; Properties = new RepositoryItemSpinEdit(); Properties.OwnerEdit = this; }
        public RepositoryItemSpinEdit Properties { get; private set; }
        public object EditValue { get { return Value; } set { Value = Convert.ToDecimal(value); } }
        public event EventHandler EditValueChanged;
        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); if (EditValueChanged != null) EditValueChanged(this, e); }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(); Properties.OwnerEdit = this; }
        public RepositoryItemCheckEdit Properties { get; private set; }
        public object EditValue { get { return Checked; } set { Checked = value is bool && (bool)value; } }
    }

    /// <summary>Radio buttons made from Properties.Items.</summary>
    public class RadioGroup : Panel
    {
        int selectedIndex = -1;
        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup();
            Properties.OwnerEdit = this;
            Properties.Items.Changed += delegate { Build(); };
        }
        public RepositoryItemRadioGroup Properties { get; private set; }
        public event EventHandler SelectedIndexChanged;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex) return;
                selectedIndex = value;
                for (int i = 0; i < Controls.Count; i++) ((RadioButton)Controls[i]).Checked = i == value;
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
            }
        }
        void Build()
        {
            Controls.Clear();
            for (int i = 0; i < Properties.Items.Count; i++)
            {
                int index = i;
                var rb = new RadioButton { Text = Properties.Items[i].Description, AutoSize = true, Checked = i == selectedIndex };
                rb.CheckedChanged += delegate { if (rb.Checked) SelectedIndex = index; };
                Controls.Add(rb);
            }
            Arrange();
        }
        /// <summary>Items 22 px apart in as many columns as the group's height needs, the columns spread over its width.</summary>
        void Arrange()
        {
            int rows = Math.Max(1, (Height - 4) / 22), columns = Math.Max(1, (Controls.Count + rows - 1) / rows);
            for (int i = 0; i < Controls.Count; i++)
                Controls[i].Location = new Point(4 + i / rows * (Width / columns), 2 + i % rows * 22);
        }
        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); Arrange(); }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit() { SizeMode = PictureBoxSizeMode.Zoom; Properties = new RepositoryItemPictureEdit(); Properties.OwnerEdit = this; }
        public RepositoryItemPictureEdit Properties { get; private set; }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl() { Properties = new RepositoryItemProgressBar(); Properties.OwnerEdit = this; }
        public RepositoryItemProgressBar Properties { get; private set; }
        public object EditValue
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, (int)Convert.ToDouble(value))); }
        }
    }

    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl() { Style = ProgressBarStyle.Marquee; Properties = new RepositoryItemMarqueeProgressBar(); Properties.OwnerEdit = this; }
        public RepositoryItemMarqueeProgressBar Properties { get; private set; }
        public object EditValue { get; set; }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
            set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D; }
        }
        public int ItemCount { get { return Items.Count; } }
        public void BeginInit() { }
        public void EndInit() { }
        protected override ObjectCollection CreateItemCollection() { return new ItemCollection(this); }

        /// <summary>Mono's Items.Clear drops the selection without SelectedIndexChanged; the selected index did change, so it is raised.</summary>
        class ItemCollection : ObjectCollection
        {
            readonly ListBoxControl owner;
            public ItemCollection(ListBoxControl owner) : base(owner) { this.owner = owner; }
            public override void Clear()
            {
                bool selected = owner.SelectedIndex >= 0;
                base.Clear();
                if (selected) owner.OnSelectedIndexChanged(EventArgs.Empty);
            }
        }
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    public class DXErrorProvider : ErrorProvider
    {
        public DXErrorProvider() { }
        public DXErrorProvider(IContainer container) : base(container) { }
    }
}
