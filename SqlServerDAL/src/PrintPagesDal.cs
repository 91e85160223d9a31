/*
 * Manages PrintPages rows keyed by project number xmbh; InsertModel deletes any old row for the
 * number before inserting, so rows written through it stay one per project. City lookups link a
 * row to a city through archive: the leading part of xmbh cut by substr(xmbh,0,7) is matched to an
 * archive acode, whose citycode is matched to city. QueryByCityName and QueryXmbhByCityName filter
 * by city name, QueryByXmmx lists the cities that have rows, and QueryPagesByXmbh fetches one
 * project's pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Model;
using System.Data.SQLite;

namespace SqlServerDAL
{
    public class PrintPagesDal
    {
        private SqlHelper sqlhelper;
        /// <summary>
        /// Shared by the PrintPagesModel queries; QueryByXmmx builds its own TBToList for
        /// CityModel.
        /// </summary>
        private TBToList<Model.PrintPagesModel> dtToList = new TBToList<Model.PrintPagesModel>();
        /// <summary>
        /// 初始化
        /// </summary>
        public PrintPagesDal()
        {
            sqlhelper = new SqlHelper();
        }

        /// <summary>
        /// 根据城市名称查询修改的页面
        /// </summary>
        /// <param name="CityName"></param>
        /// <returns></returns>
        public List<Model.PrintPagesModel> QueryByCityName(string CityName)
        {
            List<Model.PrintPagesModel> list = new List<PrintPagesModel>();
            DataTable dt = new DataTable();
            // Nested IN subqueries go from city name to citycode, then to archive acode, then to
            // PrintPages rows whose xmbh prefix equals one of those acodes; if several cities
            // share the name, rows for all of them are returned.
            string strSql = "select * from PrintPages where substr(xmbh,0,7) in(select acode from archive where citycode in(select citycode from city where cityname =@cityname))";
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@cityname", CityName)
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            
            //将sql查询结果转换成model
            list = dtToList.ConvertToModel(dt);
            return list;
       
        }

        /// <summary>
        /// 查询项目里面包含的城市
        /// </summary>
        /// <returns></returns>
        public List<Model.CityModel> QueryByXmmx()
        {
            TBToList<CityModel> dtToList = new TBToList<CityModel>();
            DataTable dt = new DataTable();
            List<Model.CityModel> lists = new List<CityModel>();
            // The reverse of QueryByCityName: prefixes of stored xmbh values lead to archive rows
            // and then to their cities; DISTINCT keeps each citycode and cityname pair once.
            string strSql = "select DISTINCT citycode,cityname  from city where citycode in(select citycode from archive where acode in(select substr(xmbh,0,7) from PrintPages))";
            dt = sqlhelper.ExecuteQuery(strSql, CommandType.Text);
            lists = dtToList.ConvertToModel(dt);
            return lists;
        }

        public bool InsertModel(Model.PrintPagesModel model)
        {
            //将重复的进行删除
            try
            {
                // Runs first so that a second InsertModel for the same XMBH replaces the earlier
                // row instead of adding another; finding nothing to delete is not an error.
                DeleteModel(model.XMBH);
             
            }
            catch (Exception)
            {
                
                // Any failure in the delete is rethrown as a plain Exception carrying only this
                // message, and the insert is not attempted.
                throw new Exception("删除旧的打印界面失败了！");
            }

            bool flag = false;
            // Seventeen page columns plus xmbh, each bound below to the model property with the
            // same number.
            String sql = "insert into PrintPages(xmbh,page1,page2,page3,page4,page5,page6,page7,page8,page9,page11,page12,page13,page14,page15,page16,page17,page18)" +
                " values(@xmbh,@page1,@page2,@page3,@page4,@page5,@page6,@page7,@page8,@page9,@page11,@page12,@page13,@page14,@page15,@page16,@page17,@page18)";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@xmbh", model.XMBH),
                                   new SQLiteParameter("@page1", model.Page1),
                                   new SQLiteParameter("@page2", model.Page2),
                                   new SQLiteParameter("@page3", model.Page3), 
                                   new SQLiteParameter("@page4", model.Page4), 
                                   new SQLiteParameter("@page5", model.Page5), 
                                   new SQLiteParameter("@page6", model.Page6), 
                                   new SQLiteParameter("@page7", model.Page7), 
                                   new SQLiteParameter("@page8", model.Page8), 
                                   new SQLiteParameter("@page9", model.Page9), 
                                   new SQLiteParameter("@page11", model.Page11), 
                                   new SQLiteParameter("@page12", model.Page12), 
                                   new SQLiteParameter("@page13", model.Page13), 
                                   new SQLiteParameter("@page14", model.Page14), 
                                   new SQLiteParameter("@page15", model.Page15), 
                                   new SQLiteParameter("@page16", model.Page16), 
                                   new SQLiteParameter("@page17", model.Page17), 
                                   new SQLiteParameter("@page18", model.Page18)                                 
                               };
            int count = sqlhelper.ExecuteNonQuery(sql, pars, CommandType.Text);
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }

        public bool DeleteModel(string xmbh)
        {
            bool flag = false;
            // Removes every row for the project; the parameter is named @project but holds the
            // xmbh value.
            String sql = "delete from PrintPages where xmbh=@project";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@project", xmbh)
                               };
            int count = sqlhelper.ExecuteNonQuery(sql, pars, CommandType.Text);
            // False when no row existed, a result InsertModel ignores.
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 根据项目编号查询项目打印页面
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public PrintPagesModel QueryPagesByXmbh(string xmbh)
        {
            List<Model.PrintPagesModel> list = new List<PrintPagesModel>();
            DataTable dt = new DataTable();
            string strSql = "select * from PrintPages where xmbh=@xmbh";
            SQLiteParameter pas = new SQLiteParameter("@xmbh", xmbh);
            dt = sqlhelper.ExecuteQuery(strSql, new SQLiteParameter[] { pas }, CommandType.Text);

            //将sql查询结果转换成model
            list = dtToList.ConvertToModel(dt);
            // Only the first row is returned; no match gives null rather than an empty model.
            if (list.Count > 0)
            {
                return list[0];
            }
            return null;
        }

        /// <summary>
        /// 根据城市查找
        /// </summary>
        /// <param name="CityName"></param>
        /// <returns></returns>
        public List<string> QueryXmbhByCityName(string CityName)
        {
            List<string> list = new List<string>();
            DataTable dt = new DataTable();
            // Same city filter as QueryByCityName, but selecting only xmbh.
            string strSql = "select xmbh from PrintPages where substr(xmbh,0,7) in(select acode from archive where citycode in(select citycode from city where cityname =@cityname))";
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@cityname", CityName)
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            // With no matching rows the method returns null, not an empty list, so callers must
            // check for null.
            if (dt.Rows.Count>0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Column 0 is xmbh, the only selected column, added as a string for each row.
                    list.Add(dt.Rows[i][0].ToString());
                }
                return list;
            }
            return null;
        }
    }
}
