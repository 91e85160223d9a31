/*
 * Looks up jujib records for an acode, together with the records whose parent is one of them,
 * through one shared SqlHelper, and maps the result to JuJiModel objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using System.Data.SQLite;

namespace SqlServerDAL
{
    public class JuJiDal
    {
        private SqlHelper sqlhelper;
        private TBToList<Model.JuJiModel> dtToList = new TBToList<Model.JuJiModel>();
        public JuJiDal()
        {
            sqlhelper = new SqlHelper();
        }
        /// <summary>
        /// 根据ACode查询集团
        /// </summary>
        /// <param name="acode"></param>
        /// <returns></returns>
        public List<Model.JuJiModel> QueryJuJiByAcode(string acode)
        {
            List<Model.JuJiModel> list = new List<JuJiModel>();
            DataTable dt = new DataTable();
            // First branch: rows whose acode matches. Second branch: rows a whose parent is the id
            // of a matched row, found through the grouped parent values that point at matched ids;
            // the join to b requires the parent row to exist. UNION ALL keeps duplicates, so a row
            // that both matches and is a child of a match appears twice.
            string strSql = "select * from jujib  where id in (SELECT  id from jujib where acode=@acode)                                    union all                                                                                                           select a.* from jujib a                                                                                             inner join jujib b on a.parent=b.id                                                                                 inner join   (                                                                                                            select parent from jujib where  parent in (SELECT  id from jujib where acode=@acode)    group by parent       ) c on a.parent=c.parent                                                                                           ";
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@acode",acode+"X")
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            //将sql查询结果转换成list
            list = dtToList.ConvertToModel(dt);
            return list;
        }
    }
}
