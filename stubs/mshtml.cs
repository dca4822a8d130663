// Stand-in for the mshtml COM interop types (Microsoft.mshtml.dll) that the hidden 源码 button names.
// No package serves them; only the members frm_main calls are declared. Mono's WebBrowser.DomDocument
// never hands out such an object, so nothing here is ever implemented.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLSelectionObject selection { get; }
        IHTMLElement activeElement { get; }
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
    }

    public interface IHTMLTxtRange
    {
        string htmlText { get; }
    }

    public interface IHTMLElement
    {
        string outerHTML { get; }
    }
}
