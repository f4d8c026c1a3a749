// Stand-in for the Windows HTML renderer's interop types (mshtml); the renderer is not rebuilt.
namespace mshtml
{
    public interface IHTMLDocument2 { }
    public interface IHTMLTxtRange { }
    public interface IHTMLElement { }
    public interface IHTMLElementCollection { }
    public interface IHTMLSelectElement { }
}
