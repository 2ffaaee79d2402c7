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
            DatabaseHelper.GetAxPath();
            DatabaseHelper.ReadAdj();
            Application.Run(new ReportWizard());
        }
    }
}
