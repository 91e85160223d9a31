/*
 * Opens a password-protected SQLite database whose file path comes from the storagesqlite app
 * setting, and runs commands on that one connection, returning affected-row counts for updates and
 * filled DataTables for selects. The connection is opened in the constructor and reopened on
 * demand by GetConn, which every execute method calls first. Each method closes the connection in
 * its own way: the plain ExecuteNonQuery in a finally block and the query methods through the
 * reader, while the parameterized ExecuteNonQuery leaves it open. The command and reader fields
 * are overwritten by every call, so they hold only the most recent ones.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Configuration;

namespace SqlServerDAL
{
    public class SQLiteFileHelper
    {
        private SQLiteCommand cmd;
        SQLiteConnection conn;
        SQLiteDataReader sdr;
        SQLiteConnectionStringBuilder connstr;
        public SQLiteFileHelper()
        { 
            // The setting's value is used unchanged as the database file path.
            string sqlitestr = ConfigurationManager.AppSettings["storagesqlite"];
            conn = new SQLiteConnection();
            connstr = new SQLiteConnectionStringBuilder();
            connstr.DataSource = sqlitestr;
            connstr.Password = "YOUR_DB_PASSWORD"; 
            conn.ConnectionString = connstr.ToString();
            // Opened eagerly; later calls rely on GetConn to reopen it after the execute methods
            // close it.
            conn.Open();
        }

        /// <summary>
        /// 获得数据库的链接
        /// </summary>
        /// <returns></returns>
        public SQLiteConnection GetConn()
        {
            // Only the Closed state triggers a reopen; in any other state the connection is
            // returned as it is.
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            return conn;
        }

        /// <summary> 
        /// 执行Inset、delete与update语句 
        /// </summary> 
        /// <param name="cmdText">执行语句</param>
        /// <param name="ct">执行的命令类型</param> 
        /// <returns></returns> 
        public int ExecuteNonQuery(string cmdText, CommandType ct)
        {
            try
            {
                
                cmd = new SQLiteCommand(cmdText, GetConn());
                cmd.CommandType = ct;
                return cmd.ExecuteNonQuery();
            }
            catch (Exception error)
            {
                throw error;
            }
            finally
            {
                // Runs on success and on failure, so the next call always starts by reopening
                // through GetConn.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            
        }

        /// <summary> 
        /// 执行Inset、delete与update语句 
        /// </summary> 
        /// <param name="cmdText">执行语句</param>
        /// <param name="paras">相关参数</param>
        /// <param name="ct">执行的命令类型</param> 
        /// <returns></returns> 
        public int ExecuteNonQuery(string cmdText, SQLiteParameter[] paras, CommandType ct)
        {
            // Disposes the command but, unlike the overload above, leaves the connection open for
            // the next call.
            using (cmd = new SQLiteCommand(cmdText, GetConn()))
            {
                cmd.CommandType = ct;
                cmd.Parameters.AddRange(paras);
                return cmd.ExecuteNonQuery();
            }
        }

        
        /// <summary> 
        /// 执行Select语句 
        /// </summary> 
        /// <param name="cmdText">执行语句</param>
        /// <param name="ct">执行的命令类型</param> 
        /// <returns></returns> 
        public DataTable ExecuteQuery(string cmdText, CommandType ct)
        {
           
            DataTable dt = new DataTable();
            cmd = new SQLiteCommand(cmdText, GetConn());
            cmd.CommandType = ct;
            // CloseConnection ties the connection's lifetime to the reader: disposing the reader
            // after Load closes it, and the next call reopens it.
            using (sdr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                dt.Load(sdr);
            }
            return dt;
        }

        /// <summary> 
        /// 执行Select语句 
        /// </summary> 
        /// <param name="cmdText">执行语句</param>
        /// <param name="paras">相关参数</param>
        /// <param name="ct">执行的命令类型</param> 
        /// <returns></returns> 
        public DataTable ExecuteQuery(string cmdText, SQLiteParameter[] paras, CommandType ct)
        {
            DataTable dt = new DataTable();
            cmd = new SQLiteCommand(cmdText, GetConn());
            cmd.CommandType = ct;
            // Parameter names must match the placeholders in cmdText; the array is added as given.
            cmd.Parameters.AddRange(paras);

            using (sdr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                dt.Load(sdr);
            }
            return dt;
        }
    }
}
