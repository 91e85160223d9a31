/*
 * Runs parameterized SQLite statements against the taskbudgeting table through one SqlHelper
 * instance created in the constructor. Each method binds its arguments to named parameters, runs
 * the statement with ExecuteNonQuery or ExecuteQuery, and reports a bool: true when at least one
 * row was affected or returned. DeleteRecordBeforeInsert removes a project's rows for one year, so
 * a later Insert for that project and year does not sit beside older rows.
 */
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    /// <summary>
    ///  Data access layer,interact with database.
    /// </summary>
    public class BudgetingDal
    {
        /// <summary>
        /// Created once per BudgetingDal and used by every method here, so all statements from one
        /// instance go through the same helper.
        /// </summary>
        private SqlHelper sqlhelper;

        /// <summary>
        /// Initialization the SQLHelper object.
        /// </summary>
        public BudgetingDal()
        {
            sqlhelper = new SqlHelper();
        }

        private TBToList<Model.TaskBudGetingModel> dtToList = new TBToList<Model.TaskBudGetingModel>();

        #region 任务划分

        /// <summary>
        /// 插入工作划分
        /// </summary>
        ///  <param name="budGeting">任务划分实体类</param>
        /// <returns>true:insert success，otherwise false</returns>
        public bool Insert(Model.TaskBudGetingModel budGeting)
        {
            bool result = false;
            // Parameters are bound by name, not position, so the order of the array entries below
            // need not follow the column list; hj receives the model's Total.
            string strSql = "insert into taskbudgeting (aID,projectid,year,hj,wtywf,lwf,zyclf,zysbgz,clf,ispart,islead,sqrq) values (@AID,@projectid,@year,@hj,@wtywf,@lwf,@zyclf,@zysbgz,@clf,@ispart,@islead,@sqrq)";
            SQLiteParameter[] param = new SQLiteParameter[]
		    {
			new SQLiteParameter("@AID",budGeting.AID),
            new SQLiteParameter("@projectid",budGeting.Projectid),
            new SQLiteParameter("@year",budGeting.Year),
            new SQLiteParameter("@hj",budGeting.Total),
            new SQLiteParameter("@wtywf",budGeting.Wtywf),
            new SQLiteParameter("@lwf",budGeting.Lwf),
            new SQLiteParameter("@zyclf",budGeting.Zyclf),
            new SQLiteParameter("@zysbgz",budGeting.Zysbgz),
            new SQLiteParameter("@clf",budGeting.Clf),
            new SQLiteParameter("@ispart",budGeting.Ispart),
            new SQLiteParameter("@islead",budGeting.Islead),
            new SQLiteParameter("@sqrq",budGeting.Sqrq)
            };

            int i = sqlhelper.ExecuteNonQuery(strSql, param, CommandType.Text);
            // A single-row insert counts as success only when the helper reports at least one
            // affected row.
            if (i > 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 根据任务编号查询任务划分
        /// </summary>
        ///  <param name="task">任务编号</param>
        public bool QuerytaskdivideByID(string task)
        {
            bool result = false;
            DataTable dtReult = new System.Data.DataTable();

            // All columns are fetched, but only the row count is used: any row with this projectid
            // makes the result true.
            string strSql = "select * from taskbudgeting where projectid=@project";
            SQLiteParameter[] param = new SQLiteParameter[]
		        {
		            new SQLiteParameter("@project",task)
		        };
            dtReult = sqlhelper.ExecuteQuery(strSql, param, CommandType.Text);
            if (dtReult.Rows.Count > 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 根据项目编号删除任务划分
        /// </summary>
        ///  <param name="projectid">项目编号</param>
        /// <returns>true:delete success，otherwise false</returns>
        public bool Deletetaskdivide(string projectid)
        {
            bool result = false;
            string strSql = "delete from taskbudgeting where projectid=@project";
            SQLiteParameter[] param = new SQLiteParameter[]
		        {
		            new SQLiteParameter("@project",projectid)
		        };
            // A project with no rows yields false even though the delete ran without error, so
            // false does not always mean failure.
            int i = sqlhelper.ExecuteNonQuery(strSql, param, CommandType.Text);
            if (i > 0)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// 插入前先删除数据库当中已经存在的记录
        /// </summary>
        public bool DeleteRecordBeforeInsert(string xmbh,string year)
        {
            bool result = false;
            // SQLite treats position 0 as lying before the first character, so substr(sqrq,0,5)
            // yields just the first four characters of sqrq; a row is removed only when those
            // equal year, so a year that is not four characters long matches nothing.
            string strSql = "Delete from taskbudgeting where projectid=@xmbh and substr(sqrq,0,5)=@year";
            SQLiteParameter[] param = new SQLiteParameter[]
		    {
			new SQLiteParameter("@xmbh",xmbh),
            new SQLiteParameter("@year",year)
            };

            int i = sqlhelper.ExecuteNonQuery(strSql, param, CommandType.Text);
            if (i > 0)
            {
                result = true;
            }
            return result;
        }
        #endregion
    }
}
