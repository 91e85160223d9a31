/*
 * Runs caller-supplied SQL text as it is and returns the first column of the first result row as a
 * string, or an empty string when there are no rows.
 */
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    public class UIUsingDal
    {
        private SqlHelper sqlhelper;
        public UIUsingDal()
        {
            sqlhelper = new SqlHelper();
        }

        //页面填写信息查询返回dt[0][0]

        public string QueryReturnString(string sql)
        {
            DataTable dt = new DataTable();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                // A NULL cell is DBNull, whose ToString is the empty string, so a NULL result and
                // no rows both return "".
                return dt.Rows[0][0].ToString();
            }
            return "";
        }
    }
}
