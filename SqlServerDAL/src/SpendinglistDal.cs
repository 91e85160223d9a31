/*
 * Writes, checks and deletes spendinglist rows for a project through one SqlHelper. Insert copies
 * one SpendinglistModel into the table. The lookup reports whether a projectid has any rows. The
 * two deletes remove rows for a project and year, differing only in how sqrq is compared, and each
 * returns true only when rows were removed.
 */
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
   public class SpendinglistDal
    {
        private SqlHelper sqlhelper;
        private TBToList<SpendinglistModel> dtToList = new TBToList<SpendinglistModel>();
        public SpendinglistDal()
        {
            sqlhelper = new SqlHelper();
        }

        public bool Insert(SpendinglistModel spendinglist)
        {
            bool isSuccess = false;
            // Eight columns bound positionally; every value comes straight from the model with no
            // checks, so a null property is passed as it is to SQLite.
            string sql = "insert into spendinglist (aID,projectid,year,spendingitem,amount,explain,ispart,sqrq) values " +
                         " (@AID,@projectid,@year,@spendingitem,@amount,@explain,@ispart,@sqrq)";

            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@AID",spendinglist.AID),
                new SQLiteParameter("@projectid",spendinglist.Projectid),
                new SQLiteParameter("@year",spendinglist.Year),
           
                new SQLiteParameter("@spendingitem",spendinglist.Spendingitem),
                new SQLiteParameter("@amount",spendinglist.Amount),
                new SQLiteParameter("@explain",spendinglist.Explain),
                new SQLiteParameter("@ispart",spendinglist.Ispart),
                new SQLiteParameter("@sqrq",spendinglist.Sqrq),            
            };
            // Returns true when at least one row was inserted.
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
            {
                isSuccess = true;
            }
            return isSuccess;
        }


        //根据项目查询
        public bool  QueryspendinglistByID(string task)
        {
            bool isSuccess = false;
            DataTable dt = new DataTable();
            string sql = "select * from spendinglist where projectid=@project";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@project",task)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            // Only existence is reported; the matching rows are not returned.
            if (dt.Rows.Count > 0)
                isSuccess = true;
            return isSuccess;
        }

              //根据ID删除
        public bool  Deletespendinglist(string projectid,string prjYear)
        {
            bool isSuccess = false;
            // Requires sqrq to equal prjYear exactly, so sqrq values that hold more than the given
            // string are left in place.
            string sql = "delete from spendinglist where projectid=@project and sqrq=@year";
              SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@project",projectid),
                new SQLiteParameter("@year",prjYear)
            };
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
                isSuccess = true;
            return isSuccess;
        }

        /// <summary>
        /// 判断要插入的信息是否为选择的信息，是则先删除原有信息
        /// </summary>
        /// <param name="xmbh">URAF项目编号</param>
        /// <returns></returns>
        public bool DeleteRecordBeforeInsert(string xmbh, string prjYear)
        {
            bool isSuccess = false;
            // Compares a substr of sqrq with @year instead of the whole value, so it can delete
            // rows that Deletespendinglist would keep for the same arguments.
            string sql = "Delete from spendinglist where projectid=@xmbh and substr(sqrq,0,5)=@year";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh),
                new SQLiteParameter("@year",prjYear)
            };
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
                isSuccess = true;
            return isSuccess;
        }
    }
}
