/*
 * Turns the comma-separated filter strings from the post-evaluation summary screens into column,
 * value, year and result lists, then hands them to AfterpjProvinceDal's group queries. Each filter
 * is added only when its string is non-empty, so an empty filter leaves that column out of the
 * query. Result labels are turned into the same 0/1 flag that jieguoIDtoName turns back into
 * labels.
 */
using System;
using System.Collections.Generic;
using Model;
using SqlServerDAL;
namespace BLL
{
    public class AfterpjProvinceBll
    {
        private AfterpjProvinceDal afterPvovinceDal = new AfterpjProvinceDal();
        public string jieguoIDtoName(long i)
        {
            // 0 maps to the fail label, and every other value, including negatives, maps to the
            // pass label.
            if (i == 0) { return "不通过"; } else { return "通过"; }
        }

        public List<V_AfterpjProvinceModel> queryAllHBZ()
        {
            return afterPvovinceDal.GroupQueryAllAfterDetail();
        }

        public List<V_AfterpjProvinceModel> QueryHBZCollect(string provence, string year, string jieguo)
        {
            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            List<string> yearlist = new List<string>();
            // Split runs before the length check, but an empty string adds no column and no
            // values. Province values are trimmed and year entries are not, so "a, b" gives the
            // values a and b, while "y1, y2" keeps " y2" with its leading space.
            string[] provencelist = provence.Split(',');
            if (provence.Length > 0)
            {
                columns.Add("jucode");
                foreach (string pr in provencelist)
                {
                    values.Add(pr.Trim());
                }
            }
            string[] years = year.Split(',');
            if (year.Length > 0)
            {
                columns.Add("year");
                foreach (string ye in years)
                {
                    yearlist.Add(ye);
                }
            }
            List<V_AfterpjProvinceModel> BACBProject = afterPvovinceDal.AfterProGroupQuery(columns, values, yearlist);
            return BACBProject;
        }


        /// <summary>
        /// 查询按钮状态
        /// </summary>
        /// <param name="provence"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public List<V_AfterpjProvinceModel> queryBtnQuery(string provence,string year)
        {
            // The province string goes into Juname whole and is not split, unlike the year string
            // below.
            V_AfterpjProvinceModel afterinfo = new V_AfterpjProvinceModel();
            afterinfo.Juname = provence;
            List<string> yearlist = new List<string>();
            string[] years = year.Split(',');
            if (year.Length > 0)
            {
                foreach(string ye in years)
                {
                    yearlist.Add(ye);
                }
            }
            return afterPvovinceDal.AfterDetailGroupQuery(afterinfo, yearlist);
        }





        public List<V_AfterpjProvinceModel> QueryHBZAllDetailCollect()
        {
           return afterPvovinceDal.queryAfterAllDetail();
        }

        public List<V_AfterpjProvinceModel> QueryHBZDetailCollect(string provence,string year,string jieguo)
        {
            List<string> columns = new List<string>();
            List<string> values = new List<string>();
            List<int> psbjlist = new List<int>();
            List<string> yearlist = new List<string>();
            string[] provencelist = provence.Split(',');
            if (provence.Length > 0)
            {
                columns.Add("cityname");
                foreach (string pr in provencelist)
                {
                    values.Add(pr.Trim());
                }
            }
            string[] years = year.Split(',');
            if (year.Length > 0)
            {
                // The year filter is a substring expression over atime rather than a plain column
                // name; it is passed as text for the DAL to place in its query.
                columns.Add("substr(atime,0,5)");
                foreach (string ye in years)
                {
                    yearlist.Add(ye);
                }
            }
            // Each token that equals the pass label after trimming becomes 1, and anything else,
            // including misspellings, becomes 0. For example, "通过, x" gives [1, 0].
            string[] jgs = jieguo.Split(',');
            if (jieguo.Length > 0)
            {
                columns.Add("psbj");
                foreach (string jg in jgs)
                {
                    if (jg.Trim() == "通过")
                    {
                        psbjlist.Add(1);
                    }
                    else
                    {
                        psbjlist.Add(0);
                    }
                }
            }
            List<V_AfterpjProvinceModel> BACBProject = afterPvovinceDal.frmAfterDetailGroupQuery(columns, values, yearlist, psbjlist);
            return BACBProject;
        }

    }
}
