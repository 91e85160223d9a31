/*
 * Builds filter lists for CbxmmxbDal queries over archive-arrangement project records and returns
 * the results. Comma-separated province and year strings are split and trimmed. Each active filter
 * adds its column name to a parameter list, and project-state arguments become lists of state
 * codes. Most other methods forward their arguments to a single DAL call, and one CbxmmxbDal field
 * is shared by all methods.
 */
using System;
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class StorageBll
    {
        SqlServerDAL.CbxmmxbDal cbxmmxdal = new SqlServerDAL.CbxmmxbDal();
        /// <summary>
        /// 目录统计多条件组合查询
        /// </summary>
        public List<CbxmmxbModel> GroupQuery(string provenc, string year, int yidongjie, int weidongjie, string provinceid)
        {
            List<string> sqlparam = new List<string>();
            List<string> code = new List<string>();
            List<string> years = new List<string>();
            List<int> state = new List<int>();
            // Province codes filter on j.id here, while GroupDetailQuery uses cityname. An empty
            // string skips the filter, and a null one throws on Length.
            if (provenc.Length > 0)
            {
                sqlparam.Add("j.id");
                string[] dcodelist = provenc.Split(',');
                foreach (string d in dcodelist)
                {
                    code.Add(d.Trim());
                }
            }
            if (year.Length > 0)
            {
                sqlparam.Add("zynf");
                string[] dcodelist = year.Split(',');
                foreach (string d in dcodelist)
                {
                    years.Add(d.Trim());
                }
            }
            // Each flag equal to 1 adds its state: yidongjie adds 1, weidongjie adds 0, and both
            // give [1, 0]. With neither flag set, no bz name is passed and the state list stays
            // empty.
            if (yidongjie == 1 || weidongjie == 1)
            {
                sqlparam.Add("bz");
                if (yidongjie == 1)
                {
                    state.Add(1);
                }
                if (weidongjie == 1)
                {
                    state.Add(0);
                }
            }

            List<Model.CbxmmxbModel> cbxmmxModel = cbxmmxdal.QueryXMByItem(sqlparam, code, years, state, provinceid);
            return cbxmmxModel;
        }


        //state 0 未编 1已编  2 未接收
        public List<CbxmmxbModel> GroupQuery(string provenc, string year, int xmState, string provinceid)
        {
            List<string> sqlparam = new List<string>();
            List<string> code = new List<string>();
            List<string> years = new List<string>();
            List<int> state = new List<int>();
            if (provenc.Length > 0)
            {
                sqlparam.Add("j.id");
                string[] dcodelist = provenc.Split(',');
                foreach (string d in dcodelist)
                {
                    code.Add(d.Trim());
                }
            }
            if (year.Length > 0)
            {
                sqlparam.Add("zynf");
                string[] dcodelist = year.Split(',');
                foreach (string d in dcodelist)
                {
                    years.Add(d.Trim());
                }
            }
            // This overload always adds the bz filter. xmState 3 expands to states 0, 1 and 2. Any
            // other value, even one outside 0 to 2, is passed alone.
            sqlparam.Add("bz");
            if (xmState != 3)
            {
                state.Add(xmState);
            }
            else
            {
                state.Add(0);
                state.Add(1);
                state.Add(2);
            }

            List<Model.CbxmmxbModel> cbxmmxModel = cbxmmxdal.QueryXMByItem(sqlparam, code, years, state, provinceid);
            return cbxmmxModel;
        }

        /// <summary>
        /// 目录统计--详情
        /// </summary>
        /// <param name="provenc"></param>
        /// <param name="year"></param>
        /// <param name="yidongjie"></param>
        /// <param name="weidongjie"></param>
        /// <returns></returns>
        public List<CbxmmxbModel> GroupDetailQuery(string provenc, string year, int yidongjie, int weidongjie)
        {
            List<string> sqlparam = new List<string>();
            List<string> code = new List<string>();
            List<string> years = new List<string>();
            List<int> state = new List<int>();

            if (provenc.Length > 0)
            {
                sqlparam.Add("cityname");
                string[] dcodelist = provenc.Split(',');
                foreach (string d in dcodelist)
                {
                    code.Add(d.Trim());
                }
            }

            if (year.Length > 0)
            {
                sqlparam.Add("zynf");
                string[] dcodelist = year.Split(',');
                foreach (string d in dcodelist)
                {
                    years.Add(d.Trim());
                }
            }
            if (yidongjie == 1 || weidongjie == 1)
            {
                sqlparam.Add("bz");
                if (yidongjie == 1)
                {
                    state.Add(1);
                }
                if (weidongjie == 1)
                {
                    state.Add(0);
                }
            }
            // Unlike GroupQuery, no province id is passed to the DAL.
            return cbxmmxdal.QueryXMDetialItem(sqlparam, code, years, state);
        }

        /// <summary>
        /// 单查多条码对应档案整理项目
        /// </summary>
        /// <returns></returns>
        public List<CbxmmxbModel> queryAllCbx()
        {
            return cbxmmxdal.QueryALLXMDetial();
        }

        /// <summary>
        /// 目录统计分组查询
        /// </summary>
        /// <returns></returns>
        public List<CbxmmxbModel> queryAllGroup()
        {
            return cbxmmxdal.QueryALLXM();
        }
        public List<CbxmmxbModel> queryAllGroup(string provinceid)
        {
            return cbxmmxdal.QueryALLXM(provinceid);
        }

        /// <summary>
        /// 根据省编码查立项项目
        /// </summary>
        /// <returns></returns>
        public List<CbxmmxbModel> queryAllXMMX(string provinceid)
        {
            return cbxmmxdal.queryXmByprovinceId(provinceid);
        }

        public List<CbxmmxbModel> queryAllXMMXAndYear(string provinceid)
        {
            return cbxmmxdal.queryXmByprovinceIdAndYear(provinceid);
        }

        public bool queryCbxmByGjzddaml(string xmmc)
        {
            return cbxmmxdal.queryXmByxmmc(xmmc);
        }

        public List<CbxmmxbModel> queryDetail(string provence, string year, int state)
        {
            return cbxmmxdal.QueryXMDetial(provence, year, state);
        }

        public List<CbxmmxbModel> queryDetailX(string cityid, string year, int xmState)
        {
            List<string> years = new List<string>();
            List<int> state = new List<int>();
            if (year.Length > 0)
            {
                string[] dcodelist = year.Split(',');
                foreach (string d in dcodelist)
                {
                    years.Add(d.Trim());
                }
            }
            // Uses the same state expansion as the four-argument GroupQuery, but builds no
            // filter-name list and passes cityid as one unsplit value.
            if (xmState == 3)
            {
                state.Add(0);
                state.Add(1);
                state.Add(2);
            }
            else
            {
                state.Add(xmState);
            }
            return cbxmmxdal.QueryXMDetial(cityid, years, state);
        }

        public List<string> QueryXMBHbyArchiCode(string archiCode)
        {
            return cbxmmxdal.QueryXMBHbyArchiveCode(archiCode);
        }
        public List<CbxmmxbModel> queryCbxmByArchiCode(string archiveCode)
        {
            return cbxmmxdal.queryCbxmByArchiCode(archiveCode);
        }
        /// <summary>
        /// 查询档案整理项目数量
        /// </summary>
        /// <returns></returns>
        public List<CbxmmxbModel> queryAllCbxm()
        {
            return cbxmmxdal.queryAllCbxm();
        }
        /// <summary>
        /// 根据年度查询档案整理项目数量
        /// </summary>
        /// <returns></returns>
        public List<CbxmmxbModel> queryAllCbxmByYear()
        {
            return cbxmmxdal.queryAllCbxmByYear();
        }
        public List<CbxmmxbModel> groupQueryCbxmDetail(string acodes, int bz)
        {
            List<String> code = new List<string>();
            // Only the emptiness test uses the trimmed string. A whitespace-only acodes gives an
            // empty list, while "a, b" splits into ["a","b"].
            if (acodes.Trim().Length > 0)
            {
                string[] dcodelist = acodes.Split(',');
                foreach (string d in dcodelist)
                {
                    code.Add(d.Trim());
                }
            }
            return cbxmmxdal.GropQueryCbxmmx(code, bz);
        }
    }
}
