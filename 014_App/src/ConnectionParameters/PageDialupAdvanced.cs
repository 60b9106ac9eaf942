using System.Drawing;
using System.Windows.Forms;

namespace ConnectionParameters
{
    /// <summary>
    /// Settings page of the advanced options of the mobile connections; the settings form shows
    /// it under "Advanced options" when it has any to show.
    /// </summary>
    public partial class PageDialupAdvanced : UserControl
    {
        private EasyLine easyLineTitle;

        public PageDialupAdvanced()
        {
            InitializeComponent();
            App.Localization.ControlLocalizer.Localize(App.Logging.Localizer2.Localizer, this);
        }

        private void InitializeComponent()
        {
            this.easyLineTitle = new EasyLine();
            this.SuspendLayout();
            // 
            // easyLineTitle
            // 
            this.easyLineTitle.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.easyLineTitle.Caption = "_LB_ADVANCED_OPTIONS";
            this.easyLineTitle.Location = new Point(2, 2);
            this.easyLineTitle.Name = "easyLineTitle";
            this.easyLineTitle.Size = new Size(430, 15);
            this.easyLineTitle.TabIndex = 0;
            // 
            // PageDialupAdvanced
            // 
            this.Controls.Add(this.easyLineTitle);
            this.Name = "PageDialupAdvanced";
            this.Size = new Size(436, 290);
            this.ResumeLayout(false);
        }
    }
}
