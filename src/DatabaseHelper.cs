/*
 * Keeps one shared SQL Server Compact connection to the cymenex.sdf file in the executable's
 * folder, and builds SQL text for inserts, updates, deletes, counts and selects from arrays the
 * caller passes in. GetAppPath must run first because it sets the folder and the connection
 * string. ReadAdj should run before any call that formats a DateTime, since it loads the date
 * format those calls use. Every data method first goes through ConnectDB, which opens the
 * connection once and reopens it when closed, then runs its command on that same connection.
 * Values are written into the SQL text, and errors are shown in a message box and turned into a
 * false, zero or null result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Data;
using System.IO;
using System.Reflection;

namespace CashBook
{
    /// <summary>
    /// All state here is static and process-wide, so every form shares the same connection, path
    /// and date format.
    /// </summary>
    static class DatabaseHelper
    {
        // Tüm Formlar tarafından kullanılacak olan connection objesi.(Bütün connection açılıp , açık kalıp , kapatılanlar bu obje üzerinden yapılacatk)
        static public SqlCeConnection scon;

        //Path ve database bilgileri(Evremde bulunan veritabanı dosyasından gidilecek yolu dinamik olarak alıyorum böylelikle projeyi başka cihlarda kullanabiliyorum)
        static private string DBPath;

        //uygulamayı çalıştırdığımız yolu alıyoruz
        static public string AppPath;

        //Veri tabanı Tarih Formatı
        static public string SQLDF;

        // Projeyi çalıştırığımız yolu öğreniyoruz ve veritabanı bağlantı bilgisini hazırlıyoruz
        static public void GetAppPath()
        {
            // The directory of the first module of the running assembly, so the database is looked
            // up beside the executable rather than in the working directory.
            AppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            // ConnectDB relies on both AppPath and this string, so GetAppPath must run before the
            // first connection attempt.
            DBPath = "Data Source=" + AppPath + "\\cymenex.sdf;";
        }

        //Ayar Parametrelerini Okuyoruz
        static public void ReadAdj()
        {
            // Connecting first means SimpleSQL is only reached with an open connection; on failure
            // SQLDF keeps its previous value.
            if (ConnectDB())
            {
                // Takes the sqldf column of the first settings row; InsertRecord, UpdateRecord and
                // PrepareCondition use it as the DateTime.ToString pattern. A failed query yields
                // null here.
                SQLDF = (string)SimpleSQL("select sqldf from ayarlar");
            }
            else
                return;
        }

        // Bütün modüllerde kullanılacağı için boş conncetion oluşurup durmaması için statik connection açıyorum
        static public bool ConnectDB()
        {
            // First call: the connection object does not exist yet.
            if (scon == null)//Connection yaratıldı mı? yoksa
            {
                // Checked before the object is created, so a missing file leaves scon null and the
                // next call starts again from here.
                if (!File.Exists(AppPath + @"\cymenex.sdf"))
                {
                    MessageBox.Show("İşlem gerçekleştirilemedi. Veri Tabanı Dosyası Bulunamadı!");
                    return false;
                }
                scon = new SqlCeConnection();
                scon.ConnectionString = DBPath;
                try
                {
                    // If Open throws, scon stays assigned but closed, so later calls take the
                    // reopen branch below instead of this one.
                    scon.Open();
                    return true;
                }
                catch (Exception err)
                {
                    MessageBox.Show("İşlem gerçekleştirilemedi : " + err.Message);
                    return false;
                }
            }
            else if (scon.State != ConnectionState.Open) 
            {
                // Reuses the existing object, for example after it was closed or after its first
                // Open failed.
                try
                {
                    scon.Open();
                    return true;
                }
                catch (Exception err)
                {
                    MessageBox.Show("İşlem gerçekleştirilemedi : " + err.Message);
                    return false;
                }
            }
            else
            {
                // Already open: nothing to do, which is the usual path once the first connection
                // has succeeded.
                return true;
            }
        }


        //FONKSİYONLAR=============================================================

        //""TableName"" Tablosuna Ekleme Fonksiyonu
        static public bool InsertRecord(string TableName, object Values)
        {
            // Every public data method starts this way, so callers only need GetAppPath done
            // beforehand, not an explicit connect.
            if (!ConnectDB())
            {
                return false;
            }
            // Values must be an object array in the table's column order, because the INSERT names
            // no columns, and it needs at least one element, since the trim after the loop always
            // cuts two characters.
            object[] tmp = (object[])Values;
            string SQLu = "";
            SQLu = "INSERT INTO " + TableName + " VALUES (";
            for (int i = 0; i <= tmp.Length - 1; i++)
            {
                // Each element is formatted by its runtime type. A null element fails every is
                // test, so it reaches the last branch, which writes NULL.
                if (tmp[i] is DateTime)
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + "NULL, ";
                    }
                    else
                    {
                        // Quoted with the SQLDF pattern read by ReadAdj.
                        SQLu = SQLu + string.Format("'{0}', ", ((DateTime)tmp[i]).ToString(SQLDF));
                    }
                }
                else if (tmp[i] is bool)
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + "NULL, ";
                    }
                    else
                    {
                        // Booleans become '1' or '0'.
                        SQLu = SQLu + string.Format("'{0}', ", ((bool)tmp[i] == true ? "1" : "0"));
                    }
                }
                else if ((tmp[i] is float) || (tmp[i] is double))
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + "NULL, ";
                    }
                    else
                    {
                        // Written unquoted. The comma swap covers cultures whose decimal separator
                        // is a comma, e.g. 12,5 becomes 12.5. Decimal values do not match here and
                        // take the last branch.
                        SQLu = SQLu + string.Format("{0}, ", tmp[i].ToString().Replace(',', '.'));
                    }
                }
                else
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + "NULL, ";
                    }
                    else
                    {
                        // Everything else, integers included, is quoted after doubling single
                        // quotes, e.g. O'Neil becomes 'O''Neil'. Trace: {3, "x", true} gives
                        // INSERT INTO T VALUES ('3', 'x', '1').
                        SQLu = SQLu + string.Format("'{0}', ", tmp[i].ToString().Replace("'", "''"));
                    }
                }
            }
            //son , yı siliyoruz
            SQLu = SQLu.Remove(SQLu.Length - 2, 2);
            SQLu = SQLu + ")";

            SqlCeCommand scmd = new SqlCeCommand(SQLu, scon);
            try
            {
                // Runs on the shared connection. The command is disposed on both paths, while the
                // connection stays open for later calls.
                scmd.ExecuteNonQuery();
                scmd.Dispose();
                return true;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("InsertRecord : " + err.Message);
                return false;
            }
        }

        //"TableName" Tablosunda Güncelleme Fonksiyonu
        static public bool UpdateRecord(string TableName, object Values, string[] Fields, string Conditions)
        {
            if (!ConnectDB())
            {
                return false;
            }
            // Fields[i] names the column for Values[i], so Fields needs at least as many entries
            // as Values.
            object[] tmp = (object[])Values;
            string SQLu = "";
            SQLu = "UPDATE " + TableName + " SET ";
            for (int i = 0; i <= tmp.Length - 1; i++)
            {
                // Same per-type formatting as InsertRecord, with each value prefixed by its column
                // name and " = ".
                if (tmp[i] is DateTime)
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + Fields[i] + " = NULL, ";
                    }
                    else
                    {
                        SQLu = SQLu + Fields[i] + " = " + string.Format("'{0}', ", ((DateTime)tmp[i]).ToString(SQLDF));
                    }
                }
                else if (tmp[i] is bool)
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + Fields[i] + " = NULL, ";
                    }
                    else
                    {
                        SQLu = SQLu + Fields[i] + " = " + string.Format("'{0}', ", ((bool)tmp[i] == true ? "1" : "0"));
                    }
                }
                else if ((tmp[i] is float) || (tmp[i] is double))
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + Fields[i] + " = NULL, ";
                    }
                    else
                    {
                        SQLu = SQLu + Fields[i] + " = " + string.Format("{0}, ", tmp[i].ToString().Replace(',', '.'));
                    }
                }
                else
                {
                    if (tmp[i] == null)
                    {
                        SQLu = SQLu + Fields[i] + " = NULL, ";
                    }
                    else
                    {
                        SQLu = SQLu + Fields[i] + " = " + string.Format("'{0}', ", tmp[i].ToString().Replace("'", "''"));

                    }
                }
            }
            //son , yı siliyoruz
            SQLu = SQLu.Remove(SQLu.Length - 2, 2);
            // Conditions is appended as written, so it must be a complete predicate without the
            // Where keyword; PrepareCondition2 output fits here.
            SQLu = SQLu + " Where " + Conditions + "";

            SqlCeCommand scmd = new SqlCeCommand(SQLu, scon);
            try
            {
                scmd.ExecuteNonQuery();
                scmd.Dispose();
                return true;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("UpdateRecord : " + err.Message + "");
                return false;
            }
        }

        // Verilen kriterlerden Where koşulunu hazırlıyoruz
        static public string PrepareCondition (ref object [,]Conditions)
        {
            // Conditions is an n by 3 array of field, operator and value rows, e.g. {{"TUR", "=",
            // "x"}}; the array is only read, despite the ref.
            string Cond = "";
            string Cond2 = "";
            string Valu = "";
            //object[,] Conditions : iki boyutlu bizim verilerimizi tutuyor
            int TheCount = Conditions.Length / 3; 
            // Length divided by 3 gives the row count for three-column arrays. A 1 by 1 array
            // gives 0, so the method returns an empty string, which FillIslTur uses to query
            // without a filter.
            if (TheCount >0)
            {
                for (int i = 0; i <= TheCount - 1; i++)
                {
                    // Field and operator are inserted as given. Only the value is formatted, with
                    // the same type rules as InsertRecord, and a null value becomes NULL.
                    Cond2 = "(" + Conditions[i, 0].ToString() + " " + Conditions[i, 1].ToString() + " ";
                    if (Conditions[i, 2] is DateTime)
                    {
                        if (Conditions[i, 2] == null)
                        {
                            Valu = "NULL";
                        }
                        else
                        {
                            Valu = string.Format("'{0}'", ((DateTime)Conditions[i, 2]).ToString(SQLDF));
                        }
                    }
                    else if (Conditions[i, 2] is bool)
                    {
                        if (Conditions[i, 2] == null)
                        {
                            Valu = "NULL";
                        }
                        else
                        {
                            Valu = string.Format("'{0}'", ((bool)Conditions[i, 2] == true ? "1" : "0"));
                        }
                    }
                    else if ((Conditions[i, 2] is float) || (Conditions[i, 2] is double))
                    {
                        if (Conditions[i, 2] == null)
                        {
                            Valu = "NULL";
                        }
                        else
                        {
                            Valu = string.Format("{0}", Conditions[i, 2].ToString().Replace(',', '.'));
                        }
                    }
                    else
                    {
                        if (Conditions[i, 2] == null)
                        {
                            Valu = "NULL";
                        }
                        else
                        {
                            Valu = string.Format("'{0}'", Conditions[i, 2].ToString().Replace("'", "''"));
                        }
                    }
                    // Each row is wrapped in parentheses and the rows are joined with AND.
                    Cond = Cond + Cond2 + Valu + ") and ";
                }
                 if (Cond != "")
                 {
                     // Trace for one row {"TUR", "=", "x"}: Cond is "(TUR = 'x') and ", removing
                     // the last four characters drops "and ", and the insert gives " Where (TUR =
                     // 'x') ". The leading space lets it follow a table name directly.
                     Cond = Cond.Remove(Cond.Length - 4, 4);
                     Cond = Cond.Insert(0, " Where ");
                 }
            }
            return Cond;
        }

        #region GetRecCountWithCondition
        static public int GetRecCountWithCondition(string TableName, ref object[,] Conditions)
        {
            if (!ConnectDB())
            {
                return 0;
            } 
            // An empty clause from PrepareCondition counts the whole table.
            string SQLu = PrepareCondition(ref Conditions);
            SqlCeCommand scmd = new SqlCeCommand("SELECT Count(*) as RCC FROM " + TableName + SQLu, scon);

            int dbKayit = 0;

            try
            {
                // The cast relies on COUNT(*) coming back as an int. On any failure the method
                // returns 0, the same as no match.
                dbKayit = (int)scmd.ExecuteScalar();
                scmd.Dispose();
                return dbKayit;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("GetRecCountWithCondition : " + err.Message + "");
                return dbKayit;
            }
        }
        #endregion

        #region DeleteAllOf
        static public int DeleteAllOf(string TableName)
        {
            if (!ConnectDB())
            {
                return 0;
            }
            SqlCeCommand scmd = new SqlCeCommand("DELETE FROM " + TableName, scon);
            int dbKayit = 0;
            try
            {
                // Returns the number of rows removed; 0 also means no connection or an error.
                dbKayit = scmd.ExecuteNonQuery();
                scmd.Dispose();
                return dbKayit;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("DeleteAllOf : " + err.Message + "");
                return dbKayit;
            }
        }

        #endregion

        #region DeleteRecordWithCondition
        static public int DeleteRecordWithCondition(string TableName, ref object[,] Conditions)
        {
            if (!ConnectDB())
            {
                return 0;
            }
            // When Conditions has no rows the clause is empty, so every row of the table is
            // deleted.
            string SQLu = PrepareCondition(ref Conditions);
            SqlCeCommand scmd = new SqlCeCommand("DELETE FROM " + TableName + SQLu, scon);
            int dbKayit = 0;
            try
            {
                dbKayit = scmd.ExecuteNonQuery();
                scmd.Dispose();
                return dbKayit;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("DeleteRecordWithCondition : " + err.Message + "");
                return dbKayit;
            }
        }
        #endregion

        #region GetRecCount
        static public int GetRecCount(string TableName)
        { 
            if (!ConnectDB())
            {
                return 0;
            }
            SqlCeCommand scmd = new SqlCeCommand("SELECT Count(*) as RCC FROM " + TableName, scon);
            int db_kayit = 0;
            try
            {
                // Same int cast as GetRecCountWithCondition, and 0 on failure.
                db_kayit = (int)scmd.ExecuteScalar();
                scmd.Dispose();
                return db_kayit;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("GetRecCount : " + err.Message + "");
                return db_kayit;
            }
        }
        #endregion

        #region GetLastRecID
        static public int GetLastRecID(string TableName)
        {
            if (!ConnectDB())
            {
                return 0;
            } 
            // ExecuteScalar returns REC_ID from whichever row comes first, so the value is well
            // defined only when the table holds one row, as the ref_ counter tables kept by
            // IncRecID do.
            SqlCeCommand scmd = new SqlCeCommand("SELECT REC_ID FROM " + TableName, scon);
            int GetRID = 0;
            try
            {
                // Counting first avoids casting a null scalar from an empty table, so an empty
                // table returns 0. The count runs as a second command on the same shared
                // connection.
                if (GetRecCount(TableName) > 0)
                {
                    GetRID = (int)scmd.ExecuteScalar();
                    scmd.Dispose();
                    return GetRID;
                }
                else
                {
                    scmd.Dispose();
                    return 0;
                }
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("GetLastRecID : " + err.Message + "");
                return GetRID;
            }
        }

        #endregion

        #region IncRecID
        static public int IncRecID(string TableName)
        {
            if (!ConnectDB())
            {
                return 0;
            } 
            // Each table has a counter table named ref_ plus its name, holding one REC_ID row;
            // this method raises that counter and returns the new value.
            SqlCeCommand scmd = new SqlCeCommand("", scon);
            try
            {
                // Existing row: e.g. REC_ID 7 is updated to 8, and GetLastRecID then returns 8.
                // The UPDATE has no WHERE, so every row in the counter table is incremented.
                if (GetRecCount("ref_" + TableName) > 0)
                {
                    scmd.CommandText = "UPDATE ref_" + TableName + " SET REC_ID = REC_ID + 1";
                    scmd.ExecuteNonQuery();
                    scmd.Dispose();
                    return GetLastRecID("ref_" + TableName);
                }
                else
                {
                    // No row yet: the counter starts at 1, so 1 is returned. The single-value
                    // INSERT requires REC_ID to be the ref_ table's only column.
                    scmd.CommandText = "INSERT INTO ref_" + TableName + " VALUES (1)";
                    scmd.ExecuteNonQuery();
                    scmd.Dispose();
                    return GetLastRecID("ref_" + TableName);
                }
            }
            catch(Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("IncRecID : " + err.Message + "");
                // 0 on failure; since counters start at 1, callers can tell it apart from a real
                // ID.
                return 0;
            }
        }
        #endregion

        #region ReturnValues

        static public bool ReturnValues(string SQLSelect, string SOrderBY, ref object[,] Conditions, ref DataTable FValues)
        {
            if (!ConnectDB())
            {
                return false;
            }
            // SQLSelect must not carry its own WHERE, because the prepared clause is appended
            // right after it, followed by SOrderBY, which may be empty.
            string Conditions2 = PrepareCondition(ref Conditions);
            SqlCeDataAdapter myAdapter = new SqlCeDataAdapter(SQLSelect + Conditions2 + " " + SOrderBY, scon);
            try
            {
                // Fill adds rows to the DataTable the caller passed in, so reusing a filled table
                // accumulates rows. The caller owns the table and disposes it.
                myAdapter.Fill(FValues);
                myAdapter.Dispose();
                return true;
            }
            catch (Exception err)
            {
                myAdapter.Dispose();
                MessageBox.Show("ReturnValues : " + err.Message + "");
                return false;
            }
        }
        #endregion

        #region SimpleSQL
        static public Object SimpleSQL(string sql)
        {
            // No connection gives a boxed false and a failed query gives null. A successful query
            // gives the first column of the first row, which is also null when no row matches.
            if (!ConnectDB())
            {
                return false;
            }
            SqlCeCommand scmd = new SqlCeCommand(sql, scon);
            Object obb = null;
            try
            {
                obb = scmd.ExecuteScalar();
                scmd.Dispose();
                return obb;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("SimpleSQL : " + err.Message + "");
                return null;
            }
        }
        #endregion

        #region UpdateSimpleSQL
        static public bool UpdateSimpleSQL(string sql)
        {
            if (!ConnectDB())
            {
                return false;
            }
            // Runs any statement as given; true only means it executed, not that any row changed.
            SqlCeCommand scmd = new SqlCeCommand(sql, scon);
            try
            {
                scmd.ExecuteNonQuery();
                scmd.Dispose();
                return true;
            }
            catch (Exception err)
            {
                scmd.Dispose();
                MessageBox.Show("UpdateSimpleSQL : " + err.Message + "");
                return false;
            }
        }
        #endregion

        #region PrepareText
        static public string PrepareText(string text)
        {
            // Quotes, double quotes and percent signs become spaces instead of being escaped, so
            // they cannot close the literal or act as LIKE wildcards in PrepareCondition2; e.g. "
            // O'Neil 5% " becomes "O Neil 5".
            return text.Replace("'", " ").Replace("\"", " ").Replace("%", " ").Trim();
        }
        #endregion

        #region PrepareCondition2
        static public string PrepareCondition2(string _Field, string _Text, int _cond)
        {
            // _cond selects the comparison: 0 equals, 1 not equal, 2 contains, 3 does not contain,
            // 4 starts with, 5 ends with. Any other value returns an empty string.
            string Conditions = "";

            //hangi kritere göre arama isteniyor
            switch (_cond)
            {
                // _Field is inserted as given and only _Text is cleaned, e.g. ("AD", "ali", 2)
                // gives (AD like '%ali%'). The result has no Where keyword.
                case 0: Conditions = "(" + _Field + " = '" + PrepareText(_Text) + "')"; break;                  // eşittir
                case 1: Conditions = "(" + _Field + " != '" + PrepareText(_Text) + "')"; break;                 // eşit değildir
                case 2: Conditions = "(" + _Field + " like '%" + PrepareText(_Text) + "%')"; break;              //içerir
                case 3: Conditions = "(" + _Field + " not like '%" + PrepareText(_Text) + "%')"; break;      // içermez
                case 4: Conditions = "(" + _Field + " like '" + PrepareText(_Text) + "%')"; break;                //başlar
                case 5: Conditions = "(" + _Field + " like '%" + PrepareText(_Text) + "')"; break;                 //biter
            }
            return Conditions;
        }
        #endregion

        #region Doldur_Islem_Tur
        static public void FillIslTur(string _Field, string _Table, ref ComboBox _Control)
        {
            DataTable theVal = new DataTable();
            // The combo is cleared first, so a failed query leaves it empty.
            _Control.Items.Clear();
            // A 1 by 1 array makes PrepareCondition return an empty clause, so the select runs
            // unfiltered.
            object[,] Cond = new object[1, 1] { { "" } };
            // _Field and _Table go into the SQL as given. DISTINCT plus the ORDER BY yields each
            // value once, in sorted order.
            if (ReturnValues("Select distinct(" + _Field + ") from " + _Table, "Order By " + _Field, ref Cond, ref theVal))
            {
                for (int i = 0; i < theVal.Rows.Count; i++)
                {
                    // Items are added as strings; a database NULL becomes an empty string.
                    _Control.Items.Add(theVal.Rows[i][0].ToString());
                }
                theVal.Clear();
                theVal.Dispose();
            }
        }
        #endregion

        #region Doldur_Islem_Tur
        static public void FillIslTur2(string _Tur, ref ComboBox _Control, string Condx)
        {
            _Control.Items.Clear();
            DataTable theVal = new DataTable();
            // Condx is the operator of the single filter row: with "=" and _Tur x the clause is
            // Where (TUR = 'x'). _Tur is quoted with its single quotes doubled.
            object[,] Cond = new object[1, 3] { { "TUR", Condx, _Tur } };
            if (ReturnValues("Select ISL_TUR from islem_turleri", "Order By ISL_TUR", ref Cond, ref theVal))
            {
                for (int i = 0; i < theVal.Rows.Count; i++)
                {
                    _Control.Items.Add(theVal.Rows[i][0].ToString());
                }
                theVal.Clear();
                theVal.Dispose();
            }
        }
        #endregion
    }
}
