/*
 * Reads and writes ImportantFile rows through one SqlHelper created in the constructor, passing
 * every value as a SQLite parameter rather than in the SQL text. Insert, UpdateFile and
 * DeleteImportantFile each run one statement and report success when ExecuteNonQuery returns a
 * positive count. QueryFileByYear joins in the archive name and the cbxmmxb project name and maps
 * the rows to models with the shared TBToList. IsXmbhExit checks whether a project number is
 * already stored, which lets callers test a number before calling Insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;

namespace SqlServerDAL
{
    public class ImportantFileDal
    {
        /// <summary>
        /// Created once per instance and shared by every method; no method here opens or closes a
        /// connection itself.
        /// </summary>
        private SqlHelper sqlhelper;
        /// <summary>
        /// Used by QueryFileByYear to turn the query's DataTable into ImportantFileModel objects.
        /// </summary>
        private TBToList<Model.ImportantFileModel> dtToList = new TBToList<Model.ImportantFileModel>();
        public ImportantFileDal()
        {
            sqlhelper = new SqlHelper();
        }
        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="important"></param>
        /// <returns></returns>
        public bool Insert(Model.ImportantFileModel important)
        {
            bool flag = false;
            // Twelve columns and twelve parameters are listed in the same order; id is not in the
            // column list.
            String sql = "insert into ImportantFile (provinceid,planachieve,lastachievevolume,lastsendvolume,provincepercent,centerpercent,achievedate,senddate,usenumber,applypage,year,xmbh)"
                          + " values (@provinceid,@planachieve,@lastachievevolume,@lastsendvolume,@provincepercent,@centerpercent,@achievedate,@senddate,@usenumber,@applypage,@year,@xmbh)";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@provinceid", important.Provinceid),
                                   new SQLiteParameter("@planachieve", important.Planachieve),
                                   new SQLiteParameter("@lastachievevolume", important.Lastachievevolume),
                                   new SQLiteParameter("@lastsendvolume", important.Lastsendvolume),
                                   new SQLiteParameter("@provincepercent", important.Provincepercent),
                                   new SQLiteParameter("@centerpercent", important.Centerpercent),
                                   new SQLiteParameter("@achievedate", important.Achievedate),
                                   new SQLiteParameter("@senddate", important.Senddate),
                                   new SQLiteParameter("@usenumber", important.Usenumber),
                                   new SQLiteParameter("@applypage", important.Applypage),
                                   new SQLiteParameter("@year", important.Year),
                                   new SQLiteParameter("@xmbh", important.Xmbh)
                               };
            // A positive count sets flag and zero leaves it false; exceptions from SqlHelper are
            // not caught here and reach the caller.
            int count = sqlhelper.ExecuteNonQuery(sql, pars, CommandType.Text);
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 根据年份查找记录
        /// </summary>
        /// <returns></returns>
        public List<Model.ImportantFileModel> QueryFileByYear(String year)
        {
            List<Model.ImportantFileModel> listImportant = new List<Model.ImportantFileModel>();
            string strSql = "";
            DataTable dt = new DataTable();
            // Three-table join: a.xmbh must equal a cbxmmxb xmbh, and the leading part of a.xmbh
            // cut by substr(a.xmbh,0,7) must equal an archive acode, so an ImportantFile row
            // without a match in either table is left out of the result; applypage comes back
            // under the name applypage1.
            strSql = "select a.id,a.provinceid,planachieve,lastachievevolume,lastsendvolume,provincepercent,centerpercent,achievedate,senddate,usenumber,suggestachieve,applypage as applypage1,a.year,a.xmbh,b.aname,c.xmmc from Importantfile a,archive b,cbxmmxb c where year=@year and a.xmbh=c.xmbh and substr(a.xmbh,0,7)=b.acode";
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@year",year)
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            // The list ConvertToModel builds replaces the empty list created at the start of the
            // method.
            listImportant = dtToList.ConvertToModel(dt);
            return listImportant;
        }

        /// <summary>
        /// 修改信息
        /// </summary>
        /// <param name="important"></param>
        /// <returns></returns>
        public bool UpdateFile(Model.ImportantFileModel important)
        {
            bool flag = false;
            // The WHERE clause matches on year alone, so every ImportantFile row with the model's
            // year receives the same values, xmbh included, and year itself is never changed.
            String sql = "update ImportantFile set provinceid =@provinceid,planachieve=@planachieve,lastachievevolume=@lastachievevolume,lastsendvolume=@lastsendvolume,provincepercent=@provincepercent," +
                "centerpercent=@centerpercent,achievedate=@achievedate,senddate=@senddate,usenumber=@usenumber,applypage=@applypage,xmbh=@xmbh where year=@year";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@provinceid", important.Provinceid),
                                   new SQLiteParameter("@planachieve", important.Planachieve),
                                   new SQLiteParameter("@lastachievevolume", important.Lastachievevolume),
                                   new SQLiteParameter("@lastsendvolume", important.Lastsendvolume),
                                   new SQLiteParameter("@provincepercent", important.Provincepercent),
                                   new SQLiteParameter("@centerpercent", important.Centerpercent),
                                   new SQLiteParameter("@achievedate", important.Achievedate),
                                   new SQLiteParameter("@senddate", important.Senddate),
                                   new SQLiteParameter("@usenumber", important.Usenumber),
                                   new SQLiteParameter("@applypage", important.Applypage),
                                   new SQLiteParameter("@xmbh", important.Xmbh),
                                    new SQLiteParameter("@year", important.Year)
                               };
            // True when the returned count is positive; a year with no rows gives false without an
            // error.
            int count = sqlhelper.ExecuteNonQuery(sql, pars, CommandType.Text);
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 删除年度展计划信息
        /// </summary>
        /// <param name="importantFileYear"></param>
        /// <returns></returns>
        public bool DeleteImportantFile(string importantFileYear)
        {
            bool flag = false;
            // Removes every row of the given year, not a single record.
            string strSql = "DELETE FROM  ImportantFile where year=@year";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@year", importantFileYear)
                               };
            // False when nothing was deleted, for example when no row has that year.
            int count = sqlhelper.ExecuteNonQuery(strSql, pars, CommandType.Text);
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 判断编号是否存在
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public bool IsXmbhExit(string xmbh)
        {
            string strSql = "";
            DataTable dt = new DataTable();
            // Only the number of rows in the result is used, not their content.
            strSql = "select xmbh from Importantfile where xmbh=@xmbh";
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@xmbh", xmbh)
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, System.Data.CommandType.Text);
            // One matching row or several give the same true.
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
