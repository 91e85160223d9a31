/*
 * Inserts one Spauthor row from a SpauthorModel, writing its name, province code and pjcode, and
 * reports whether the insert affected any row.
 */
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    class SpauthorDal
    {
        private SqlHelper sqlhelper;
        public SpauthorDal()
        {
            sqlhelper = new SqlHelper();
        }

        public bool Insert(SpauthorModel sm)
        {
            bool isSuccess = false;
            string sql = "insert into Spauthor(spName,pID,pjcode) values(@SpName,@proCode,@pjcode)";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@SpName",sm.SpName),
                new SQLiteParameter("@ProCode",sm.ProCode),
                 new SQLiteParameter("@pjcode",sm.Pjcode),
                
            };
            // True only when the statement reports at least one inserted row.
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
            {
                isSuccess = true;
            }
            return isSuccess;
        }
    }
}
