/*
 * Province logic: lists provinces and removes one province together with its archive and city rows
 * through separate DAL calls.
 */
using System.Collections.Generic;
using SqlServerDAL;
using Model;

namespace BLL
{
    public class IsAProvinceBll
    {
        ProvinceDal provincedal = new ProvinceDal();
        public List<ProvinceModel> QueryAllProvince()
        {
            return provincedal.QueryAllProvince();
        }
        /// <summary>
        /// Resolves the province id from its name, then deletes archives, cities and the province
        /// in that order. All three deletes run even if an earlier one returns false, and the
        /// method returns true only when all three succeed.
        /// </summary>
        public bool DeleteOtherProvince(string provinceName)
        {
            bool isOk1;
            bool isOk2;
            bool isOk3;
            ProvinceDal provincedal = new ProvinceDal();
            string pid = provincedal.QueryPIDByPName(provinceName);
            ArchivesDal archivesdal = new ArchivesDal();
            isOk1= archivesdal.DelteOtherArchiByPcode(pid);
            CityDal citydal = new CityDal();
            isOk2 = citydal.DeleteCityByPcode(pid);
            isOk3 = provincedal.DeleteOtherProvinceByPID(pid);
            if (isOk1)
            {
                if (isOk2)
                {
                    if (isOk3)
                    {
                        return true;
                    }
                }

            }
            return false;
        }


    }
}
