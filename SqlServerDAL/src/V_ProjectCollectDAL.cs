/*
 * Looks up archived project records in the V_ProjectCollect view by one exact-match field at a
 * time: pcode, cityname, aname or pjcode. Each method binds its argument as a named SQLite
 * parameter and passes the text query with the parameter array to sqlhelper's ExecuteQuery. The
 * returned table is mapped into V_ProjectCollectModel objects by the shared ConvertToModel
 * converter. Model properties are filled only from columns with the same name, so the view's
 * column names decide which properties get values.
 */
using System.Collections.Generic;
using Model;
using System.Linq;
using System.Data;
using System.Data.SQLite;


namespace SqlServerDAL
{
    /// <summary>
    /// 查询DAL
    /// </summary>
    public class V_ProjectCollectDAL
    {
        SqlHelper sqlhelper;

        public V_ProjectCollectDAL()
        {
            // One sqlhelper per DAL instance, used by all four queries.
            sqlhelper = new SqlHelper();
        }

        //DtToList的转化
        TBToList<V_ProjectCollectModel> dtToList = new TBToList<V_ProjectCollectModel>();
        /// <summary>
        /// 根据pcode检索出相关档案
        /// </summary>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QueryArchiveByProvi(string pcode)
        {
            List<V_ProjectCollectModel> Plist;
            DataTable dt = new DataTable();
            // select * returns every view column; columns with no model property of the same name
            // are dropped during conversion.
            string cmdText = @"select * from V_ProjectCollect where pcode=@pcode";
            SQLiteParameter[] sqlparam = new SQLiteParameter[]{
                    new SQLiteParameter("@pcode",pcode)
                };
            dt = sqlhelper.ExecuteQuery(cmdText, sqlparam, CommandType.Text);
            // No matching rows give an empty list rather than null, since ConvertToModel always
            // returns a list.
            Plist = dtToList.ConvertToModel(dt);
            return Plist;
        }

        /// <summary>
        /// 根据cityName检索出相关档案
        /// </summary>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QueryArchiveBycityName(string cityName)
        {
            List<V_ProjectCollectModel> Plist;
            DataTable dt = new DataTable();
            // Equality match, so the city name must be given as stored; there is no partial
            // matching.
            string cmdText = @"select * from V_ProjectCollect where cityname=@cityname";
            SQLiteParameter[] sqlparam = new SQLiteParameter[]{
                    new SQLiteParameter("@cityname",cityName)
                };
            dt = sqlhelper.ExecuteQuery(cmdText, sqlparam, CommandType.Text);
            Plist = dtToList.ConvertToModel(dt);
            return Plist;
        }

        /// <summary>
        /// 根据archiName检索出相关project档案
        /// </summary>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QueryArchiveByArchiName(string archiName)
        {
            List<V_ProjectCollectModel> Plist;
            DataTable dt = new DataTable();
            // The parameter is named @archiName while the column is aname; the name only has to
            // match the placeholder in this text.
            string cmdText = @"select * from V_ProjectCollect where aname=@archiName";
            SQLiteParameter[] sqlparam = new SQLiteParameter[]{
                    new SQLiteParameter("@archiName",archiName)
                };
            dt = sqlhelper.ExecuteQuery(cmdText, sqlparam, CommandType.Text);
            Plist = dtToList.ConvertToModel(dt);
            return Plist;
        }

        /// <summary>
        /// 根据项目编号查询project信息
        /// </summary>
        /// <param name="projID"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QueryArchiveByProjID(string projID)
        {
            List<V_ProjectCollectModel> Plist;
            DataTable dt = new DataTable();
            // projID is bound to the pjcode column, and every row with that code is returned in
            // the list.
            string cmdText = @"select * from V_ProjectCollect where pjcode=@pjcode";
            SQLiteParameter[] sqlparam = new SQLiteParameter[]{
                    new SQLiteParameter("@pjcode",projID)
                };
            dt = sqlhelper.ExecuteQuery(cmdText, sqlparam, CommandType.Text);
            Plist = dtToList.ConvertToModel(dt);
            return Plist;
        }
    }
}
