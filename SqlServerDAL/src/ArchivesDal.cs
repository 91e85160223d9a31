/*
 * Manages archive accounts stored in the SQLite tables archive and jujib, and also reads the
 * V_ArchiSetCode view and the province table. Every method builds a parameterised statement and
 * runs it through the shared SqlHelper. It then either reports success from the affected-row count
 * or converts the returned DataTable into models with a TBToList converter. Login state links two
 * methods: AlterLoginMemory sets archive.memory to 1, and QueryIsOnceLogin returns the permitted
 * departments only while that value is still 0. Credential checks read jujib in QueryPwd but
 * archive in QueryOldPwd.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using Model;

namespace SqlServerDAL
{
    /// <summary>
    /// 档案用户的数据访问
    /// </summary>
    public class ArchivesDal
    {
        /// <summary>
        /// Created in the constructor; every method executes its SQL through this helper.
        /// </summary>
        private SqlHelper sqlhelper;

        /// <summary>
        /// Converts archive rows into ArchiveModel lists for the query methods.
        /// </summary>
        private TBToList<ArchiveModel> dtToList = new TBToList<ArchiveModel>();

        /// <summary>
        /// Converts rows of the V_ArchiSetCode view; only QueryIsOnceLogin uses it.
        /// </summary>
        private TBToList<V_ArchiSetCodeModel> dtToList2 = new TBToList<V_ArchiSetCodeModel>();

        public ArchivesDal()
        {
            sqlhelper = new SqlHelper();
        }

        #region 插入/修改/删除方法

        /// <summary>
        /// 插入档案用户
        /// </summary>
        /// <param name="archives">档案用户</param>
        /// <returns></returns>
        public bool Insert(ArchiveModel archives)
        {
            bool flag = false;
            // Only five columns are written; every other archive column, including memory and
            // provinceid, takes the table's default.
            string strSql = "insert into archive (acode,aname,aword,atime,citycode) values(@acode,@aname,@aword,@atime,@citycode)";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", archives.Acode),
                                               new SQLiteParameter("@aname",archives.Aname),
                                              new SQLiteParameter("@aword", archives.Acode),
                                              new SQLiteParameter("@atime", archives.Atime),
                                              new SQLiteParameter("@citycode", archives.Citycode)};
            int value = sqlhelper.ExecuteNonQuery(strSql, parameters, CommandType.Text);
            if (value > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 更新登录状态
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool AlterLoginMemory(string user)
        {
            // Sets memory to 1 on the archive row, so from then on QueryIsOnceLogin returns null
            // for this account. Returns false when no row has that acode.
            string sql = "update archive SET memory=1 where acode=@acode2";
            SQLiteParameter[] sqlpara = new SQLiteParameter[] { new SQLiteParameter("@acode2", user) };
            int value = sqlhelper.ExecuteNonQuery(sql, sqlpara, CommandType.Text);
            if (value > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 修改档案密码
        /// </summary>
        /// <param name="userinfo"></param>
        /// <param name="newpwd"></param>
        /// <returns></returns>
        public bool UpdatePwd(ArchiveModel userinfo,string newpwd)
        {
            // The row is located by acode alone, and the old password is not checked here;
            // QueryOldPwd performs that check separately.
            string strSql = "update archive SET aword=@aword where acode=@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", userinfo.Acode),
                                               new SQLiteParameter("@aword", newpwd)};
            int value = sqlhelper.ExecuteNonQuery(strSql, parameters, CommandType.Text);
            if (value > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///  删除本机登录并非此归口的档案
        /// </summary>
        /// <param name="pcode">归口代码</param>
        /// <returns></returns>
        public bool DelteOtherArchiByPcode(string pcode)
        {
            bool flag = false;
            // SQLite treats start position 0 as one place before the first character, so
            // substr(acode,0,4) yields the first three characters. For example, acode 'ABC1234'
            // gives 'ABC', and that row is kept only when pcode is 'ABC'. The method returns false
            // when nothing was deleted, including when every row already matches.
            string strSql = "delete from archive where substr(acode,0,4) <> @pcode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@pcode", pcode) };
            int value = sqlhelper.ExecuteNonQuery(strSql, parameters, CommandType.Text);
            if (value > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 根据归口编码获取正在写入的所有档案账户名称(城建馆录入时切换档案->选择档案)
        /// </summary>
        /// <param name="pCode"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryArchiNameByPcode(string pCode)
        {
            List<ArchiveModel> models = new List<ArchiveModel>();
            DataTable dt = new DataTable();
            // Uses the same three-character prefix as DelteOtherArchiByPcode, but here the
            // matching rows are selected instead of the others being deleted.
            string strSql = @"select * from archive where substr(acode,0,4)=@pcode";
            SQLiteParameter[] parameters = { new SQLiteParameter("@pcode", pCode) };
            dt = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            models = dtToList.ConvertToModel(dt);
            return models;
        }

        /// <summary>
        /// 重置档案密码(档案账户管理重置按钮)
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public bool ResetPassword(string code)
        {
            //根据code重置档案密码为code
            string strSql = "update archive SET aword=@aword where acode=@acode";
            // Both parameters take the same value, so the password becomes the account code
            // itself: acode 'A01' ends up with aword 'A01'. A result of false means no account has
            // that code.
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", code),
                                               new SQLiteParameter("@aword",code)};
            int value = sqlhelper.ExecuteNonQuery(strSql, parameters, CommandType.Text);
            if (value > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 通过档案代码更新档案名称(档案账户管理更改档案名称按钮)
        /// </summary>
        /// <param name="archivemodel"></param>
        /// <returns></returns>
        public bool UpdateArchiNameByArchiCode(ArchiveModel archivemodel)
        {
            // flag starts as true and becomes false only when no row was updated, for example when
            // the acode is unknown.
            bool flag = true;
            string strSql = "update archive set aname=@aname where acode=@acode";
            SQLiteParameter[] parameters ={   new SQLiteParameter("@acode", archivemodel.Acode),
                                               new SQLiteParameter("@aname", archivemodel.Aname)};
            int value = sqlhelper.ExecuteNonQuery(strSql, parameters, CommandType.Text);
            if (value <= 0)
            {
                flag = false;
            }
            return flag;
        }

        #endregion

        #region 查询方法

        /// <summary>
        /// 校验密码
        /// </summary>
        /// <param name="userinfo">档案代码</param>
        /// <param name="password">档案密码</param>
        /// <param name="UserInfo">用户名称</param>
        /// <returns></returns>
        public bool QueryPwd(string userinfo, string password,out string UserInfo)
        {
            DataTable result = new DataTable();
            // Checks credentials against the jujib table, not archive; both values must match
            // exactly.
            string strSql = "select * from jujib where acode=@acode AND aword=@aword";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", userinfo),
                                               new SQLiteParameter("@aword",password)};
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            // On a match, the first row's aname is returned through UserInfo; with no match it is
            // set to an empty string, because an out parameter must be assigned on every path.
            if (result.Rows.Count != 0)
            {
                UserInfo = result.Rows[0]["aname"].ToString();
                return true;
            }
            else
            {
                UserInfo = "";
                return false;
            }
        }

        /// <summary>
        /// 查询已登录过的用户
        /// </summary>
        /// <returns></returns>
        public List<jujibModel> IsLoginedUser()
        {
            TBToList<jujibModel> toList = new TBToList<jujibModel>();
            DataTable result = new DataTable();
            // Reads memory from jujib, whereas AlterLoginMemory writes memory on archive, so that
            // call does not change this result.
            string strSql = "select * from jujib where memory = 1";
            result = sqlhelper.ExecuteQuery(strSql, CommandType.Text);
            List<jujibModel> userlist = toList.ConvertToModel(result);
            return userlist;
        }

        /// <summary>
        /// 档案用户可以查询自己允许创建的部门
        /// </summary>
        /// <param name="user">档案代码</param>
        /// <returns></returns>
        public List<V_ArchiSetCodeModel> QueryIsOnceLogin(string user)
        {
            DataTable result = new DataTable();
            // Only the memory column is fetched, since the branch below depends on this single
            // value.
            string strSql = "select memory from archive where acode =@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", user)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            // Rows[0] assumes the account exists: an unknown acode returns an empty table, and
            // indexing it throws. The value is trimmed and compared as text, so only '0'
            // continues; a value of 1, or a NULL that converts to an empty string, falls through
            // to the null return.
            if (result.Rows[0][0].ToString().Trim()=="0")
            {

                DataTable result2 = new DataTable();
                string strSql2 = "select * from V_ArchiSetCode where acode =@acode";
                SQLiteParameter[] parameters2 ={    new SQLiteParameter("@acode", user)};
                result2 = sqlhelper.ExecuteQuery(strSql2, parameters2, CommandType.Text);
                List<V_ArchiSetCodeModel> models = new List<V_ArchiSetCodeModel>();
                models = dtToList2.ConvertToModel(result2);
                return models;

            }
            else
            {
                // The method returns null, not an empty list, whenever memory is not 0, so callers
                // must test for null before iterating.
                return null;
            }
        }



        /// <summary>
        /// 档案用户可以查询自己允许创建的部门视图
        /// </summary>
        /// <param name="acode">档案代码</param>
        /// <returns></returns>
        public List<ArchiveModel> QueryArchivesForTree(string acode)
        {
            DataTable result = new DataTable();
            // Selects archive rows whose citycode is in a set of jujib ids, leaving out rows where
            // acode equals citycode. The set is the union of the ids of jujib rows whose acode
            // matches the parameter and the ids of their direct children. Subquery c lists those
            // matched ids that appear as some row's parent, row a is any row with such a parent,
            // and the join to b requires that parent row to exist. UNION ALL can repeat an id,
            // which makes no difference to IN.
            string strSql = @"   SELECT * from archive where acode != citycode                                                                           and citycode IN                                                                                                         (select id from jujib  where id in (SELECT  id from jujib where acode=@acode)                                        union all                                                                                                               select a.id from jujib a                                                                                                inner join jujib b on a.parent=b.id                                                                                     inner join   (                                                                                                          select parent from jujib where  parent in (SELECT  id from jujib where acode=@acode)    group by parent              ) c on a.parent=c.parent )                                                                                           ";
            // The caller's code gets an X appended before it is matched against jujib.acode, so
            // passing 'A01' searches for 'A01X'.
            SQLiteParameter[] parameters2 = { new SQLiteParameter("@acode", acode + "X") };
            result = sqlhelper.ExecuteQuery(strSql, parameters2, CommandType.Text);
            List<ArchiveModel> models = new List<ArchiveModel>();
            models = dtToList.ConvertToModel(result);
            return models;
        }

        /// <summary>
        /// 根据代码查询档案
        /// </summary>
        /// <param name="archives"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryCode(string archives)
        {
            List<ArchiveModel> models;
            DataTable result = new DataTable();
            // Returns every archive row with exactly this acode, whereas QueryRecordByACode keeps
            // only the first one.
            string strSql = "select * from archive where acode =@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", archives)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            models = dtToList.ConvertToModel(result);
            return models;
        }

        /// <summary>
        /// 根据市级查询记录
        /// </summary>
        /// <param name="citycode"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryCity(string citycode)
        {
            List<ArchiveModel> models;
            DataTable result = new DataTable();
            // Matches citycode exactly and returns every archive row in that city.
            string strSql = "select * from archive where citycode=@citycode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@citycode", citycode)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            models = dtToList.ConvertToModel(result);
            return models;
        }

        /// <summary>
        /// 根据单位名称查询用户
        /// </summary>
        /// <param name="aname"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryAname(string aname)
        {
            List<ArchiveModel> models;
            DataTable result = new DataTable();
            // trim is applied only to the stored name, so a parameter with leading or trailing
            // spaces matches no row.
            string strSql = "select * from archive where trim(aname)=@aname";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@aname", aname)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            models = dtToList.ConvertToModel(result);
            return models;
        }

        /// <summary>
        /// 密码验证
        /// </summary>
        /// <param name="userinfo"></param>
        /// <returns></returns>
        public bool QueryOldPwd(ArchiveModel userinfo)
        {
            DataTable result = new DataTable();
            // Verifies the current password against the archive table; any matching row counts as
            // success.
            string strSql = "select * from archive where acode=@acode AND aword=@aword";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", userinfo.Acode),
                                               new SQLiteParameter("@aword",userinfo.Aword)};
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            if (result.Rows.Count != 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 查询档案代码是否重复
        /// </summary>
        /// <param name="archives"></param>
        /// <returns></returns>
        public bool QueryexistByCode(ArchiveModel archives)
        {
            DataTable result = new DataTable();
            string strSql = "select * from archive where acode =@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", archives.Acode)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            // The result is inverted relative to the method name: true means the code is free (no
            // row has it), and false means it is already taken.
            if (result.Rows.Count == 0)
            {
                return true;
            }
            else
            { return false; }
        }

        /// <summary>
        /// 查询档案代码是否重复
        /// </summary>
        /// <param name="archives"></param>
        /// <param name="model">已存在档案的名称</param>
        /// <returns></returns>
        public bool QueryexistByCode(ArchiveModel archives, out string model)
        {
            DataTable result = new DataTable();
            string strSql = "select * from archive where acode =@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", archives.Acode)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            // Performs the same check as the other overload and also returns the aname of the
            // existing account through model, or null when the code is free.
            if (result.Rows.Count == 0)
            {
                model = null;
                return true;
            }
            else
            {
                model = result.Rows[0]["aname"].ToString();
                return false;
            }
        }

        /// <summary>
        /// 根据档案代码查询档案记录
        /// </summary>
        /// <param name="Acode"></param>
        /// <returns></returns>
        public ArchiveModel QueryRecordByACode(string Acode)
        {
            DataTable result = new DataTable();
            string strSql = "select * from archive where acode =@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", Acode)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            // Returns null for an unknown code; when several rows share the code, only the first
            // converted model is returned.
            if (result.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                List<ArchiveModel> models;
                models = dtToList.ConvertToModel(result);
                return models[0];
            }
        }

        /// <summary>
        /// 查询省份名称
        /// </summary>
        /// <param name="Acode"></param>
        /// <returns></returns>
        public string QueryProvinceNameByACode(string Acode)
        {
            DataTable result = new DataTable();
            // Joins archive.provinceid to province.pcode; null is returned both when the account
            // is missing and when its provinceid matches no province row.
            string strSql = "select p.pname from archive a INNER JOIN province p on a.provinceid=p.pcode where a.acode=@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", Acode)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            if (result.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                return result.Rows[0][0].ToString();
            }
        }

        /// <summary>
        /// 根据档案acode查询档案归口pcode
        /// </summary>
        /// <param name="acode"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryProvinceidByCode(string acode)
        {
            List<ArchiveModel> models;
            DataTable result = new DataTable();
            // Only the provinceid column is selected, so each model is built from a table that has
            // that one column.
            string strSql = "select provinceid from archive where acode =@acode";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", acode)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            models = dtToList.ConvertToModel(result);
            return models;
        }
        /// <summary>
        /// 根据归口代码查询所有当前归口的活跃档案
        /// </summary>
        /// <param name="provinceid"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryArchiveByProvinceID(string provinceid)
        {
            List<ArchiveModel> models;
            DataTable result = new DataTable();
            // No status filter is applied, so every archive row with this provinceid is returned.
            string strSql = "select * from archive where provinceid =@provinceid";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@provinceid", provinceid)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            models = dtToList.ConvertToModel(result);
            return models;
        }

        /// <summary>
        /// 根据归口代码和档案名称查询档案
        /// </summary>
        /// <param name="provinceid"></param>
        /// <param name="amame"></param>
        /// <returns></returns>
        public List<ArchiveModel> QueryArchiveByProvinceIDAndAname(string provinceid, string amame)
        {
            List<ArchiveModel> models;
            DataTable result = new DataTable();
            // Both values must match exactly; unlike QueryAname, the stored aname is not trimmed
            // before comparing.
            string strSql = "select * from archive where provinceid =@provinceid and aname=@aname";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@provinceid", provinceid), new SQLiteParameter("@aname", amame)
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            models = dtToList.ConvertToModel(result);
            return models;
        }

        /// <summary>
        /// 根据档案编码和归口代码查询档案名称
        /// </summary>
        /// <param name="archiCode"></param>
        /// <param name="provinceid"></param>
        /// <returns></returns>
        public string queryAchiCodeByName(string archiCode, string provinceid)
        {
            // Returns an empty string rather than null when no row matches both acode and
            // provinceid, unlike QueryProvinceNameByACode.
            string models = "";
            DataTable result = new DataTable();
            string strSql = "select aname from archive where acode =@acode and provinceid=@provinceid";
            SQLiteParameter[] parameters ={    new SQLiteParameter("@acode", archiCode), new SQLiteParameter("@provinceid", provinceid),
                                              };
            result = sqlhelper.ExecuteQuery(strSql, parameters, CommandType.Text);
            if (result.Rows.Count == 0)
            {
                return models;
            }
            else
            {
                models = result.Rows[0]["aname"].ToString();
            }
            return models;
        }
        #endregion

    }
}
