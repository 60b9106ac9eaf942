/*
 * Draws an XML message made of HTML-like elements (body, p, br, a, style) as word-wrapped text
 * inside the control's bounds, and records where link text landed so it can be hit-tested. Setting
 * Message parses the XML and asks for a repaint. OnPaint resets the layout state and walks the
 * document depth-first through RenderNode, which builds the style table from style elements with
 * ParseStyles, merges class styles into a per-node CssStyle copy and passes text to DrawText.
 * DrawText measures each run, wraps it at spaces, moves the shared currentX/currentY pen and adds
 * a LinkArea for text inside an a element. HitTest and the mouse handlers only read the links list
 * that the last paint built.
 */
namespace App.Controls
{
    using System;
    
    public class WebMessageControl : ButtonBase
    {
        /// <summary>
        /// Holds the parsed message; the constructor sets it up, and Message replaces or clears its
        /// content.
        /// </summary>
        private global::System.Xml.XmlDocument document;
        /// <summary>
        /// Maps a class name, without its leading dot, to its style. The table is replaced on every
        /// paint and again at each style element, so it only ever holds the rules of the most
        /// recent style element plus LCLink.
        /// </summary>
        private global::System.Collections.Generic.IDictionary<string, CssStyle> styles;
        /// <summary>
        /// Link rectangles from the last paint, relative to the control's top-left corner rather
        /// than the host form. The field stays null until the first paint.
        /// </summary>
        private global::System.Collections.Generic.List<LinkArea> links;
        /// <summary>
        /// Pen position for the next text run, relative to the control. RenderNode and DrawText
        /// share it and move it as they lay out text.
        /// </summary>
        private int currentX;
        private int currentY;
        /// <summary>
        /// Set by RenderNode just before each DrawText call, so the recursive calls inside DrawText
        /// keep measuring and drawing with the style of the text node being drawn.
        /// </summary>
        private global::System.Drawing.Font currentFont;
        private global::System.Drawing.Brush currentBrush;
        
        public string Message
        {
            get
            {
                return this.document.InnerXml;
            }
            set 
            {
                // Malformed XML makes LoadXml throw. An empty or null value clears the document
                // instead, and OnPaint then draws nothing.
                if (!string.IsNullOrEmpty(value))
                {
                    this.document.LoadXml(value);
                }
                else
                {
                    this.document.RemoveAll();
                }
                // Repainting the control's area reruns OnPaint, which lays the new message out
                // again and rebuilds the link rectangles.
                this.HostForm.Invalidate(Bounds);
            }
        }
        
        /// <summary>
        /// Regex.Match is not anchored, so the first run of letters, digits and dots in a rule
        /// becomes the class name. For example, " .title { color: #FF0000; " gives ".title", and
        /// ParseStyles later trims it to "title".
        /// </summary>
        private string classPattern = "\\s*(?<class>[0-9A-Za-z\\.]+)\\s*";
        
        /// <summary>
        /// Matches one "name: value;" declaration. A single '#' before the value is skipped, so
        /// "color: #FF0000;" gives tag "color" and value "FF0000". A value with spaces, or a
        /// declaration without a closing ';', does not match and is dropped.
        /// </summary>
        private string descriptorPattern = "\\s*((?<tag>\\w+(-\\w+)?)\\s*:\\s*#?(?<value>[0-9a-zA-Z%+.]+)\\s*;)\\s*";
        
        public WebMessageControl(SkinArchive iFile, ButtonNode iData, SkinForm iForm) : 
                base(iFile, iData, iForm)
        {
            this.Name = "WEB_MESSAGE";
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.HandleMouseMove);
            this.MouseLeave += new System.EventHandler(this.HandleMouseLeave);
            this.document = new System.Xml.XmlDocument();
            // Keeps whitespace-only text between elements, so RenderNode sees Whitespace nodes and
            // draws them as spaces between inline runs.
            this.document.PreserveWhitespace = true;
            // With no resolver, the document does not fetch external DTDs or entities while the
            // message loads.
            this.document.XmlResolver = null;
        }
        
        /// <summary>
        /// Returns the href of the first recorded link whose rectangle contains the point, or null
        /// if there is none. The point must be relative to the control, because link rectangles are
        /// stored without the Bounds offset. An href that is not an absolute URI makes the Uri
        /// constructor throw.
        /// </summary>
        public global::System.Uri HitTest(global::System.Drawing.Point location)
        {
            if (this.links == null || this.links.Count == 0)
            {
                return null;
            }
            foreach (LinkArea area in this.links)
            {
                if (area.Area.Contains(new global::System.Drawing.Point(location.X, location.Y)))
                {
                    return new global::System.Uri(area.Link);
                }
            }
            return null;
        }
        
        protected override void OnPaint(global::System.Windows.Forms.PaintEventArgs pea)
        {
            base.OnPaint(pea);
            // Layout state is reset before each render so links and positions always match the
            // last drawn frame. The style table starts as an empty style element leaves it: with
            // the default link style only.
            this.ParseStyles(this.document.CreateElement("style"));
            this.links = new global::System.Collections.Generic.List<LinkArea>();
            this.currentX = 0;
            this.currentY = 0;
            if (this.document.DocumentElement != null)
            {
                this.RenderNode(this.document.DocumentElement, new CssStyle(this.NormalStyle.ForeColor), pea.Graphics, false, null);
            }
        }
        
        private void HandleMouseMove(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            // When no links were drawn, the cursor is left as it is. Otherwise it becomes a hand
            // over any link rectangle and is reset to the default everywhere else.
            if (this.links != null && this.links.Count != 0)
            {
                global::System.Drawing.PointF location = new global::System.Drawing.PointF(e.X, e.Y);
                foreach (LinkArea area in this.links)
                {
                    if (area.Area.Contains(location))
                    {
                        global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.Hand;
                        return;
                    }
                }
                global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.Default;
            }
        }
        
        private void HandleMouseLeave(object sender, global::System.EventArgs e)
        {
            global::System.Windows.Forms.Cursor.Current = global::System.Windows.Forms.Cursors.Default;
        }
        
        /// <summary>
        /// Style changes made on one node reach its descendants only: each child gets its own clone
        /// of currentStyle, and drawable and link are passed by value. Text is drawn only inside a
        /// body element, and a style element has to come before the elements that use its classes,
        /// because it replaces the table when it is reached.
        /// </summary>
        private void RenderNode(global::System.Xml.XmlNode node, CssStyle currentStyle, global::System.Drawing.Graphics iGraphics, bool drawable, string link)
        {
            switch (node.NodeType)
            {
                case global::System.Xml.XmlNodeType.Element:
                    global::System.Xml.XmlElement element = ((global::System.Xml.XmlElement)(node));
                    if (element.LocalName == "style")
                    {
                        this.ParseStyles(element);
                    }
                    else if (element.LocalName == "body")
                    {
                        drawable = true;
                    }
                    else if (element.LocalName == "a")
                    {
                        link = element.GetAttribute("href");
                        // Every link starts from a copy of the LCLink style, which the table always
                        // holds, so the link's class does not change the style of later links.
                        currentStyle = ((CssStyle)(this.styles["LCLink"].Clone()));
                    }
                    // A class that is not in the current table is ignored. Inherit overwrites
                    // matching descriptors and updates the style's fields, but not its Font
                    // object; the new font takes effect when the clones are made for the children
                    // below.
                    string className = element.GetAttribute("class");
                    if ((!string.IsNullOrEmpty(className) && this.styles.ContainsKey(className)))
                    {
                        currentStyle.Inherit(this.styles[className]);
                    }
                    // A paragraph moves down one line before its content and again after it. For
                    // example, with a Font.Height of 16, a p entered at currentY 0 starts its text
                    // at 16, and its end tag moves the pen 16 further.
                    if (element.LocalName == "p")
                    {
                        this.currentY = (this.currentY + currentStyle.Font.Height);
                        this.currentX = 0;
                    }
                    else if (element.LocalName == "br")
                    {
                        this.currentY = (this.currentY + currentStyle.Font.Height);
                        this.currentX = 0;
                    }
                    break;
                case global::System.Xml.XmlNodeType.Text:
                case global::System.Xml.XmlNodeType.Whitespace:
                    if (drawable)
                    {
                        this.currentFont = currentStyle.Font;
                        this.currentBrush = currentStyle.Brush;
                        // CR-LF pairs are removed rather than turned into spaces, so a line break
                        // in the source joins the words on either side of it.
                        this.DrawText(iGraphics, node.Value.Replace("\r\n", ""), link);
                    }
                    break;
                case global::System.Xml.XmlNodeType.Attribute:
                    break;
            }
            // Children are visited in document order, which is the order their text is laid out
            // in.
            foreach (global::System.Xml.XmlNode child in node.ChildNodes)
            {
                this.RenderNode(child, ((CssStyle)(currentStyle.Clone())), iGraphics, drawable, link);
            }
            if ((node.NodeType == global::System.Xml.XmlNodeType.Element))
            {
                global::System.Xml.XmlElement endElement = ((global::System.Xml.XmlElement)(node));
                if ((endElement.LocalName == "p"))
                {
                    this.currentY = (this.currentY + currentStyle.Font.Height);
                    this.currentX = 0;
                }
            }
        }
        
        /// <summary>
        /// Builds a new table from the text of a style element. The text is split on '}', so each
        /// piece holds one rule's class name and its declarations. Text after the last '}' that
        /// holds no letters or digits gives no class match and is skipped. A class name repeated in
        /// the same element makes Dictionary.Add throw.
        /// </summary>
        private void ParseStyles(global::System.Xml.XmlElement element)
        {
            this.styles = new global::System.Collections.Generic.Dictionary<string, CssStyle>();
            string[] rules = element.InnerText.Split(new char[] {
                        '}'});
            global::System.Text.RegularExpressions.Match classMatch;
            global::System.Collections.Specialized.NameValueCollection descriptors;
            if (rules != null && rules.Length != 0)
            {
                foreach (string rule in rules)
                {
                    classMatch = global::System.Text.RegularExpressions.Regex.Match(rule, this.classPattern);
                    if (classMatch.Success)
                    {
                        descriptors = new global::System.Collections.Specialized.NameValueCollection();
                        // Only the text from the rule's last '{' onward is searched for
                        // declarations, so characters in the selector are never read as
                        // declarations.
                        global::System.Text.RegularExpressions.MatchCollection descriptorMatches = global::System.Text.RegularExpressions.Regex.Matches(rule.Substring(rule.LastIndexOf('{')) + '}', this.descriptorPattern);
                        foreach (global::System.Text.RegularExpressions.Match descriptorMatch in descriptorMatches)
                        {
                            if (descriptorMatch.Success)
                            {
                                descriptors.Add(descriptorMatch.Groups["tag"].Value, descriptorMatch.Groups["value"].Value);
                            }
                        }
                        this.styles.Add(classMatch.Groups["class"].Value.TrimStart(new char[] {
                                    '.'}), new CssStyle(descriptors));
                    }
                }
            }
            // Makes sure LCLink always exists, because RenderNode clones it for every a element.
            // It is blue and underlined unless the style sheet defines LCLink itself.
            if (!this.styles.ContainsKey("LCLink"))
            {
                global::System.Collections.Specialized.NameValueCollection linkDescriptors = new global::System.Collections.Specialized.NameValueCollection();
                linkDescriptors.Add("color", "0000FF");
                linkDescriptors.Add("text-decoration", "underline");
                this.styles.Add("LCLink", new CssStyle(linkDescriptors));
            }
        }
        
        /// <summary>
        /// Draws one text run at the pen and moves the pen past it, wrapping at spaces when the run
        /// is too wide for the rest of the line. It returns false only when a word with no usable
        /// space cannot fit even at the start of a line; that word is not drawn. Text that falls
        /// below the bottom of the bounds is skipped, with a result of true.
        /// </summary>
        private bool DrawText(global::System.Drawing.Graphics graphics, string text, string linktext)
        {
            if (!string.IsNullOrEmpty(text))
            {
                global::System.Drawing.Text.TextRenderingHint previousHint = graphics.TextRenderingHint;
                graphics.TextRenderingHint = global::System.Drawing.Text.TextRenderingHint.AntiAlias;
                global::System.Drawing.StringFormat format = new global::System.Drawing.StringFormat(global::System.Drawing.StringFormat.GenericTypographic);
                format.FormatFlags = (format.FormatFlags | global::System.Drawing.StringFormatFlags.MeasureTrailingSpaces);
                int charactersFitted = 0;
                int linesFilled = 0;
                // The run is measured against the remaining line width and a single line's height,
                // so charactersFitted falls short of the length whenever the run would need a
                // second line.
                global::System.Drawing.SizeF size = graphics.MeasureString(text, this.currentFont, new global::System.Drawing.SizeF(((float)(Bounds.Size.Width - this.currentX)), ((float)(this.currentFont.Height))), format, out charactersFitted, out linesFilled);
                if ((this.currentY >= Bounds.Height))
                {
                    return true;
                }
                if ((charactersFitted != text.Length))
                {
                    // The run is split at its last space and both halves are drawn recursively.
                    // The right half keeps its leading space. For example, "hello world" becomes
                    // "hello" and " world"; if " world" then does not fit, it has no space after
                    // index 0, so the pen wraps, the space is trimmed and "world" starts the next
                    // line. Because of the &&, the right half is skipped once the left half
                    // returns false.
                    int spaceIndex = text.LastIndexOf(' ');
                    if ((spaceIndex > 0))
                    {
                        return (this.DrawText(graphics, text.Substring(0, spaceIndex), linktext) 
                                    && this.DrawText(graphics, text.Substring(spaceIndex), linktext));
                    }
                    else if ((this.currentX > 0))
                    {
                        if ((spaceIndex == 0))
                        {
                            text = text.TrimStart(new char[] {
                                        ' '});
                        }
                        this.currentY = (this.currentY + this.currentFont.Height);
                        this.currentX = 0;
                        return this.DrawText(graphics, text, linktext);
                    }
                    return false;
                }
                // The height is limited to the space left inside the bounds, so the last visible
                // line is clipped rather than drawn outside the control.
                global::System.Drawing.RectangleF drawArea = new global::System.Drawing.RectangleF(((float)(Bounds.Left
                                    + this.currentX)), ((float)((Bounds.Top + this.currentY))), size.Width, global::System.Math.Min(((size.Height + 1)), ((float)((Bounds.Height - this.currentY)))));
                graphics.DrawString(text, this.currentFont, this.currentBrush, drawArea, format);
                if (!string.IsNullOrEmpty(linktext))
                {
                    // The link rectangle uses the pen position without Bounds.Left and Bounds.Top,
                    // which matches the control-relative points that HitTest and HandleMouseMove
                    // test against it.
                    global::System.Drawing.RectangleF linkArea = new global::System.Drawing.RectangleF(((float)(this.currentX)), ((float)(this.currentY)), drawArea.Width, drawArea.Height);
                    this.links.Add(new LinkArea(linktext, linkArea));
                }
                // The measured width is truncated to whole pixels. When the pen reaches the right
                // edge, the next run starts on a new line.
                this.currentX = (this.currentX + ((int)(drawArea.Width)));
                if ((this.currentX >= Bounds.Size.Width))
                {
                    this.currentY = (this.currentY + this.currentFont.Height);
                    this.currentX = 0;
                }
                graphics.TextRenderingHint = previousHint;
                return true;
            }
            return true;
        }
        
        /// <summary>
        /// A mutable text style. Its descriptors hold the CSS-like name/value pairs, and its fields
        /// hold the values those pairs resolve to. Font is built only by the constructors and
        /// Clone, from the fields as they are at that moment.
        /// </summary>
        private sealed class CssStyle : global::System.ICloneable
        {
            
            private string fontFamily = "Arial";
            
            private int fontSize = 10;
            
            private global::System.Drawing.FontStyle weightStyle;
            
            private global::System.Drawing.FontStyle variantStyle;
            
            private global::System.Drawing.Color color = global::System.Drawing.Color.Black;
            
            private global::System.Drawing.Font font;
            
            private global::System.Collections.Specialized.NameValueCollection descriptors;
            
            public global::System.Drawing.Font Font
            {
                get
                {
                    return this.font;
                }
            }
            
            public global::System.Drawing.Color Color
            {
                get
                {
                    return this.color;
                }
            }
            
            public global::System.Drawing.Brush Brush
            {
                get
                {
                    return new global::System.Drawing.SolidBrush(this.color);
                }
            }
            
            public global::System.Collections.Specialized.NameValueCollection Descriptors
            {
                get
                {
                    return this.descriptors;
                }
            }
            
            /// <summary>
            /// Builds the root style: Arial, 10 points, regular, in the given colour. The
            /// descriptors describe that font, so a later Inherit can overwrite any of them.
            /// </summary>
            public CssStyle(global::System.Drawing.Color foreColor)
            {
                this.font = new global::System.Drawing.Font(this.fontFamily, ((float)(this.fontSize)), (this.weightStyle | this.variantStyle));
                this.color = foreColor;
                this.descriptors = new global::System.Collections.Specialized.NameValueCollection();
                this.descriptors.Add("font-weight", (this.font.Bold ? "bold" : "regular"));
                // The colour is written as six hex digits with no '#', the same form
                // ApplyDescriptors parses back.
                this.descriptors.Add("color", string.Format("{0:X2}{1:X2}{2:X2}", this.Color.R, this.Color.G, this.Color.B));
                this.descriptors.Add("font-size", (this.font.Size.ToString() + "pt"));
                this.descriptors.Add("font-family", this.font.Name);
                this.descriptors.Add("font-variant", (this.font.Italic ? "italic" : "regular"));
                this.descriptors.Add("text-decoration", (this.font.Underline ? "underline" : (this.font.Strikeout ? "strikeout" : "regular")));
            }
            
            /// <summary>
            /// An empty or null collection leaves descriptors empty, so the style keeps the default
            /// font and colour.
            /// </summary>
            public CssStyle(global::System.Collections.Specialized.NameValueCollection descriptors)
            {
                if ((descriptors != null 
                            && (descriptors.Count != 0)))
                {
                    this.descriptors = new global::System.Collections.Specialized.NameValueCollection(descriptors);
                    this.ApplyDescriptors();
                }
                else
                {
                    this.descriptors = new global::System.Collections.Specialized.NameValueCollection();
                }
                // The font is built after ApplyDescriptors, so it reflects the parsed family,
                // size, weight and variant.
                this.font = new global::System.Drawing.Font(this.fontFamily, ((float)(this.fontSize)), (this.weightStyle | this.variantStyle));
            }
            
            public object Clone()
            {
                // The colour constructor supplies a fresh descriptor collection, and the lines
                // below then overwrite every field with a copy of this style's values. A clone can
                // therefore be changed without affecting the original.
                CssStyle clone = new CssStyle(this.Color);
                clone.font = new global::System.Drawing.Font(this.fontFamily, ((float)(this.fontSize)), (this.weightStyle | this.variantStyle));
                clone.fontFamily = this.fontFamily;
                clone.fontSize = this.fontSize;
                clone.weightStyle = this.weightStyle;
                clone.variantStyle = this.variantStyle;
                clone.color = global::System.Drawing.Color.FromArgb(((int)(this.color.A)), ((int)(this.color.R)), ((int)(this.color.G)), ((int)(this.color.B)));
                clone.descriptors = new global::System.Collections.Specialized.NameValueCollection(this.descriptors);
                return clone;
            }
            
            /// <summary>
            /// Copies every descriptor of css over this one, adding keys this style lacks. Keys
            /// that already exist keep their place in the collection, which matters for the order
            /// ApplyDescriptors reads them in.
            /// </summary>
            public void Inherit(CssStyle css)
            {
                foreach (string key in css.Descriptors.Keys)
                {
                    this.descriptors[key] = css.descriptors[key];
                }
                this.ApplyDescriptors();
            }
            
            /// <summary>
            /// Reads the descriptors in collection order. Unknown keys and unknown values change
            /// nothing.
            /// </summary>
            private void ApplyDescriptors()
            {
                foreach (string key in this.descriptors.Keys)
                {
                    switch (key.ToLower())
                    {
                        case "font-weight":
                            switch (this.descriptors[key].ToLower())
                            {
                                case "bold":
                                    this.weightStyle = global::System.Drawing.FontStyle.Bold;
                                    break;
                                case "regular":
                                    this.weightStyle = global::System.Drawing.FontStyle.Regular;
                                    break;
                            }
                            break;
                        case "color":
                            // The value is parsed as hex and the alpha is forced to 255. For
                            // example, "0000FF" gives 255, which is opaque blue. A value that is
                            // not hex makes Convert.ToInt32 throw.
                            this.color = global::System.Drawing.Color.FromArgb(255, global::System.Drawing.Color.FromArgb(global::System.Convert.ToInt32(this.descriptors[key], 16)));
                            break;
                        case "font-family":
                            this.fontFamily = this.descriptors[key];
                            break;
                        case "font-size":
                            // Both "px" and "pt" values are stored as a point size, because the
                            // font is created in points, so "12px" draws as 12 points. A size with
                            // no unit is ignored, and a fractional number makes int.Parse throw.
                            if (this.descriptors[key].ToLower().EndsWith("px"))
                            {
                                this.fontSize = int.Parse(this.descriptors[key].Substring(0, this.descriptors[key].ToLower().LastIndexOf("px")));
                            }
                            else if (this.descriptors[key].ToLower().EndsWith("pt"))
                            {
                                this.fontSize = int.Parse(this.descriptors[key].Substring(0, this.descriptors[key].ToLower().LastIndexOf("pt")));
                            }
                            break;
                        case "font-variant":
                            switch (this.descriptors[key].ToLower())
                            {
                                case "italic":
                                    this.variantStyle = global::System.Drawing.FontStyle.Italic;
                                    break;
                                case "regular":
                                    this.variantStyle = global::System.Drawing.FontStyle.Regular;
                                    break;
                            }
                            break;
                        // font-variant and text-decoration both set variantStyle, so whichever
                        // comes later in the collection wins; italic and underline never combine.
                        // For example, LCLink holds color and text-decoration, so a class adding
                        // font-variant italic is read last and replaces the underline.
                        case "text-decoration":
                            switch (this.descriptors[key].ToLower())
                            {
                                case "strikeout":
                                    this.variantStyle = global::System.Drawing.FontStyle.Strikeout;
                                    break;
                                case "underline":
                                    this.variantStyle = global::System.Drawing.FontStyle.Underline;
                                    break;
                            }
                            break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Pairs a link's href with the rectangle its text was drawn in. DrawText creates these,
        /// and HitTest and HandleMouseMove read them.
        /// </summary>
        private sealed class LinkArea {
            
            private string link;
            
            private global::System.Drawing.RectangleF area;
            
            public LinkArea(string link, global::System.Drawing.RectangleF area)
            {
                this.link = link;
                this.area = area;
            }
            
            public string Link
            {
                get
                {
                    return this.link;
                }
                set
                {
                    this.link = value;
                }
            }
            
            public global::System.Drawing.RectangleF Area
            {
                get
                {
                    return this.area;
                }
                set
                {
                    this.area = value;
                }
            }
        }
    }
}
