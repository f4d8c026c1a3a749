/*
 * Wraps a WinForms WebBrowser as an HTML editor. The loaded document is kept in design mode, and
 * formatting, link and colour commands go through MSHTML's execCommand on a text range taken from
 * the current selection. Content arrives as text (SetBodyHtml), an editing file (SetCurrentFile)
 * or a page (OpenHTMLPage), and each of these also keeps the raw HTML in bodyHtml, which
 * GetBodyHtml, GetBodyText and GetImages fall back to when the browser exposes no Document. The
 * editing file can be handed to an outside program; each time the browser regains focus, the
 * control checks whether that program has finished and offers to reload the file. Hovering over a
 * link raises statusStringChangedEvent with the link's target or artifact name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using DevExpress.XtraEditors;

namespace ZalvaRa.UI.Controls
{
  public partial class HTMLEditorControl : DevExpress.XtraEditors.XtraUserControl {
    public delegate void InvokeDelegate();

    /// <summary>
    /// DataWasChanged is an alias with the same value as DidUpdate, so the two compare equal.
    /// </summary>
    public enum ExternalEditorState { Opened, DidUpdate, Closed, FailedToLaunch, DataWasChanged = DidUpdate }

    public delegate void StatusStringChangedEventHandler(object sender, string status);

    private System.Windows.Forms.WebBrowser webBrowser1;
    private bool isHtmlPage = false;
    // The HTML last given to the control (text, file or page). Without a renderer (Mono's
    // WebBrowser has no Document) this is the page the control hands back.
    private string bodyHtml = string.Empty;
    // The page last opened (OpenHTMLPage), against which a browser resolves its relative links;
    // null while the editing file is shown.
    private System.Uri pageUri;

    // Set by DocumentEditor when it loads the texts; nothing reads it.
    public bool isChanged { get; set; }

    // The folder the document's file and images are written to: the control's temporary folder.
    public string HtmlFolder {
      // Returns the per-instance folder, not necessarily the value last set; see
      // GetTemporaryFolder.
      get { return GetTemporaryFolder(); }
      // A value set here survives only while the hash-named folder exists; if that folder is
      // missing, the next get replaces the value.
      set { temporaryFolder = value; }
    }

    public HTMLEditorControl() {
      InitializeComponent();
      webBrowser1.GotFocus += new System.EventHandler(htmlEditor_GotFocus);
      webBrowser1.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(webBrowser1_DocumentCompleted);
      // Loading empty text gives the browser a document; SetDesignMode(true) takes effect here
      // only if that document already exists, otherwise webBrowser1_DocumentCompleted switches
      // design mode on once it loads.
      webBrowser1.DocumentText = string.Empty;
      SetDesignMode(true);
    }

    /// <summary>
    /// Builds the folder path from BalanceTemporaryFolder and this instance's hash code, and
    /// creates the folder when absent. The stored path is replaced by that one when none is stored
    /// or when the hash-named folder does not exist, so a deleted folder is recreated on the next
    /// call.
    /// </summary>
    public string GetTemporaryFolder() {
      if ((object) temporaryFolder == null || !System.IO.Directory.Exists(System.IO.Path.Combine(ZalvaRa.DomainLogic.FileUtility.FileUtility.BalanceTemporaryFolder, string.Empty + this.GetHashCode()))) {
        temporaryFolder = System.IO.Path.Combine(ZalvaRa.DomainLogic.FileUtility.FileUtility.BalanceTemporaryFolder, string.Empty + this.GetHashCode());
        if (!System.IO.Directory.Exists(temporaryFolder)) System.IO.Directory.CreateDirectory(temporaryFolder);
      }
      return temporaryFolder;
    }

    private bool IsHtmlPage() {
      return isHtmlPage;
    }

    /// <summary>
    /// Returns the selected text, or an empty string when the browser has no DOM, and moves focus
    /// into the document first. Any exception shows a 'Selection Error' box and yields an empty
    /// string, so the formatting commands below treat a failure as no selection.
    /// </summary>
    public string GetSelString() {
      try {
        if ((object) GetSel() != null) {
          GetDoc().Focus();
          return GetSelRange().text;
        }
        return "";
      }
      catch {
        DevExpress.XtraEditors.XtraMessageBox.Show("Selection Error");
        return "";
      }
    }

    public string GetBodyHtml() {
      // With a DOM the browser's DocumentText is returned; bodyHtml is only the fallback.
      return GetDoc() != null ? webBrowser1.DocumentText : bodyHtml;
    }

    public void SetBodyHtml(string html) {
      // Both are set so the no-DOM paths see the same HTML the browser was given.
      webBrowser1.DocumentText = html;
      bodyHtml = html;
    }

    public string GetBodyText() {
      if (GetDoc() == null) {
        // No DOM: the text of the body element, tags dropped and entities decoded.
        System.Text.RegularExpressions.Match body = System.Text.RegularExpressions.Regex.Match(bodyHtml, "<body[^>]*>(.*)</body>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
        // The greedy (.*) with Singleline spans from the first body tag to the last </body>. For
        // example, <body><p>a &amp; b</p></body> gives 'a & b'. Without a body element, the whole
        // string is stripped of tags.
        return System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(body.Success ? body.Groups[1].Value : bodyHtml, "<[^>]*>", string.Empty));
      }
      return GetDoc().Body.InnerText;
    }

    /// <summary>
    /// When the selection yields something other than a text range (for example a control range),
    /// the selection is emptied and a new range is taken; the as-cast gives null if that is still
    /// not a text range.
    /// </summary>
    public mshtml.IHTMLTxtRange GetSelRange() {
      object sel = GetSel().selection.createRange();
      if (sel is mshtml.IHTMLTxtRange)
        return sel as mshtml.IHTMLTxtRange;
      else {
        GetSel().selection.empty();
        return GetSel().selection.createRange() as mshtml.IHTMLTxtRange;
      }
    }

    /// <summary>
    /// Null until the browser has a Document; callers test this before touching the DOM.
    /// </summary>
    public mshtml.IHTMLDocument2 GetSel() {
      if (webBrowser1.Document != null)
        return (mshtml.IHTMLDocument2) webBrowser1.Document.DomDocument;
      else
        return null;
    }

    public System.Windows.Forms.HtmlDocument GetDoc() {
      return webBrowser1.Document;
    }

    /// <summary>
    /// Reads designMode from the DOM directly, so it expects a loaded document.
    /// </summary>
    public bool OnDesignMode() {
      return GetSel().designMode == "On" ? true : false;
    }

    public void SetDesignMode(bool on) {
      if ((object) GetSel() == null)
        return;
      if (on)
        GetSel().designMode = "On";
      else
        GetSel().designMode = "Off";
    }

    private string editingFile;
    public string GetEditingFile() {
      return editingFile;
    }

    /// <summary>
    /// Clears pageUri so relative image paths in GetImages resolve against this file. When the file
    /// is missing, only the name is stored; bodyHtml and the browser keep their previous content.
    /// </summary>
    public void SetCurrentFile(string fullFileName) {
      editingFile = fullFileName;
      pageUri = null;
      if (editingFile != null && System.IO.File.Exists(editingFile)) {
        System.Uri fileEditingUri = new System.Uri(editingFile);
        bodyHtml = System.IO.File.ReadAllText(editingFile);
        webBrowser1.Navigate(fileEditingUri);
      }
    }

    /// <summary>
    /// Each of these formatting commands runs only when GetSelString finds selected text, and that
    /// call also focuses the document.
    /// </summary>
    public void JustifyLeft() {
      if (GetSelString() != "") GetSelRange().execCommand("JustifyLeft", false, null);
    }

    public void JustifyRight() {
      if (GetSelString() != "") GetSelRange().execCommand("JustifyRight", false, null);
    }

    public void JustifyCenter() {
      if (GetSelString() != "") GetSelRange().execCommand("JustifyCenter", false, null);
    }

    public void JustifyFull() {
      if (GetSelString() != "") GetSelRange().execCommand("JustifyFull", false, null);
    }

    public void ToggleBold() {
      if (GetSelString() != "") GetSelRange().execCommand("Bold", false, null);
    }

    public void ToggleItalic() {
      if (GetSelString() != "") GetSelRange().execCommand("Italic", false, null);
    }

    public void ToggleUnderline() {
      if (GetSelString() != "") GetSelRange().execCommand("Underline", false, null);
    }

    /// <summary>
    /// Font name, font size, highlight and unlink need only a DOM, not non-empty selected text.
    /// </summary>
    public void FontChange(string fontFace) {
      if ((object) GetSel() != null) {
        webBrowser1.Document.Focus();
        GetSelRange().execCommand("FontName", false, fontFace);
      }
    }

    public void FontSize(int size) {
      if ((object) GetSel() != null) {
        webBrowser1.Document.Focus();
        GetSelRange().execCommand("FontSize", false, size);
      }
    }

    public void InsertImage() {
      if (GetSelString() != "") {
        // GetSelRange builds a new range over the same selection on each call; InsertImage runs
        // with the user-interface flag true, which lets MSHTML show its own image dialog.
        GetSelRange().setEndPoint("EndToEnd", GetSelRange());
        GetSelRange().execCommand("InsertImage", true, null);
      }
    }

    public bool AddHyperLink(string linkURL) {
      // Runs before the check below, so existing links are removed even when no new link is then
      // created.
      RemoveHyperLink();
      if ((object) GetSel() != null && !string.IsNullOrEmpty(GetSelRange().text)) {
        GetSelRange().execCommand("CreateLink", false, linkURL);
        return true;
      }
      else {
        // With no DOM or an empty selection, shows the localized CreateLinkError message and
        // reports false.
        DevExpress.XtraEditors.XtraMessageBox.Show(ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("CreateLinkError", ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("Error", ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
        return false;
      }
    }

    public void RemoveHyperLink() {
      if ((object) GetSel() == null)
        return;
      webBrowser1.Document.Focus();
      GetSelRange().execCommand("UnLink", false, null);
    }

    public void TextMarker(string color) {
      if (color == "Transparent") {
        color = "White";
      }
      if ((object) GetSel() != null)
        GetSelRange().execCommand("SelectBackColor", false, color);
    }

    public void FontColor(string color) {
      if (GetSelString() != "") {
        // Prefixes '#' to any value lacking it: 'FF0000' becomes '#FF0000', and a name such as
        // 'Red' also gets the prefix.
        if (!color.StartsWith("#"))
          color = color.Insert(0, "#");
        GetSelRange().execCommand("ForeColor", false, color);
      }
    }

    /// <summary>
    /// Text for the status bar. An empty href gives an empty string, and an ordinary href is
    /// returned as is. An href starting with the bookmark indent prefix is resolved through
    /// SearchArtifact to the first found artifact's name in the active language; the result is
    /// loaded synchronously if needed, so a hover can wait on it. If no artifact is found, an empty
    /// string is returned.
    /// </summary>
    private string GetTitleAttribute(System.Windows.Forms.HtmlElement elem) {
      string linkAddress = elem.GetAttribute("href");
      if (linkAddress.Length != 0) {
        if (!linkAddress.StartsWith(ZalvaRa.DomainLogic.DomainModel.Artifacts.BookmarkArtifact.IndentField.GetStringValue()))
          return linkAddress;
        else {
          ZalvaRa.DomainLogic.DomainModel.Artifacts.SearchArtifact sa = ZalvaRa.DomainLogic.DomainModel.Artifacts.SearchArtifact.GetSAByBUri(linkAddress);
          if (!sa.Result.IsLoaded)
            sa.Result.StartLoadingSync();
          if (sa.Result.Artifacts.Count == 0)
            return string.Empty;
          return sa.Result.Artifacts[0].GetName(ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage);
        }
      }
      else {
        return string.Empty;
      }
    }

    /// <summary>
    /// An A is returned as is, an IMG climbs to its parent and retries, and any other tag gives
    /// null, so an IMG wrapped directly in an A yields the A.
    /// </summary>
    private System.Windows.Forms.HtmlElement GetLink(System.Windows.Forms.HtmlElement element) {
      if (element.TagName == "A")
        return element;
      else if (element.TagName == "IMG")
        return GetLink(element.Parent);
      return null;
    }

    private void htmlEditor_GotFocus(object sender, System.EventArgs e) {
      // Deferred with BeginInvoke so the external-editor check and any message box run after the
      // focus event has finished.
      this.BeginInvoke(new HTMLEditorControl.InvokeDelegate(CheckExternalEditor));
    }

    private void webBrowser1_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e) {
      // Each navigation creates a new Document, so the hover and link-leave handlers and design
      // mode are set again on every load.
      webBrowser1.Document.MouseOver += new System.Windows.Forms.HtmlElementEventHandler(Document_MouseOver);
      foreach (System.Windows.Forms.HtmlElement link in webBrowser1.Document.Links) {
        link.MouseLeave += new System.Windows.Forms.HtmlElementEventHandler(Link_MouseLeave);
      }
      SetDesignMode(true);
    }

    /// <summary>
    /// Checks the element and then at most three ancestors for an A. Document_MouseOver starts it
    /// at the hovered element's parent, so a B inside a SPAN inside an A is called with the SPAN
    /// and finds the A as the first parent checked.
    /// </summary>
    private System.Windows.Forms.HtmlElement GetLinkElement(System.Windows.Forms.HtmlElement element) {
      if (element.TagName == "A")
        return element;
      else {
        System.Windows.Forms.HtmlElement parent = element.Parent;
        for (int i = 0; i < 3; i++) {
          if (parent == null)
            return null;
          if (parent.TagName == "A")
            return parent;
          else
            parent = parent.Parent;
        }
        return null;
      }
    }

    /// <summary>
    /// Every hover raises the status event, with an empty string when no link is found, which
    /// clears the status text.
    /// </summary>
    private void Document_MouseOver(object sender, System.Windows.Forms.HtmlElementEventArgs e) {
      string title = string.Empty;
      if (e.ToElement == null)
        return;
      if (e.ToElement.TagName == "A") {
        title = GetTitleAttribute(e.ToElement);
      }
      else if (e.ToElement.TagName == "IMG") {
        System.Windows.Forms.HtmlElement link = GetLink(e.ToElement);
        if (link != null) {
          title = GetTitleAttribute(link);
        }
      }
      else if (e.ToElement.Parent != null) {
        System.Windows.Forms.HtmlElement parentLink = GetLinkElement(e.ToElement.Parent);
        if (parentLink != null)
          title = GetTitleAttribute(parentLink);
      }
      RaiseStatusStringChanged(title);
    }

    private void Link_MouseLeave(object sender, System.Windows.Forms.HtmlElementEventArgs e) {
      RaiseStatusStringChanged(string.Empty);
    }

    private void webBrowser1_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e) {
    }

    /// <summary>
    /// Any read failure, such as another process holding the file open exclusively, gives false.
    /// </summary>
    private static bool IsFileReadable(string file) {
      try {
        byte[] content = System.IO.File.ReadAllBytes(file);
        content = null;
        return true;
      }
      catch {
        return false;
      }
    }

    private bool isDisplaying = false;

    /// <summary>
    /// Counts the outside editor as open for the first 8 seconds after launch regardless of the
    /// file, and after that for as long as the editing file can't be read. For example, a check 5 s
    /// after launch gives true, and a check at 20 s with a readable file gives false.
    /// </summary>
    public bool IsExternalEditorOpened() {
      if (isDisplaying) {
        if ((System.DateTime.Now - downloadCompleteTime).TotalSeconds < 8)
          return true;
        if (!IsFileReadable(GetEditingFile()))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Detects the moment of closing: Opened while the editor counts as open; DidUpdate on the
    /// first call after it stops, because isDisplaying is then cleared; and Closed on later calls
    /// or when no editor was launched.
    /// </summary>
    public HTMLEditorControl.ExternalEditorState TestExternalEditorState() {
      bool wasDisplaying = isDisplaying;
      isDisplaying = IsExternalEditorOpened();
      if (isDisplaying)
        return ZalvaRa.UI.Controls.HTMLEditorControl.ExternalEditorState.Opened;
      if (wasDisplaying)
        return ZalvaRa.UI.Controls.HTMLEditorControl.ExternalEditorState.DidUpdate;
      else
        return ZalvaRa.UI.Controls.HTMLEditorControl.ExternalEditorState.Closed;
    }

    public void SaveFilesToDisk() {
      // Writes to the editing file, so SetCurrentFile must have set one; with a DOM the browser's
      // DocumentText is written, otherwise bodyHtml.
      System.IO.File.WriteAllText(GetEditingFile(), GetBodyHtml());
    }

    private void ReloadEditingFile() {
      // Design mode is switched off and loading stopped before the file is reread; the next
      // DocumentCompleted switches design mode back on.
      SetDesignMode(false);
      webBrowser1.Stop();
      bodyHtml = System.IO.File.ReadAllText(GetEditingFile());
      pageUri = null;
      webBrowser1.Navigate(GetEditingFile());
    }

    private void CheckExternalEditor() {
      if (TestExternalEditorState() == ZalvaRa.UI.Controls.HTMLEditorControl.ExternalEditorState.DidUpdate)
        UpdateWithExternalEditor();
    }

    private System.Diagnostics.Process editorProcess = null;
    private System.DateTime downloadCompleteTime = System.DateTime.MinValue;
    public void OpenInExternalEditor(string editorPath) {
      // Editing is paused while the file is with the outside program; it resumes here on a launch
      // failure, or after the next document load.
      SetDesignMode(false);
      try {
        // The path is quoted so a path with spaces stays one argument.
        string argument = "\"" + GetEditingFile() + "\"";
        if (editorPath == "mshta.exe")
          argument += " .\\closer.hta";
        editorProcess = System.Diagnostics.Process.Start(editorPath, argument);
        // isDisplaying and the start time feed IsExternalEditorOpened's 8-second period.
        isDisplaying = true;
        downloadCompleteTime = System.DateTime.Now;
      }
      catch {
        DevExpress.XtraEditors.XtraMessageBox.Show(ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("NoEditor", ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("AttentionStr", ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
        SetDesignMode(true);
      }
    }

    public void UpdateWithExternalEditor() {
      // The file is reloaded only when the user answers Yes; on No the browser keeps its content,
      // which a later SaveFilesToDisk would write over the outside edits.
      if (DevExpress.XtraEditors.XtraMessageBox.Show(ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("FileEditDoUpdate", ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), ZalvaRa.CommonUI.Localization.StringLocalizer.Instance.GetString("Error", ZalvaRa.UI.Program.GetBalanceCore().ActiveLanguage), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
        ReloadEditingFile();
    }

    private void RaiseStatusStringChanged(string status) {
      if (statusStringChangedEvent != null)
        statusStringChangedEvent(this, status);
    }

    public event HTMLEditorControl.StatusStringChangedEventHandler statusStringChangedEvent;

    private string temporaryFolder;

    /// <summary>
    /// Records the page URI so GetImages resolves relative src values against it; isHtmlPage
    /// becomes true even when the file does not exist.
    /// </summary>
    public void OpenHTMLPage(string fileName) {
      if (System.IO.File.Exists(fileName)) {
        pageUri = new System.Uri(fileName);
        bodyHtml = System.IO.File.ReadAllText(fileName);
        webBrowser1.Stop();
        webBrowser1.Navigate(pageUri);
      }
      isHtmlPage = true;
    }

    /// <summary>
    /// Sets the DOM's encoding name; does nothing before a document exists.
    /// </summary>
    public void SetEncoding() {
      if (GetDoc() != null)
        GetDoc().Encoding = "Windows-1251";
    }

    /// <summary>
    /// Copies local images into the temporary folder, rewrites each src to the bare file name and
    /// returns the copied paths. With a DOM, only file URIs that exist are copied; other sources
    /// are left alone.
    /// </summary>
    public System.Collections.Generic.List<string> GetImages() {
      System.Collections.Generic.List<string> images = new System.Collections.Generic.List<string>();
      if (GetDoc() == null) {
        // No DOM: the img tags of the kept HTML, src resolved against the page shown (the opened
        // page, else the editing file), copied and rewritten to the bare file name as below.
        System.Uri baseUri = pageUri ?? new System.Uri(GetEditingFile() ?? System.IO.Path.Combine(GetTemporaryFolder(), "page.htm"));
        bodyHtml = System.Text.RegularExpressions.Regex.Replace(bodyHtml, "(<img\\b[^>]*?\\bsrc\\s*=\\s*[\"']?)([^\"'\\s>]+)", delegate(System.Text.RegularExpressions.Match m) {
          System.Uri imageUri = new System.Uri(baseUri, m.Groups[2].Value);
          if (!imageUri.IsFile || !System.IO.File.Exists(imageUri.LocalPath))
            return m.Value;
          string fileName = System.IO.Path.GetFileName(imageUri.LocalPath);
          string destination = System.IO.Path.Combine(GetTemporaryFolder(), fileName);
          try {
            // Copy does not overwrite: if the name already exists in the folder, the exception is
            // logged, yet the path is still listed and the src is still rewritten.
            System.IO.File.Copy(imageUri.LocalPath, destination, false);
          }
          catch (System.Exception ex) {
            ZalvaRa.DomainLogic.Logging.Logger.Error(ex, "Error saving artifact image");
          }
          images.Add(destination);
          return m.Groups[1].Value + fileName;
        }, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        return images;
      }
      foreach (System.Windows.Forms.HtmlElement image in GetDoc().Images) {
        System.Uri imageUri = new System.Uri(image.GetAttribute("src"));
        if (!imageUri.IsFile) {
        }
        else {
          if (!System.IO.File.Exists(imageUri.LocalPath)) {
            continue;
          }
          string fileName = System.IO.Path.GetFileName(imageUri.LocalPath);
          string destination = System.IO.Path.Combine(GetTemporaryFolder(), fileName);
          try {
            System.IO.File.Copy(imageUri.LocalPath, destination, false);
          }
          catch (System.Exception ex) {
            ZalvaRa.DomainLogic.Logging.Logger.Error(ex, "Error saving artifact image");
          }
          images.Add(destination);
          image.SetAttribute("src", fileName);
        }
      }
      return images;
    }

    System.ComponentModel.IContainer components = null;
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.webBrowser1 = new System.Windows.Forms.WebBrowser();
      this.SuspendLayout();
      this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.webBrowser1.Location = new System.Drawing.Point(0, 0);
      this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
      this.webBrowser1.Name = "webBrowser1";
      this.webBrowser1.Size = new System.Drawing.Size(508, 353);
      this.webBrowser1.TabIndex = 0;
      this.webBrowser1.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(webBrowser1_Navigating);
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.webBrowser1);
      this.Name = "EditorForm";
      this.Size = new System.Drawing.Size(508, 353);
      this.ResumeLayout(false);
    }
  }
}
