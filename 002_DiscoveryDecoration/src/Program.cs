using System;
using System.Windows.Forms;

namespace DiscoveryDecoration
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
