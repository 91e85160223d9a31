/*
 * Handles the Specialist table through one SqlHelper. The methods look up a specialist by scode,
 * change the stored sword for a scode, insert a new specialist, and check a scode/sword pair to
 * authorize a user. Each write returns true only when at least one row was affected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    public class SpecialistDal
    {
        private SqlHelper sqlhelper;
        private TBToList<SpecialistModel> dtToList = new TBToList<SpecialistModel>();

        public SpecialistDal()
        {
            sqlhelper = new SqlHelper();
        }


        //根据专家编号查询密码
        public List<SpecialistModel> QueryByExperID(string ExperID)
        {
            List<SpecialistModel> list;
            DataTable dt = new DataTable();
            // Returns every column of matching rows, the stored sword included, as a list; the
            // list is empty when the scode is unknown.
            string sql = "select * from Specialist where scode =@scode";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@scode",ExperID),
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            list = dtToList.ConvertToModel(dt);
            return list;
        }

        //修改用户密码
        public bool CPWDByExperID(SpecialistModel sm)
        {
            bool isSuccess = false;
            // Uses Scode from the model as the key and Sword as the new value; false means no
            // specialist has that scode.
            string sql = "update specialist set sword=@pwd where scode=@scode";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@pwd",sm.Sword),
                 new SQLiteParameter("@scode",sm.Scode),
            };
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
                isSuccess = true;
            return isSuccess;
        }

        public bool Insert(SpecialistModel slm)
        {
            bool isSuccess = false;
            // scode is not among the inserted columns, so this method never sets it.
            string sql = "insert into Specialist(sname,sword,telephone,memory,remark) values(@sname,@sword,@telephone,@memory,@remark)";
            SQLiteParameter[] sps ={
                new SQLiteParameter("@sname",slm.Sname),
                new SQLiteParameter("@sword",slm.Sword),
                new SQLiteParameter("@telephone",slm.Telephone),
                new SQLiteParameter("@memory",slm.Memory),
                new SQLiteParameter("@remark",slm.Remark)};
            int iResult = sqlhelper.ExecuteNonQuery(sql, sps, CommandType.Text);
            if (iResult > 0)
                isSuccess = true;
            return isSuccess;
        }

        //验证权限
        public bool QueryPwd(string name, string code,out string UserInfo)
        {
            DataTable dt = new DataTable();
            // Both scode and sword must match the same row exactly for the check to pass.
            string sql = "select * from specialist where scode=@scode and sword=@sword";
            SQLiteParameter[] sps = new SQLiteParameter[]{
                new SQLiteParameter("@scode",name),
                new SQLiteParameter("@sword",code)
            };
            dt = sqlhelper.ExecuteQuery(sql, sps, CommandType.Text);
            if (dt.Rows.Count != 0)
            {
                // Only the first matching row's sname is used, with a fixed suffix appended; the
                // out parameter is set on both branches, as C# requires.
                UserInfo = dt.Rows[0]["sname"].ToString() + "专家";
                return true;
            }
            else
            {
                UserInfo = "";
                return false;
            }
        }
    }
}
