using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using App.Telephony;

namespace Configuration
{
    public partial class SkinInfo
    {
        /// <summary>
        /// Reads one font of the fonts section, e.g.
        /// &lt;menustrip family="Tahoma" size="8.25" style="Bold" red="0" green="0" blue="128"/&gt;:
        /// the element name is the style name, the colour attributes give its text colour.
        /// </summary>
        protected void ReadFont(XmlNode iNode)
        {
            if (iNode.NodeType != XmlNodeType.Element)
            {
                return;
            }
            string family = "Microsoft Sans Serif";
            float size = 8.25f;
            FontStyle style = FontStyle.Regular;
            foreach (XmlAttribute attribute in iNode.Attributes)
            {
                switch (attribute.Name)
                {
                    case "family":
                        family = attribute.Value;
                        break;
                    case "size":
                        size = Single.Parse(attribute.Value, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "style":
                        style = (FontStyle)Enum.Parse(typeof(FontStyle), attribute.Value, true);
                        break;
                }
            }
            StyleEntry entry = new StyleEntry();
            entry.Font = new Font(family, size, style);
            entry.Color = SkinFactory.CreateColor(iNode);
            styles[iNode.Name.ToLower()] = entry;
        }

        /// <summary>
        /// The font of the style, or iInitialFont when neither the style nor "default" exists.
        /// </summary>
        public Font GetStyleFontOr(string iName, Font iInitialFont)
        {
            StyleEntry entry = GetStyle(iName);
            return entry == null || entry.Font == null ? iInitialFont : entry.Font;
        }

        /// <summary>
        /// Gives a control the font and text colour of its style and the back colour the skin
        /// sets for its kind; a control the skin says nothing about keeps its own.
        /// </summary>
        protected void ApplyStyle(string iKey, Control iControl)
        {
            iControl.Font = GetStyleFontOr(iKey, iControl.Font);
            iControl.ForeColor = GetStyleColorOr(iKey, iControl.ForeColor);
            if (colors.ContainsKey(iKey))
            {
                iControl.BackColor = colors[iKey];
            }
        }
    }
}
