/*
 * Wraps one SQLiteConnection, built from the "totalsqlite" app setting, and runs SQL text for the
 * DAL classes. Each DAL creates its own SqlHelper. GetConn opens the shared connection only when
 * it is closed, and the methods differ in who closes it: the query methods close it when their
 * reader is disposed, the parameterless ExecuteNonQuery closes it in finally, and the
 * parameterized ExecuteNonQuery only disposes its command. The Push methods read whole files into
 * binary parameters and UPDATE one row. The Pull methods fill a DataTable and write blob columns
 * of the first row back to disk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Configuration;
using System.Data;
using System.IO;
using Model;

namespace SqlServerDAL
{
    public class SqlHelper
    {
        /// <summary>
        /// Shared by every method of one instance, so calls on the same helper from different
        /// threads would overwrite each other's command and reader.
        /// </summary>
        private SQLiteCommand cmd;
        private SQLiteConnection conn;
        private SQLiteDataReader sdr;


        public SqlHelper()
        {
            // A missing setting yields null here; the failure then shows up when the connection is
            // constructed or opened, not in this lookup.
            string connstr = ConfigurationManager.AppSettings["totalsqlite"];
            conn = new SQLiteConnection(connstr);
        }

        public SQLiteConnection GetConn()
        {
            // Opens only from Closed, so a connection that is already open is reused as it is.
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            return conn;
        }

        public int ExecuteNonQuery(string cmdText, CommandType ct)
        {
            try
            {
                cmd = new SQLiteCommand(cmdText, GetConn());
                cmd.CommandType = ct;
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closing in finally makes the next call reopen through GetConn, whether the
                // statement succeeded or threw.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }

        public int ExecuteNonQuery(string cmdText, SQLiteParameter[] paras, CommandType ct)
        {
            // The using block disposes only the command; the connection stays open, and the next
            // GetConn call reuses it.
            using (cmd = new SQLiteCommand(cmdText, GetConn()))
            {
                cmd.CommandType = ct;
                cmd.Parameters.AddRange(paras);
                return cmd.ExecuteNonQuery();
            }
        }

        public DataTable ExecuteQuery(string cmdText, CommandType ct)
        {
            DataTable dt = new DataTable();
            cmd = new SQLiteCommand(cmdText, GetConn());
            cmd.CommandType = ct;
            // CommandBehavior.CloseConnection makes disposing the reader close the shared
            // connection, so each query leaves it closed.
            using (sdr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                dt.Load(sdr);
            }
            return dt;
        }
        public DataTable ExecuteQuery(string cmdText, SQLiteParameter[] paras, CommandType ct)
        {
            DataTable dt = new DataTable();
            cmd = new SQLiteCommand(cmdText, GetConn());
            cmd.CommandType = ct;
            // AddRange requires a non-null array; parameter names in the array must match the
            // placeholders in cmdText to be bound.
            cmd.Parameters.AddRange(paras);
            using (sdr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                dt.Load(sdr);
            }
            return dt;
        }

        //收集单位上传矿权证等附件
        public bool PushDocToSQLite(string sTableName, string nId, ref string[] arrFields, ref string[] arrFilePath)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            string strUpdate;
            // The SET list pairs each field with a numbered placeholder. For sTableName T and
            // arrFields {"kqzpdf","yllpdf"}, the text becomes "UPDATE T SET
            // kqzpdf=@data0,yllpdf=@data1 WHERE xmbh=@nId". Table and field names are spliced in
            // as text, and only the values are parameters.
            strUpdate = string.Format("UPDATE {0} SET ", sTableName);
            for (int i = 0; i < arrFields.Length; i++)
            {
                if (i > 0)
                    strUpdate += ",";
                strUpdate += string.Format("{0}=@data{1}", arrFields[i], i);
            }
            strUpdate = strUpdate + " WHERE xmbh=@nId";

            cmd.CommandText = strUpdate;
            cmd.Parameters.Add(new SQLiteParameter("@nId", nId));

            // arrFilePath is read by the same index as arrFields, so it must have at least as many
            // entries; each file is opened read-only and loaded whole into memory.
            for (int i = 0; i < arrFields.Length; i++)
            {
                SQLiteParameter param = new SQLiteParameter(string.Format("@data{0}", i), System.Data.DbType.Binary);
                System.IO.FileStream fs = new System.IO.FileStream(arrFilePath[i], System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] byData = new byte[fs.Length];

                // Convert.ToInt32 throws OverflowException for a file longer than int.MaxValue
                // bytes.
                fs.Read(byData, 0, Convert.ToInt32(fs.Length));
                fs.Close();
                param.Value = byData;
                cmd.Parameters.Add(param);
            }
            try
            {
                // The command was created from conn before it was open, so the connection is
                // opened here just before execution. The finally block then disposes the command
                // and closes the connection, even when the update throws.
                GetConn();
                return cmd.ExecuteNonQuery() > 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }

        /// <summary>
        /// 获取sqlite数据库中存储的矿权证等附件
        /// </summary>
        /// <param name="xmbh">项目编号</param>
        /// <param name="arrFields">附件字段名称 取值如{"kqzpdf","yllpdf"}</param>
        /// <param name="arrFilePath">获取文件存储在本地的位置及文件名称</param>
        public void PullDocFromSQLite(string xmbh, ref string[] arrFields, ref string[] arrFilePath)
        {
            string strSQL = "select * from xmmx where xmbh=@xmbh";
            SQLiteDataAdapter dadapter = new SQLiteDataAdapter(strSQL, conn);
            dadapter.SelectCommand.Parameters.Add(new SQLiteParameter("@xmbh", xmbh));
            DataTable dt = new DataTable();
            // Fill opens and closes the connection itself when it is closed, so no GetConn call is
            // needed here.
            dadapter.Fill(dt);
            // When no xmmx row has this xmbh, nothing is written and no error is raised.
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                for (int i = 0; i < arrFields.Length; i++)
                {
                    // Each named column must hold a blob; a NULL column arrives as DBNull and the
                    // cast throws InvalidCastException.
                    byte[] bcontent = (byte[])dr[arrFields[i]];
                    // GetUpperBound(0)+1 is the array length: a 10-byte blob has upper bound 9, so
                    // all 10 bytes are written.
                    int iEndPos = bcontent.GetUpperBound(0) + 1;
                    // FileMode.Create overwrites any existing file at the path.
                    System.IO.FileStream fs = new System.IO.FileStream(arrFilePath[i], System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    fs.Write(bcontent, 0, iEndPos);
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// 后补助矿权证等附件上传
        /// </summary>
        /// <param name="sTableName"></param>
        /// <param name="model"></param>
        /// <param name="arrFields"></param>
        /// <param name="arrFilePath"></param>
        /// <returns></returns>
        public bool PushDocToSQLiteHouBuZhu(string sTableName, AfterpjModel model, ref string[] arrFields, ref string[] arrFilePath)
        {
            SQLiteCommand cmd = conn.CreateCommand();
            string strUpdate;
            strUpdate = string.Format("UPDATE {0} SET ", sTableName);
            for (int i = 0; i < arrFields.Length; i++)
            {
                if (i > 0)
                    strUpdate += ",";
                strUpdate += string.Format("{0}=@data{1}", arrFields[i], i);
            }
            // The target row is chosen by both AID and Aname from the model; the SET list is built
            // as in PushDocToSQLite.
            strUpdate = strUpdate + " WHERE aid=@aid and aname=@aname";
            cmd.CommandText = strUpdate;
            cmd.Parameters.Add(new SQLiteParameter("@aid", model.AID));
            cmd.Parameters.Add(new SQLiteParameter("@aname", model.Aname));

            for (int i = 0; i < arrFields.Length; i++)
            {




                SQLiteParameter param = new SQLiteParameter(string.Format("@data{0}", i), System.Data.DbType.Binary);
                System.IO.FileStream fs = new System.IO.FileStream(arrFilePath[i], System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] byData = new byte[fs.Length];

                fs.Read(byData, 0, Convert.ToInt32(fs.Length));
                fs.Close();
                param.Value = byData;
                cmd.Parameters.Add(param);
            }
            try
            {
                GetConn();
                return cmd.ExecuteNonQuery() > 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }

        ///从Sql语句中考虑附件
        public void PullDocFromSqlForAfter(string xmbh, ref string[] arrFields, ref string[] arrFilePath)
        {
            // The argument named xmbh is matched against the id column of afterpj, not an xmbh
            // column.
            string strSQL = "select * from afterpj where id=@id";

            SQLiteDataAdapter dadapter = new SQLiteDataAdapter(strSQL, conn);
            dadapter.SelectCommand.Parameters.Add(new SQLiteParameter("@id", xmbh));

            DataTable dt = new DataTable();
            dadapter.Fill(dt);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                for (int i = 0; i < arrFields.Length; i++)
                {
                    byte[] bcontent = (byte[])dr[arrFields[i]];

                    int iEndPos = bcontent.GetUpperBound(0) + 1;

                    System.IO.FileStream fs = new System.IO.FileStream(arrFilePath[i], System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    fs.Write(bcontent, 0, iEndPos);
                    fs.Close();
                }
            }
        }



        public bool PushDocToSQLiteImportFile(string nId, ref string[] arrFilePath)
        {
            // Fixed to a single applypage column of Importantfile, so only arrFilePath[0] is read.
            string[] arrFields = new string[1] { "applypage" };
            string sTableName = "Importantfile";
            SQLiteCommand cmd = conn.CreateCommand();
            string strUpdate;
            strUpdate = string.Format("UPDATE {0} SET ", sTableName);
            for (int i = 0; i < arrFields.Length; i++)
            {
                if (i > 0)
                    strUpdate += ",";
                strUpdate += string.Format("{0}=@data{1}", arrFields[i], i);
            }
            // Rows are matched on year, so every Importantfile row whose year equals nId receives
            // the same file contents.
            strUpdate = strUpdate + " WHERE year=@nId";

            cmd.CommandText = strUpdate;
            cmd.Parameters.Add(new SQLiteParameter("@nId", nId));

            for (int i = 0; i < arrFields.Length; i++)
            {
                SQLiteParameter param = new SQLiteParameter(string.Format("@data{0}", i), System.Data.DbType.Binary);
                System.IO.FileStream fs = new System.IO.FileStream(arrFilePath[i], System.IO.FileMode.Open, System.IO.FileAccess.Read);
                byte[] byData = new byte[fs.Length];

                fs.Read(byData, 0, Convert.ToInt32(fs.Length));
                fs.Close();
                param.Value = byData;
                cmd.Parameters.Add(param);
            }
            try
            {
                GetConn();
                return cmd.ExecuteNonQuery() > 0;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
            }
        }

        /// <summary>
        /// 从数据库中读取文件
        /// </summary>
        /// <param name="nId"></param>
        /// <param name="applyFilePath"></param>
        public void PullDocToSQLiteImportFile(string nId, string applyFilePath)
        {
            try
            {
                // Unlike the upload, which keys on year, this read selects the row by id.
                string strSQL = "select * from Importantfile where id=@id";

                SQLiteDataAdapter dadapter = new SQLiteDataAdapter(strSQL, conn);
                dadapter.SelectCommand.Parameters.Add(new SQLiteParameter("@id", nId));

                DataTable dt = new DataTable();
                dadapter.Fill(dt);
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];

                    // A NULL applypage makes this cast throw; the catch below rethrows the
                    // exception unchanged.
                    byte[] bcontentApplyPage = (byte[])dr["applypage"];
                    int iEndPos = bcontentApplyPage.GetUpperBound(0) + 1;
                    System.IO.FileStream applyFs = new System.IO.FileStream(applyFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                    applyFs.Write(bcontentApplyPage, 0, iEndPos);
                    applyFs.Close();
                }
            }
            catch (Exception)
            {
                throw;
            }
           
        }
    }
}
