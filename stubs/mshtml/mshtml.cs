// Stand-in for the Windows HTML renderer's interop types (mshtml); the renderer is not rebuilt.
// Only the members HTMLEditorControl and ChildForm call, with the interop signatures; nothing
// implements them here (Mono's WebBrowser has no DOM: its Document is null).
namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLSelectionObject selection { get; }
        string designMode { get; set; }
        string url { get; set; }
        bool execCommand(string cmdID, bool showUI, object value);
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
        void empty();
        string type { get; }
    }

    public interface IHTMLTxtRange
    {
        string text { get; set; }
        bool execCommand(string cmdID, bool showUI, object value);
        void setEndPoint(string how, IHTMLTxtRange SourceRange);
        IHTMLTxtRange duplicate();
        int move(string Unit, int Count);
        int moveStart(string Unit, int Count);
        int moveEnd(string Unit, int Count);
        void scrollIntoView(bool fStart);
        bool findText(string String, int count, int Flags);
        IHTMLElement parentElement();
    }

    public interface IHTMLElement
    {
        IHTMLStyle style { get; }
        object all { get; }
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
    }

    public interface IHTMLStyle
    {
        object backgroundColor { get; set; }
    }

    public interface IHTMLElementCollection : System.Collections.IEnumerable
    {
    }

    public interface IHTMLSelectElement
    {
        int length { get; set; }
    }
}
