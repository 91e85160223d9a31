/*
 * Business-layer facade for post-evaluation project records and the archive and city lookups they
 * rely on. The constructor creates one archive, one city and one post-evaluation data-access
 * object, and the earlier query and save methods share them. The methods from QueryArchiveByPcode
 * onward create a fresh DAL object on each call instead. Most methods pass their argument straight
 * through. QueryByCityName chains a city lookup into an archive lookup, and AfterpjSave chooses
 * between update and insert.
 */
using System.Collections.Generic;
using Model;
using SqlServerDAL;
namespace BLL
{
    public class AfterProjectBll
    {
        /// <summary>
        /// Shared DAL instances, set once in the constructor and reused by every call on this
        /// object that goes through them.
        /// </summary>
        private ArchivesDal archivesDal;
        private CityDal cityDal;
        private AfterpjDal afterDal;
        public AfterProjectBll()
        {
            archivesDal = new ArchivesDal();
            cityDal = new CityDal();
            afterDal = new AfterpjDal();
        }
        public List<ArchiveModel> QueryArchives(string code)
        {
            return archivesDal.QueryCity(code);
        }

        public List<CityModel> QueryCity(string code)
        {
            return cityDal.QueryCity(code);
        }

        public List<CityModel> QuerybyArchives(string user)
        {
            return cityDal.QueryCity(user);
        }

        public List<ArchiveModel> QueryByCityName(string cityname)
        {
            List<ArchiveModel> archivelist;
            // The name is resolved to city records first, and only the first match's Citycode is
            // used, so other cities with the same name are not searched. An unknown name yields an
            // empty list rather than null.
            List<CityModel> cityList = cityDal.QueryByCityname(cityname);
            archivelist = cityList.Count > 0 ? archivesDal.QueryCity(cityList[0].Citycode) : new List<ArchiveModel>();
            return archivelist;
        }

        public List<ArchiveModel> QueryArchivesByname(string name)
        {
            return archivesDal.QueryAname(name);
        }


        /// <summary>
        /// pj2BLL
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public List<AfterpjModel> QueryByArchname(string name)
        {
            return afterDal.QueryProjectID(name);
        }

        //pj2.aspx插入合并子章节信息页
        public bool Insert(AfterpjModel afterpj)
        {
            return afterDal.Insert(afterpj);
        }

        //pj2.aspx插入通过 或者 更新 ----保存
        public bool AfterpjSave(AfterpjModel afterpj)
        {
            bool flag;
            // Upsert keyed on Aname: if QueryByArchname finds any record with this name, the model
            // is written as an update, otherwise it is inserted. Saving twice with the same Aname
            // therefore updates instead of adding a second row.
            List<AfterpjModel> afterlist = QueryByArchname(afterpj.Aname);
            if (afterlist.Count > 0)
                flag = afterDal.UpdateAfterpj(afterpj);
            else
                flag = afterDal.Insert(afterpj);
            return flag;
        }

        //pj3.aspx
        public bool UpdageAfterpjfujian(AfterpjModel aftermodel)
        {
            return afterDal.UpdateAfterpjfujian(aftermodel);
        }


        public List<AfterpjModel> QueryArchiveID(string code)
        {
            return afterDal.QueryArchiveID(code);
        }

        public bool UpdatePsjg(string name)
        {
            return afterDal.UpdatePsjg(name);
        }

        public bool UpdatePsjg(AfterpjModel model)
        {
            return afterDal.UpdatePsjg(model); ;
        }

        public List<ArchiveModel> QueryArchiveByPcode(string pcode)
        {
            AfterpjProvinceDal pd = new AfterpjProvinceDal();
            return pd.QueryArchiveByPcode(pcode);
        }

        public bool SaveAfterPj(AfterpjModel afterpj,string prjYear)
        {
            AfterpjDal ad = new AfterpjDal();
            // The delete runs first so that an earlier record for the same project and year is
            // cleared before the new row goes in; reversing the order could remove the row just
            // inserted. Only the insert's outcome is returned.
            ad.DeleteSameProject(afterpj,prjYear);
            return ad.InsertByCXL(afterpj);
        }

        /// <summary>
        /// 上传第1段，保存数据库
        /// </summary>
        /// <param name="afterpj"></param>
        /// <returns></returns>
        public bool Updatefujian1(AfterpjModel afterpj)
        {
            // Each of Updatefujian1, Updatefujian2 and Updatefujian3 persists one uploaded segment
            // through its own DAL call and returns that call's result.
            AfterpjDal ad = new AfterpjDal();
            return ad.Updatefujian1(afterpj);
        }

        /// <summary>
        /// 上传第2段，保存数据库
        /// </summary>
        /// <param name="afterpj"></param>
        /// <returns></returns>
        public bool Updatefujian2(AfterpjModel afterpj)
        {
            AfterpjDal ad = new AfterpjDal();
            return ad.Updatefujian2(afterpj);
        }

        /// <summary>
        /// 上传第3段，保存数据库
        /// </summary>
        /// <param name="afterpj"></param>
        /// <returns></returns>
        public bool Updatefujian3(AfterpjModel afterpj)
        {
            AfterpjDal ad = new AfterpjDal();
            return ad.Updatefujian3(afterpj);
        }

        public List<AfterpjModel> QueryAfterPjByGuid(string id)
        {
            AfterpjDal ad = new AfterpjDal();
            return ad.QueryAfterPjByGuid(id);
        }
    }
}
