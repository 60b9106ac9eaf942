namespace App.Dialogs
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using App.Localization;
    using App.Logging;

    public partial class WiFiLocatorForm
    {
        /// <summary>
        /// Folder, beside the program, of the hotspot lists: one DataSet file a country, named
        /// after its culture ("fr-FR.xml"), whose first table holds the regions ("Dept") and
        /// second the hotspots (Nom, Adresse, Dept, Pays, Ville, Location, Categorie).
        /// </summary>
        private const string HotspotFolder = "Hotspots";

        private const int ResultPanelHeight = 58;

        private static string HotspotPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HotspotFolder); }
        }

        /// <summary>
        /// Lists the countries that have a hotspot list and shows the one of the user's (or given)
        /// culture, else the first.
        /// </summary>
        private void WiFiLocator_Load(object sender, EventArgs e)
        {
            ControlLocalizer.Localize(Localizer2.Localizer, this);
            this.UpdateColor();
            this.DefaultLanguage = string.IsNullOrEmpty(this.InitParameters) ? CultureInfo.CurrentUICulture.Name : this.InitParameters;
            this.cbCountries.Items.Clear();
            int selected = 0;
            if (Directory.Exists(HotspotPath))
            {
                foreach (string file in Directory.GetFiles(HotspotPath, "*.xml"))
                {
                    CultureInfo culture;
                    RegionInfo region;
                    try
                    {
                        culture = new CultureInfo(Path.GetFileNameWithoutExtension(file));
                        region = new RegionInfo(culture.Name);
                    }
                    catch (ArgumentException)
                    {
                        continue;
                    }
                    if (culture.Name == this.DefaultLanguage)
                    {
                        selected = this.cbCountries.Items.Count;
                    }
                    this.cbCountries.Items.Add(new CultureItem(region.DisplayName, culture));
                }
            }
            if (this.cbCountries.Items.Count > 0)
            {
                this.cbCountries.SelectedIndex = selected;
            }
            else
            {
                this.lbMessage.Text = Localizer2.Translate("LB_NO_HOTSPOT_FOUND");
            }
        }

        /// <summary>
        /// Reads the hotspot list of the culture iCulture and lists its regions; index 0 of the
        /// region list means "all regions".
        /// </summary>
        private void LoadCulture(string iCulture)
        {
            using (new WaitCursorScope(Cursors.WaitCursor))
            {
                this.data = new DataSet();
                string file = Path.Combine(HotspotPath, iCulture + ".xml");
                if (File.Exists(file))
                {
                    this.data.ReadXml(file);
                }
                this.cbDpt.Items.Clear();
                this.cbDpt.Items.Add("");
                if (this.data.Tables.Count > 0)
                {
                    foreach (DataRow row in this.data.Tables[0].Rows)
                    {
                        this.cbDpt.Items.Add(Convert.ToString(row["Dept"]));
                    }
                }
                this.cbDpt.SelectedIndex = 0;
                this.pnShowResult.Controls.Clear();
                this.lbMessage.Text = "";
            }
        }

        /// <summary>
        /// Adds the panel of one hotspot below the previous one: its name, address and town, then
        /// its network name and category.
        /// </summary>
        private void NewPanel(DataRow iRow)
        {
            Panel panel = new Panel();
            panel.Location = new Point(10, this._position + this.pnShowResult.AutoScrollPosition.Y);
            panel.Size = new Size(this.pnShowResult.ClientSize.Width - 30, ResultPanelHeight);
            panel.BackColor = Color.White;

            Label name = new Label();
            name.AutoSize = true;
            name.Font = this.titleFont;
            name.Location = new Point(4, 4);
            name.Text = Convert.ToString(iRow[(int)ResultColumn.Name]);
            panel.Controls.Add(name);

            Label address = new Label();
            address.AutoSize = true;
            address.Font = this.textFont;
            address.Location = new Point(4, 20);
            address.Text = string.Format("{0}, {1} ({2})", iRow[(int)ResultColumn.Address], iRow[(int)ResultColumn.Town], iRow[(int)ResultColumn.Dept]);
            panel.Controls.Add(address);

            Label detail = new Label();
            detail.AutoSize = true;
            detail.Font = this.detailFont;
            detail.Location = new Point(4, 36);
            detail.Text = string.Format("{0}: {1}   {2}", Localizer2.Translate("LB_SSID"), iRow[(int)ResultColumn.SSID], iRow[(int)ResultColumn.Category]);
            panel.Controls.Add(detail);

            this.pnShowResult.Controls.Add(panel);
            this._position += ResultPanelHeight + 6;
        }
    }
}
