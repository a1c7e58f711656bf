// Stand-in for the ModelText HTML editing control: a plain view that reads an XHTML document
// into elements, shows its text and makes each link clickable. It renders no styles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ModelText.ModelEditControl
{
    public class ScrollableControl : UserControl
    {
        public readonly Panel control = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        public readonly LinkLabel editControl = new LinkLabel { Dock = DockStyle.Fill, LinkBehavior = LinkBehavior.HoverUnderline };
        public readonly ModelEdit modelEdit;

        public ScrollableControl()
        {
            modelEdit = new ModelEdit(editControl);
            editControl.LinkClicked += (sender, args) => ((DomElement)args.Link.LinkData).Click();
            control.Controls.Add(editControl);
            Controls.Add(control);
        }
    }

    public class ModelEdit
    {
        private static readonly string[] BlockTags = { "p", "div", "br", "h1", "h2", "h3", "h4", "li", "tr", "table", "ul", "ol" };
        private readonly LinkLabel _view;

        public ModelEdit(LinkLabel view)
        {
            _view = view;
            domDocument = new DomDocument(new List<DomElement>());
        }

        public DomDocument domDocument { get; private set; }

        /// <summary>Reads the XHTML document (its DTD is not fetched) and shows it.</summary>
        public void openDocument(TextReader reader)
        {
            var document = new XmlDocument { XmlResolver = null };
            document.Load(XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }));
            var root = new DomElement(document.DocumentElement);
            domDocument = new DomDocument(new List<DomElement> { root });
            var text = new StringBuilder();
            var links = new List<Tuple<int, int, DomElement>>();
            Render(root, text, links);
            _view.Text = text.ToString().Trim();
            _view.Links.Clear();
            foreach (var link in links.Where(x => x.Item1 < _view.Text.Length))
                _view.Links.Add(link.Item1, Math.Min(link.Item2, _view.Text.Length - link.Item1), link.Item3);
        }

        private static void Render(DomElement element, StringBuilder text, List<Tuple<int, int, DomElement>> links)
        {
            if (element.tagName == "head" || element.tagName == "style" || element.tagName == "script")
                return;
            int start = text.Length;
            foreach (XmlNode node in element.Node.ChildNodes)
            {
                if (node is XmlElement)
                    Render(element.childNodes.elements.First(x => x.Node == node), text, links);
                else if (node is XmlText || node is XmlWhitespace)
                {
                    var words = Regex.Replace(node.Value, @"\s+", " ");
                    text.Append(text.Length == 0 || char.IsWhiteSpace(text[text.Length - 1]) ? words.TrimStart() : words);
                }
            }
            if (element.tagName == "a")
                links.Add(Tuple.Create(start, text.Length - start, element));
            if (BlockTags.Contains(element.tagName))
                text.AppendLine();
        }
    }

    public class DomDocument
    {
        public DomDocument(List<DomElement> elements)
        {
            childNodes = new DomNodeList(elements);
        }

        public DomNodeList childNodes { get; private set; }
    }

    public class DomNodeList
    {
        public DomNodeList(List<DomElement> elements)
        {
            this.elements = elements;
        }

        public List<DomElement> elements { get; private set; }
    }

    public class DomElement
    {
        private readonly List<EventHandler> _clickListeners = new List<EventHandler>();

        public DomElement(XmlElement node)
        {
            Node = node;
            tagName = node.LocalName.ToLowerInvariant();
            childNodes = new DomNodeList(node.ChildNodes.OfType<XmlElement>().Select(x => new DomElement(x)).ToList());
        }

        internal XmlElement Node { get; private set; }
        public string tagName { get; private set; }
        public DomNodeList childNodes { get; private set; }

        public string getAttribute(string name)
        {
            return Node.GetAttribute(name);
        }

        /// <summary>Only "click" is raised by this view.</summary>
        public void addEventListener(string type, EventHandler listener)
        {
            if (type == "click")
                _clickListeners.Add(listener);
        }

        internal void Click()
        {
            foreach (var listener in _clickListeners)
                listener(this, EventArgs.Empty);
        }
    }
}
