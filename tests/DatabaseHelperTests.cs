/*
 * Exercises DatabaseHelper's static methods against the shared test database. Each test starts
 * from emptied tables, adds KASA rows through TestDatabase.AddKasa, and checks the results with
 * other DatabaseHelper calls. Conditions are passed by ref as an object array with one row of
 * field, operator and value per condition, which Where builds.
 */
using System;
using System.Data;
using Xunit;

namespace CashBook.Tests
{
    public class DatabaseHelperTests
    {
        public DatabaseHelperTests()
        {
            // xUnit builds a new instance for each test, so every test starts with empty tables
            // and a cleared ref_KASA counter. That is why the first two inserted rows get REC_ID 1
            // and 2.
            TestDatabase.Reset();
        }

        static object[,] Where(string field, string op, object value)
        {
            return new object[1, 3] { { field, op, value } };
        }

        [Fact]
        public void InsertRecord_ThenReturnValuesWithConditions_ReadsItBack()
        {
            // The apostrophe checks that quoted text survives insert and read-back, and this row's
            // null GIDER must come back as DBNull.
            TestDatabase.AddKasa("Satış", 150.5, 0, null, 0, "Ali'nin ödemesi", "E-1", new DateTime(2026, 12, 1));
            TestDatabase.AddKasa("Kira", null, 0, 1000.0, 1, "Aralık kirası", "E-2", new DateTime(2026, 12, 5));

            DataTable table = new DataTable();
            // Only the 1 December row falls before 3 December, so the 5 December row is filtered
            // out.
            object[,] cond = Where("KTAR", "<", new DateTime(2026, 12, 3));
            Assert.True(DatabaseHelper.ReturnValues("Select * from KASA", "Order By REC_ID", ref cond, ref table));

            Assert.Equal(1, table.Rows.Count);
            Assert.Equal("Ali'nin ödemesi", table.Rows[0]["ACIKLAMA"]);
            Assert.Equal(150.5, Convert.ToDouble(table.Rows[0]["GELIR"]));
            Assert.Equal(DBNull.Value, table.Rows[0]["GIDER"]);
            Assert.Equal(new DateTime(2026, 12, 1), Convert.ToDateTime(table.Rows[0]["KTAR"]));
        }

        [Fact]
        public void UpdateRecord_ChangesOnlyTheMatchingRecord()
        {
            TestDatabase.AddKasa("Satış", 10.0, 0, null, 0, "a", "E-1", DateTime.Today);
            TestDatabase.AddKasa("Satış", 20.0, 0, null, 0, "b", "E-2", DateTime.Today);

            // Values pair with field names by position, so GELIR gets 12.25 and ACIKLAMA gets
            // O'nun. The where text limits the change to row 1, so row 2 keeps 'b'.
            Assert.True(DatabaseHelper.UpdateRecord("KASA", new object[] { 12.25, "O'nun" }, new[] { "GELIR", "ACIKLAMA" }, "REC_ID = 1"));

            Assert.Equal("O'nun", DatabaseHelper.SimpleSQL("select ACIKLAMA from KASA where REC_ID = 1"));
            Assert.Equal(12.25, Convert.ToDouble(DatabaseHelper.SimpleSQL("select GELIR from KASA where REC_ID = 1")));
            Assert.Equal("b", DatabaseHelper.SimpleSQL("select ACIKLAMA from KASA where REC_ID = 2"));
        }

        [Fact]
        public void GetRecCount_CountsAllOrThoseThatMeetTheCondition()
        {
            TestDatabase.AddKasa("Satış", 10.0, 0, null, 0, "a", "E-1", DateTime.Today);
            TestDatabase.AddKasa("Kira", null, 0, 5.0, 0, "b", "E-2", DateTime.Today);
            TestDatabase.AddKasa("Kira", null, 0, 7.0, 0, "c", "E-3", DateTime.Today);

            object[,] cond = Where("ISLTUR", "=", "Kira");
            Assert.Equal(3, DatabaseHelper.GetRecCount("KASA"));
            Assert.Equal(2, DatabaseHelper.GetRecCountWithCondition("KASA", ref cond));
        }

        [Fact]
        public void DeleteRecordWithCondition_AndDeleteAllOf_RemoveRecords()
        {
            TestDatabase.AddKasa("Satış", 10.0, 0, null, 0, "a", "E-1", DateTime.Today);
            TestDatabase.AddKasa("Kira", null, 0, 5.0, 0, "b", "E-2", DateTime.Today);
            TestDatabase.AddKasa("Kira", null, 0, 7.0, 0, "c", "E-3", DateTime.Today);

            // Only the 7.0 expense exceeds 6.0. The Satış row's null GIDER fails the SQL
            // comparison, so one row is deleted and two remain.
            object[,] cond = Where("GIDER", ">", 6.0);
            Assert.Equal(1, DatabaseHelper.DeleteRecordWithCondition("KASA", ref cond));
            Assert.Equal(2, DatabaseHelper.GetRecCount("KASA"));
            Assert.Equal(2, DatabaseHelper.DeleteAllOf("KASA"));
            Assert.Equal(0, DatabaseHelper.GetRecCount("KASA"));
        }

        [Fact]
        public void IncRecID_CountsUpPerTable_AndGetLastRecIDReadsIt()
        {
            // After Reset the counter stored under ref_KASA reads 0. IncRecID, given the bare
            // table name, then returns 1, 2, 3, and GetLastRecID reads the last value without
            // raising it.
            Assert.Equal(0, DatabaseHelper.GetLastRecID("ref_KASA"));
            Assert.Equal(1, DatabaseHelper.IncRecID("KASA"));
            Assert.Equal(2, DatabaseHelper.IncRecID("KASA"));
            Assert.Equal(3, DatabaseHelper.IncRecID("KASA"));
            Assert.Equal(3, DatabaseHelper.GetLastRecID("ref_KASA"));
        }

        [Fact]
        public void SimpleSQL_ReadsAValue_AndUpdateSimpleSQLChangesData()
        {
            Assert.True(DatabaseHelper.UpdateSimpleSQL("INSERT INTO islem_turleri VALUES ('Faiz', 'Gelir')"));
            Assert.Equal("Gelir", DatabaseHelper.SimpleSQL("select TUR from islem_turleri where ISL_TUR = 'Faiz'"));
        }

        [Fact]
        public void PrepareCondition2_SixOperatorsSelectTheRightRecords()
        {
            TestDatabase.AddKasa("Satış", 1.0, 0, null, 0, "Mal satışı", "A-10", DateTime.Today);
            TestDatabase.AddKasa("Satış", 1.0, 0, null, 0, "Hizmet", "B-20", DateTime.Today);
            TestDatabase.AddKasa("Satış", 1.0, 0, null, 0, "Mal iadesi", "A-30", DateTime.Today);

            // count turns PrepareCondition2's clause into a row count over the EVRAKNO values
            // A-10, B-20 and A-30.
            Func<string, int, int> count = (text, op) => Convert.ToInt32(DatabaseHelper.SimpleSQL(
                "select count(*) from KASA where " + DatabaseHelper.PrepareCondition2("EVRAKNO", text, op)));
            // The counts show the operator codes: 0 is equal and 1 not equal. Code 2 matches 'A'
            // in both A codes, and 3 keeps only B-20. Code 5 matches the end, so 'A' finds none
            // and '10' finds A-10.
            Assert.Equal(1, count("B-20", 0));
            Assert.Equal(2, count("B-20", 1));
            Assert.Equal(2, count("A", 2));
            Assert.Equal(1, count("A", 3));
            Assert.Equal(2, count("A", 4));
            Assert.Equal(0, count("A", 5));
            Assert.Equal(1, count("10", 5));
            // PrepareText tırnağı boşluk yapar: SQL bozulmaz
            Assert.Equal(0, count("B'-20", 0));
        }
    }
}
