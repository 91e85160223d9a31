/*
 * Reads every row of the cevent table through SqlHelper and maps the returned DataTable to
 * CeventModel objects with the TBToList converter each instance keeps.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    public class CeventDal
    {
        SqlHelper sqlhelper;

        TBToList<CeventModel> dtToList = new TBToList<CeventModel>();

        public CeventDal()
        {
            sqlhelper = new SqlHelper();
        }

        /// <summary>
        /// 查询所有事件记录
        /// </summary>
        /// <returns></returns>
        public List<CeventModel> QueryAllCevent()
        {
            List<CeventModel> lstCevent;
            DataTable dt = new DataTable();
            // No WHERE or ORDER BY clause, so the list holds the whole table in whatever order the
            // database returns it.
            string sqlstr = "select * from cevent";

            dt = sqlhelper.ExecuteQuery(sqlstr, CommandType.Text);
            lstCevent =dtToList.ConvertToModel(dt);
            return lstCevent;
        }
    }
}
