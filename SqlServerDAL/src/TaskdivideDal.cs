/*
 * Manages taskdivide rows for a project through one SqlHelper. Insert writes one TaskdivideModel,
 * the lookup reports whether a projectid has rows, and two deletes remove a project's rows, one
 * for every year and one for a single year. Each write returns true only when SQLite reports
 * affected rows.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
   public class TaskdivideDal
    {
        private SqlHelper sqlhelper;
        private TBToList<TaskdivideModel> dtToList = new TBToList<TaskdivideModel>();
        public TaskdivideDal()
        {
            sqlhelper = new SqlHelper();
        }

        public bool Insert(TaskdivideModel taskdivide)
        {
            bool isSuccess = false;
            // Ten columns bound positionally from the model, including the ispart and islead flags
            // and sqrq.
            string sql = "insert into taskdivide (aID,projectid,year,task,manager,amount,reason,ispart,islead,sqrq) values " +
                         " (@AID,@projectid,@year,@task,@manager,@amount,@reason,@ispart,@islead,@sqrq)";

            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@AID",taskdivide.AID),
                new SQLiteParameter("@projectid",taskdivide.Projectid),
                new SQLiteParameter("@year",taskdivide.Year),
           
                new SQLiteParameter("@task",taskdivide.Task),
                new SQLiteParameter("@manager",taskdivide.Manager),
                new SQLiteParameter("@amount",taskdivide.Amount),
                new SQLiteParameter("@reason",taskdivide.Reason),
                new SQLiteParameter("@ispart",taskdivide.Ispart),
                new SQLiteParameter("@islead",taskdivide.Islead),
                new SQLiteParameter("@sqrq",taskdivide.Sqrq),            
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
        public bool  QuerytaskdivideByID(string task)
        {
            bool isSuccess = false;
            DataTable dt = new DataTable();
            string sql = "select * from taskdivide where projectid=@project";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@project",task)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            // Reports existence only; the rows themselves are discarded.
            if (dt.Rows.Count > 0)
                isSuccess = true;
            return isSuccess;
        }

              //根据ID删除
        public bool  Deletetaskdivide(string projectid)
        {
            bool isSuccess = false;
            // Has no year filter, so every taskdivide row for the project is deleted, whatever its
            // year or sqrq.
            string sql = "delete from taskdivide where projectid=@project";
              SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@project",projectid)
            };
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
                isSuccess = true;
            return isSuccess;
        }

        //判断要插入的信息是否为选择的信息，是则先删除原有信息
        public bool DeleteRecordBeforeInsert(string xmbh, string year)
        {
            bool isSuccess = false;
            // Limits the delete to rows where a substr of sqrq equals @year, so the project's rows
            // for other years are kept.
            string sql = "Delete from taskdivide where projectid=@xmbh and substr(sqrq,0,5)=@year";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh),
                new SQLiteParameter("@year",year)
            };
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
                isSuccess = true;
            return isSuccess;
        }
    }
}
