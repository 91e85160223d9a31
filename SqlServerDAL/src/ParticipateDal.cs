/*
 * Stores and reads participate rows linking a project id, an aID and a leader value, through one
 * SqlHelper created per instance. Insert reports success when ExecuteNonQuery returns a positive
 * count, and QueryParticipate filters by archiveid and maps the rows to ParticipateModel objects
 * through the shared TBToList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    public class ParticipateDal
    {
        private SqlHelper sqlhelper;
        private TBToList<Model.ParticipateModel> dtToList = new TBToList<Model.ParticipateModel>();

        //初始化
        public ParticipateDal()
        {
            sqlhelper = new SqlHelper();
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        public bool Insert(Model.ParticipateModel participate)
        {
            bool flag = false;
            // Only projectid, aID and leader are written; the @AID parameter fills the aID column.
            String sql = "insert into participate(projectid,aID,leader) values (@projectid,@AID,@leader)";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@projectid", participate.Projectid),
                                   new SQLiteParameter("@AID", participate.AID),
                                   new SQLiteParameter("@leader", participate.Leader)  
                               };
            int count = sqlhelper.ExecuteNonQuery(sql, pars, CommandType.Text);
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 根据档案号查询参建单位(项目负责人)
        /// </summary>
        /// <param name="archivecode"></param>
        /// <returns></returns>
        public List<Model.ParticipateModel> QueryParticipate(int archivecode)
        {
            List<Model.ParticipateModel> participate;
            DataTable dt = new DataTable();
            // Filters on archiveid with the integer argument; every matching row is returned, with
            // no ordering.
            string strSql = "select * from participate where archiveid=@archiveid";
            SQLiteParameter[] parameter ={
                                   new SQLiteParameter("@archiveid", archivecode)
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            //将sql查询结果转换成list
            participate = dtToList.ConvertToModel(dt);
            return participate;
        }
    }
}
