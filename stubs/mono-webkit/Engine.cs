// Browser engine stand-in for Mono's WebBrowser control, which has no engine on Debian.
// Mono loads it from the assembly "mono-webkit" next to the exe when MONO_BROWSER_ENGINE=webkit is set.
// It fetches pages over HTTP (WebRequest, so http_proxy applies), keeps cookies, parses the HTML with
// HtmlAgilityPack and submits forms when a submit button is clicked. It runs no page script and draws nothing;
// members that nothing calls throw NotImplementedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Exception = System.Exception;
using HtmlAgilityPack;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        internal static Exception NI => new NotImplementedException();
        private readonly CookieContainer cookies = new CookieContainer();
        private Document document;

        /// <summary>
        /// Ignores the handle and size and always reports success; a real engine attaches its view
        /// to that handle here.
        /// </summary>
        public bool Load(IntPtr handle, int width, int height) => true;
        public void Shutdown() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Activate() { }
        public void Deactivate() { }
        public void Resize(int width, int height) { }
        public void Render(byte[] data) => throw NI;
        public void Render(string html) => throw NI;
        public void Render(string html, string uri, string contentType) => throw NI;
        public void ExecuteScript(string script) => throw NI;
        public bool Initialized => true;
        public IWindow Window => throw NI;
        public IDocument Document => document;
        /// <summary>
        /// Always reports online, whereas a real engine tracks and can change this state.
        /// </summary>
        public bool Offline { get => false; set => throw NI; }
        public INavigation Navigation => this;

        public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;

        // INavigation
        public bool CanGoBack => throw NI;
        public bool CanGoForward => throw NI;
        public int HistoryCount => throw NI;
        public bool Back() => throw NI;
        public bool Forward() => throw NI;
        public void Home() => throw NI;
        public void Reload() => throw NI;
        // Mono's WebBrowser calls this to repaint, whenever its form is enabled or disabled (as around a message box),
        // and waits for the load events again. The page stays as it is, with what was entered.
        public void Reload(ReloadOption option)
        {
            if (document == null)
                return;
            LoadStarted?.Invoke(this, new LoadStartedEventArgs(document.Url, ""));
            Loaded();
        }
        public void Stop() => throw NI;
        public void Go(int index) => throw NI;
        public void Go(int index, bool relative) => throw NI;
        public void Go(string url) => Open(url, "GET", null);
        /// <summary>
        /// The load flags are dropped, so requests such as bypassing the cache have no effect here,
        /// unlike a real engine, which passes them to its navigation.
        /// </summary>
        public void Go(string url, LoadFlags flags) => Open(url, "GET", null);

        // Loads a page, GET or POST (urlencoded), and hands it to the control once it is parsed.
        internal void Open(string url, string method, string data)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                return; // the designer's empty Url
            LoadStarted?.Invoke(this, new LoadStartedEventArgs(uri.AbsoluteUri, ""));
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.CookieContainer = cookies;
            request.Method = method;
            string html;
            try
            {
                if (data != null)
                {
                    byte[] body = Encoding.UTF8.GetBytes(data);
                    request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream())
                        s.Write(body, 0, body.Length);
                }
                html = Read((HttpWebResponse)request.GetResponse(), ref uri);
            }
            catch (WebException e) when (e.Response != null)
            {
                html = Read((HttpWebResponse)e.Response, ref uri);
            }
            catch (Exception e)
            {
                html = "<html><body><h1>" + WebUtility.HtmlEncode(e.Message) + "</h1></body></html>";
            }
            HtmlDocument parsed = new HtmlDocument();
            parsed.LoadHtml(html);
            document = new Document(this, uri.AbsoluteUri, parsed);
            Loaded();
        }

        private void Loaded()
        {
            LoadCommited?.Invoke(this, new LoadCommitedEventArgs(document.Url));
            LoadFinished?.Invoke(this, new LoadFinishedEventArgs(document.Url));
        }

        private static string Read(HttpWebResponse response, ref Uri uri)
        {
            using (response)
            {
                uri = response.ResponseUri;
                string charset = response.CharacterSet;
                Encoding enc = string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset);
                using (StreamReader r = new StreamReader(response.GetResponseStream(), enc))
                    return r.ReadToEnd();
            }
        }
    }

    public class Element : IElement
    {
        internal static Exception NI => WebBrowser.NI;
        internal readonly HtmlNode node;
        internal Document doc;

        internal Element(HtmlNode node, Document doc)
        {
            this.node = node;
            this.doc = doc;
        }

        // INode
        public IAttributeCollection Attributes => throw NI;
        public INodeList ChildNodes => throw NI;
        public INode FirstChild => throw NI;
        public INode LastChild => throw NI;
        public INode InsertBefore(INode newChild, INode refChild) => throw NI;
        public INode ReplaceChild(INode newChild, INode oldChild) => throw NI;
        public INode RemoveChild(INode child) => throw NI;
        public INode AppendChild(INode child) => throw NI;
        public string LocalName => throw NI;
        public INode Next => throw NI;
        public INode Parent => throw NI;
        public INode Previous => throw NI;
        public NodeType Type => throw NI;
        public string Value { get => throw NI; set => throw NI; }
        public IntPtr AccessibleObject => throw NI;
        public void FireEvent(string name) => throw NI;
        public void AttachEventHandler(string name, EventHandler handler) => throw NI;
        public void DetachEventHandler(string name, EventHandler handler) => throw NI;
        public void AttachEventHandler(string name, Delegate handler) => throw NI;
        public void DetachEventHandler(string name, Delegate handler) => throw NI;
        public event NodeEventHandler Click, DoubleClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseEnter, MouseLeave, MouseMove, MouseOver, MouseUp, OnFocus, OnBlur;

        // The document as seen from this element: it compares equal to the page's document,
        // and the members invoked on the element reach it through InvokeScript.
        public IDocument Owner => new Document(doc, this);

        public override bool Equals(object obj) => obj is Element e && e.node == node;
        public override int GetHashCode() => node.GetHashCode();

        // IElement
        public IElementCollection All => new Elements(node.Descendants(), doc);
        public IElementCollection Children => throw NI;
        public int ClientWidth => throw NI;
        public int ClientHeight => throw NI;
        public int ScrollHeight => throw NI;
        public int ScrollWidth => throw NI;
        public int ScrollLeft { get => throw NI; set => throw NI; }
        public int ScrollTop { get => throw NI; set => throw NI; }
        public int OffsetHeight => throw NI;
        public int OffsetWidth => throw NI;
        public int OffsetLeft => throw NI;
        public int OffsetTop => throw NI;
        public IElement OffsetParent => throw NI;
        public string InnerText { get => HtmlEntity.DeEntitize(node.InnerText); set => throw NI; }
        public string InnerHTML { get => throw NI; set => throw NI; }
        public string OuterText { get => throw NI; set => throw NI; }
        public string OuterHTML { get => node.OuterHtml; set => throw NI; }
        public string Style { get => throw NI; set => throw NI; }
        public int TabIndex { get => throw NI; set => throw NI; }
        public string TagName => throw NI;
        public bool Disabled { get => throw NI; set => throw NI; }
        public Stream ContentStream => throw NI;
        public IElement AppendChild(IElement child) => throw NI;
        public void Blur() => throw NI;
        public void Focus() => throw NI;
        public bool HasAttribute(string name) => node.Attributes[name] != null;
        public string GetAttribute(string name) => node.GetAttributeValue(name, "");
        public void SetAttribute(string name, string value) => node.SetAttributeValue(name, value);
        public IElementCollection GetElementsByTagName(string tag) => new Elements(node.Descendants(tag.ToLowerInvariant()), doc);
        public void ScrollIntoView(bool alignWithTop) => throw NI;

        // A click on a submit button sends the named inputs of its form, as a browser does without script.
        internal void ClickElement()
        {
            HtmlNode form = node.Ancestors("form").FirstOrDefault();
            if (GetAttribute("type").ToLowerInvariant() != "submit" || form == null)
                return;
            List<string> fields = new List<string>();
            foreach (HtmlNode f in form.Descendants("input"))
            {
                string name = f.GetAttributeValue("name", "");
                if (name != "" && (f.GetAttributeValue("type", "").ToLowerInvariant() != "submit" || f == node))
                    fields.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(f.GetAttributeValue("value", "")));
            }
            string data = string.Join("&", fields);
            string action = new Uri(new Uri(doc.Url), form.GetAttributeValue("action", "")).AbsoluteUri;
            if (form.GetAttributeValue("method", "get").ToLowerInvariant() == "post")
                doc.browser.Open(action, "POST", data);
            else
                doc.browser.Open(action.Split('?')[0] + "?" + data, "GET", null);
        }
    }

    public class Document : Element, IDocument
    {
        internal readonly WebBrowser browser;
        private readonly string url;
        private readonly Element target;

        internal Document(WebBrowser browser, string url, HtmlDocument html) : base(html.DocumentNode, null)
        {
            this.browser = browser;
            this.url = url;
            doc = this;
        }

        internal Document(Document page, Element target) : base(page.node, page)
        {
            browser = page.browser;
            url = page.url;
            this.target = target;
        }

        // HtmlElement.InvokeMember("name") arrives here as "eval ('name()');". Only a click does something.
        public string InvokeScript(string script)
        {
            // Always returns an empty string rather than the script's result, which a real engine
            // would evaluate and return.
            if (target != null && script.StartsWith("eval ('click("))
                target.ClickElement();
            return "";
        }

        public IElement DocumentElement => new Element(node.Element("html") ?? node, this);
        public IElement Body => throw NI;
        public string Url => url;
        public string Title { get => throw NI; set => throw NI; }
        public IElement GetElementById(string id)
        {
            HtmlNode n = node.Descendants().FirstOrDefault(e => e.Id == id);
            return n == null ? null : new Element(n, this);
        }

        public IElement Active => throw NI;
        public string ActiveLinkColor { get => throw NI; set => throw NI; }
        public IElementCollection Anchors => throw NI;
        public IElementCollection Applets => throw NI;
        public string Background { get => throw NI; set => throw NI; }
        public string BackColor { get => throw NI; set => throw NI; }
        public string Charset { get => throw NI; set => throw NI; }
        public string Cookie { get => throw NI; set => throw NI; }
        public IDocumentType DocType => throw NI;
        public string Domain => throw NI;
        public string ForeColor { get => throw NI; set => throw NI; }
        public IElementCollection Forms => throw NI;
        public IElementCollection Images => throw NI;
        public IDOMImplementation Implementation => throw NI;
        public string LinkColor { get => throw NI; set => throw NI; }
        public IElementCollection Links => throw NI;
        public IStylesheetList Stylesheets => throw NI;
        public string VisitedLinkColor { get => throw NI; set => throw NI; }
        public IWindow Window => throw NI;
        public IAttribute CreateAttribute(string name) => throw NI;
        public IElement CreateElement(string tag) => throw NI;
        public IElement GetElement(int x, int y) => throw NI;
        public void Write(string text) => throw NI;
        public event EventHandler LoadStopped;
    }

    internal class Elements : ArrayList, IElementCollection
    {
        internal Elements(IEnumerable<HtmlNode> nodes, Document doc)
        {
            foreach (HtmlNode n in nodes)
                if (n.NodeType == HtmlNodeType.Element)
                    Add(new Element(n, doc));
        }

        IElement IElementCollection.this[int index] { get => (IElement)this[index]; set => this[index] = value; }
        INode INodeList.this[int index] { get => (INode)this[index]; set => this[index] = value; }
    }
}
