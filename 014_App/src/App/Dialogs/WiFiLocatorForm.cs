/*
 * Searches hotspot rows held in the second table of an in-memory DataSet and lists the matches in
 * a scrolling panel. Two paths feed ShowResults: the Show button turns the filled-in fields into a
 * DataTable filter expression, and an FSCommand raised by the embedded Flash control with command
 * "state" filters on "Dept" alone. ShowResults empties the panel and calls NewPanel once per row,
 * while Clear resets the inputs and empties it too. User text passes through EscapeFilterValue or
 * EscapeLikeValue before it enters a filter, and both search paths need Tables[1] to exist.
 */
namespace App.Dialogs
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Runtime.Remoting.Metadata.W3cXsd2001;
    using System.Text;
    using System.Windows.Forms;
    using App.Logging;

public partial class WiFiLocatorForm : Form
{
        #region Private Variable

        private static readonly string ModuleName = "WifiLocator";

        private int _position;
        private string DefaultLanguage;

        private Font titleFont = new Font("Verdana", 10f, FontStyle.Bold, GraphicsUnit.Pixel);
        private Font textFont = new Font("Arial", 10f, FontStyle.Regular, GraphicsUnit.Pixel);
        private Font detailFont = new Font("Helvetica", 10f, FontStyle.Regular, GraphicsUnit.Pixel);

        /// <summary>
        /// Both search paths read Tables[1] directly, so this set must already hold at least two
        /// tables or the lookup throws IndexOutOfRangeException; the button search sorts its
        /// matches by the "Nom" column.
        /// </summary>
        private DataSet data = new DataSet();

        /// <summary>
        /// Colours in 0xRRGGBB text form: UpdateColor drops the first two characters and parses the
        /// rest as hex, so each value needs that two-character prefix followed by hex digits.
        /// </summary>
        private string BACKGROUND = "0xA4AFB2";
        private string BACKGROUND_FORMPART = "0x0075AA";
        private string BACKGROUND_ELEMENT = "0x00435B";
        private string FLASH_BACKGROUND = "0xFFFFFF";
        private string BACKGROUND_FORECOLOR = "0xFFFFFF";

        #endregion Private Variable

        #region Public Properties

        public string InitParameters { private get; set; }

        #endregion Public Properties

        #region Constructor

        public WiFiLocatorForm()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, once the ActiveX control exists; commands sent
            // from the Flash movie arrive in ShockwaveFscommand.
            axShockwaveFlash.FSCommand += new AxShockwaveFlashObjects._IShockwaveFlashEvents_FSCommandEventHandler(this.ShockwaveFscommand);
        }

        #endregion Constructor

        #region WiFiLocator Events

        /// <summary>
        /// Faire Requete
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void bShow_Click(object sender, EventArgs e)
        {
            // Each filled criterion adds one clause, and later ones are joined with AND; e.g. a
            // town of "a*b" with an empty address and SSID gives Ville LIKE '*a[*]b*'.
            StringBuilder strQuery = new StringBuilder();

            // Index 0 counts as no department chosen, and -1 (no selection) fails the test as
            // well, so neither adds a clause.
            if (cbDpt.SelectedIndex > 0)
            {
                strQuery.Append("Dept = '" + EscapeFilterValue(cbDpt.SelectedItem.ToString()) + "'");
            }

            if (tbTown.Text != "")
            {
                if (strQuery.Length != 0)
                {
                    strQuery.Append(" AND ");
                }

                strQuery.Append("Ville LIKE '*" + EscapeLikeValue(tbTown.Text) + "*'");
            }

            if (tbAddress.Text != "")
            {
                if (strQuery.Length != 0)
                {
                    strQuery.Append(" AND ");
                }

                strQuery.Append("Adresse LIKE '*" + EscapeLikeValue(tbAddress.Text) + "*'");
            }

            if (tbSsid.Text != "")
            {
                if (strQuery.Length != 0)
                {
                    strQuery.Append(" AND ");
                }

                strQuery.Append("Location LIKE '*" + EscapeLikeValue(tbSsid.Text) + "*'");
            }

            // With no criterion filled the click does nothing and earlier results stay on screen.
            if (strQuery.Length != 0)
            {
                this.ShowResults(this.data.Tables[1].Select(strQuery.ToString(), "Nom"));
            }
        }

        /// <summary>
        ///  Afficher les resultats de la recherche
        /// </summary>
        /// <param name="rows">Array de resultats</param>
        private void ShowResults(DataRow[] rows)
        {
            // The scope object is disposed on every exit, including the early return for an empty
            // result.
            using (new WaitCursorScope(Cursors.WaitCursor))
            {
                // Even with no matches the panel is emptied, so hotspots from the previous search
                // are not left under the not-found message.
                if (rows == null || rows.Length == 0)
                {
                    lbMessage.Text = Localizer2.Translate("LB_NO_HOTSPOT_FOUND");
                    this.pnShowResult.SuspendLayout();
                    this.pnShowResult.Controls.Clear();
                    this.pnShowResult.AutoScrollPosition = new Point(0, 0);
                    this.pnShowResult.ResumeLayout();
                    return;
                }

                // Layout is suspended while old controls are removed and one panel per row is
                // added, so the panel re-lays out once at ResumeLayout; scrolling back to the
                // origin first keeps new controls placed relative to an unscrolled view.
                this.pnShowResult.SuspendLayout();
                this.pnShowResult.Controls.Clear();
                this.pnShowResult.AutoScrollPosition = new Point(0, 0);
                this._position = 10;
                // The translated text is used as a format string with the row count as argument
                // {0}.
                lbMessage.Text = string.Format(Localizer2.Translate("LB_HOTSPOT_FOUND"), rows.Length);

                foreach (DataRow row in rows)
                {
                    this.NewPanel(row);
                }

                this.pnShowResult.ResumeLayout();
            }
        }

        /// <summary>
        /// Effacer la Requete
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void bClear_Click(object sender, EventArgs e)
        {
            using (new WaitCursorScope(Cursors.WaitCursor))
            {
                // cbDpt must contain at least one item, since assigning index 0 to an empty list
                // throws. btClear is also the form's CancelButton with DialogResult.Cancel, so
                // Escape runs this handler and, when the form is shown modally, the form then
                // closes.
                cbDpt.SelectedIndex = 0;
                tbSsid.Text = "";
                tbTown.Text = "";
                tbAddress.Text = "";
                this.pnShowResult.SuspendLayout();
                this.pnShowResult.Controls.Clear();
                this.pnShowResult.AutoScrollPosition = new Point(0, 0);
                this.pnShowResult.ResumeLayout();
            }
        }

        #endregion WiFiLocator Events

        #region Private Functions

        /// <summary>
        /// Selection des pays de la liste des pays du site web
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbCountries_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cast expects every item in cbCountries to be a CultureItem; a cleared selection
            // yields null and is ignored.
            CultureItem item = (CultureItem)this.cbCountries.SelectedItem;
            if (item != null)
            {
                this.LoadCulture(item.Culture.Name);
            }
        }

        #region Utils Functions

        /// <summary>
        /// Met à Jour les couleurs des composants
        /// </summary>
        private void UpdateColor()
        {
            // Each colour string loses its prefix, is parsed as hex and is split into bytes:
            // "0x123456" gives red 0x12, green 0x34 and blue 0x56. The three-argument FromArgb
            // makes every colour fully opaque.
            int RGB;
            RGB = int.Parse(FLASH_BACKGROUND.Substring(2), NumberStyles.AllowHexSpecifier);
            pnFlash.BackColor = System.Drawing.Color.FromArgb((RGB & 0xff0000) >> 16, (RGB & 0xff00) >> 8, RGB & 0xff);
            RGB = int.Parse(BACKGROUND.Substring(2), NumberStyles.AllowHexSpecifier);
            this.BackColor = System.Drawing.Color.FromArgb((RGB & 0xff0000) >> 16, (RGB & 0xff00) >> 8, RGB & 0xff);
            RGB = int.Parse(BACKGROUND_FORMPART.Substring(2), NumberStyles.AllowHexSpecifier);
            panel1.BackColor = System.Drawing.Color.FromArgb((RGB & 0xff0000) >> 16, (RGB & 0xff00) >> 8, RGB & 0xff);
            RGB = int.Parse(BACKGROUND_ELEMENT.Substring(2), NumberStyles.AllowHexSpecifier);
            lbTitle.BackColor = System.Drawing.Color.FromArgb((RGB & 0xff0000) >> 16, (RGB & 0xff00) >> 8, RGB & 0xff);
            // The remaining labels, panels and buttons copy lbTitle's colours, so lbTitle must be
            // assigned before them.
            lbMessage.BackColor = lbTitle.BackColor;
            pnRequestBloc.BackColor = lbTitle.BackColor;
            pnResponsesBloc.BackColor = lbTitle.BackColor;
            RGB = int.Parse(BACKGROUND_FORECOLOR.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier);
            lbTitle.ForeColor = System.Drawing.Color.FromArgb((RGB & 0xff0000) >> 16, (RGB & 0xff00) >> 8, RGB & 0xff);
            lbMessage.ForeColor = lbTitle.ForeColor;
            lbAddress.ForeColor = lbTitle.ForeColor;
            lbHotspot.ForeColor = lbTitle.ForeColor;
            lbDpt.ForeColor = lbTitle.ForeColor;
            lbTown.ForeColor = lbTitle.ForeColor;
            lbCountries.ForeColor = lbTitle.ForeColor;
            lbHotspot.ForeColor = lbTitle.ForeColor;
            btClear.ForeColor = lbTitle.ForeColor;
            btClear.BackColor = lbTitle.BackColor;
            btShow.ForeColor = lbTitle.ForeColor;
            btShow.BackColor = lbTitle.BackColor;
        }

        /// <summary>
        /// Protege une valeur inseree dans un filtre de DataTable
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Doubling each single quote keeps the value inside its quoted literal, e.g. it's
            // becomes it''s; null gives an empty string.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Protege une valeur inseree dans une clause LIKE de DataTable
        /// </summary>
        private static string EscapeLikeValue(string value)
        {
            // Quotes are doubled first, then each '*', '%', '[' or ']' is wrapped in brackets so
            // the LIKE pattern matches it literally: "50%" becomes "50[%]" and "[a]" becomes
            // "[[]a[]]".
            StringBuilder escaped = new StringBuilder();
            foreach (char ch in EscapeFilterValue(value))
            {
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                {
                    escaped.Append('[').Append(ch).Append(']');
                }
                else
                {
                    escaped.Append(ch);
                }
            }

            return escaped.ToString();
        }

        #endregion Utils Functions

        #region Shockwave Flash Events Function

        /// <summary>
        /// Function effectuée lors de selection d'un etat aux US
        /// </summary>
        /// <param name="sender"> </param>
        /// <param name="e"> </param>
        private void ShockwaveFscommand(object sender, AxShockwaveFlashObjects._IShockwaveFlashEvents_FSCommandEvent e)
        {
            // Only the "state" command is handled; its argument must equal the "Dept" value
            // exactly, and no sort expression is passed, unlike the button search.
            if (e.command == "state")
            {
                this.ShowResults(this.data.Tables[1].Select("Dept = '" + EscapeFilterValue(e.args) + "'"));
            }
        }

        #endregion Shockwave Flash Events Function

        #endregion Private Functions

        #region Private Enum

        private enum ResultColumn
        {
            Name = 0,
            Address = 1,
            Dept = 2,
            Country = 3,
            Town = 4,
            SSID = 5,
            Category = 6
        }

        #endregion Private Enum

        #region Private Class

        /// <summary>
        /// Pairs a display name with a CultureInfo: the combo box shows ToString's name while the
        /// selection handler reads Culture.
        /// </summary>
        private class CultureItem
        {
            private readonly string _name;
            private readonly CultureInfo _culture;

            public CultureInfo Culture
            {
                get { return this._culture; }
            }

            public CultureItem(string name, CultureInfo culture)
            {
                this._name = name;
                this._culture = culture;
            }

            public override string ToString()
            {
                return this._name;
            }
        }

        #endregion Private Class
    }
}
