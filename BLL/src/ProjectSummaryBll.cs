/*
 * Wraps ProjectSummaryDal for summary reports by province and year and for saving a single summary
 * row. Each call creates its own DAL object.
 */
using System.Collections.Generic;
using SqlServerDAL;
using Model;

namespace BLL
{
    public class ProjectSummaryBll
    {
        public List<ProjectSummaryModel> GetDataSource(string Province, string Year)
        {
            ProjectSummaryDal dal = new ProjectSummaryDal();
            return dal.SummaryProject(Province, Year);
        }

        public List<ProjectSummaryModel> SummaryProjectByDepartment(string Province, string Year)
        {
            ProjectSummaryDal dal = new ProjectSummaryDal();
            return dal.SummaryProjectByDepartment(Province,Year); 
        }

        public List<SummaryByCompanyModel> GetSummary(string Province, string Year)
        {
            ProjectSummaryDal dal = new ProjectSummaryDal();
            return dal.GetSmmary(Province,Year);
        }

        public bool Insert(ProjectSummaryModel projectsummary, string prjYear)
        {
            ProjectSummaryDal dal = new ProjectSummaryDal();
            // Removes any stored row for this Xmbh and year first, so the insert replaces the row
            // instead of duplicating it. The insert's result is returned; the delete's result is
            // not.
            dal.DeleteRecordBeforeInsert(projectsummary.Xmbh, prjYear);
            return dal.Insert(projectsummary);

        }


    }
}
