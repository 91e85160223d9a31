/*
 * Archive-management business logic: province and city lookups, inserting and renaming archives,
 * and translating between archive codes and names. Each method builds its own DAL object and
 * delegates to it. The methods with extra logic add an existence check before insert, run batch
 * renames with a failure count, and turn comma-separated code lists into comma-separated names.
 */
using System;
using System.Collections.Generic;
using Model;
using SqlServerDAL;
namespace BLL
{
    public class ArchiveBLL
    {
        public List<ProvinceModel> QueryALLProvince()
        {
            // A new DAL is built on every call, so no state is kept between calls on this class.
            ProvinceDal prD = new ProvinceDal();
            return prD.QueryAllProvince();
        }

        public List<CityModel> QueryCityByProID(string provincecode)
        {
            CityDal pd = new CityDal();
            return pd.QueryCity(provincecode);
        }

        /// <summary>
        /// 新增一个档案馆
        /// </summary>
        /// <param name="archives"></param>
        /// <returns></returns>
        public bool Insert(ArchiveModel archives)
        {
            ArchivesDal ad = new ArchivesDal();
            // The record is written, and true returned, only when QueryexistByCode reports true;
            // otherwise nothing is written and false is returned. The outcome of Insert itself
            // does not change the return value.
            if (ad.QueryexistByCode(archives))
            {
                ad.Insert(archives);
                return true;
            }
            else
                return false;
        }

        public List<ArchiveModel> QueeryArchiNameByCityName(string cityCode)
        {
            ArchivesDal ad = new ArchivesDal();
            List<ArchiveModel> acmodel = ad.QueryCity(cityCode);
            return acmodel;
        }

        public List<V_ArchiSetCodeModel> QueeryGroupArchi(List<V_ArchiSetCodeModel> archisetcodelist)
        {
            ArchiSetCodeDal ad = new ArchiSetCodeDal();
            List<V_ArchiSetCodeModel> acmodel= ad.GroupQuery(archisetcodelist);
            return acmodel;
        }

        /// <summary>
        /// Returns how many updates reported failure: 0 means all succeeded and -1 means the list
        /// was empty. With three items where only the second fails, the result is 1, because the
        /// later items are still processed after a failure.
        /// </summary>
        public int UpdateAnameByAcode(List<ArchiveModel>archisetmlist)
        {
            bool flag = true;
            int count = 0;
            if (archisetmlist.Count > 0)
            {
                ArchivesDal ad = new ArchivesDal();
                for (int i = 0; i < archisetmlist.Count; i++)
                {
                    flag= ad.UpdateArchiNameByArchiCode(archisetmlist[i]);
                    if (!flag)
                    {
                        count++;
                    }
                }
            }
            else
                count = -1;

            return count;
        }

        public string QueryarchiModelByCodeList(string code)
        {
            string aname = "";
            // For "A1,A2", each code is resolved by QueryArchModelByCode and the text is built as
            // "name1,name2," before the trailing comma is cut off. An empty input returns "".
            // Codes are not trimmed, so a space after a comma stays part of the code.
            if (code.Length > 0)
            {
                string[] archilist = code.Split(',');
                foreach (string a in archilist)
                {
                    aname += QueryArchModelByCode(a) + ",";
                }
            }
            if (aname.Length > 0)
                return aname.Substring(0, aname.Length - 1);
            return aname;
        }

        /// <summary>
        /// 根据档案馆摘取档案馆名字
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string QueryArchModelByCode(string code)
        {
            ArchivesDal ad = new ArchivesDal();
            ArchiveModel model = new ArchiveModel();
            model.Acode = code;
            string aname = string.Empty;
            // Only Acode is set on the probe model before the lookup, and the name is read back
            // from the out parameter.
            ad.QueryexistByCode(model,out aname);
            return aname;
        }
       /// <summary>
       /// 根据档案馆名称查找其代码
       /// </summary>
       /// <param name="archiName"></param>
       /// <returns></returns>
        public String queryArchiveCodeByName(String archiName,string provinceid)
        {
            ArchivesDal ad = new ArchivesDal();
            return ad.queryAchiCodeByName(archiName, provinceid);
        }

        /// <summary>
        /// 根据省的代码 查找省管辖的档案馆的代码和名称
        /// </summary>
        /// <param name="acode"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryArchivesForTree(string acode)
        {
            ArchivesDal ad = new ArchivesDal();
            return ad.QueryArchivesForTree(acode);
        }

        /// <summary>
        /// 根据档案馆编号查找档案馆记录
        /// </summary>
        /// <param name="Acode"></param>
        /// <returns></returns>
        public ArchiveModel QueryRecordByACode(String Acode)
        {
            ArchivesDal ad = new ArchivesDal();
            return ad.QueryRecordByACode(Acode);
        }

        /// <summary>
        /// 根据档案馆编号查找巨记簿记录
        /// </summary>
        /// <param name="acode"></param>
        /// <returns></returns>
        public jujibModel QueryRecordJujiBByACode(String acode)
        {
            JujibDal ad = new JujibDal();
            return ad.QueryRecordByACode(acode);
        }

        /// <summary>
        /// 依据档案馆代码查询 省名
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public string QueryProvinceNameByACode(string code)
        {
            ArchivesDal ad = new ArchivesDal();
            return ad.QueryProvinceNameByACode(code);
        }

        /// <summary>
        /// 通过省金代码、档案馆名称查询档案馆信息
        /// </summary>
        /// <param name="provinceid"></param>
        /// <param name="aname"></param>
        /// <returns></returns>
        public String QueryArchiveByProvinceAndAname(String provinceid, String aname)
        {
            ArchivesDal ad = new ArchivesDal();
            List<ArchiveModel> listarchive = new List<ArchiveModel>();
            listarchive = ad.QueryArchiveByProvinceIDAndAname(provinceid,aname);
            // Only the first match's Acode is returned; no match gives an empty string rather than
            // null.
            return listarchive.Count > 0 ? listarchive[0].Acode : "";
        }
    }
}
