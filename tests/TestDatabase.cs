/*
 * Shared setup for the tests. The static constructor builds the database once, Reset empties three
 * tables, and AddKasa inserts a KASA row with the next REC_ID. CloseDialogs runs an action while
 * closing the dialogs it opens. Tests run one at a time because they share DatabaseHelper's static
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CashBook.Tests
{
    // Testler, program gibi DatabaseHelper'ın kendi bağlantısıyla, şemadan yaratılan cymenex.sdf üzerinde çalışır
    static class TestDatabase
    {
        static TestDatabase()
        {
            DatabaseHelper.GetAppPath();
            // The empty file replaces any earlier one, so the schema script builds the tables in
            // an empty database.
            File.WriteAllBytes(Path.Combine(DatabaseHelper.AppPath, "cymenex.sdf"), new byte[0]);
            // Yapılandırılan dosya yanında olunca bağlantı mesajsız açılır
            Assert.Empty(CloseDialogs(() =>
            {
                DatabaseHelper.UpdateSimpleSQL(File.ReadAllText(Path.Combine(DatabaseHelper.AppPath, "cymenex.sql")));
                DatabaseHelper.ReadAdj();
            }));
        }

        // Boş tablolar
        public static void Reset()
        {
            DatabaseHelper.DeleteAllOf("KASA");
            DatabaseHelper.DeleteAllOf("islem_turleri");
            DatabaseHelper.DeleteAllOf("ref_KASA");
        }

        public static void AddKasa(string isltur, object gelir, int getype, object gider, int gitype, string aciklama, string evrakno, DateTime ktar)
        {
            object[] values = { DatabaseHelper.IncRecID("KASA"), isltur, gelir, getype, gider, gitype, aciklama, evrakno, ktar };
            Assert.True(DatabaseHelper.InsertRecord("KASA", values));
        }

        // İşlem sırasında açılan mesaj kutularını kapatır ve başlıklarını döndürür
        public static List<string> CloseDialogs(Action action)
        {
            List<string> captions = new List<string>();
            // A WinForms Timer ticks through the message loop that a modal box keeps running.
            // Every 50 ms, each open form other than the wizard has its caption recorded and is
            // closed.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                // ToList copies the forms first, since closing one changes OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(x => !(x is ReportWizard)).ToList())
                {
                    captions.Add(form.Text);
                    form.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return captions;
        }
    }
}
