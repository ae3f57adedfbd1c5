/*
 * Starts the Windows Forms application with visual styles and runs FrmMain as its window.
 */
using System;
using System.Windows.Forms;

namespace DalvaVan.Ccure.MapsVectorExporter
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FrmMain());
        }
    }
}
