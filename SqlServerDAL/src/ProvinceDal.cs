/*
 * Reads and edits the province table through its own SqlHelper. The code converts between a
 * province name and its pcode, lists all provinces, and can delete every province except one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    public class ProvinceDal
    {
        private SqlHelper sqlhelper;
        private TBToList<ProvinceModel> dtToList = new TBToList<ProvinceModel>();

        public ProvinceDal()
        {
            sqlhelper = new SqlHelper();
        }

        public List<ProvinceModel> QueryAllProvince()
        {
            List<ProvinceModel> list;
            DataTable dt = new DataTable();
            string sql = "select * from province";
            // Uses the parameterless ExecuteQuery overload, since the statement has no values to
            // bind.
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            list = dtToList.ConvertToModel(dt);
            return list;

        }

        public string QueryPIDByPName(string pname)
        {
            DataTable dt = new DataTable();
            string sql = "select pcode from province where pname=@pname";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@pname",pname),
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            // Takes the first matching row only; when no province has this name, Rows[0] throws
            // IndexOutOfRangeException.
            return dt.Rows[0]["pcode"].ToString();

        }

        public bool DeleteOtherProvinceByPID(string pcode)
        {
            bool isSuccess = false;
            // Removes every row whose pcode differs from the argument, leaving at most the
            // matching province. If no row has that pcode, the whole table is emptied. The method
            // returns false when nothing was deleted, such as when only that province remains.
            string sql = "delete from province where pcode <> @pcode";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@pcode",pcode),
            };
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
            {
                isSuccess = true;
            }
            return isSuccess;
        }

        public string QueryPNameByPID(string pcode)
        {
            DataTable dt = new DataTable();
            string sql = "select pname from province where pcode=@pcode";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@pcode",pcode),
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            // Like QueryPIDByPName, this throws when no row matches instead of returning an empty
            // string.
            return dt.Rows[0]["pname"].ToString();

        }


    }
}
