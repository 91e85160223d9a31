/*
 * Business layer for exporting and importing project data. It turns UI inputs, such as
 * comma-separated city names, lists of project numbers or lists of models already loaded, into
 * calls on several data-access objects, and returns their lists or a success flag. Export queries
 * take one of two forms. Some build a single quoted, comma-separated string of project numbers for
 * one DAL call. Others loop over a model list, query once per item using its project number and
 * the first four characters of its Sqrq text, and concatenate the results. Import methods insert
 * list items one at a time through the shared DataInOutDal instance, and the database and storage
 * methods pass their arguments straight through.
 */
using System;
using System.Collections.Generic;
using SqlServerDAL;
using Model;

namespace BLL
{
    public class DataInOutBll
    {
        /// <summary>
        /// Created in the constructor and shared by most export and all import methods; the other
        /// DAL fields are created inline with the object.
        /// </summary>
        private DataInOutDal datainoutdal;
        /// <summary>
        /// Used only by QueryXmmxByYearAndProvinceId.
        /// </summary>
        XmmxDal xmmxdal = new XmmxDal();
        /// <summary>
        /// Used only by QueryDataByTimeAndcity.
        /// </summary>
        ProjectCollectDal projectcollectdal = new ProjectCollectDal();
        /// <summary>
        /// Used by QueryAfterPjByTimeAndcity and QueryAfterpjByYear.
        /// </summary>
        private AfterpjDal afterpjdal = new AfterpjDal();
        private ImportantFileDal importantfiledal = new ImportantFileDal();

        public DataInOutBll()
        {
            datainoutdal = new DataInOutDal();
        }

        //导出
        public List<CityModel> QueryCity(string provincecode)
        {
            // A new CityDal is created on each call, so nothing is cached between calls.
            CityDal citydal = new CityDal();
            return citydal.QueryCity(provincecode);
        }

        /// <summary>
        /// Builds the filter description for ExportGroupQuery: namelist records which filters are
        /// active ("cityname", then "year"), and citynamelist carries the trimmed city names. For
        /// example, cityname " A, B" with an empty year gives namelist ["cityname"] and
        /// citynamelist ["A","B"].
        /// </summary>
        public List<V_ProjectCityModel> QueryDataByTimeAndcity(string cityname, string year)
        {
            List<string> citynamelist = new List<string>();
            List<string> namelist = new List<string>();
            // Split runs before the length check, so cityname must not be null; an empty string
            // yields one empty element, which is ignored because the branch below is skipped.
            string[] citys = cityname.Split(',');

            if (cityname.Length > 0)
            {
                namelist.Add("cityname");
                foreach (var name in citys)
                {
                    citynamelist.Add(name.Trim());
                }
            }
            // Only the presence of year is recorded in namelist, and the value itself is passed on
            // unchanged; a null year throws here.
            if (year.Length > 0)
            {
                namelist.Add("year");
            }

            List<V_ProjectCityModel> v_projecttList = projectcollectdal.ExportGroupQuery(namelist, citynamelist, year);
            return v_projecttList;
        }

        /// <summary>
        /// Builds its filters exactly as QueryDataByTimeAndcity does, but queries through the
        /// afterpj data-access object and returns province-level afterpj rows.
        /// </summary>
        public List<V_AfterpjProvinceModel> QueryAfterPjByTimeAndcity(string cityname, string year)
        {
            List<string> citynamelist = new List<string>();
            List<string> namelist = new List<string>();
            string[] citys = cityname.Split(',');

            if (cityname.Length > 0)
            {
                namelist.Add("cityname");
                foreach (var name in citys)
                {
                    citynamelist.Add(name.Trim());
                }
            }
            if (year.Length > 0)
            {
                namelist.Add("year");
            }
            List<V_AfterpjProvinceModel> v_afterpjList = afterpjdal.ExportGroupQuery(namelist, citynamelist, year);
            return v_afterpjList;
        }

        /// <summary>
        /// Turns the list into one SQL-quoted string: each value has its single quotes doubled and
        /// is wrapped in quotes, with "','" between items, so ["A","O'B"] becomes 'A','O''B'. Null
        /// items become empty quoted values. On an empty list the loop never runs and the string
        /// stays a lone quote.
        /// </summary>
        public List<XmmxModel> QueryByXmbhIdListToList(List<string> xmmb)
        {
            string Xmbh = "'";
            for (int i = 0; i < xmmb.Count; i++)
            {
                if (i == xmmb.Count - 1)
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "'";
                }
                else
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "','";
                }
            }
            return datainoutdal.QueryByXmbhTOList(Xmbh);
        }

        /// <summary>
        /// Builds the same quoted list as QueryByXmbhIdListToList and hands it to a different DAL
        /// query.
        /// </summary>
        public List<XmmxModel> QueryByXmbhIdList(List<string> xmmb)
        {
            string Xmbh = "'";
            for (int i = 0; i < xmmb.Count; i++)
            {
                if (i == xmmb.Count - 1)
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "'";
                }
                else
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "','";
                }
            }
            return datainoutdal.QueryByXmbhIdList(Xmbh);
        }

        /// <summary>
        /// Uses the same quoted-list building as QueryByXmbhIdListToList; the string goes to the
        /// spending query.
        /// </summary>
        public List<SpendinglistModel> QuerySpendingByXmbh(List<string> xmmb)
        {
            string Xmbh = "'";
            for (int i = 0; i < xmmb.Count; i++)
            {
                if (i == xmmb.Count - 1)
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "'";
                }
                else
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "','";
                }
            }
            return datainoutdal.QuerySpendingByXmbh(Xmbh);
        }

        /// <summary>
        /// Uses the same quoted-list building as QueryByXmbhIdListToList; the string goes to the
        /// task-divide query.
        /// </summary>
        public List<TaskdivideModel> QuerytaskdivideByXmbh(List<string> xmmb)
        {
            string Xmbh = "'";
            for (int i = 0; i < xmmb.Count; i++)
            {
                if (i == xmmb.Count - 1)
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "'";
                }
                else
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "','";
                }
            }
            return datainoutdal.QuerytaskdivideByXmbh(Xmbh);
        }

        /// <summary>
        /// Uses the same quoted-list building as QueryByXmbhIdListToList; the string goes to the
        /// project-summary query.
        /// </summary>
        public List<ProjectSummaryModel> QueryprojcetSummaryByXmbh(List<string> xmmb)
        {
            string Xmbh = "'";
            for (int i = 0; i < xmmb.Count; i++)
            {
                if (i == xmmb.Count - 1)
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "'";
                }
                else
                {
                    Xmbh = Xmbh + (xmmb[i] ?? "").Replace("'", "''") + "','";
                }
            }
            return datainoutdal.QueryprojcetSummaryByXmbh(Xmbh);
        }

        /// <summary>
        /// Runs one DAL query per input model, keyed by its trimmed project number and the first
        /// four characters of its trimmed Sqrq text, and appends each result in input order, so
        /// duplicate inputs give duplicated rows. Xmbh and Sqrq must be non-null and Sqrq must be
        /// at least four characters long, otherwise ToString or Substring throws and nothing is
        /// returned.
        /// </summary>
        public List<XmmxModel> QueryByXmbhAndSqrqModel(List<XmmxModel> xmmxList)
        {
            List<XmmxModel> allxmmxModelList = new List<XmmxModel>();
            for (int i = 0; i < xmmxList.Count; i++)
            {
                List<XmmxModel> onexmmxModelList = new List<XmmxModel>();
                string strXmbh = xmmxList[i].Xmbh.ToString().Trim();
                string strSqrq = xmmxList[i].Sqrq.ToString().Trim().Substring(0, 4);
                onexmmxModelList = datainoutdal.QueryByXmbhAndSqrqModel(strXmbh, strSqrq);
                allxmmxModelList.AddRange(onexmmxModelList);
            }
            return allxmmxModelList;
        }

        /// <summary>
        /// Uses the same per-item query and concatenation as QueryByXmbhAndSqrqModel, against
        /// spending rows.
        /// </summary>
        public List<SpendinglistModel> QuerySpendingByXmbhAndSqrq(List<XmmxModel> xmmxList)
        {
            List<SpendinglistModel> allspendinglistModelList = new List<SpendinglistModel>();
            for (int i = 0; i < xmmxList.Count; i++)
            {
                List<SpendinglistModel> onespendinglistModelList = new List<SpendinglistModel>();
                string strXmbh = xmmxList[i].Xmbh.ToString().Trim();
                string strSqrq = xmmxList[i].Sqrq.ToString().Trim().Substring(0, 4);
                onespendinglistModelList = datainoutdal.QuerySpendingByXmbhAndSqrq(strXmbh, strSqrq);
                allspendinglistModelList.AddRange(onespendinglistModelList);
            }
            return allspendinglistModelList;
        }

        /// <summary>
        /// Uses the same per-item query and concatenation as QueryByXmbhAndSqrqModel, against
        /// task-divide rows.
        /// </summary>
        public List<TaskdivideModel> QuerytaskdivideByXmbhAndSqrq(List<XmmxModel> xmmxList)
        {
            List<TaskdivideModel> allTaskdivideModelList = new List<TaskdivideModel>();
            for (int i = 0; i < xmmxList.Count; i++)
            {
                List<TaskdivideModel> oneTaskdivideModelList = new List<TaskdivideModel>();
                string strXmbh = xmmxList[i].Xmbh.ToString().Trim();
                string strSqrq = xmmxList[i].Sqrq.ToString().Trim().Substring(0, 4);
                oneTaskdivideModelList = datainoutdal.QuerytaskdivideByXmbhAndSqrq(strXmbh, strSqrq);
                allTaskdivideModelList.AddRange(oneTaskdivideModelList);
            }
            return allTaskdivideModelList;
        }
        /// <summary>
        /// Uses the same per-item query and concatenation as QueryByXmbhAndSqrqModel, against task
        /// budget rows.
        /// </summary>
        public List<TaskBudGetingModel> QueryTaskBudgetByXmbhAndSqrq(List<XmmxModel> xmmxList)
        {
            List<TaskBudGetingModel> allTaskBudgetingModelList = new List<TaskBudGetingModel>();
            for (int i = 0; i < xmmxList.Count; i++)
            {
                List<TaskBudGetingModel> oneTaskBudgetingModelList = new List<TaskBudGetingModel>();
                string strXmbh = xmmxList[i].Xmbh.ToString().Trim();
                string strSqrq = xmmxList[i].Sqrq.ToString().Trim().Substring(0, 4);
                oneTaskBudgetingModelList = datainoutdal.QueryTaskBudgetByXmbhAndSqrq(strXmbh, strSqrq);
                allTaskBudgetingModelList.AddRange(oneTaskBudgetingModelList);
            }
            return allTaskBudgetingModelList;
        }

        /// <summary>
        /// Uses the same per-item query and concatenation as QueryByXmbhAndSqrqModel, against
        /// project-summary rows.
        /// </summary>
        public List<ProjectSummaryModel> QueryprojcetSummaryByXmbhAndSqrq(List<XmmxModel> xmmxList)
        {
            List<ProjectSummaryModel> allProjectSummaryModelList = new List<ProjectSummaryModel>();
            for (int i = 0; i < xmmxList.Count; i++)
            {
                List<ProjectSummaryModel> oneProjectSummaryModelList = new List<ProjectSummaryModel>();
                string strXmbh = xmmxList[i].Xmbh.ToString().Trim();
                string strSqrq = xmmxList[i].Sqrq.ToString().Trim().Substring(0, 4);
                oneProjectSummaryModelList = datainoutdal.QueryprojcetSummaryByXmbhAndSqrq(strXmbh, strSqrq);
                allProjectSummaryModelList.AddRange(oneProjectSummaryModelList);
            }
            return allProjectSummaryModelList;
        }

        /// <summary>
        /// Queries once per afterpj model, passing the whole model to the DAL, and concatenates the
        /// results in input order; an empty input returns an empty list.
        /// </summary>
        public List<AfterpjModel> QueryAfterpjByName(List<AfterpjModel> afterpjList)
        {
            List<AfterpjModel> oneafterpjList = new List<AfterpjModel>();
            List<AfterpjModel> allafterpjList = new List<AfterpjModel>();
            for (int i = 0; i < afterpjList.Count; i++)
            {
                oneafterpjList = datainoutdal.QueryAfterpjByName(afterpjList[i]);
                allafterpjList.AddRange(oneafterpjList);
            }
            return allafterpjList;
        }

        /// <summary>
        /// For each item, queries project summaries by its trimmed Xmmc and Year text and
        /// concatenates the results; Xmmc and Year must be non-null or ToString throws.
        /// </summary>
        public List<ProjectSummaryModel> projectsummaryByNameAndYear(List<ProjectSummaryModel> projectsummaryList)
        {
            ProjectSummaryDal projectsummarydal = new ProjectSummaryDal();
            List<ProjectSummaryModel> oneprojectsummaryList = new List<ProjectSummaryModel>();
            List<ProjectSummaryModel> allprojectsummaryList = new List<ProjectSummaryModel>();

            for (int i = 0; i < projectsummaryList.Count; i++)
            {
                string xmmc = projectsummaryList[i].Xmmc.ToString().Trim();
                string year= projectsummaryList[i].Year.ToString().Trim();
                oneprojectsummaryList = projectsummarydal.QueryProjectByAfter(xmmc, year);
                allprojectsummaryList.AddRange(oneprojectsummaryList);
            }
            return allprojectsummaryList;
        }

        /// <summary>
        /// This and the next three methods pass straight through to DataInOutDal; the flag comes
        /// from the DAL unchanged.
        /// </summary>
        public bool CreateDataBase(string wenjian, string datasource, string password)
        {
            return datainoutdal.CreateDataBase(wenjian, datasource, password);
        }

        public bool LinkDataBase(string datasource, string password)
        {
            return datainoutdal.LinkDataBase(datasource, password);
        }

        public bool CreateStorage(string StorageFile, string StorageDataSource, string password)
        {
            return datainoutdal.CreateStorage(StorageFile, StorageDataSource, password);
        }

        public bool LinkStorage(string StorageDataSource, string password)
        {
            return datainoutdal.LinkStorage(StorageDataSource, password);
        }

        //导入
        public bool Insertxmmx(List<XmmxModel> xmmxList)
        {
            // Inserts items one by one in list order. The first exception stops the loop and makes
            // the method return false, while rows inserted before it stay inserted. An empty list
            // returns true without touching the DAL.
            try
            {
                if (xmmxList.Count > 0)
                {
                    for (int i = 0; i < xmmxList.Count; i++)
                    {
                        datainoutdal.Insertxmmx(xmmxList[i]);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same insert loop and failure handling as Insertxmmx, for project summaries.
        /// </summary>
        public bool InsertProjectSummary(List<ProjectSummaryModel> projectsummaryList)
        {
            try
            {
                if (projectsummaryList.Count > 0)
                {
                    for (int i = 0; i < projectsummaryList.Count; i++)
                    {
                        datainoutdal.InsertProjectSummary(projectsummaryList[i]);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same insert loop and failure handling as Insertxmmx, for spending rows.
        /// </summary>
        public bool InsertSpendinglist(List<SpendinglistModel> spendinglist)
        {
            try
            {
                if (spendinglist.Count > 0)
                {
                    for (int i = 0; i < spendinglist.Count; i++)
                    {
                        datainoutdal.Insertspendinglist(spendinglist[i]);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the other insert methods, this one has no catch: a DAL exception propagates to
        /// the caller, and otherwise the result is always true.
        /// </summary>
        public bool InsertAfterpj(List<AfterpjModel> afterpjList)
        {
            if (afterpjList.Count > 0)
            {
                for (int i = 0; i < afterpjList.Count; i++)
                {
                    datainoutdal.Insertafterpj(afterpjList[i]);
                }
            }
            return true;

        }

        /// <summary>
        /// Uses the same insert loop and failure handling as Insertxmmx, for task-divide rows.
        /// </summary>
        public bool InsertTaskdivide(List<TaskdivideModel> taskdivideList)
        {
            try
            {
                if (taskdivideList.Count > 0)
                {
                    for (int i = 0; i < taskdivideList.Count; i++)
                    {
                        datainoutdal.Inserttaskdivide(taskdivideList[i]);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same insert loop and failure handling as Insertxmmx.
        /// </summary>
        public bool InsertTaskBudGet(List<TaskBudGetingModel> taskBudgetList)
        {
            try
            {
                if (taskBudgetList.Count > 0)
                {
                    for (int i = 0; i < taskBudgetList.Count; i++)
                    {
                        datainoutdal.Inserttaskdivide(taskBudgetList[i]);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passes the whole list to the DAL in one call and returns the DAL's flag.
        /// </summary>
        public bool insertCbEncryptionExport(List<CbxmmxbModel> cbList)
        {
            return datainoutdal.InsertXmDcXx(cbList);
        }

        /// <summary>
        /// Does the same thing as InsertProjectSummary: every item goes through the same DAL
        /// insert.
        /// </summary>
        public bool InsertProjectAfter(List<ProjectSummaryModel> projectsummaryList)
        {
            try
            {
                if (projectsummaryList.Count > 0)
                {
                    for (int i = 0; i < projectsummaryList.Count; i++)
                    {
                        datainoutdal.InsertProjectSummary(projectsummaryList[i]);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creates its own ImportantFileDal on each call instead of using the field.
        /// </summary>
        public List<ImportantFileModel> QueryImportantFile(string year)
        {
            ImportantFileDal importantdal = new ImportantFileDal();
            return importantdal.QueryFileByYear(year);
        }

        /// <summary>
        /// Uses the same insert loop and failure handling as Insertxmmx, for important-file
        /// records.
        /// </summary>
        public bool InsertImportantFile(List<ImportantFileModel> importantFileList)
        {
            try
            {
                if (importantFileList.Count > 0)
                {
                    for (int i = 0; i < importantFileList.Count; i++)
                    {
                        datainoutdal.InsertImportantFile(importantFileList[i]);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Passes year and province id straight to the xmmx export query.
        /// </summary>
        public List<XmmxModel> QueryXmmxByYearAndProvinceId(string year, string provinceid)
        {
            return xmmxdal.QueryAllExport(year, provinceid);
        }

        public List<AfterpjModel> QueryAfterpjByYear(string year, string provinceid)
        {
            return afterpjdal.QueryForExpert(year, provinceid);
        }

        /// <summary>
        /// Stamps every item with one timestamp taken before the loop, so all rows in a batch share
        /// the same value; DateTime.Now.ToString() formats it using the current culture. Items are
        /// changed in place, there is no catch, and the result is true unless an insert throws.
        /// </summary>
        public bool InsertExport(List<ExportModel> exportList)
        {
            string time = System.DateTime.Now.ToString();
            for (int i = 0; i < exportList.Count; i++)
            {
                exportList[i].Timestamp = time;
                datainoutdal.InsertExport(exportList[i]);
            }
            return true;
        }
    }
}
