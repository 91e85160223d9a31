/*
 * Reads province and city reference data, and project detail rows by city, through ProvinceDal,
 * CityDal and XmmxDal.
 */
using System.Collections.Generic;
using Model;

namespace BLL
{
    public class ProvinceBll
    {
        private SqlServerDAL.ProvinceDal provincedal = null;
        /// <summary>
        /// CityDal is created with the field and ProvinceDal in the constructor; both are used for
        /// the life of the object.
        /// </summary>
        private SqlServerDAL.CityDal citydal = new SqlServerDAL.CityDal();
        public ProvinceBll()
        {
            provincedal = new SqlServerDAL.ProvinceDal();
        }
        /// <summary>
        /// 查询省份表
        /// </summary>
        /// <returns>返回省信息列表</returns>
        public List<ProvinceModel> QueryProvince()
        {
            return provincedal.QueryAllProvince();
        }

        /// <summary>
        /// 根据省ID获取省份名称
        /// </summary>
        /// <param name="pcode">省份ID</param>
        /// <returns>省份名称</returns>
        public string QueryPNameByPID(string pcode)
        {
            return provincedal.QueryPNameByPID(pcode);
        }

        public string QueryProvinceNameByID(string name)
        {
            // Passes its argument to the same lookup as QueryPNameByPID, so the two methods behave
            // identically.
            return provincedal.QueryPNameByPID(name);
        }

        /// <summary>
        /// 根据省编码查询市
        /// </summary>
        /// <param name="provincecode">省编码</param>
        /// <returns>返回市信息列表</returns>
        public List<CityModel> QueryCity(string provincecode)
        {
            return citydal.QueryCity(provincecode);
        }


        //根据市名查省名
        public string QueryProvinceByname(string name)
        {
            // Uses the first three characters of name as the province code; for example, "ABCDE"
            // looks up "ABC". A name shorter than three characters makes Substring throw
            // ArgumentOutOfRangeException.
            return provincedal.QueryPNameByPID(name.Substring(0, 3));
        }

        public string QueryProvinceIDByname(string name)
        {
            return provincedal.QueryPIDByPName(name);
        }

        public List<XmmxModel> QueryByCityName(string cityName)
        {
            SqlServerDAL.XmmxDal xmmxDal = new SqlServerDAL.XmmxDal();
            return xmmxDal.QueryByCityName(cityName);
        }

        public List<CityModel> GetCityInfoByXmmc()
        {
            return citydal.QueryByXmmx();
        }
    }
}
