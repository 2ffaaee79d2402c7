/*
 * Calls DatabaseHelper.GetAppPath, then ReadAdj, then runs a ReportWizard as the main window until
 * it closes.
 */
using System;
using System.Windows.Forms;

namespace CashBook
{
    static class Program
    {
        // Uygulamanın başlangıç noktası
        [STAThread]
        static void Main()
        {
            DatabaseHelper.GetAppPath();
            DatabaseHelper.ReadAdj();
            Application.Run(new ReportWizard());
        }
    }
}
