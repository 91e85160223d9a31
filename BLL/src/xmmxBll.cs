/*
 * Instance wrapper around one XmmxDal that forwards page inserts and updates, lookups and counts
 * to it and returns the DAL's result unchanged. QueryHistoryProjectMaxYear is the only method that
 * adds logic of its own, falling back to a caller-supplied year.
 */
using System.Collections.Generic;
using Model;
using SqlServerDAL;

namespace BLL
{
    public class xmmxBll
    {
        /// <summary>
        /// Created once in the constructor and reused by every method, so all calls on one xmmxBll
        /// instance go through the same DAL object.
        /// </summary>
        XmmxDal dal;
        public xmmxBll()
        {
            dal = new XmmxDal();
        }
        public bool insertPage1(Model.XmmxModel xmmx)
        {
            return dal.InsertPage1(xmmx);
        }
        /// <summary>
        /// 更新第一页的相关信息.作业计划中设置项目年度时用到
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool updatePage1(XmmxModel model)
        {
            return dal.UpdatePage1(model);
        }

        /// <summary>
        /// 更新第三页的相关信息.
        /// 作业计划中项目经理根据审批意见修改对应的专表时用到
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool updatePage3(XmmxModel model)
        {
            return dal.UpdatePage3(model);
        }

        public string GetPage12(string xmmxID,string prjYear)
        {
            return dal.GetPage12(xmmxID, prjYear);
        }
        /// <summary>
        ///  根据通讯录中的项目编号查找项目明细表中的相关信息
        /// </summary>
        /// <param name="cbxList"></param>
        /// <returns></returns>
        public List<string> queryXmmxByCbxmbh(List<CbxmmxbModel> cbxList)
        {
           List<string> list= dal.queryXmmxByCbxm(cbxList);
           return list; 
        }
        /// <summary>
        /// 此方法用于在添加记录时查询相同项目编号的记录数
        /// </summary>
        /// <param name="prjCode"></param>
        /// <returns></returns>
        public int GetRecordCount(string prjCode, string selectyear)
        {
            return dal.GetRecordCount(prjCode, selectyear);
        }

        /// <summary>
        ///  根据项目编号从历史项目表中查找最大的年份,查不到时使用prjYear
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public string QueryHistoryProjectMaxYear(string xmbh,string prjYear)
        {
            string maxYear=dal.QueryHistoryProjectMaxYear(xmbh);
            // IsNullOrEmpty treats a null and an empty year string alike, so if the DAL returns
            // either, prjYear X is returned as X.
            if (string.IsNullOrEmpty(maxYear))
            {
                maxYear = prjYear;
            }
            return maxYear;
            
        }
    }
}
