/*
 * Follows the same connection-and-execute pattern as the storage helper, but against the database
 * named by the sqlite app setting. One password-protected connection is opened in the constructor
 * and reopened by GetConn whenever an execute method finds it closed. Both ExecuteNonQuery
 * overloads close the connection when they finish, even on error, and the parameterized one also
 * empties the SQLite connection pools. The query overloads close the connection through the reader
 * once the table is loaded.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Configuration;

namespace SqlServerDAL
{
    public class SQLiteHelper
    {
        private SQLiteCommand cmd;
        SQLiteConnection conn;
        SQLiteDataReader sdr;
        SQLiteConnectionStringBuilder connstr;

        public SQLiteHelper()
        {
            // Read on every construction, so each instance targets whatever path the config holds
            // at that moment.
            string sqlitestr = ConfigurationManager.AppSettings["sqlite"];
            conn = new SQLiteConnection();
            connstr = new SQLiteConnectionStringBuilder();
            connstr.DataSource =sqlitestr;
            connstr.Password = "YOUR_DB_PASSWORD";
            conn.ConnectionString = connstr.ToString();
            conn.Open();
        }

        /// <summary>
        /// 获得数据库的链接
        /// </summary>
        /// <returns></returns>
        public SQLiteConnection GetConn()
        {
            // Returns the same connection object every time, so all execute methods of this
            // instance share it.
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
                // The finally block below still closes the connection before the exception reaches
                // the caller.
                throw error;
            }
            finally
            {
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
            try
            {
                // using disposes the command before the finally block closes the connection.
                using (cmd = new SQLiteCommand(cmdText, GetConn()))
                {
                    cmd.CommandType = ct;
                    cmd.Parameters.AddRange(paras);


                    return cmd.ExecuteNonQuery();
                }
            }
            catch (Exception error)
            {
                throw error;
            }
            finally
            {
                // Closed without a state check, unlike the other overload.
                conn.Close();
                // Empties every SQLite connection pool in the process, not just this connection's,
                // after each parameterized update.
                SQLiteConnection.ClearAllPools();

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
            // CloseConnection makes disposing the reader close the shared connection; GetConn
            // reopens it on the next call.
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
            // Parameter names must match the placeholders in cmdText.
            cmd.Parameters.AddRange(paras);
            using (sdr = cmd.ExecuteReader(CommandBehavior.CloseConnection))
            {
                dt.Load(sdr);
            }
            return dt;
        }
    }
}
