/*
 * Looks up archive-registration records by province, city name, archive name or project id, and
 * project detail rows by Xmbh. Each query method creates a fresh DAL object for its call and
 * returns the DAL's list as is. QuerySTBBysan picks one of the four single-criterion lookups
 * according to which of its arguments are empty strings.
 */
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class ProjectMaintainBll
    {
        private SqlServerDAL.ArchivesDal archivesdal = null;
        private SqlServerDAL.XmmxDal xmmxdal = null;
        public ProjectMaintainBll()
        {
            archivesdal = new SqlServerDAL.ArchivesDal();
            xmmxdal = new SqlServerDAL.XmmxDal();
        }

        /// <summary>
        /// 按省份查档案馆
        /// </summary>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QuerySTByProvice(string pcode)
        {

            List<V_ProjectCollectModel> archiveList = new List<V_ProjectCollectModel>();
            SqlServerDAL.V_ProjectCollectDAL archiveListdal = new SqlServerDAL.V_ProjectCollectDAL();
            archiveList = archiveListdal.QueryArchiveByProvi(pcode);
            return archiveList;

        }

        /// <summary>
        /// 按地区查档案馆
        /// </summary>
        /// <param name="cityName"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QuerySTByCityName(string cityName)
        {

            List<V_ProjectCollectModel> archiveList = new List<V_ProjectCollectModel>();
            SqlServerDAL.V_ProjectCollectDAL archiveListdal = new SqlServerDAL.V_ProjectCollectDAL();
            archiveList = archiveListdal.QueryArchiveBycityName(cityName);
            return archiveList;

        }


        public List<V_ProjectCollectModel> QuerySTByArchiName(string ArchiName)
        {

            List<V_ProjectCollectModel> archiveList = new List<V_ProjectCollectModel>();
            SqlServerDAL.V_ProjectCollectDAL archiveListdal = new SqlServerDAL.V_ProjectCollectDAL();
            archiveList = archiveListdal.QueryArchiveByArchiName(ArchiName);
            return archiveList;

        }
        /// <summary>
        /// 按项目名称查档案馆
        /// </summary>
        /// <param name="projID"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QuerySTByProjID(string projID)
        {
            List<V_ProjectCollectModel> archiveList = new List<V_ProjectCollectModel>();
            SqlServerDAL.V_ProjectCollectDAL archiveListdal = new SqlServerDAL.V_ProjectCollectDAL();
            archiveList = archiveListdal.QueryArchiveByProjID(projID);
            return archiveList;
        }
        /// <summary>
        /// 按三个条件查登记表
        /// </summary>
        /// <param name="provice"></param>
        /// <param name="dishi"></param>
        /// <param name="archiName"></param>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QuerySTBBysan(string provice, string dishi, string archiName, string projectID)
        {
            List<V_ProjectCollectModel> archiveList = new List<V_ProjectCollectModel>();
            SqlServerDAL.V_ProjectCollectDAL archiveListdal = new SqlServerDAL.V_ProjectCollectDAL();
            // The branches form a fixed chain, and only the last filled value is passed to the
            // DAL. The chain runs province alone, then city, then archive name, then project id.
            // Each later branch needs all earlier optional arguments non-empty, so dishi "" with
            // archiName set matches no branch and an empty list is returned. provice is never
            // checked, and a null argument compares unequal to "" and so counts as filled.
            if (dishi == "" && archiName == "" && projectID == "")
            {
                archiveList = archiveListdal.QueryArchiveByProvi(provice);
            }
            else if (dishi != "" && archiName == "" && projectID == "")
            {
                archiveList = archiveListdal.QueryArchiveBycityName(dishi);
            }
            else if (dishi != "" && archiName != "" && projectID == "")
            {
                archiveList = archiveListdal.QueryArchiveByArchiName(archiName);
            }
            else if (dishi != "" && archiName != "" && projectID != "")
            {
                archiveList = archiveListdal.QueryArchiveByProjID(projectID);
            }
            return archiveList;
        }
        //查询内容
        public List<XmmxModel> QueryByXmbh(string xmbh)
        {
            // Returns the detail rows for this Xmbh from a newly created XmmxDal.
            SqlServerDAL.XmmxDal xmbhdal = new SqlServerDAL.XmmxDal();
            List<XmmxModel> archiveList = xmbhdal.QueryByXmbh(xmbh);
            return archiveList;

        }

    }
}
