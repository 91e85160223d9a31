/*
 * Turns comma-separated filter strings into lists and passes them to ProjectCollectDal queries
 * over project collection records. Each non-empty filter is split on commas and, in most methods,
 * trimmed entry by entry. For the grouped queries, the name of each active filter is also
 * collected in a list, so the DAL receives which conditions apply along with their values. Text
 * labels for project type and review result are mapped to integer codes here, and two helpers
 * convert between type names and codes.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class ProjectCollectBLL
    {
        /// <summary>
        /// A single DAL instance is shared by every query method of this object.
        /// </summary>
        SqlServerDAL.ProjectCollectDal projectdal = new SqlServerDAL.ProjectCollectDal();

        /// <summary>
        /// 所有项目信息
        /// </summary>
        /// <returns></returns>
        public List<V_ProjectCollectModel> queryAllProjectCollect(string provence)
        {
            List<string> acodes = new List<string>();
            // An empty province string leaves acodes empty, and a null one throws on Length. "11,
            // 12" becomes ["11","12"], and a trailing comma adds an empty entry.
            if (provence.Length > 0)
            {
                string[] dcodelist = provence.Split(',');
                foreach (string d in dcodelist)
                {
                    acodes.Add(d.Trim());
                }
            }
            List<V_ProjectCollectModel> archiveList = projectdal.SelectAllProject(acodes);
            return archiveList;
        }

        /// <summary>
        /// 组合条件查询，可多选
        /// </summary>
        /// <param name="provence">省份</param>
        /// <param name="year">年度</param>
        /// <param name="objectType">项目类型</param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QueryProjectCollect(string provence, string year, string objectType, string strResult)
        {
            List<string> acodes = new List<string>();
            List<string> str_year = new List<string>();
            List<string> str_pjname = new List<string>();
            List<string> str_strResult = new List<string>();
            // Names the active filters for GroupQueryNew. A filter contributes its name only when
            // its string is non-empty, so a call with all strings empty passes an empty list.
            List<string> sqlParam = new List<string>();
            if (provence.Length > 0)
            {
                sqlParam.Add("citycode");


                string[] dcodelist = provence.Split(',');
                foreach (string d in dcodelist)
                {
                    acodes.Add(d.Trim());
                }
            }
            if (year.Length > 0)
            {
                sqlParam.Add("year");

                string[] dcodelist = year.Split(',');
                foreach (string d in dcodelist)
                {
                    str_year.Add(d.Trim());
                }
            }
            if (objectType.Length > 0)
            {
                sqlParam.Add("pjname");

                string[] dcodelist = objectType.Split(',');
                foreach (string d in dcodelist)
                {
                    // Type names are added without trimming, unlike the other filters, so a space
                    // after a comma stays part of the value.
                    str_pjname.Add(d);
                }
            }
            if (strResult.Length > 0)
            {

                string[] dcodelist = strResult.Split(',');
                foreach (string d in dcodelist)
                {
                    str_strResult.Add(d.Trim());
                }
            }
            List<Model.V_ProjectCollectModel> archiveList = projectdal.GroupQueryNew(sqlParam, acodes, str_year, str_pjname);
            return archiveList;
        }

        /// <summary>
        /// 按就是行业和地区查询
        /// </summary>
        /// <param name="provence"></param>
        /// <param name="year"></param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> queryByProvencYearObjectType(string provence, string year, string objectType)
        {
            V_ProjectCollectModel projectModel = new V_ProjectCollectModel();
            // Builds a single-value filter model; no comma splitting happens, so each argument is
            // taken as one value.
            projectModel.Cityname = provence.Trim();
            projectModel.Year = year.Trim();
            // objectType must be a numeric string after trimming. Convert.ToInt32 throws
            // FormatException otherwise, including for an empty string.
            projectModel.Pjcode = System.Convert.ToInt32(objectType.Trim());
            List<V_ProjectCollectModel> achiveList = projectdal.SelectProjectByPnameYearType(projectModel);
            return achiveList;

        }

        /// <summary>
        /// 按名称查询
        /// </summary>
        /// <param name="JuNames"></param>
        /// <param name="strYear"></param>
        /// <param name="strObjectType"></param>
        /// <param name="strResult"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> queryByGuName(string JuNames, string strYear, string strObjectType, string strResult)
        {

            List<string> str_year = new List<string>();
            List<string> str_objectType = new List<string>();
            List<string> str_Result = new List<string>();
            List<string> str_JuName = new List<string>();
            // Only JuNames is checked for null or empty. The other string arguments are read
            // through Length and must be non-null.
            if (!string.IsNullOrEmpty(JuNames))
            {
                string[] dcodelist = JuNames.Split(',');
                if (dcodelist.Length > 0)
                {
                    foreach (string d in dcodelist)
                    {
                        str_JuName.Add(d.Trim());
                    }
                }
            }


            if (strYear.Length > 0)
            {

                string[] dcodelist = strYear.Split(',');
                foreach (string d in dcodelist)
                {
                    str_year.Add(d.Trim());
                }
            }
            if (strObjectType.Length > 0)
            {

                string[] dcodelist = strObjectType.Split(',');
                foreach (string d in dcodelist)
                {
                    str_objectType.Add(d.Trim());
                }
            }
            if (strResult.Length > 0)
            {

                string[] dcodelist = strResult.Split(',');
                foreach (string d in dcodelist)
                {
                    str_Result.Add(d.Trim());
                }
            }
            List<V_ProjectCollectModel> archiveList = projectdal.SelectProjectByJuName(str_JuName, str_year, str_objectType);
            return archiveList;
        }

        /// <summary>
        /// 高级查询
        /// </summary>
        /// <param name="provence"></param>
        /// <param name="year"></param>
        /// <param name="objectType"></param>
        /// <param name="psjg"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QueryXMMX(string provence, string year, string objectType, string psjg)
        {
            List<string> acodes = new List<string>();
            List<string> str_year = new List<string>();
            List<int> int_Type = new List<int>();
            List<int> int_psjg = new List<int>();
            List<string> str = new List<string>();
            // Filter names here are cityname and pjcode, not the citycode and pjname used by
            // QueryProjectCollect. GroupQueryDetail receives type and result as integer lists.
            if (provence.Length > 0)
            {
                str.Add("cityname");
                string[] dcodelist = provence.Split(',');
                foreach (string d in dcodelist)
                {
                    acodes.Add(d.Trim());
                }
            }
            if (year.Length > 0)
            {
                str.Add("year");

                string[] dcodelist = year.Split(',');
                foreach (string d in dcodelist)
                {
                    str_year.Add(d.Trim());
                }
            }

            if (objectType.Length > 0)
            {
                str.Add("pjcode");

                string[] dcodelist = objectType.Split(',');
                foreach (string d in dcodelist)
                {
                    // The first listed type label gives 1, the second 2 and the third 3. Any other
                    // text, including an empty entry, gives 4.
                    if (d.Trim() == "国家重点档案目录基础体系建设项目".Trim())
                    {
                        int_Type.Add(1);
                    }
                    else if (d.Trim() == "中央组织和确定的重大专题开发项目".Trim())
                    {
                        int_Type.Add(2);
                    }
                    else if (d.Trim() == "围绕国家档案局提出选题方向和社会关切的专题开发项目".Trim())
                    {
                        int_Type.Add(3);
                    }
                    else
                    {
                        int_Type.Add(4);
                    }
                }
            }
            if (psjg.Length > 0)
            {
                str.Add("psjg");

                string[] dcodelist = psjg.Split(',');
                foreach (string d in dcodelist)
                {
                    // Review results map the same way: the three known labels become 1, 2 and 3,
                    // and anything else becomes 4.
                    if (d.Trim() == "同意立项".Trim())
                    {
                        int_psjg.Add(1);
                    }
                    else if (d.Trim() == "调整后立项".Trim())
                    {
                        int_psjg.Add(2);
                    }
                    else if (d.Trim() == "不予立项".Trim())
                    {
                        int_psjg.Add(3);
                    }
                    else
                    {
                        int_psjg.Add(4);
                    }
                }
            }
            List<Model.V_ProjectCollectModel> archiveList = projectdal.GroupQueryDetail(str, acodes, str_year, int_Type, int_psjg);
            return archiveList;
        }

        public List<V_ProjectCollectModel> QueryAllXMMX()
        {
            List<Model.V_ProjectCollectModel> archiveList = projectdal.QueryAllXMMX();
            return archiveList;
        }

        /// <summary>
        /// Only codes 2, 3 and 4 have names. Any other code, including 1, returns an empty string.
        /// </summary>
        public string CodeToName(long code)
        {
            if (code==2)
            {
                return "中央组织和确定的重大专题开发项目";
            }
            else if (code==3)
            {
                return "围绕国家档案局提出选题方向和社会关切的专题开发项目";
            }
            else if (code == 4)
            {
                return "区域性国家重点档案保护中心建设项目";
            }
            return "";
        }

        /// <summary>
        /// Trims the input and returns 2, 3 or 4 for the three known names, otherwise 0. The label
        /// QueryXMMX maps to 1 has no entry here and yields 0. The name returned for code 4 is not
        /// among QueryXMMX's three labels, so it also lands on 4 there.
        /// </summary>
        public int projectNameToCode(string objectName)
        {
            if (objectName.Trim() == "中央组织和确定的重大专题开发项目")
            {
                return 2;
            }
            if (objectName.Trim() == "围绕国家档案局提出选题方向和社会关切的专题开发项目")
            {
                return 3;
            }
            if (objectName.Trim() == "区域性国家重点档案保护中心建设项目")
            {
                return 4;
            }
            return 0;
        }
    }
}
