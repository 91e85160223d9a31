/*
 * Queries and deletes rows of the city table over SQLite through one SqlHelper per instance, and
 * turns query results into CityModel lists with a TBToList converter kept per instance. Each
 * method builds its SQL, passes any value as a named SQLiteParameter, runs the statement, and
 * returns the converted list or whether any row changed.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Model;


namespace SqlServerDAL
{
    public class CityDal
    {
        SqlHelper sqlhelper;

        TBToList<CityModel> dtToList = new TBToList<CityModel>();

        public CityDal()
        {
            sqlhelper = new SqlHelper();
        }

        /// <summary>
        /// 查询某个制定省份的城市名称
        /// </summary>
        /// <param name="provincecode"></param>
        /// <returns></returns>
        public List<CityModel> QueryCity(string provincecode)
        {
            List<CityModel> lstCityModel;
            DataTable dt = new DataTable();

            string sqlstr = "select * from city where provincecode=@provincecode";
            // The value is bound as @provincecode rather than spliced into the SQL text, so quotes
            // in it cannot change the statement.
            SQLiteParameter[] parms = { new SQLiteParameter("@provincecode", provincecode) };
            dt = sqlhelper.ExecuteQuery(sqlstr, parms, CommandType.Text);
            lstCityModel = dtToList.ConvertToModel(dt);
            return lstCityModel;
        }

        /// <summary>
        /// 根据城市名称查询城市记录
        /// </summary>
        /// <param name="cityname"></param>
        /// <returns></returns>
        public List<CityModel> QueryByCityname(string cityname)
        {
            List<CityModel> lstCityModel;
            DataTable dt = new DataTable();

            string sqlstr = "select * from city where cityname=@cityname";
            SQLiteParameter[] parms = { new SQLiteParameter("@cityname", cityname) };
            dt = sqlhelper.ExecuteQuery(sqlstr, parms, CommandType.Text);
            lstCityModel = dtToList.ConvertToModel(dt);
            return lstCityModel;
        }

        /// <summary>
        /// 删除不属于指定省份的城市记录
        /// </summary>
        /// <param name="pcode"></param>
        /// <returns></returns>
        public bool DeleteCityByPcode(string pcode)
        {
            bool flag = false;
            // Deletes every city whose provincecode differs from pcode, leaving only that
            // province's cities. The method returns false when the reported count is not above
            // zero, for example when every row already matches.
            string sqlstr = "delete from city where provincecode <> @pcode";
            SQLiteParameter[] parms = { new SQLiteParameter("@pcode", pcode) };
            int num = sqlhelper.ExecuteNonQuery(sqlstr, parms, CommandType.Text);
            if (num > 0)
            {
                flag = true;
            }

            return flag;
        }

        /// <summary>
        /// 查询案件材料中有相关项目信息的城市记录
        /// </summary>
        /// <returns></returns>
        public List<CityModel> QueryByXmmx()
        {
            List<CityModel> lstCityModel;
            DataTable dt = new DataTable();

            // Chains three tables: a prefix of each xmmx.xmbh is matched against archive.acode,
            // and those archives' citycode values pick city rows. DISTINCT on citycode and
            // cityname drops repeats, and only these two columns reach the converter.
            string sqlstr = "select DISTINCT citycode,cityname  from city where citycode in(select citycode from archive where acode in(select substr(xmbh,0,7) from xmmx))";
            dt = sqlhelper.ExecuteQuery(sqlstr, CommandType.Text);
            lstCityModel = dtToList.ConvertToModel(dt);
            return lstCityModel;
        }
    }
}
