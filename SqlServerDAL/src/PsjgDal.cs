/*
 * Loads every row of the psjg table through a SqlHelper and converts the DataTable into a list of
 * PsjgModel objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    public class PsjgDal
    {
        private SqlHelper sqlhelper;
        private TBToList<PsjgModel> dtToList = new TBToList<PsjgModel>();

        public PsjgDal()
        {
            sqlhelper = new SqlHelper();
        }

        public List<PsjgModel> QueryAllResult()
        {
            List<PsjgModel> list;
            DataTable dt = new DataTable();
            string sql = "select * from psjg";
            // No filter or ordering, so the whole table is returned in whatever order SQLite
            // yields it.
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            list = dtToList.ConvertToModel(dt);
            return list;
        }
    }
}
