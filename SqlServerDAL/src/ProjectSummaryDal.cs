/*
 * Reads and writes the ProjectSummary table through one SqlHelper held by the object, passing
 * every value as a SQLite parameter. The query methods filter by year and province (or by name and
 * year), order by Company and turn the resulting DataTable into a model list. GetSmmary instead
 * groups the same rows to count projects per company. Insert and the two delete methods report
 * success when at least one row was affected, and the lookup by project number reports whether any
 * row exists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    public class ProjectSummaryDal
    {
        /// <summary>
        /// Created in the constructor and used by every method, so all calls on one
        /// ProjectSummaryDal share this helper and its single SQLite connection.
        /// </summary>
        private SqlHelper sqlhelper;
        /// <summary>
        /// Converts query results into ProjectSummaryModel objects; GetSmmary needs a different row
        /// type and so creates its own converter.
        /// </summary>
        private TBToList<ProjectSummaryModel> ToList;
        public ProjectSummaryDal()
        {
            ToList = new TBToList<ProjectSummaryModel>();
            sqlhelper = new SqlHelper();
        }

        public List<ProjectSummaryModel> SummaryProject(string Province, string Year)
        {
            List<ProjectSummaryModel> list;
            DataTable dt = new DataTable();
            // Both filters must match exactly, so a row whose year or province text differs in any
            // way (for example a trailing space) is not returned.
            string sql = "select * from projectSummary where year=@year and province=@province order by Company";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@year",Year),
                new SQLiteParameter("@province",Province)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            list = ToList.ConvertToModel(dt);
            return list;

        }

        public List<ProjectSummaryModel> SummaryProjectByDepartment(string Province, string Year)
        {
            List<ProjectSummaryModel> list;
            DataTable dt = new DataTable();
            // The first branch keeps only summary rows whose xmbh also appears in xmmx for the
            // given year and province. The second adds rows whose xmbh is longer than 15
            // characters for that year, whatever their province. UNION drops rows that come out
            // identical in both branches, and the outer select sorts the combined set by Company.
            string sql = " SELECT * FROM " +
                          " (select a.xmmc,a.xmbh,a.Year,a.Province,a.Company,a.Money,isMain,Comment,a.sqrq from projectSummary a,xmmx b " +
                          " on a.xmbh=b.xmbh " +
                          " where year=@year and province=@province " +
                          " UNION " +
                          " select xmmc,xmbh,Year,Province,Company,Money,isMain,comment,sqrq from ProjectSummary where length(xmbh)>15 and year=@year) " +
                          " order by Company ";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@year",Year),
                new SQLiteParameter("@province",Province)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            list = ToList.ConvertToModel(dt);
            return list;

        }


        public List<SummaryByCompanyModel> GetSmmary(string Province, string Year)
        {
            // A local converter for SummaryByCompanyModel; it hides the class field of the same
            // name only inside this method.
            TBToList<SummaryByCompanyModel> ToList = new TBToList<SummaryByCompanyModel>();
            List<SummaryByCompanyModel> list;
            DataTable dt = new DataTable();
            // One row per distinct Company with its row count, aliased to companyName and
            // projectCount, which are the column names ConvertToModel receives. For example, three
            // rows for company A and one for B give (A,3) and (B,1).
            string sql = "select company as companyName,COUNT(*) as projectCount from projectSummary where year=@year and province=@province " +
                        " group by Company";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@year",Year),
                new SQLiteParameter("@province",Province)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            list = ToList.ConvertToModel(dt);
            return list;
          
        }
        //插入项目汇总
        public bool Insert(ProjectSummaryModel projectsummary)
        {
            bool isSuccess = false;
            // The VALUES list is positional: IsMain is supplied through @ispart and Comment
            // through @islead, so the parameter names differ from the column names they fill.
            string sql = "insert into ProjectSummary (CollectID,xmmc,xmbh,Year,Province,Company,Money,IsMain,Comment,sqrq) values " +
                         " (@CollectID,@xmmc,@xmbh,@Year,@Province,@Company,@Money,@ispart,@islead,@sqrq)";

            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@CollectID",projectsummary.CollectID),
                new SQLiteParameter("@xmmc",projectsummary.Xmmc),
                new SQLiteParameter("@xmbh",projectsummary.Xmbh),
                new SQLiteParameter("@Year",projectsummary.Year),
                new SQLiteParameter("@Province",projectsummary.Province),
                new SQLiteParameter("@Company",projectsummary.Company),
                new SQLiteParameter("@Money",projectsummary.Money),
                new SQLiteParameter("@ispart",projectsummary.IsMain),
                new SQLiteParameter("@islead",projectsummary.Comment),
                new SQLiteParameter("@sqrq",projectsummary.Sqrq),
            };
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            // ExecuteNonQuery returns the affected row count, so a successful single-row insert
            // gives 1 and true.
            if (iResult > 0)
            {
                isSuccess = true;
            }
            return isSuccess;
        }


        //根据项目编号查询
        public bool QueryProjectSummaryByID(string task)
        {
            bool isSuccess = false;
            DataTable dt = new DataTable();
            string sql = "select * from ProjectSummary where xmbh=@project ";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@project",task)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            // Reports only whether at least one row has this xmbh; the rows themselves are
            // discarded.
            if (dt.Rows.Count > 0)
                isSuccess = true;
            return isSuccess;
        }

              //根据ID删除
        public bool  DeleteProjectSummary(string projectid,string prjYear)
        {
            bool isSuccess = false;
            // sqrq must equal prjYear exactly, so if sqrq holds more than the year string, no row
            // matches and false is returned.
            string sql = "delete from ProjectSummary where xmbh=@project and sqrq=@year";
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
        /// 根据项目名称和年份判断信息中是否存在同名项目
        /// </summary>
        /// <param name="name">输入的项目名称</param>
        /// <param name="year">选择的年份</param>
        /// <returns>含信息List</returns>
        public List<ProjectSummaryModel> QueryProjectByAfter(string name, string year)
        {
            List<ProjectSummaryModel> list;
            DataTable dt = new DataTable();
            // Matches on the exact project name and Year; the caller can tell whether a same-named
            // project exists by checking whether the list is empty.
            string sql = "select * from projectSummary where xmmc=@xmmc and Year=@year";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@xmmc",name),
                new SQLiteParameter("@year",year)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            list = ToList.ConvertToModel(dt);
            return list;
        }

        //判断要插入的信息是否为选择的信息，是则先删除原有信息
        public bool DeleteRecordBeforeInsert(string xmbh, string prjYear)
        {
            bool isSuccess = false;
            // Unlike DeleteProjectSummary, this compares only a substr of sqrq with @year rather
            // than the whole value. It deletes every row for this xmbh whose sqrq passes that
            // test, and returns false when none was removed.
            string sql = "Delete from ProjectSummary where xmbh=@xmbh and substr(sqrq,0,5)=@year";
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
