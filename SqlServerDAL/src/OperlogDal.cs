/*
 * Writes operation log entries to operlog and reads them back through V_loginfo, filtered by a
 * range of days and optionally by one content value, and lists the content values in cevent.
 * Insert stamps each entry with the current local time as text, and the range queries pad their
 * day strings to that same layout so that whole days are covered.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    public class OperlogDal
    {
        /// <summary>
        /// Created by the constructor and shared by every method.
        /// </summary>
        private SqlHelper sqlhelper;
        private TBToList<Model.OperlogModel> dtToList = new TBToList<Model.OperlogModel>();
        /// <summary>
        /// 初始化
        /// </summary>
        public OperlogDal()
        {
            sqlhelper = new SqlHelper();
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <returns></returns>
        public bool Insert(Model.OperlogModel loginfo)
        {
            bool flag = false;
            String sql = "insert into operlog(userID,logtime,ccode,projectid) values(@userID,@logtime,@ccode,@projectid)";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@userID", loginfo.UserID),
                                   new SQLiteParameter("@logtime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")),
                                   new SQLiteParameter("@ccode", loginfo.Ccode),
                                   new SQLiteParameter("@projectid", loginfo.Projectid)                                  
                               };
            int count = sqlhelper.ExecuteNonQuery(sql, pars, CommandType.Text);
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 按时间查询日志按用户倒序排序
        /// </summary>
        /// <param name="strattime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable QueryLogBytime(string strattime,string endtime)
        {
            // BETWEEN includes both ends, and on text in that fixed-width layout lexical order
            // follows time order; newest entries come first.
            string strSql = "select userID,logtime,[content],projectid from V_loginfo where logtime BETWEEN @strattime AND @endtime ORDER  BY logtime DESC";
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@strattime", strattime+" 00:00:00"), 
                                   new SQLiteParameter("@endtime", endtime+" 23:59:59")                                  
                               };
            return sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
        }
        /// <summary>
        /// 按时间及操作类型查询日志按用户倒序排序
        /// </summary>
        /// <param name="strattime"></param>
        /// <param name="endtime"></param>
        /// <returns></returns>
        public DataTable QueryLogBytimeType(string strattime, string endtime,string logType)
        {
            // Same day range as QueryLogBytime, further limited to rows whose content equals
            // logType exactly.
            string strSql = "select userID,logtime,[content],projectid from V_loginfo where [content] =@logcontent AND logtime BETWEEN @strattime AND @endtime ORDER  BY logtime DESC";
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@strattime", strattime+" 00:00:00"), 
                                   new SQLiteParameter("@endtime", endtime+" 23:59:59"),                              
                                   new SQLiteParameter("@logcontent", logType)                                 
                               };
            return sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
        }
        /// <summary>
        /// 查询全部操作类型
        /// </summary>
        /// <returns></returns>
        public DataTable QueryAllConent()
        {
            // Returns every content value in cevent, unfiltered and unsorted; such a value can be
            // passed as logType to QueryLogBytimeType.
            string strSql = "select content from cevent";
            return sqlhelper.ExecuteQuery(strSql, CommandType.Text);
        }
    }
}
