using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Collections;
using App.Telephony;
using System.Reflection;
using App.CallLists;

namespace Configuration
{
    /// <summary>
    /// Classe gérant les information du skin, telles que 
    /// les différentes couleurs pour les objets graphique
    /// </summary>
   public partial class SkinInfo
    {
        /// <summary>
        /// Keyed by XML element name. A "default" entry is the fallback for names that are missing,
        /// here and in styles.
        /// </summary>
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, StyleEntry> styles = new Dictionary<string, StyleEntry>();
        /// <summary>
        /// Filled from the mediaplayer section; secondaryRectangles is filled from mmsplayer.
        /// </summary>
        private Dictionary<string, Rectangle> rectangles = new Dictionary<string, Rectangle>();
        private Dictionary<string, Rectangle> secondaryRectangles = new Dictionary<string, Rectangle>();
        /// <summary>
        /// Re-entrancy guard for OnRenderArrow, because DrawArrow raises the same renderer event
        /// again.
        /// </summary>
        private bool drawingArrow;

        /// <summary>
        /// Largeur de la bordure des boutons
        /// </summary>
        protected int borderSize = -1;
        /// <summary>
        /// Like borderSize = -1, Color.Empty means the button-flatstyle section did not supply this
        /// value.
        /// </summary>
        protected Color mouseDownBackColor = Color.Empty;
        protected Color mouseOverBackColor = Color.Empty;
        protected Color borderColor = Color.Empty;
        /// <summary>
        /// Stays null when no .wpskin file is found. That makes IsValid false, and TryLoad then
        /// drops the skin.
        /// </summary>
        protected string filePath;
        protected string skinName;
        protected string label;
        /// <summary>
        /// Couleur de fond des panels
        /// </summary>
        protected Color bkgndPanelsColor = Color.White;
        protected Color bkgndGroupBoxColor = Color.FromArgb(250, 250, 200);
        protected Color shadowBkgndGroupBoxColor = Color.Olive;
        protected Dictionary<Type, ControlSkinHandler> controlHandlers = new Dictionary<Type, ControlSkinHandler>();
        protected ProfessionalColorTable colorTable;
        /// <summary>
        /// These two values are repeated in ReadSkin, which restores them when the skin omits the
        /// matching elements; keep both places identical.
        /// </summary>
        protected Color beginLiveUpdColor = Color.FromArgb(251, 245, 171);
        protected Color endLiveUpdColor = Color.FromArgb(243, 176, 59);
        protected bool useColorTableForImages;
        /// <summary>
        /// Shared by every skin that has no colour table of its own. ApplyTheme compares against it
        /// by reference.
        /// </summary>
        protected static DefaultColorTable defaultColorTable = new DefaultColorTable();

        /// <summary>
        /// Parses the .wpskininfo file and then looks for the .wpskin file in the same folder. It
        /// tries iLocale first, then iFallbackLocale, then the unlocalized name. Example:
        /// blue.wpskininfo with locale "fr-FR" tries blue_frfr.wpskin, then blue_fr.wpskin, then
        /// the fallback locale's names, then blue.wpskin.
        /// </summary>
        protected SkinInfo(string iPath, string iLocale, string iFallbackLocale)
        {
            XmlDocument doc;
            using (StreamReader reader = new StreamReader(iPath))
            {
                XmlTextReader stx = new XmlTextReader(reader);
                // With no resolver, DTDs and external entities named in the skin file are not
                // fetched.
                stx.XmlResolver = null;

                doc = new XmlDocument();
                doc.Load(stx);
            }

            skinName = Path.GetFileNameWithoutExtension(iPath);

            // Skips only the <?xml ?> declaration, whose node name is "xml". A comment placed
            // before the root is not skipped, so the file is then not read as a skin.
            XmlNode node = doc.FirstChild;
            if (node.Name == "xml")
            {
                node = node.NextSibling;
            }
            // With any other root element, filePath stays null and the skin is rejected as
            // invalid.
            if (node.Name == "wp2skin")
            {
                ReadSkin(node, iLocale, iFallbackLocale);
                filePath = FindLocalizedFile(Path.GetDirectoryName(iPath) + "\\" + skinName, ".wpskin", iLocale);
                if (filePath == null)
                {
                    filePath = FindLocalizedFile(Path.GetDirectoryName(iPath) + "\\" + skinName, ".wpskin", iFallbackLocale);

                    if (filePath == null)
                    {
                        filePath = Path.GetDirectoryName(iPath) + "\\" + skinName + ".wpskin";
                        if (!File.Exists(filePath))
                        {
                            filePath = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first existing file among iPath_&lt;locale&gt;&lt;ext&gt; and
        /// iPath_&lt;first two letters&gt;&lt;ext&gt;, or null if neither exists. The locale loses
        /// its hyphens and is lowercased: "en-US" gives "enus", then "en". A null locale returns
        /// null without touching the disk.
        /// </summary>
        protected static string FindLocalizedFile(string iPath, string iExtension, string iLocale)
        {
            if (iLocale != null)
            {
                string locale = iLocale.Replace("-", "").ToLower();
                // First we try, specific language
                string temp = iPath + "_" + locale + iExtension;
                if (File.Exists(temp))
                {
                    return temp;
                }

                // Then the neutral culture if available
                if (locale.Length > 2)
                {
                    // Only tried when the locale is longer than two letters, so a neutral locale
                    // such as "fr" is not probed twice.
                    temp = iPath + "_" + locale.Substring(0, 2) + iExtension;

                    if (File.Exists(temp))
                    {
                        return temp;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null for a skin that throws while loading or has no .wpskin file. Errors are
        /// swallowed so that one bad file does not stop LoadFromFolder.
        /// </summary>
        protected static SkinInfo TryLoad(string iPath, string iLocale, string iFallbackLocale)
        {
            try
            {
                SkinInfo si = new SkinInfo(iPath, iLocale, iFallbackLocale);

                if (si.IsValid)
                {
                    return si;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Returns an empty array, never null, when the folder is missing or holds no valid skin.
        /// The order follows Directory.GetFiles, which does not promise sorted results.
        /// </summary>
        public static SkinInfo[] LoadFromFolder(string iFolder, string iLocale, string iFallbackLocale)
        {
            ArrayList res = new ArrayList();

            if (Directory.Exists(iFolder))
            {
                string[] array = Directory.GetFiles(iFolder, "*.wpskininfo");

                foreach (string path in array)
                {
                    SkinInfo si = TryLoad(path, iLocale, iFallbackLocale);

                    if (si != null)
                    {
                        res.Add(si);
                    }
                }
            }

            return (SkinInfo[])res.ToArray(typeof(SkinInfo));
        }

        /// <summary>
        /// Dispose(bool) is virtual and empty here. An override receives false from the finalizer
        /// and true from Dispose().
        /// </summary>
        ~SkinInfo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool iDisposing)
        {
        }

        /// <summary>
        /// Falls back to the "default" entry, then to Color.Empty when neither name exists.
        /// </summary>
        public Color GetColor(string iName)
        {
            if (colors.ContainsKey(iName))
            {
                return colors[iName];
            }
            if (colors.ContainsKey("default"))
            {
                return colors["default"];
            }

            return Color.Empty;
        }

        public StyleEntry GetStyle(string iName)
        {
            // Same fallback order as GetColor, ending in null instead of Color.Empty.
            if (styles.ContainsKey(iName))
            {
                return styles[iName];
            }
            if (styles.ContainsKey("default"))
            {
                return styles["default"];
            }

            return null;
        }

        protected void ReadFonts(XmlNode iNode)
        {
            // Parcours des neouds internes
            foreach (XmlNode localNode in iNode.ChildNodes)
            {
                ReadFont(localNode);
            }
        }

        protected void ReadButtonFlatStyle(XmlNode iNode)
        {
            // Every value must parse as a byte (0-255). The first parse failure ends the whole
            // section, and the values already assigned are kept.
            try
            {
                // Opacité
                // default to fully opaque
                byte bAlpha = 255;
                // Couleur rgb
                byte bGreen = 0;
                byte bBlue = 0;
                byte bRed = 0;

                // Parcours des neouds internes
                foreach (XmlNode localNode in iNode.ChildNodes)
                {
                    // Test si le noeud est un commentaire
                    if (localNode.NodeType != XmlNodeType.Comment)
                    {
                        // test le noeud actuel avec border
                        if (localNode.Name == "border")
                        {
                            // parcours les attributs de border
                            foreach (XmlAttribute attribute in localNode.Attributes)
                            {
                                // test le nom de l'attribut
                                switch (attribute.Name)
                                {
                                    // cas size, on set la frame de la bordure des bouttons
                                    case "size":
                                        // Byte.Parse limits the border width to 0-255; a larger
                                        // number throws and ends the section.
                                        borderSize = Byte.Parse(attribute.Value);
                                        break;
                                    // cas red, on set la couleur de la bordure des boutons
                                    case "red":
                                        bRed = Byte.Parse(attribute.Value);
                                        break;
                                    // cas green, on set la couleur de la bordure des boutons
                                    case "green":
                                        bGreen = Byte.Parse(attribute.Value);
                                        break;
                                    // cas blue, on set la couleur de la bordure des boutons
                                    case "blue":
                                        bBlue = Byte.Parse(attribute.Value);
                                        break;
                                    // cas alpha, quand on a l'opacité de la borulure des boutons
                                    case "alpha":
                                        bAlpha = Byte.Parse(attribute.Value);
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // on crée la couleur de la bordure des boutons
                            borderColor = Color.FromArgb(bAlpha, bRed, bGreen, bBlue);
                        }

                        // test le noeud actuel avec mousedownbackcolor
                        if (localNode.Name == "mousedownbackcolor")
                        {
                            // parcours les attributs de mousedownbackcolor
                            foreach (XmlAttribute attribute in localNode.Attributes)
                            {
                                // test le nom de l'attribut
                                switch (attribute.Name)
                                {
                                    // cas red, on set la couleur de la couleur d'enfoncement d'un bouton
                                  case "red":
                                        bRed = Byte.Parse(attribute.Value);
                                        break;
                                    // cas green, on set la couleur de la couleur d'enfoncement d'un bouton
                                    case "green":
                                        bGreen = Byte.Parse(attribute.Value);
                                        break;
                                    // cas blue, on set la couleur de la couleur d'enfoncement d'un bouton
                                    case "blue":
                                        bBlue = Byte.Parse(attribute.Value);
                                        break;
                                    // cas alpha, quand on a l'opacité de la borulure des boutons
                                    case "alpha":
                                        bAlpha = Byte.Parse(attribute.Value);
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // on crée la couleur d'enfoncement des boutons
                            mouseDownBackColor = Color.FromArgb(bAlpha, bRed, bGreen, bBlue);
                        }

                        // test le noeud actuel avec mouseoverbackcolor
                        if (localNode.Name == "mouseoverbackcolor")
                        {
                            // parcours les attributs de mouseoverbackcolor
                            foreach (XmlAttribute attribute in localNode.Attributes)
                            {
                                // test le nom de l'attribut
                                switch (attribute.Name)
                                {
                                    // cas red, on set la couleur de la couleur de surbrillance d'un bouton
                                    case "red":
                                        bRed = Byte.Parse(attribute.Value);
                                        break;
                                    // cas green, on set la couleur de la couleur de surbrillance d'un bouton
                                    case "green":
                                        bGreen = Byte.Parse(attribute.Value);
                                        break;
                                    // cas blue, on set la couleur de la couleur de surbrillance d'un bouton
                                    case "blue":
                                        bBlue = Byte.Parse(attribute.Value);
                                        break;
                                    // cas alpha, quand on a l'opacité de la borulure des boutons
                                    case "alpha":
                                        bAlpha = Byte.Parse(attribute.Value);
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // on crée la couleur de surbrillance des boutons
                            mouseOverBackColor = Color.FromArgb(bAlpha, bRed, bGreen, bBlue);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds one named colour. Alpha defaults to 255 and missing components default to 0. A bad
        /// byte value throws inside the try and the entry is skipped. A second element with the
        /// same name also throws inside the try, so the first one is kept.
        /// </summary>
        protected void ReadColor(XmlNode iNode)
        {
            // test si le noeud est un commentaire
            if (iNode.NodeType == XmlNodeType.Comment)
            {
                return;
            }

            byte bAlpha = 255;
            byte bGreen = 0;
            byte bBlue = 0;
            byte bRed = 0;

            try
            {
                // parcours les attributs du noeud 
                foreach (XmlAttribute attribute in iNode.Attributes)
                {
                    // selon le nom de l'attribut, on effectue certaine action
                    switch (attribute.Name)
                    {
                        // cas red, on set la couleur
                        case "red":
                            bRed = Byte.Parse(attribute.Value);
                            break;
                        // cas green, on set la couleur
                        case "green":
                            bGreen = Byte.Parse(attribute.Value);
                            break;
                        // cas blue, on set la couleur
                        case "blue":
                            bBlue = Byte.Parse(attribute.Value);
                            break;
                        // cas alpha, quand on a l'opacité de la couleur
                        case "alpha":
                            bAlpha = Byte.Parse(attribute.Value);
                            break;
                        default:
                            break;
                    }
                }

                // on crée la couleur
                Color color = Color.FromArgb(bAlpha, bRed, bGreen, bBlue);

                // on l'insert dans la table de couleur
                colors.Add(iNode.Name, color);
            }
            catch
            {
            }
        }

        protected void ReadControlsBackColor(XmlNode iNode)
        {
            // parcours les neouds internes
            foreach (XmlNode localString in iNode.ChildNodes)
            {
                ReadColor(localString);
            }
        }

        public Rectangle GetRectangle(string iName)
        {
            if (rectangles.ContainsKey(iName))
            {
                return rectangles[iName];
            }

            // Missing names give (-1, -1, 0, 0); X or Y equal to -1 marks "not in skin".
            return new Rectangle(-1, -1, 0, 0);
        }

        /// <summary>
        /// Left and top default to -1, and the rectangle is stored only when both are set. An
        /// element without a position is ignored, and so is one whose left or top is literally -1.
        /// Width and height default to 0. A bad integer or a duplicate name skips the entry.
        /// </summary>
        private void ReadRectangle(XmlNode iNode)
        {
            // test si le noeud est un commentaire
            if (iNode.NodeType == XmlNodeType.Comment)
            {
                return;
            }

            // left
            int x = -1;
            // top
            int y = -1;
            // width
            int width = 0;
            // height
            int height = 0;

            try
            {
                // parcours les attributs du noeud 
                foreach (XmlAttribute attribute in iNode.Attributes)
                {
                    // selon le nom de l'attribut, on effectue certaine action
                    switch (attribute.Name)
                    {
                        // cas left, on read
                        case "left":
                            x = Int32.Parse(attribute.Value);
                            break;
                        // cas top, on read
                        case "top":
                            y = Int32.Parse(attribute.Value);
                            break;
                        // cas width, on read
                        case "width":
                            width = Int32.Parse(attribute.Value);
                            break;
                        // cas height, on read
                        case "height":
                            height = Int32.Parse(attribute.Value);
                            break;
                        default:
                            break;
                    }
                }

                // si on a un left et un top
                if (x != -1 && y != -1)
                {
                    // on met le rectangle dans la table des rectangle
                    rectangles.Add(iNode.Name, new Rectangle(x, y, width, height));
                }
            }
            catch
            {
            }
        }

        protected void ReadRectangles(XmlNode iNode)
        {
            // parcours les noeuds internes
            foreach (XmlNode localNode in iNode.ChildNodes)
            {
                ReadRectangle(localNode);
            }
        }

        public Rectangle GetSecondaryRectangle(string iName)
        {
            if (secondaryRectangles.ContainsKey(iName))
            {
                return secondaryRectangles[iName];
            }

            // Same contract as GetRectangle, over the mmsplayer section.
            return new Rectangle(-1, -1, 0, 0);
        }

        /// <summary>
        /// Same parsing rules as ReadRectangle, storing into secondaryRectangles.
        /// </summary>
        private void ReadSecondaryRectangle(XmlNode iNode)
        {
            // test si le noeud est un commentaire
            if (iNode.NodeType == XmlNodeType.Comment)
            {
                return;
            }

            // left
            int x = -1;
            // top
            int y = -1;
            // width
            int width = 0;
            // height
            int height = 0;

            try
            {
                // parcours les attributs du noeud 
                foreach (XmlAttribute attribute in iNode.Attributes)
                {
                    // selon le nom de l'attribut, on effectue certaine action
                    switch (attribute.Name)
                    {
                        // cas left, on read
                        case "left":
                            x = Int32.Parse(attribute.Value);
                            break;
                        // cas top, on read
                        case "top":
                            y = Int32.Parse(attribute.Value);
                            break;
                        // cas width, on read
                        case "width":
                            width = Int32.Parse(attribute.Value);
                            break;
                        // cas height, on read
                        case "height":
                            height = Int32.Parse(attribute.Value);
                            break;
                        default:
                            break;
                    }
                }

                // si on a un left et un top
                if (x != -1 && y != -1)
                {
                    // on met le rectangle dans la table des rectangle
                    secondaryRectangles.Add(iNode.Name, new Rectangle(x, y, width, height));
                }
            }
            catch
            {
            }
        }

        protected void ReadSecondaryRectangles(XmlNode iNode)
        {
            // parcours les noeuds internes
            foreach (XmlNode localNode in iNode.ChildNodes)
            {
                ReadSecondaryRectangle(localNode);
            }
        }

        /// <summary>
        /// Dispatches each child of wp2skin by element name. Label priority: label_&lt;iLocale&gt;,
        /// then label_&lt;iFallbackLocale&gt;, then plain label, then the skin file name. A missing
        /// colour table falls back to the shared default.
        /// </summary>
        protected void ReadSkin(XmlNode iNode, string iLocale, string iFallbackLocale)
        {
            string foo = null;
            bool defaultBeginBackColorLiveUpdTrayMsg = true;
            bool defaultEndBackColorLiveUpdTrayMsg = true;
            // On link les skins aux XmlNoeuds
            foreach (XmlNode localNode in iNode.ChildNodes)
            {
                switch (localNode.Name)
                {
                    // Si la couleur des control est défini, et qu'il en existe des enfants
                    case "controls-backcolor":
                        ReadControlsBackColor(localNode);
                        break;
                    // Si la table de couleur est définie, on la récupère
                    case "color-table":
                    case "explorerbar-renderer":
                        colorTable = SkinFactory.CreateColorTable(localNode);
                        break;
                    // Si le style du bouton est défini, on hérite border et back color
                    case "button-flatstyle":
                        ReadButtonFlatStyle(localNode);
                        break;
                    case "fonts":
                        ReadFonts(localNode);
                        break;
                    // Si le label est defini
                    case "label":
                        // FirstChild.Value is the element's text. An empty label element has no
                        // child and throws here; TryLoad catches that and rejects the skin.
                        foo = localNode.FirstChild.Value;
                        break;
                    // Si la couleur de fond des panels est défini
                    case "bkgndpanel":
                        bkgndPanelsColor = SkinFactory.CreateColor(localNode);
                        break;
                    // Si la coueur de fond des groupbox est défini
                    case "bkgndgroupbox":
                        bkgndGroupBoxColor = SkinFactory.CreateColor(localNode);
                        break;
                    case "shadowbkgndgroupbox":
                        shadowBkgndGroupBoxColor = SkinFactory.CreateColor(localNode);
                        break;
                    case "usecolortableforimages":
                        useColorTableForImages = localNode.InnerText != "false";
                        break;
                    case "beginbackcolorliveupdtraymsg":
                        beginLiveUpdColor = SkinFactory.CreateColor(localNode);
                        defaultBeginBackColorLiveUpdTrayMsg = false;
                        break;
                    case "endbackcolorliveupdtraymsg":
                        endLiveUpdColor = SkinFactory.CreateColor(localNode);
                        defaultEndBackColorLiveUpdTrayMsg = false;
                        break;
                    case "mediaplayer":
                        ReadRectangles(localNode);
                        break;
                    case "mmsplayer":
                        ReadSecondaryRectangles(localNode);
                        break;
                    default:
                        // Checked only in the default branch, so a locale label never shadows one
                        // of the fixed element names above.
                        if (localNode.Name == "label_" + iLocale)
                        {
                            label = localNode.FirstChild.Value;
                            break;
                        }
                        break;
                }
                // Runs for every child but fills label only while it is still null. A
                // label_<iLocale> that comes later still overwrites it.
                if (localNode.Name == "label_" + iFallbackLocale && label == null)
                {
                    label = localNode.FirstChild.Value;
                }
            }

            if (label == null)
            {
                label = foo == null ? skinName : foo;
            }

            if (colorTable == null)
            {
                colorTable = defaultColorTable;
            }

            // The flags restore the built-in colours when the skin omits these elements. The
            // values match the field initialisers.
            if (defaultBeginBackColorLiveUpdTrayMsg)
            {
                beginLiveUpdColor = Color.FromArgb(251, 245, 171);
            }
            if (defaultEndBackColorLiveUpdTrayMsg)
            {
                endLiveUpdColor = Color.FromArgb(243, 176, 59);
            }
        }

        /// <summary>
        /// A skin with its own colour table always sets the form background. The shared default
        /// table sets it only when isThemeActive is true; otherwise the system control colour is
        /// used. Child controls are styled only when the skin defined at least one colour or style.
        /// </summary>
        public void ApplyTheme(Form iForm, bool isThemeActive)
        {
            // si l'instance de color-table est différente de la table par défaut
            if (ColorTable != defaultColorTable)
            {
                // set la couleur du fd de la form
                iForm.BackColor = ColorTable.MenuStripGradientEnd;
            }
            else
            {
                // set la couleur du fond de la form
                iForm.BackColor = isThemeActive ? ColorTable.MenuStripGradientEnd : SystemColors.Control;
            }

            // si la table de couleur n'est pas vide
            if (styles.Count > 0 || colors.Count > 0)
            {
                // parcours les controls de la form
                foreach (Control controlValue in iForm.Controls)
                {
                    // set les couleurs du control courant
                    ApplyStyleToControl(controlValue);
                }
            }
        }

        /// <summary>
        /// Returns iInitialColor only when neither iName nor "default" exists as a style.
        /// </summary>
        public Color GetStyleColorOr(string iName, Color iInitialColor)
        {
            // on recherche dans la table de font le nom = initialfont
            StyleEntry fontData = GetStyle(iName);

            // si le fintData n'existe pas
            if (fontData == null)
            {
                // on renvoi la couleur initiale
                return iInitialColor;
            }

            // sinon, on revoi la couleur trouvée
            return fontData.Color;
        }

        public Color GetColorOrDefault(string iName, Color iInitialColor)
        {
            // on recherche dans la table de couleur
            Color color = GetColor(iName);

            if (color == Color.Empty)
            {
                return iInitialColor;
            }

            return color;
        }

        /// <summary>
        /// Returns the lowercased key used to look up a control's style. When the type name is not
        /// in keys and the type's assembly does not report "microsoft corporation" as its company
        /// (compared case-insensitively), the search moves to the base type. Example: a custom
        /// control derived from Button resolves to "button". Framework types, types from assemblies
        /// without a company attribute, and any reflection failure all keep the type's own name.
        /// </summary>
        private string GetControlKey(ICollection<string> keys, Type iControlType)
        {
            // renvoi le type
            string name = iControlType.Name;
            try
            {
                if (!keys.Contains(iControlType.Name.ToLower()))
                {
                    object[] customAttributes = iControlType.Assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

                    if (customAttributes.Length > 0 && customAttributes[0] != null)
                    {
                        if (string.Compare("microsoft corporation", ((AssemblyCompanyAttribute)customAttributes[0]).Company, true) == 0)
                        {
                            name = iControlType.Name;
                        }
                        else if (iControlType.BaseType != null)
                        {
                            name = GetControlKey(keys, iControlType.BaseType);
                        }
                    }
                }
            }
            catch
            {
            }

            // renvoi le type du control
            return name.ToLower();
        }

        private void OnRenderArrow(object sender, ToolStripArrowRenderEventArgs e)
        {
            if (drawingArrow)
            {
                return;
            }

            // GetStyle falls back to "default", so the default style's colour is used when
            // MenuStripArrow is absent. With neither style, nothing is drawn here.
            drawingArrow = true;
            // si la couleur du MenuStripArrow exist
            if (GetStyle("MenuStripArrow") != null)
            {
                // set la couleur de la flèche qui permet de dérouler le sous-menu
                e.ArrowColor = GetStyle("MenuStripArrow").Color;
                // set la couleur des flèches qui permettent de dérouler les sous-menus
                ((ToolStripProfessionalRenderer)sender).DrawArrow(e);
            }
            drawingArrow = false;
        }

        /// <summary>
        /// Recurses into drop-down items so that submenus get the menustrip colour too. Items keep
        /// their own colour when the skin has neither a menustrip nor a default style.
        /// </summary>
        private void ApplyMenuStyle(ToolStripItemCollection items)
        {
            // parcours les items du menu
            foreach (ToolStripItem item in items)
            {
                // set la police des items du menu
                item.Font = GetStyleFontOr("menustrip", item.Font);
                // set la couleur de la police des items du menu
                item.ForeColor = GetStyleColorOr("menustrip", item.ForeColor);

                // si l'item courant est un menuitem
                if (item is ToolStripMenuItem)
                {
                    //set la police et la couleur des items du sous-menu de l'item courant 
                    ApplyMenuStyle(((ToolStripMenuItem)item).DropDownItems);
                }
            }
        }

        /// <summary>
        /// Marshals the call to the control's UI thread when needed; Invoke waits for the call to
        /// finish. Children are styled before the parent. A handler registered for the exact
        /// runtime type replaces ApplyStyle for that control, and derived types do not match it.
        /// </summary>
        public void ApplyStyleToControl(Control iControl)
        {
            if (iControl.InvokeRequired)
            {
                iControl.Invoke(new ControlAction(ApplyStyleToControl), new object[] { iControl });
            }
            else
            {
                foreach (Control control in iControl.Controls)
                {
                    ApplyStyleToControl(control);
                }

                string key = iControl.GetType().Name.ToLower();

                if (controlHandlers.ContainsKey(iControl.GetType()))
                {
                    controlHandlers[iControl.GetType()](this, iControl);
                    return;
                }

                ApplyStyle(key, iControl);
            }
        }

        public void RegisterControlHandler(Type iType, ControlSkinHandler iHandler)
        {
            // Dictionary.Add throws if a handler is already registered for this type.
            controlHandlers.Add(iType, iHandler);
        }

        public bool IsValid
        {
            get
            {
                // True only when a .wpskin file was found for this skin.
                return !(filePath == null);
            }
        }

        public string FilePath
        {
            get
            {
                return filePath;
            }
        }

        public string Name
        {
            get
            {
                return skinName;
            }
        }

        public string Label
        {
            get
            {
                return label;
            }
        }

        public ProfessionalColorTable ColorTable
        {
            get
            {
                return colorTable;
            }
        }

        public Color BkGndPanels
        {
            get
            {
                return bkgndPanelsColor;
            }
        }

        public Color BkGndGroupBox
        {
            get
            {
                return bkgndGroupBoxColor;
            }
        }

        public Color ShadowBkGndGroupBox
        {
            get
            {
                return shadowBkgndGroupBoxColor;
            }
        }

        public bool UseColorTableForImages
        {
            get
            {
                return useColorTableForImages;
            }
        }

        public static DefaultColorTable DefaultSystemColorTable
        {
            get
            {
                return defaultColorTable;
            }
            // Skins loaded earlier keep the table they captured in ReadSkin, while ApplyTheme
            // compares against the current value. After a change, those earlier skins take the
            // own-table branch.
            set
            {
                defaultColorTable = value;
            }
        }

        public Color BeginBackColorLiveUpdTrayMsg
        {
            get
            {
                return beginLiveUpdColor;
            }
        }

        public Color EndBackColorLiveUpdTrayMsg
        {
            get
            {
                return endLiveUpdColor;
            }
        }

        /// <summary>
        /// Lets ApplyStyleToControl pass itself to Control.Invoke.
        /// </summary>
        private delegate void ControlAction(Control iControl);

        /// <summary>
        /// Called for controls whose exact type was registered through RegisterControlHandler,
        /// after their children have been styled.
        /// </summary>
        public delegate void ControlSkinHandler(SkinInfo iSkinInfo, Control iForm);
    }
}
