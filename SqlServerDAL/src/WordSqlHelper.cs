/*
 * Stores files in BLOB fields of one SQLite table row and restores them. PushDocToSQLite reads
 * each file completely into memory and writes all of them in a single UPDATE of the row with the
 * given id. PullDocFromSQLite runs a query and writes each named field of the first result row
 * back out to a file. Both take parallel arrays in which arrFields[i] pairs with arrFilePath[i].
 */
using System;
using System.Data.SQLite;
using System.Data;
using  System.IO;


namespace SqlServerDAL
{
    public class WordSqlHelper
    {
        private bool PushDocToSQLite(ref SQLiteConnection conn, string sTableName, int nId, ref string[] arrFields, ref string[] arrFilePath)
        {
            using SQLiteCommand cmd = conn.CreateCommand();
            string sSQL = string.Format("UPDATE {0} SET ", sTableName);
            for (int i = 0; i < arrFields.Length; i++)
            {
                if (i > 0)
                    sSQL += ",";
                // For table T, fields {doc, pdf} and id 7 the finished text is UPDATE T SET
                // doc=@data0,pdf=@data1 WHERE id=7.
                sSQL += string.Format("{0}=@data{1}", arrFields[i], i);
            }
            sSQL += string.Format(" WHERE id={0}", nId);
            cmd.CommandText = sSQL;

            for (int i = 0; i < arrFields.Length; i++)
            {
                // Typed Binary so the byte array is stored as a blob.
                SQLiteParameter parm = new SQLiteParameter(string.Format("@data{0}", i), System.Data.DbType.Binary);
                FileStream fs = new FileStream(arrFilePath[i], FileMode.Open, FileAccess.Read);
                byte[] arrayData = new byte[fs.Length];
                fs.Read(arrayData, 0, Convert.ToInt32(fs.Length));
                fs.Close();
                parm.Value = arrayData;
                cmd.Parameters.Add(parm);
            }

            // True when at least one row had the id; the connection must already be open for
            // ExecuteNonQuery.
            return (cmd.ExecuteNonQuery() > 0);
        }

        private void PullDocFromSQLite(ref SQLiteConnection conn, string sQuery, ref string[] arrFields, ref string[] arrFilePath)
        {
            SQLiteDataAdapter adapter = new SQLiteDataAdapter(sQuery, conn);
            DataTable table = new DataTable();
            // Fill opens the connection itself if it is closed and restores that state afterwards.
            adapter.Fill(table);

            // Some basic error-checking
            if (table.Rows.Count > 0)
            {
                // Only the first row is used and further rows are ignored; no rows means no files
                // are written.
                DataRow row = table.Rows[0];
                // Write each field from the database to its associated file
                for (int i = 0; i < arrFields.Length; i++)
                {
                    // Each named field must hold a blob; a null field comes back as DBNull and the
                    // cast throws.
                    byte[] arrayData = (byte[])row[arrFields[i]];
                    // Upper bound plus one is the array length, so the whole blob is written.
                    int nLength = arrayData.GetUpperBound(0) + 1;
                    // FileMode.Create overwrites any existing file at that path.
                    FileStream fs = new FileStream(arrFilePath[i], FileMode.Create, FileAccess.Write);
                    fs.Write(arrayData, 0, nLength);
                    fs.Close();
                }
            }
        }
    }
}
