/*
 * Looks up rows of the v_archiSetcode view using the first model in the list as a filter. The
 * archive name takes priority over the city, and either one is paired with the province name. When
 * all three are empty, the whole view is returned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    /// <summary>
    /// Each instance holds one helper and one converter, both used by GroupQuery.
    /// </summary>
    public class ArchiSetCodeDal
    {
          private SqlHelper sqlhelper = new SqlHelper();

          private TBToList<Model.V_ArchiSetCodeModel> dtToList = new TBToList<Model.V_ArchiSetCodeModel>();
         

        /// <summary>
        /// 点击查找 根据查询案卷获取市级信息
        /// </summary>
        /// <param name="archisetcodelist"></param>
        /// <returns></returns>
        public List<Model.V_ArchiSetCodeModel> GroupQuery(List<Model.V_ArchiSetCodeModel> archisetcodelist)
        {
            // The list must have at least one element, and its Aname, Cityname and Pname must not
            // be null, otherwise ToString throws. Only element 0 is read.
            string aname = archisetcodelist[0].Aname.ToString();
            string city = archisetcodelist[0].Cityname.ToString();
            string peovince = archisetcodelist[0].Pname.ToString();

            string sql;
            SQLiteParameter[] parameters = new SQLiteParameter[] { };
            DataTable dt = new DataTable();
            // All three empty means no WHERE clause and no parameters.
            if (aname == "" && city == "" && peovince == "")
            {
                sql = "select * from v_archiSetcode";
            }
            else
            {
                sql = "select * from v_archiSetcode where";
                // Only one of name or city is used. If both are given, the city is ignored. pname
                // is always added to the filter as well.
                if (aname != "")
                {
                    sql = sql + " aname=@aname and pname=@pname";
                    parameters = new SQLiteParameter[] { new SQLiteParameter("@aname", aname), new SQLiteParameter("@pname", peovince) };
                }
                else if (city != "")
                {
                    sql = sql + " cityname=@cityname and pname=@pname";
                    parameters = new SQLiteParameter[] { new SQLiteParameter("@cityname", city), new SQLiteParameter("@pname", peovince) };
                }
                else
                {
                    sql = sql + " pname=@pname";
                    parameters = new SQLiteParameter[] { new SQLiteParameter("@pname", peovince) };
                }
            }
            // The parameter array matches whichever branch built the statement, or is empty for
            // the unfiltered query.
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            List<Model.V_ArchiSetCodeModel> grantlist = dtToList.ConvertToModel(dt);
            return grantlist;
        }
    }
}
