/*
 * Forwards password checks, password changes and resets, login-state queries and province lookups
 * to JujibDal and ArchivesDal, creating a new DAL object on every call. Login is routed by the
 * length of the trimmed user name to either the archives or the specialist password check. The out
 * parameter carries whatever user information the chosen DAL returns.
 */
using System;
using System.Collections.Generic;
using Model;


namespace BLL
{
    public class UserPasswordBLL
    {
        /// <summary>
        /// 根据当前登录人Id与密码，与数据库中记录是否符合
        /// </summary>
        /// <param name="userinfo"></param>
        /// <returns></returns>
        public bool QueryOldPwd(jujibModel userinfo)
        {
            SqlServerDAL.JujibDal juji = new SqlServerDAL.JujibDal();
            return juji.QueryOldPwd(userinfo);
        }


        /// <summary>
        /// 档案局更新密码
        /// </summary>
        /// <param name="userinfo"></param>
        /// <param name="newpwdinfo"></param>
        /// <returns></returns>
        public bool UpdatePwd(jujibModel userinfo, string newpwdinfo)
        {
            SqlServerDAL.JujibDal juji = new SqlServerDAL.JujibDal();
            return juji.UpdatePwd(userinfo, newpwdinfo);
        }
        /// <summary>
        /// 根据用户Id,密码，查询是否有权限登陆系统
        /// </summary>
        /// <param name="name"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool QueryPwd(string name, string password, out string UserInfo)
        {
            SqlServerDAL.ArchivesDal archive = new SqlServerDAL.ArchivesDal();
            SqlServerDAL.SpecialistDal specialist = new SqlServerDAL.SpecialistDal();
            string judge = name.Trim();

            // Names longer than three characters after trimming go to ArchivesDal, and shorter
            // ones to SpecialistDal: "abcd" takes the archives path, while "abc" or " ab " take
            // the specialist path. The trim only decides the route; the untrimmed name is what
            // gets checked. A null name throws before any DAL call.
            if (judge.Length > 3)
            {
                return archive.QueryPwd(name, password, out UserInfo);
            }
            else
            {
                return specialist.QueryPwd(name, password, out UserInfo);
            }
        }

        /// <summary>
        /// 根据条件查询对应的administrator数据库的用户信息
        /// </summary>
        /// <param name="acode"></param>
        /// <returns></returns>
        public List<jujibModel> queryUserInfo(string acode)
        {
            SqlServerDAL.JujibDal jujiBDal = new SqlServerDAL.JujibDal();
            return jujiBDal.queryUserInfo(acode);
        }
        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool ResetPassword(string code)
        {
            SqlServerDAL.JujibDal jujiBDal = new SqlServerDAL.JujibDal();
            return jujiBDal.ResetPassword(code);
        }
        /// <summary>
        /// 查询当前登录用户是否第一次登陆
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public List<V_ArchiSetCodeModel> QueryLoginOnce(string userId)
        {
            SqlServerDAL.ArchivesDal archi = new SqlServerDAL.ArchivesDal();
            return archi.QueryIsOnceLogin(userId);
        }
        /// <summary>
        /// 检查此用户是否在登录
        /// </summary>
        /// <returns></returns>
        public List<jujibModel> IsLoginedUser()
        {
            SqlServerDAL.ArchivesDal archi = new SqlServerDAL.ArchivesDal();
            return archi.IsLoginedUser();
        }
        public List<ArchiveModel> QueryForProvince(string code)
        {
            SqlServerDAL.ArchivesDal archi = new SqlServerDAL.ArchivesDal();
            List<ArchiveModel> archiveModel = archi.QueryProvinceidByCode(code);
            return archiveModel;
        }

        public bool AlterLoginJujibMemory(string user)
        {
            SqlServerDAL.JujibDal administrator = new SqlServerDAL.JujibDal();
            // Returns JujibDal's AlterLoginMemory result for this user unchanged.
            return administrator.AlterLoginMemory(user);
        }
    }
}
