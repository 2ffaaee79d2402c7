/*
 * Tests the report wizard by reaching its private controls through reflection, setting combo
 * boxes, text and date pickers, and clicking its buttons and menu items. Each test reloads three
 * KASA rows, E-1 on 1 December and E-2 and E-3 on 5 December. It then opens a new wizard in a
 * fresh temporary current directory. Reports are read back from test.htm, test.csv or test.xml,
 * and message boxes are counted and closed by TestDatabase.CloseDialogs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace CashBook.Tests
{
    // Raporlama Sihirbazı, kullanıcının tıkladığı menü ve düğmelerle
    public class ReportWizardTests : IDisposable
    {
        readonly ReportWizard wizard;

        public ReportWizardTests()
        {
            TestDatabase.Reset();
            // Codes 0, 1 and 2 print as YTL, EURO and USD. The first description holds a
            // semicolon, quotes and angle brackets, which tests CSV quoting and XML escaping.
            TestDatabase.AddKasa("Satış", 150.5, 0, null, 0, "Mal; \"A\" <satışı>", "E-1", new DateTime(2026, 12, 1));
            TestDatabase.AddKasa("Kira", null, 0, 1000.0, 1, "Aralık kirası", "E-2", new DateTime(2026, 12, 5));
            TestDatabase.AddKasa("Satış", 20.0, 2, null, 0, "Hizmet", "E-3", new DateTime(2026, 12, 5));
            // A new temp folder per test means file reads see only this test's output, and the
            // no-condition test can check that the folder is empty.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            wizard = new ReportWizard();
            wizard.Show();
        }

        public void Dispose()
        {
            wizard.Dispose();
        }

        T Get<T>(string name)
        {
            // A wrong name makes GetField return null, so the call throws.
            return (T)typeof(ReportWizard).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wizard);
        }

        void Select(string comboBox, int index)
        {
            Get<ComboBox>(comboBox).SelectedIndex = index;
        }

        /// <summary>
        /// Picks a field and an operator index and types the value; menuItem2 then adds the
        /// condition to lstCond.
        /// </summary>
        void AddCondition(int field, string text, int op)
        {
            Select("cbFields", field);
            Get<ComboBox>("cbisltur").Text = text;
            Select("cbcd1", op);
            Get<MenuItem>("menuItem2").PerformClick();
        }

        void AddDateRange(DateTime start, DateTime end)
        {
            // Field index 5 takes its value from the two date pickers as a KTAR BETWEEN condition.
            Select("cbFields", 5);
            Get<DateTimePicker>("batarihi").Value = start;
            Get<DateTimePicker>("bitarihi").Value = end;
            Get<MenuItem>("menuItem2").PerformClick();
        }

        string[] Conditions()
        {
            return Get<ListBox>("lstCond").Items.Cast<string>().ToArray();
        }

        string Report(int type, int group, int order)
        {
            Select("cbRtype", type);
            Select("cbGroupBy", group);
            Select("cbOrderBy", order);
            // Each report must raise exactly one message box, and its caption must be empty.
            Assert.Equal(new[] { "" }, TestDatabase.CloseDialogs(() => Get<MenuItem>("menuItem6").PerformClick()));
            // The type index picks the extension: 0 HTML, 1 CSV, 2 XML.
            return File.ReadAllText("test." + new[] { "htm", "csv", "xml" }[type]);
        }

        [Fact]
        public void Start_ReadsDateFormatAndOpensTheWizard()
        {
            Assert.Equal("yyyy-MM-dd", DatabaseHelper.SQLDF);
            Assert.Equal("Raporlama Sihirbazı", wizard.Text);
            Assert.True(Get<Panel>("panel1").Visible);
        }

        [Fact]
        public void Start_WithoutDatabaseFile_SaysSoAndDoesNotConnect()
        {
            var scon = DatabaseHelper.scon;
            string appPath = DatabaseHelper.AppPath;
            // With the connection nulled and AppPath pointing at the empty temp folder, no
            // database file can be found. Both are restored before any assert, so a failure cannot
            // leave later tests without a connection.
            DatabaseHelper.scon = null;
            DatabaseHelper.AppPath = Environment.CurrentDirectory;
            bool connected = true;
            var dialogs = TestDatabase.CloseDialogs(() => connected = DatabaseHelper.ConnectDB());
            DatabaseHelper.scon = scon;
            DatabaseHelper.AppPath = appPath;
            Assert.False(connected);
            Assert.Single(dialogs);
        }

        [Fact]
        public void ValueLists_FillFromTheDatabase()
        {
            // With field 0, button3 yields Kira and Satış but not Faiz, button1 the two Gelir
            // types and button2 the Gider one. With fields 1 and 2, button1 lists the sorted
            // ACIKLAMA and EVRAKNO values.
            DatabaseHelper.UpdateSimpleSQL("INSERT INTO islem_turleri VALUES ('Satış', 'Gelir'), ('Faiz', 'Gelir'), ('Kira', 'Gider')");
            ComboBox list = Get<ComboBox>("cbisltur");
            Func<string, string[]> click = button =>
            {
                Get<Button>(button).PerformClick();
                return list.Items.Cast<string>().ToArray();
            };
            Assert.Equal(new[] { "Kira", "Satış" }, click("button3"));
            Assert.Equal(new[] { "Faiz", "Satış" }, click("button1"));
            Assert.Equal(new[] { "Kira" }, click("button2"));
            Select("cbFields", 1);
            Assert.Equal(new[] { "Aralık kirası", "Hizmet", "Mal; \"A\" <satışı>" }, click("button1"));
            Select("cbFields", 2);
            Assert.Equal(new[] { "E-1", "E-2", "E-3" }, click("button1"));
        }

        [Fact]
        public void Conditions_AreAddedFromEachInput_AndRemoved()
        {
            // Field 0 is ISLTUR and operator 4 gives a prefix LIKE. Field 4 swaps in a fixed
            // currency list, and its index 2 becomes GITYPE = 2.
            AddCondition(0, "Kira", 4);
            Select("cbFields", 4);
            Assert.Equal(new[] { "YTL", "EURO", "USD" }, Get<ComboBox>("cbisltur").Items.Cast<string>());
            Select("cbisltur", 2);
            Get<MenuItem>("menuItem2").PerformClick();
            AddDateRange(new DateTime(2026, 12, 1), new DateTime(2026, 12, 5));
            Assert.True(Get<Panel>("panel2").Visible);
            Assert.False(Get<Panel>("panel1").Visible);
            Assert.Equal(new[] { "(ISLTUR like 'Kira%')", "(GITYPE = 2 )", "( KTAR BETWEEN '2026-12-01' and '2026-12-05' )" }, Conditions());

            // menuItem4 removes the selected condition and menuItem5 clears them all.
            Get<ListBox>("lstCond").SelectedIndex = 1;
            Get<MenuItem>("menuItem4").PerformClick();
            Assert.Equal(new[] { "(ISLTUR like 'Kira%')", "( KTAR BETWEEN '2026-12-01' and '2026-12-05' )" }, Conditions());
            Get<MenuItem>("menuItem5").PerformClick();
            Assert.Empty(Conditions());
        }

        [Fact]
        public void HtmlReport_HasTheRecordsThatMeetEveryCondition_InOrder()
        {
            // Operator 2 on 'a' matches both Kira and Satış, and the 2–5 December range drops E-1.
            // A null GIDER and its currency each print as a single space.
            AddCondition(0, "a", 2);
            AddDateRange(new DateTime(2026, 12, 2), new DateTime(2026, 12, 5));
            string html = Report(0, 0, 5);

            Assert.DoesNotContain("E-1", html);
            Assert.True(html.IndexOf("E-3") < html.IndexOf("E-2"));
            Assert.Contains("<td>05-12-2026</td>\n<td>Satış</td>\n<td>20</td>\n<td>USD</td>\n<td> </td>\n<td> </td>\n<td>Hizmet</td>", html.Replace("\r", ""));
            Assert.Contains("<td>1000</td>\n<td>EURO</td>", html.Replace("\r", ""));
        }

        [Fact]
        public void CsvReport_HasTheCheckedColumns_AndQuotesValues()
        {
            // Operator 1 excludes Kira, leaving the Satış rows. After menuItem13 the EVRAKNO
            // column is gone. A value containing a semicolon or quote is wrapped in quotes, with
            // inner quotes doubled.
            AddCondition(0, "Kira", 1);
            Get<MenuItem>("menuItem13").PerformClick();
            Report(1, 0, 0);

            Assert.Equal(new[]
            {
                "Tarih;İşlem Türü;Gelir;Tür;Gider;Tür;Açıklama",
                "01-12-2026;Satış;150.5;YTL; ; ;\"Mal; \"\"A\"\" <satışı>\"",
                "05-12-2026;Satış;20;USD; ; ;Hizmet"
            }, File.ReadAllLines("test.csv"));
        }

        [Fact]
        public void XmlReport_IsWellFormed_WithAnElementPerRecordAndColumn()
        {
            // All three rows fall in range, and order index 1 puts E-2 second. The description's
            // angle brackets must be escaped for the document to parse.
            AddDateRange(new DateTime(2026, 12, 1), new DateTime(2026, 12, 5));
            XElement[] records = XDocument.Parse(Report(2, 0, 1)).Root.Elements("KASA").ToArray();

            Assert.Equal(3, records.Length);
            Assert.Equal(new[] { "KTAR", "ISLTUR", "GELIR", "GETYPE", "GIDER", "GITYPE", "ACIKLAMA", "EVRAKNO" }, records[0].Elements().Select(x => x.Name.LocalName));
            Assert.Equal("Mal; \"A\" <satışı>", records[0].Element("ACIKLAMA").Value);
            Assert.Equal("EURO", records[1].Element("GITYPE").Value);
        }

        [Fact]
        public void GroupedReports_HaveAHeadingBeforeEachGroup()
        {
            AddDateRange(new DateTime(2026, 12, 1), new DateTime(2026, 12, 5));

            // Group 3 nests rows in GRUP elements by GETYPE: YTL for E-1 and E-2, USD for E-3.
            // Group 2 puts a bold date row spanning eight columns before each date. Group 1 writes
            // each ISLTUR as a heading line without separators.
            XElement[] groups = XDocument.Parse(Report(2, 3, 1)).Root.Elements("GRUP").ToArray();
            Assert.Equal(new[] { "YTL", "USD" }, groups.Select(x => (string)x.Attribute("GETYPE")));
            Assert.Equal(new[] { "E-1", "E-2" }, groups[0].Elements("KASA").Select(x => x.Element("EVRAKNO").Value));

            string html = Report(0, 2, 1);
            Assert.True(html.IndexOf("<tr><td colspan=\"8\"><b>01-12-2026</b></td></tr>") < html.IndexOf("E-1"));
            Assert.True(html.IndexOf("<tr><td colspan=\"8\"><b>05-12-2026</b></td></tr>") > html.IndexOf("E-1"));

            Report(1, 1, 1);
            Assert.Equal(new[] { "Kira", "Satış" }, File.ReadAllLines("test.csv").Where(x => !x.Contains(";")));
        }

        [Fact]
        public void Report_WithoutCondition_WarnsAndWritesNothing()
        {
            // Without a condition the only dialog is the Dikkat warning, and no file is written.
            Assert.Equal(new[] { "Dikkat" }, TestDatabase.CloseDialogs(() => Get<MenuItem>("menuItem6").PerformClick()));
            Assert.Empty(Directory.GetFiles(Environment.CurrentDirectory));
        }

        [Fact]
        public void Exit_ClosesTheWindow()
        {
            // Closing the shown form also disposes it.
            Get<MenuItem>("menuItem3").PerformClick();
            Assert.True(wizard.IsDisposed);
        }
    }
}
