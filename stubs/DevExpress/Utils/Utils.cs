// Stand-in for the DevExpress library (not available here), written from the program's calls:
// appearance and format holders, images, tool tips, look-and-feel and skins, data enums.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { Default, True, False }
    public enum FormatType { None, DateTime }
    public enum GroupElementLocation { Default, AfterText }
    public enum HorzAlignment { Default, Center, Far }
    public enum Locations { Default, Left }
    public enum ToolTipIconSize { Small, Large }
    public enum ToolTipIconType { None, Information, Warning, Error, Exclamation, Question }
    public enum ToolTipLocation { Default, RightCenter }
    public enum ToolTipType { Default, SuperTip }

    /// <summary>Colours and font of a control; a value applies when its Options.UseX flag is set.</summary>
    public class AppearanceObject
    {
        Color backColor, backColor2;
        Font font;
        public AppearanceObject() { Options = new AppearanceOptions(this); TextOptions = new TextOptions(this); }
        /// <summary>Raised when a value or flag changes, for the owner control to apply it.</summary>
        public event EventHandler Changed;
        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; OnChanged(); } }
        public Font Font { get { return font; } set { font = value; OnChanged(); } }
        public AppearanceOptions Options { get; private set; }
        public TextOptions TextOptions { get; private set; }
        internal void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }

        /// <summary>Puts the values whose Use flags are set on a control.</summary>
        public void ApplyTo(Control c)
        {
            if (Options.UseFont && font != null) c.Font = font;
            if (Options.UseBackColor && !backColor.IsEmpty) c.BackColor = backColor;
        }
    }

    public class AppearanceOptions
    {
        readonly AppearanceObject owner;
        bool useBackColor, useFont, useTextOptions;
        internal AppearanceOptions(AppearanceObject owner) { this.owner = owner; }
        public bool UseBackColor { get { return useBackColor; } set { useBackColor = value; owner.OnChanged(); } }
        public bool UseFont { get { return useFont; } set { useFont = value; owner.OnChanged(); } }
        public bool UseTextOptions { get { return useTextOptions; } set { useTextOptions = value; owner.OnChanged(); } }
    }

    public class TextOptions
    {
        readonly AppearanceObject owner;
        HorzAlignment hAlignment;
        internal TextOptions(AppearanceObject owner) { this.owner = owner; }
        public HorzAlignment HAlignment { get { return hAlignment; } set { hAlignment = value; owner.OnChanged(); } }
    }

    public class FormatInfo
    {
        public string FormatString { get; set; }
        public FormatType FormatType { get; set; }
    }

    /// <summary>Serialized image list as designers store it in resources.</summary>
    [Serializable]
    public class ImageCollectionStreamer
    {
        public List<Image> Images = new List<Image>();
    }

    public class Images : List<Image> { }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection() { Images = new Images(); }
        public ImageCollection(IContainer container) : this() { if (container != null) container.Add(this); }
        public Images Images { get; private set; }
        public ImageCollectionStreamer ImageStream { set { Images.Clear(); if (value != null) Images.AddRange(value.Images); } }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipItemCollection : List<ToolTipItem> { }

    public class SuperToolTip
    {
        public SuperToolTip() { Items = new ToolTipItemCollection(); }
        public ToolTipItemCollection Items { get; private set; }
        public override string ToString() { return string.Join(Environment.NewLine, Items.ConvertAll(i => i.Text)); }
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public bool AutoHide { get; set; }
        public ToolTipIconSize IconSize { get; set; }
        public ToolTipIconType IconType { get; set; }
        public bool Rounded { get; set; }
        public Control SelectedControl { get; set; }
        public bool ShowBeak { get; set; }
        public string Title { get; set; }
        public string ToolTip { get; set; }
        public ToolTipLocation ToolTipLocation { get; set; }
    }

    /// <summary>Shows hints through a WinForms ToolTip.</summary>
    public class ToolTipController : Component
    {
        readonly ToolTip tip = new ToolTip();
        Control shownOn;
        public ToolTipController() { }
        public ToolTipController(IContainer container) { if (container != null) container.Add(this); }
        /// <summary>
        /// In this stub, CloseOnClick is only stored and ShowHint ignores it; in DevExpress it
        /// controls whether a click closes the hint.
        /// </summary>
        public DefaultBoolean CloseOnClick { get; set; }
        public ToolTipIconSize IconSize { get; set; }
        public int InitialDelay { get { return tip.InitialDelay; } set { tip.InitialDelay = value; } }
        public bool ShowBeak { get { return tip.IsBalloon; } set { tip.IsBalloon = value; } }
        public ToolTipType ToolTipType { get; set; }
        public void SetSuperTip(Control control, object superTip) { tip.SetToolTip(control, superTip == null ? null : superTip.ToString()); }
        public ToolTipControllerShowEventArgs CreateShowArgs() { return new ToolTipControllerShowEventArgs { AutoHide = true, ShowBeak = ShowBeak, IconSize = IconSize }; }
        public void ShowHint(ToolTipControllerShowEventArgs args, Point screenLocation)
        {
            HideHint();
            shownOn = args.SelectedControl;
            if (shownOn == null) return;
            tip.ToolTipTitle = args.Title ?? "";
            // In this stub, Question and Exclamation both end up as the warning icon, because only
            // Information, None and Error are mapped. DevExpress draws a separate icon for each
            // type.
            tip.ToolTipIcon = args.IconType == ToolTipIconType.Information ? ToolTipIcon.Info
                : args.IconType == ToolTipIconType.None ? ToolTipIcon.None
                : args.IconType == ToolTipIconType.Error ? ToolTipIcon.Error : ToolTipIcon.Warning;
            Point p = shownOn.PointToClient(screenLocation);
            if (args.AutoHide) tip.Show(args.ToolTip ?? "", shownOn, p, 5000);
            else tip.Show(args.ToolTip ?? "", shownOn, p);
        }
        public void HideHint() { if (shownOn != null) tip.Hide(shownOn); shownOn = null; }
        protected override void Dispose(bool disposing) { if (disposing) tip.Dispose(); base.Dispose(disposing); }
    }
}

namespace DevExpress.LookAndFeel
{
    /// <summary>Skin choice of a control; the stand-in draws every skin the WinForms way.</summary>
    public class UserLookAndFeel
    {
        /// <summary>
        /// In this stub, SkinName is only stored and nothing is repainted; in DevExpress, setting
        /// it switches the controls to that skin.
        /// </summary>
        public string SkinName { get; set; }
    }

    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel(IContainer container) { if (container != null) container.Add(this); }
    }
}

namespace DevExpress.Skins
{
    public class SkinContainer
    {
        public SkinContainer(string name) { SkinName = name; }
        public string SkinName { get; private set; }
    }

    public class SkinContainerCollection : List<SkinContainer> { }

    /// <summary>Lists the skins there are: the stand-in has one, the plain WinForms look.</summary>
    public class SkinManager
    {
        static readonly SkinManager def = new SkinManager();
        /// <summary>
        /// The list always holds just one entry named Default in this stub, whereas DevExpress
        /// lists every registered skin under its own name.
        /// </summary>
        SkinManager() { Skins = new SkinContainerCollection { new SkinContainer("Default") }; }
        public static SkinManager Default { get { return def; } }
        public SkinContainerCollection Skins { get; private set; }
    }
}

namespace DevExpress.UserSkins
{
    /// <summary>Skin packs: the stand-in has none to add.</summary>
    public static class OfficeSkins { public static void Register() { } }
    /// <summary>
    /// Register does nothing in this stub, while the DevExpress OfficeSkins and BonusSkins
    /// registration adds their skins to the skin list. No new skin names appear here.
    /// </summary>
    public static class BonusSkins { public static void Register() { } }
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, DateTime }

    public class SelectionChangedEventArgs : EventArgs { }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}
