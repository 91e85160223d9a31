/*
 * Business logic for project detail records: archive lookups by province, inserting, updating,
 * deleting and freezing project rows, and queries that return the rows for display. QueryGroup,
 * GroupQueryByKey and QueryXmmx post-process the DAL result. In each, Xmdwmc, a comma-separated
 * list of archive codes, is replaced by the matching archive names joined the same way. The
 * archive and project DALs are built once in the constructor, while the name translation creates
 * its own ArchivesDal per call. Batch updates differ on failure: UpdateXmmxByPcode stops at the
 * first failure, while UpdateXmcxByXmbh carries on and reports at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using SqlServerDAL;
namespace BLL
{
    public class CbProjectwhBll
    {
        private ArchivesDal archidal;
        private CbxmmxbDal cbxmmxdal;

        public CbProjectwhBll()
        {
             archidal = new ArchivesDal();
             cbxmmxdal = new CbxmmxbDal();
        }

        //通过省查询档案馆
        public List<ArchiveModel> QueryCityByPcode(string pcode)
        {
           return archidal.QueryArchiNameByPcode(pcode);
        }

        public List<CbxmmxbModel> QueryPjCodeByPID(string pcode)
        {
            return cbxmmxdal.QueryCbPCodeByPID(pcode);
        }

        public List<CbxmmxbModel> QueryPjCodeByAID(string aid)
        {
            return cbxmmxdal.QueryCbPCodeByAID(aid);
        }

        public bool InsertCbXmmx(List<CbxmmxbModel> cbxmmxblist)
        {
            bool flag = true;

            flag = cbxmmxdal.InsertCbxmmx(cbxmmxblist);

            return flag;
        }

        //补充整数数字位数
        private string changeStr(string convNum)
        {
            // Left-pads a numeric string with zeros to four characters, so "7" becomes "0007" and
            // "42" becomes "0042". Strings that are empty or already four or more characters come
            // back unchanged.
            string result = "";
            if (convNum.Length == 3)
            {
                result = "0";
            }
            if (convNum.Length == 2)
            {
                result = "00";
            }
            if (convNum.Length == 1)
            {
                result = "000";
            }
            result = result + convNum;
            return result;

        }

        public string queryRownumByYear(string year,string acode)
        {
            string row = cbxmmxdal.queryRownumByYear(year,acode);
            // A null or empty DAL result is normalised to "0", so callers never receive null or an
            // empty string.
            if (row == null || row == "")
            {
                row = "0";
            }
            
            return row;
        }

        public List<CbxmmxbModel> QueryGroup(CbxmmxbModel cbxmmxbmodel, string archicode)
        {
             // Each row's Xmdwmc is overwritten in place with archive names, so the returned list
             // no longer holds the codes.
             List<CbxmmxbModel> templistbymodel= cbxmmxdal.GroupQuery(cbxmmxbmodel, archicode);
             ArchivesDal ad = new ArchivesDal();
             List<ArchiveModel> archiltmodel = new List<ArchiveModel>();
             for (int i = 0; i < templistbymodel.Count; i++)
             {
                 string tempacodelist = templistbymodel[i].Xmdwmc;
                 // The comma count picks the path: with no commas, the whole value is looked up as
                 // a single code; otherwise each split piece is looked up in turn. For "A1,A2" the
                 // count is 1, the loop runs for j = 0 and j = 1, and the result is "name1,name2".
                 int tempcount= System.Text.RegularExpressions.Regex.Matches(tempacodelist, ",").Count;
                 string[] listar = System.Text.RegularExpressions.Regex.Split(tempacodelist, ",");
                 string acodename = "";
                 if (tempcount == 0)
                 {
                     // A single code with no matching archive leaves the name as an empty string.
                     archiltmodel= ad.QueryCode(tempacodelist); //tempacodelist每个项目合作单位只有一个档案馆
                     if (archiltmodel.Count > 0)
                     {
                         acodename = archiltmodel[0].Aname;
                     }
                 }
                 else
                 {
                     string jieguoarchi;
                     for (int j = 0; j < tempcount + 1; j++)
                     {
                         jieguoarchi = listar[j].ToString();
                         // An unmatched code falls back to a new ArchiveModel instead of throwing,
                         // so one bad code does not stop the remaining codes from being
                         // translated.
                         ArchiveModel jg = ad.QueryCode(jieguoarchi).FirstOrDefault() ?? new ArchiveModel();
                         if (j == 0)
                         {
                             acodename = jg.Aname;
                         }
                         else
                         {
                             acodename = acodename + "," + jg.Aname;
                         }
                     }
                     
                 }
                 templistbymodel[i].Xmdwmc = acodename;
               }
             return templistbymodel;
        }

        //合作单位不能跨档案馆
        public List<CbxmmxbModel> QueryGroupAllXMBH(CbxmmxbModel cbxmmxbmodel, string archicode)
        {
            // Unlike QueryGroup, these rows are returned with Xmdwmc exactly as the DAL supplied
            // it, without translating codes into names.
            List<CbxmmxbModel> templistbymodel = cbxmmxdal.QueryAllXMBH(cbxmmxbmodel, archicode);

            return templistbymodel;
        }

        public CbxmmxbModel GroupQueryByKey(string pjcode,string key)
        {
            List<CbxmmxbModel> templistbymodel = new List<CbxmmxbModel>();
            CbxmmxbModel tempmodle = new CbxmmxbModel();
            templistbymodel = cbxmmxdal.GroupQueryByKey(pjcode, key);
            // No match returns a new empty model rather than null. When a row is found, only the
            // first one is kept, and its Xmdwmc is translated into names the same way as in
            // QueryGroup.
            if (templistbymodel.Count > 0)
            {
                tempmodle = templistbymodel[0];
            ArchivesDal ad = new ArchivesDal();
            List<ArchiveModel> archiltmodel = new List<ArchiveModel>();
            string tempacodelist = tempmodle.Xmdwmc;
            int tempcount = System.Text.RegularExpressions.Regex.Matches(tempacodelist, ",").Count;
            string[] listar = System.Text.RegularExpressions.Regex.Split(tempacodelist, ",");
            string acodename = "";
            if (tempcount == 0)
            {
                archiltmodel = ad.QueryCode(tempacodelist); //tempacodelist每个项目合作单位只有一个档案馆
                if (archiltmodel.Count > 0)
                {
                    acodename = archiltmodel[0].Aname;
                }
            }
            else
            {
                string jieguoarchi;
                for (int j = 0; j < tempcount + 1; j++)
                {
                    jieguoarchi = listar[j].ToString();
                    ArchiveModel jg = ad.QueryCode(jieguoarchi).FirstOrDefault() ?? new ArchiveModel();
                    if (j == 0)
                    {
                        acodename = jg.Aname;
                    }
                    else
                    {
                        acodename = acodename + "," + jg.Aname;
                    }
                }

            }
            tempmodle.Xmdwmc = acodename;
            }
            return tempmodle;
        }

       

       

        //根据项目编号删除子项目
        public bool DeleteCbxmmxByxmbh(List<string> xmbh)
        {
            bool flag = true;

            // An empty list skips the DAL call, and the method returns true in either case.
            if (xmbh.Count > 0)
            {
                cbxmmxdal.DeleteCbXmmxByxmbh(xmbh);
            }
            return flag;

        }

        /// <summary>
        /// 根据项目编号冻结解冻子项目
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public bool DJCbxmmxByxmbh(List<string> xmbh,int flag)
        {
             bool tempflag= true;
           
             tempflag= cbxmmxdal.DJCbXmmxByxmbh(xmbh,flag);
            
             return tempflag;
        }

        /// <summary>
        /// 查询7年前未完成的项目
        /// </summary>
        /// <returns></returns>
        public List<CbxmmxbModel> QueryAllWSSXmByBN()
        {
            return cbxmmxdal.QueryAllWssXm();
        }

        //根据项目编号是否存在
        public bool QueryByxmbh(string xmbh)
        {
            return cbxmmxdal.QueryByxmbh(xmbh);
        }

        public bool UpdateXmcxByXmbh(List<string> xmbh,List<int> xmcx)
        {
            bool flag=true;

            if (xmbh.Count > 0)
            {
               
                // xmbh[i] is paired with xmcx[i], so xmcx needs at least as many items as xmbh.
                // Every pair is attempted even after a failure, and the result is false if any
                // single update failed.
                for (int i = 0; i < xmbh.Count; i++)
                {
                    if (!cbxmmxdal.UpdateXmcxByXmbh(xmbh[i], xmcx[i]))
                        flag = false;
                }
               
            }
            return flag;
       }

        public List<CbxmmxbModel> QueryXmmx()
        {
            List<CbxmmxbModel> templistbymodel = new List<CbxmmxbModel>();
            templistbymodel = cbxmmxdal.QueryXmmx();
            ArchivesDal ad = new ArchivesDal();
            List<ArchiveModel> archiltmodel = new List<ArchiveModel>();
            // Applies the same code-to-name translation as QueryGroup to every row the DAL
            // returns.
            for (int i = 0; i < templistbymodel.Count; i++)
            {
                string tempacodelist = templistbymodel[i].Xmdwmc;
                int tempcount = System.Text.RegularExpressions.Regex.Matches(tempacodelist, ",").Count;
                string[] listar = System.Text.RegularExpressions.Regex.Split(tempacodelist, ",");
                string acodename = "";
                if (tempcount == 0)
                {
                    archiltmodel = ad.QueryCode(tempacodelist); //tempacodelist每个项目合作单位只有一个档案馆
                    if (archiltmodel.Count > 0)
                    {
                        acodename = archiltmodel[0].Aname;
                    }
                }
                else
                {
                    string jieguoarchi;
                    for (int j = 0; j < tempcount + 1; j++)
                    {
                        jieguoarchi = listar[j].ToString();
                        ArchiveModel jg = ad.QueryCode(jieguoarchi).FirstOrDefault() ?? new ArchiveModel();
                        if (j == 0)
                        {
                            acodename = jg.Aname;
                        }
                        else
                        {
                            acodename = acodename + "," + jg.Aname;
                        }
                    }

                }
                templistbymodel[i].Xmdwmc = acodename;
            }
            return templistbymodel;
            
        }

        public bool UpdateXmmxByPcode(List<CbxmmxbModel> cbxmmxblist)
        {
            // Stops at the first failed update and returns false; rows updated before that failure
            // stay updated.
            for (int i = 0; i < cbxmmxblist.Count; i++)
            {
                if (!cbxmmxdal.UpdateXmmxByPcode(cbxmmxblist[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public bool InsertCbxmmxb(List<CbxmmxbModel> cbxmmxbList)
        {
            // Success depends only on whether an exception occurs: any exception returns false,
            // and rows inserted before it remain in place.
            try
            {
                if (cbxmmxbList.Count > 0)
                {
                    for (int i = 0; i < cbxmmxbList.Count; i++)
                    { 
                       cbxmmxdal.InsertCbxmmxb(cbxmmxbList[i]);
                    }

                }
                return true;

            }
            catch
            {
                return false;
            }
            
        }

        public List<CbxmmxbModel> QueryCbxmmxListByxmbh(string xmbh)
        {
            return cbxmmxdal.QueryCbxmmxByXmbh(xmbh);
                     }

        public CbxmmxbModel GroupQueryByDocumentID(string pjcode, string key)
        {
            List<CbxmmxbModel> templistbymodel = new List<CbxmmxbModel>();
            CbxmmxbModel tempmodle = new CbxmmxbModel();
            templistbymodel = cbxmmxdal.GroupQueryByDocumentID(pjcode, key);
            // Unlike GroupQueryByKey, no match returns null, and Xmdwmc is returned without
            // translation into names.
            if (templistbymodel.Count > 0)
            {
                tempmodle = templistbymodel[0];
                return tempmodle;
            }
            else
            {
                return null;
            }


                        
        }

        public List<CbxmmxbModel> QueryByAcode(string acode)
       {
          return cbxmmxdal.QueryByAcode(acode);
          
       }  

        public string  QueryXmbhByXmmc(string xmmc)
        {
               string xmbh= cbxmmxdal.QueryXmbhByXmmc(xmmc);
               // A result of "0" is returned directly; any other result comes from a second call
               // to QueryXmbhByXmmc with the same name.
               if (xmbh == "0")
               {
                   return "0";
               }
               else
               {
                   return cbxmmxdal.QueryXmbhByXmmc(xmmc);
               }
                
           }

    }
}
