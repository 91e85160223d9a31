/*
 * Queries and updates the jujib user table, and lists archive rows, with each method creating its
 * own SqlHelper and TBToList and keeping no state between calls. Reads map DataTable rows to
 * jujibModel or ArchiveModel lists, and the single-record lookup returns the first row or null.
 * Login support is split over several methods: queryUserInfo finds a user still at memory=0,
 * AlterLoginMemory sets memory to 1, ResetPassword sets aword back to the bare code, QueryOldPwd
 * checks an acode and aword pair, and UpdatePwd writes a new aword.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data.SQLite;
using System.Data;

namespace SqlServerDAL
{
    public class JujibDal
    {
        /// <summary>
        /// 查询所有集团用户信息
        /// </summary>
        /// <returns></returns>
        public List<Model.jujibModel> QueryAllJu()
        {
            // Every jujib row with no filter or ordering; select * brings back the aword column as
            // well.
            string strSql = "select * from jujib";
            SqlHelper sqlhelper = new SqlHelper();
            DataTable dt = new DataTable();
            dt = sqlhelper.ExecuteQuery(strSql, CommandType.Text);
            TBToList<jujibModel> dtToList = new TBToList<jujibModel>();
            List<jujibModel> userlist = dtToList.ConvertToModel(dt);
            return userlist;
        }
        /// <summary>
        /// 查询所有项目信息
        /// </summary>
        /// <returns></returns>
        public List<Model.ArchiveModel> QueryAllArchive()
        {
            // Reads the archive table, not jujib, into ArchiveModel objects.
            string strSql = "select * from archive";
            SqlHelper sqlhelper = new SqlHelper();
            DataTable dt = new DataTable();
            dt = sqlhelper.ExecuteQuery(strSql, CommandType.Text);
            TBToList<ArchiveModel> dtToList = new TBToList<ArchiveModel>();
            List<ArchiveModel> archivelist = dtToList.ConvertToModel(dt);
            return archivelist;
        }
        /// <summary>
        /// 查询集团用户
        /// </summary>
        /// <returns></returns>
        public List<Model.jujibModel> QueryJuById(string id)
        {
            // Returns a list, which can hold zero or more rows for the id.
            string strSql = "select * from jujib where id=@id";
            SqlHelper sqlhelper = new SqlHelper();
            DataTable dt = new DataTable();
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@id", id),
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            TBToList<jujibModel> dtToList = new TBToList<jujibModel>();
            List<jujibModel> userlist = dtToList.ConvertToModel(dt);
            return userlist;
        }

        /// <summary>
        /// 根据父id查询用户
        /// </summary>
        /// <param name="parent"></param>
        /// <returns></returns>
        public List<jujibModel> QueryJuByParent(string parent)
        {
            // Direct children only: rows whose parent equals the argument; grandchildren are not
            // followed.
            string strSql = "select * from jujib where parent=@parent";
            SqlHelper sqlhelper = new SqlHelper();
            DataTable dt = new DataTable();
            SQLiteParameter[] parameter = {
                                   new SQLiteParameter("@parent", parent),
                               };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            TBToList<jujibModel> dtToList = new TBToList<jujibModel>();
            List<jujibModel> userlist = dtToList.ConvertToModel(dt);
            return userlist;
        }

        /// <summary>
        /// 根据Acode查询菜单用户的信息
        /// </summary>
        /// <param name="Acode"></param>
        /// <returns></returns>
        public jujibModel QueryRecordByACode(string Acode)
        {
            SqlHelper sqlhelper = new SqlHelper();
            DataTable dt = new DataTable();
            // Matches acode exactly with no suffix added, unlike ResetPassword and
            // QueryJuJiByAcode.
            string strSql = "select * from jujib where acode =@acode";
            SQLiteParameter[] parameter = {
                new SQLiteParameter("@acode", Acode)
            };
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            // No match returns null, so callers must check before using the result.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                TBToList<jujibModel> dtToList = new TBToList<jujibModel>();
                List<jujibModel> archive = dtToList.ConvertToModel(dt);
                // When several rows share the acode, only the first one ConvertToModel returns is
                // kept.
                return archive[0];
            }
        }
        /// <summary>
        /// 首次登陆修改状态
        /// </summary>
        /// <param name="struser"></param>
        /// <returns></returns>
        public bool AlterLoginMemory(string struser)
        {
            // Setting memory to 1 drops the user from queryUserInfo, which only returns rows at
            // memory=0.
            string strSql = "update jujib SET memory=1 where acode=@acode";
            SQLiteParameter[] parameter = {new SQLiteParameter("@acode", struser)
            };
            SqlHelper sqlhelper = new SqlHelper();
            // False when no row has that acode.
            int count = sqlhelper.ExecuteNonQuery(strSql, parameter, CommandType.Text);
            if (count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 查询用户登录信息
        /// </summary>
        /// <param name="acode"></param>
        /// <returns></returns>
        public List<jujibModel> queryUserInfo(string acode)
        {
            DataTable dt = new DataTable();
            // After AlterLoginMemory has run for this acode, the same call returns an empty list.
            string strSql = "select * from jujib where acode=@acode and memory=0";
            SQLiteParameter[] parameter = {new SQLiteParameter("@acode", acode)};
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            TBToList<jujibModel> dtToList = new TBToList<jujibModel>();
            List<jujibModel> userinfomodel = dtToList.ConvertToModel(dt);
            return userinfomodel;
        }
        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool ResetPassword(string code)
        {
            string strSql = "update jujib SET aword=@aword where acode=@acode";
            // The row is found by the code plus "X" while aword becomes the code itself, so for
            // code A the row whose acode is A followed by X gets aword A.
            SQLiteParameter[] parameter = {new SQLiteParameter("@acode", code+"X"),
                                           new SQLiteParameter("@aword", code)
                                          };
            SqlHelper sqlhelper = new SqlHelper();
            int count = sqlhelper.ExecuteNonQuery(strSql, parameter, CommandType.Text);
            if (count<=0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 查询是否是原始密码
        /// </summary>
        /// <param name="jujiinfo"></param>
        /// <returns></returns>
        public bool QueryOldPwd(jujibModel jujiinfo)
        {
            DataTable dt = new DataTable();
            // True when one row holds both this acode and this aword; the model's other fields are
            // ignored.
            string strSql = "select * from jujib where acode=@acode AND aword=@aword";
            SQLiteParameter[] parameter = {new SQLiteParameter("@acode", jujiinfo.Acode),
                                           new SQLiteParameter("@aword", jujiinfo.Aword)
                                          };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(strSql, parameter, CommandType.Text);
            // Row content is not read, only whether any row came back.
            if (dt.Rows.Count!=0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 修改新密码
        /// </summary>
        /// <param name="userinfo"></param>
        /// <param name="newpwd"></param>
        /// <returns></returns>
        public bool UpdatePwd(jujibModel userinfo,string newpwd)
        {
            // Keyed by userinfo.Acode as given, with no suffix, and newpwd is stored exactly as
            // passed.
            string strSql = "update jujib SET aword=@aword where acode=@acode";
            SQLiteParameter[] parameter = {new SQLiteParameter("@acode", userinfo.Acode),
                                           new SQLiteParameter("@aword", newpwd)
                                          };
            SqlHelper sqlhelper = new SqlHelper();
            int count = sqlhelper.ExecuteNonQuery(strSql, parameter, CommandType.Text);
            // A non-positive count, such as for an unknown acode, returns false.
            if (count <= 0)
            {
                return false;
            }
            return true;
        }



    }
}
