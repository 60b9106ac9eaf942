/*
 * Reads a tree of skin controls from a binary stream and turns it back into indented text.
 * ReadNode reads a type code, picks a class for it and constructs it. The constructor reads the
 * common fields in a fixed order, then a child count, and calls ReadNode once per child, so each
 * subtree is read in full before its next sibling. The static Read helpers each consume an exact
 * number of bytes, so their call order must match the stream's layout. FormatNode walks the same
 * tree back out.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections.Generic;

namespace App.Controls
{
    /// <summary>
    /// Base class for all components
    /// </summary>
    public class ControlNode
    //============
    {
        // Node types
        public const int NodeType0 = 0;
        /// <summary>
        /// Only NodeTypeLayout, NodeTypeButton, NodeTypeMenu and NodeTypeSkinInfo get their own
        /// class in ReadNode. Every other code in the stream, listed here or not, builds a plain
        /// ControlNode that only keeps the number in TypeCode.
        /// </summary>
        public const int NodeType1 = 1;
        public const int NodeTypeLayout = 2;
        public const int NodeType3 = 3;
        public const int NodeTypeButton = 4;
        public const int NodeType5 = 5;
        public const int NodeType6 = 6;
        public const int NodeType7 = 7;
        public const int NodeType8 = 8;
        public const int NodeType9 = 9;
        public const int NodeType10 = 10;
        public const int NodeType11 = 11;
        public const int NodeType12 = 12;
        public const int NodeType13 = 13;
        public const int NodeType14 = 14;
        public const int NodeType15 = 15;
        public const int NodeType16 = 16;
        public const int NodeTypeMenu = 17;
        public const int NodeType18 = 18;
        public const int NodeType19 = 19;
        public const int NodeType20 = 20;
        public const int NodeType21 = 21;
        public const int NodeType22 = 22;
        public const int NodeType23 = 23;
        public const int NodeType24 = 24;
        public const int NodeTypeSkinInfo = 25;
        public const int NodeType26 = 26;
        public const int NodeType27 = 27;
        public const int NodeType28 = 28;
        public const int NodeType29 = 29;
        public const int NodeType30 = 30;
        public const int NodeType31 = 31;
        public const int NodeType32 = 32;
        public const int NodeType33 = 33;
        public const int NodeType34 = 34;
        public const int NodeType35 = 35;
        public const int NodeType36 = 36;
        public const int NodeType37 = 37;
        public const int NodeType38 = 38;
        public const int NodeType39 = 39;
        public const int NodeType40 = 40;
        public const int NodeType41 = 41;
        public const int NodeType100 = 100;
        public const int NodeType101 = 101;

        // Sizes of the fixed strings
        protected const int ShortNameSize = 50;
        /// <summary>
        /// ReadFixedString consumes one byte more than the size it is given. A size of 50 takes 51
        /// bytes, and the image readers skip one more, making 52, a multiple of four.
        /// </summary>
        protected const int ShortTextSize = 50;
        protected const int MediumNameSize = 50;
        protected const int MediumTextSize = 50;
        protected const int LongNameSize = 50;
        protected const int LongTextSize = 50;
        protected const int MaxParameterSize = 254;

        // Common variables
        protected int TypeCode;
        /// <summary>
        /// ReadFixedString returns a Substring result, which is never null, so Key can upper-case
        /// this without a check.
        /// </summary>
        protected string NodeName;
        protected string TooltipText;
        protected Color BackColor;
        protected Color ForeColor;
        protected Color TransparentColor;
        protected Rectangle Bounds;
        protected int Tag;
        protected bool AutoPlace;
        /// <summary>
        /// The constructor always fills this from the stream's child count. It is an empty array
        /// when the count is zero, so FormatNode loops over it without a null check.
        /// </summary>
        protected ControlNode[] ChildNodes;


        /// <summary>
        /// Display an information about a state
        /// </summary>
        /// <returns></returns>
        protected string DescribeState(VisualState iState)
        {
            // Rectangle.ToString gives the form {X=0,Y=0,Width=10,Height=5}, after the path and a
            // space.
            return iState.Image.ImagePath + " " + iState.Image.SourceRect;
        }

        /// <summary>
        /// A state is three records in a row: a SkinImage of 88 bytes (52-byte path field, two
        /// rectangles, an int), a 16-byte FrameStyle and 16-byte Insets, 120 bytes in all.
        /// </summary>
        protected static VisualState ReadState(BinaryReader iBr, int iFileFormatVers)
        {
            VisualState result = new VisualState();
            result.Image = ReadSkinImage(iBr, iFileFormatVers);
            result.Style = ReadStyle(iBr, iFileFormatVers);
            result.Margins = ReadInsets(iBr, iFileFormatVers);
            return result;
        }

        protected static FrameStyle ReadStyle(BinaryReader iBr, int iFileFormatVers)
        {
            FrameStyle result = new FrameStyle();
            result.Id = iBr.ReadInt32();
            // The two colors differ: the background's fourth byte is padding and yields an opaque
            // color, while the foreground's fourth byte is its alpha.
            result.BackColor = ReadRgbColor(iBr);
            result.ForeColor = ReadArgbColor(iBr);
            result.Spacing = iBr.ReadInt32();
            return result;
        }

        protected static FontSpec ReadFontSpec(BinaryReader iBr, int iFileFormatVers)
        //-------
        {
            FontSpec result = new FontSpec();
            result.LogFont = new LogFont();
            // Fields follow LogFont's declared order: five ints, eight single bytes, a 32-byte
            // face name, then a 4-byte color, 64 bytes in all.
            result.LogFont.Height = iBr.ReadInt32();
            result.LogFont.Width = iBr.ReadInt32();
            result.LogFont.Escapement = iBr.ReadInt32();
            result.LogFont.Orientation = iBr.ReadInt32();
            result.LogFont.Weight = iBr.ReadInt32();
            result.LogFont.Italic = iBr.ReadByte();
            result.LogFont.Underline = iBr.ReadByte();
            result.LogFont.StrikeOut = iBr.ReadByte();
            result.LogFont.CharSet = iBr.ReadByte();
            result.LogFont.OutPrecision = iBr.ReadByte();
            result.LogFont.ClipPrecision = iBr.ReadByte();
            result.LogFont.Quality = iBr.ReadByte();
            result.LogFont.PitchAndFamily = iBr.ReadByte();
            // ReadFixedString reads its size plus one, so 31 takes exactly 32 bytes, the length
            // FaceName is marshaled with.
            result.LogFont.FaceName = ReadFixedString(iBr, NodeType31);
            result.TextColor = ReadColorInt(iBr);

            FontLoader.LoadFont(result);

            return result;
        }

        protected static Insets ReadInsets(BinaryReader iBr, int iFileFormatVers)
        //----------
        {
            Insets result = new Insets();
            result.Left = iBr.ReadInt32();
            result.Top = iBr.ReadInt32();
            result.Right = iBr.ReadInt32();
            // Unlike ReadRectangle, the four values are kept as read, with no subtraction.
            result.Bottom = iBr.ReadInt32();
            return result;
        }

        protected static ImageSpec ReadImageSpec(BinaryReader iBr, int iFileFormatVers)
        //------------
        {
            ImageSpec result = new ImageSpec();
            // A 52-byte name, a 16-byte rectangle and a 4-byte layout give 72 bytes per spec.
            result.FileName = ReadFixedString(iBr, MediumTextSize);
            iBr.ReadByte();                                     // To fix the alignment problem
            result.Region = ReadRectangle(iBr);
            // The cast is unchecked, so a value outside 0 to 2 becomes an ImageLayout with no
            // named member rather than an error.
            result.Layout = (ImageLayout)iBr.ReadInt32();
            return result;
        }

        protected static SkinImage ReadSkinImage(BinaryReader iBr, int iFileFormatVers)
        {
            SkinImage result = new SkinImage();
            result.ImagePath = ReadFixedString(iBr, ShortNameSize);
            iBr.ReadByte(); // To fix the alignment problem
            result.SourceRect = ReadRectangle(iBr);
            result.TargetRect = ReadRectangle(iBr);
            result.Flags = iBr.ReadInt32();
            return result;
        }

        protected static FrameImages ReadFrameImages(BinaryReader iBr, int iFileFormatVers)
        {
            FrameImages result = new FrameImages();
            // Nine specs, top row first and left to right, 648 bytes. The field order here is the
            // stream order.
            result.TopLeft = ReadImageSpec(iBr, iFileFormatVers);
            result.Top = ReadImageSpec(iBr, iFileFormatVers);
            result.TopRight = ReadImageSpec(iBr, iFileFormatVers);
            result.Left = ReadImageSpec(iBr, iFileFormatVers);
            result.Center = ReadImageSpec(iBr, iFileFormatVers);
            result.Right = ReadImageSpec(iBr, iFileFormatVers);
            result.BottomLeft = ReadImageSpec(iBr, iFileFormatVers);
            result.Bottom = ReadImageSpec(iBr, iFileFormatVers);
            result.BottomRight = ReadImageSpec(iBr, iFileFormatVers);

            return result;
        }

        protected static FrameLayout ReadFrameLayout(BinaryReader iBr, int iFileFormatVers)
        //------------
        {
            FrameLayout result = new FrameLayout();
            // Nine rectangles in the same order as ReadFrameImages, 144 bytes.
            result.TopLeftRect = ReadRectangle(iBr);
            result.TopRect = ReadRectangle(iBr);
            result.TopRightRect = ReadRectangle(iBr);
            result.LeftRect = ReadRectangle(iBr);
            result.CenterRect = ReadRectangle(iBr);
            result.RightRect = ReadRectangle(iBr);
            result.BottomLeftRect = ReadRectangle(iBr);
            result.BottomRect = ReadRectangle(iBr);
            result.BottomRightRect = ReadRectangle(iBr);
            return result;
        }

        protected static String ReadFixedString(BinaryReader iBr, int iSize)
        //----------
        {
            // Read
            byte[] buffer = iBr.ReadBytes(iSize + 1);

            // Convert
            String aux = Encoding.ASCII.GetString(buffer);

            // Return
            return aux.Substring(0, aux.IndexOf('\0'));
        }

        protected static bool ReadBool(BinaryReader iBr)
        //-----------
        {
            // A boolean takes a full 4-byte int, and any nonzero value, not just 1, reads as true.
            return (iBr.ReadInt32() != 0);
        }

        protected static Color ReadRgbColor(BinaryReader iBr)
        {
            byte r = iBr.ReadByte();
            byte g = iBr.ReadByte();
            byte b = iBr.ReadByte();
            iBr.ReadByte();                                     // For byte padding. Set to 0

            // FromArgb with three components sets alpha to 255, so the padding byte never affects
            // the result.
            return Color.FromArgb((int)r, (int)g, (int)b);
        }

        protected static Color ReadArgbColor(BinaryReader iBr)
        {
            // The bytes are stored as R, G, B, A but FromArgb takes A first, so they are read into
            // locals and reordered.
            byte r = iBr.ReadByte();
            byte g = iBr.ReadByte();
            byte b = iBr.ReadByte();
            byte a = iBr.ReadByte();

            return Color.FromArgb((int)a, (int)r, (int)g, (int)b);
        }

        protected static Color ReadColorInt(BinaryReader iBr)
        {
            // BinaryReader reads little-endian and FromArgb treats the int as 0xAARRGGBB, so the
            // bytes run blue, green, red, alpha. For example, 0x00FF0000 gives red with alpha 0.
            return Color.FromArgb(iBr.ReadInt32());
        }

        protected static Rectangle ReadRectangle(BinaryReader iBr)
        {
            Rectangle result = new Rectangle();
            // The stream holds left, top, right and bottom. X and Y must be set first because
            // Width and Height subtract Left and Top. For 10, 20, 110, 70 this gives width 100 and
            // height 50.
            result.X = iBr.ReadInt32();
            result.Y = iBr.ReadInt32();
            result.Width = iBr.ReadInt32() - result.Left;
            result.Height = iBr.ReadInt32() - result.Top;
            return result;
        }

        // Returns the appropriate class according to the type
        public static ControlNode ReadNode(BinaryReader iBr, int iFileFormatVers)
        {
            ControlNode compo = null;
            // The type code comes before the node's own fields and is consumed here. A ControlNode
            // built straight from its constructor leaves TypeCode at 0.
            int type = iBr.ReadInt32();
            switch (type)
            {
                case NodeTypeLayout: // Skin properties
                    compo = new LayoutNode(iBr, iFileFormatVers);
                    break;
                case NodeTypeMenu: // Menu bar
                    compo = new MenuNode(iBr, iFileFormatVers);
                    break;
                case NodeTypeSkinInfo: // Skin information
                    compo = new SkinInfo(iBr, iFileFormatVers);
                    break;
                case NodeTypeButton: // Button
                    compo = new ButtonNode(iBr, iFileFormatVers);
                    break;
                default:
                    compo = new ControlNode(iBr, iFileFormatVers);
                    break;
            }

            // TypeCode is set after construction, so it is still 0 while the constructor and its
            // children's reads run.
            compo.TypeCode = type;
            return compo;
        }

        // Constructor
        public ControlNode(BinaryReader iBr, int iFileFormatVers)
        {
            // Name (51 bytes), three colors, tooltip (51 bytes), tag, rectangle, flag and child
            // count take 142 bytes before the first child.
            NodeName = ReadFixedString(iBr, MediumNameSize);
            BackColor = ReadColorInt(iBr);
            ForeColor = ReadColorInt(iBr);
            TransparentColor = ReadColorInt(iBr);
            TooltipText = ReadFixedString(iBr, LongNameSize);
            Tag = iBr.ReadInt32();
            Bounds = ReadRectangle(iBr);
            AutoPlace = ReadBool(iBr);

            int n = iBr.ReadInt32();
            // A negative count is rejected. Zero is valid and leaves an empty array.
            if (n < 0)
                throw new InvalidDataException("Invalid child node count: " + n);

            // Grow the list as nodes are actually read, so the count cannot
            // reserve more memory than the file really contains
            List<ControlNode> children = new List<ControlNode>();
            // Each ReadNode call reads a child's whole subtree before the next starts, so the
            // stream is a pre-order listing, and the reading recurses once per nesting level.
            for (int i = 0; i < n; i++)
                children.Add(ReadNode(iBr, iFileFormatVers));
            ChildNodes = children.ToArray();
        }

        // The unique type ID of the component
        public int Type
        //------
        {
            get { return TypeCode; }
        }

        // The unique ID of the component
        public string Name
        //-------
        {
            get { return NodeName; }
        }

        public string Key
        {
            // Nodes of the same type whose names differ only in case share a key: type 4 with name
            // "ok" gives "4>OK". ToUpper uses the current culture.
            get { return TypeCode + ">" + NodeName.ToUpper(); }
        }

        public string Tooltip
        //---------
        {
            get { return TooltipText; }
        }
        public Rectangle Rect
        //----------
        {
            get { return Bounds; }
        }
        public ControlNode[] Children
        //-------
        {
            get { return ChildNodes; }
        }

        public override string ToString()
        {
            return this.FormatNode("");
        }

        public virtual string FormatNode(String iIndent)
        {
            StringBuilder aux = new StringBuilder();
            // Each field gets one line, prefixed with iIndent and ended by a newline character.
            aux.Append(iIndent + "m_Type:" + this.TypeCode + "\n");
            aux.Append(iIndent + "m_Name:" + this.NodeName + "\n");
            aux.Append(iIndent + "m_Tooltip:" + this.TooltipText + "\n");
            aux.Append(iIndent + "m_BackColor:" + this.BackColor.ToString() + "\n");
            aux.Append(iIndent + "m_ForeColor:" + this.ForeColor.ToString() + "\n");
            aux.Append(iIndent + "m_TransparentColor:" + this.TransparentColor.ToString() + "\n");
            aux.Append(iIndent + "m_Rect:" + this.Bounds.ToString() + "\n");
            aux.Append(iIndent + "m_Tag:" + this.Tag + "\n");
            aux.Append(iIndent + "m_AutoPlace:" + this.AutoPlace + "\n");

            // Each child is indented two more spaces than its parent, so a grandchild's lines
            // start with four. The call is virtual, so a child that overrides FormatNode prints
            // its own form.
            foreach (ControlNode child in ChildNodes)
                aux.Append(child.FormatNode(iIndent + "  "));

            return aux.ToString();
        }

        public enum ImageLayout : int
        {
            Simple = 0,
            Tile = 1,
            Stretch = 2
        };

        public struct Insets
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        };

        public struct SkinImage
        {
            public string ImagePath;                // Name of the file
            public Rectangle SourceRect;
            public Rectangle TargetRect;
            public int Flags;

            // The names the controls read them under
            public string FilePath { get { return ImagePath; } }
            public Rectangle SourceArea { get { return SourceRect; } }
        };

        public struct VisualState
        {
            public SkinImage Image;                 // The image
            public FrameStyle Style;
            public Insets Margins;                  // The image offsets

            // The name the controls read it under
            public FrameStyle StateStyle { get { return Style; } }
        };

        public struct FrameLayout
        {
            public Rectangle TopLeftRect;
            public Rectangle TopRect;
            public Rectangle TopRightRect;
            public Rectangle LeftRect;
            public Rectangle CenterRect;
            public Rectangle RightRect;
            public Rectangle BottomLeftRect;
            public Rectangle BottomRect;
            public Rectangle BottomRightRect;

            // The names the frame reads them under
            public Rectangle TopLeft { get { return TopLeftRect; } }
            public Rectangle BottomRight { get { return BottomRightRect; } }
        };

        public struct ImageSpec
        {
            public string FileName;
            public Rectangle Region;
            public ImageLayout Layout;

            // The names the form reads them under
            public string FilePath { get { return FileName; } }
            public Rectangle Area { get { return Region; } }
        };

        public struct FontSpec
        {
            public LogFont LogFont;                 // font
            public Color TextColor;                 // font color
        }

        public struct FrameStyle
        {
            public int Id;
            /// <summary>
            /// ReadStyle fills this from ReadRgbColor, so it is opaque; ForeColor comes from
            /// ReadArgbColor and keeps the stored alpha.
            /// </summary>
            public Color BackColor;                 // Background color
            public Color ForeColor;                 // Color
            public int Spacing;

            // The name the controls read it under
            public Color TextColor { get { return ForeColor; } }
        };

        public struct FrameImages
        {
            public ImageSpec TopLeft;
            public ImageSpec Top;
            public ImageSpec TopRight;
            public ImageSpec Left;
            public ImageSpec Center;
            public ImageSpec Right;
            public ImageSpec BottomLeft;
            public ImageSpec Bottom;
            public ImageSpec BottomRight;
        };

        /// <summary>
        /// Sequential layout keeps the fields in declared order, matching LOGFONT when marshaled.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public struct LogFont
        {
            public int Height;
            public int Width;
            public int Escapement;
            public int Orientation;
            public int Weight;
            public byte Italic;                         // byte - as in LOGFONT
            public byte Underline;                      // byte - as in LOGFONT
            public byte StrikeOut;                      // byte - as in LOGFONT
            public byte CharSet;                        // byte - as in LOGFONT
            public byte OutPrecision;                   // byte - as in LOGFONT
            public byte ClipPrecision;                  // byte - as in LOGFONT
            public byte Quality;                        // byte - as in LOGFONT
            public byte PitchAndFamily;                 // byte - as in LOGFONT
            /// <summary>
            /// SizeConst counts characters including the closing null, so up to 31 characters
            /// marshal whole.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string FaceName;
        }
    };
}
