/*
 * Reads and writes the cbxmmxb project-detail table through SQLite-style SQL, which uses substr,
 * IFNULL and DATE() and binds SQLiteParameter values. Its operations are lookups, inserts, field
 * updates, status changes in bz, soft deletes that set isdelete=1, and grouped reports that join
 * archive, jujib and city. Many queries treat the code xmbh by position: the first six characters
 * are matched against an archive acode, characters 7–10 against a year, and characters 11–14 are
 * read as a running number. Most methods go through SqlHelper and turn the resulting DataTable
 * into models with the shared TBToList converter. Three methods go through SQLiteFileHelper
 * instead, and no call order is required after construction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    public class CbxmmxbDal
    {
        #region 变量
        /// <summary>
        /// Created once in the constructor and used by the methods that don't build their own.
        /// Several report methods declare a local SqlHelper with the same name, which hides this
        /// field inside those methods.
        /// </summary>
        private SqlHelper sqlhelper;
        /// <summary>
        /// Given a new SQLiteFileHelper at the start of InsertCbxmmxb, LiteQueryCbxmmxbById and
        /// LiteUpdateCbxmmxById. Only those three methods use it, so it stays null until one of
        /// them runs.
        /// </summary>
        private SQLiteFileHelper sqlitefilehelper;
        /// <summary>
        /// Shared converter that turns each query's DataTable into CbxmmxbModel objects. The column
        /// names or aliases in each SELECT are what it receives, so renaming an alias changes what
        /// it gets.
        /// </summary>
        private TBToList<Model.CbxmmxbModel> dtToList = new TBToList<Model.CbxmmxbModel>();
        #endregion

        #region 构造函数
        /// <summary>
        /// Building the SqlHelper is the only setup, so any method can be called right after
        /// construction.
        /// </summary>
        public CbxmmxbDal()
        {
            sqlhelper = new SqlHelper();
        }
        #endregion

        #region 通过批次编号查询批次计划
        /// <summary>
        /// 查询批次计划
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> QueryCbPCodeByPID(string pcode)
        {
            List<Model.CbxmmxbModel> cbxmmxb = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();
            // In SQLite, substr with start 0 begins before the first character, so
            // substr(xmbh,0,4) yields only the first three characters. For example, pcode "ABC"
            // matches every live code that starts with "ABC".
            string sql = "select * from cbxmmxb where substr(xmbh,0,4)=@pcode and isdelete=0";//防止和档案编码相同
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@pcode",pcode)
            };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            // With no matching rows the converter is skipped and the empty list created above is
            // returned, never null.
            if (dt.Rows.Count > 0)
            {
                cbxmmxb = dtToList.ConvertToModel(dt);
            }
            return cbxmmxb;
        }
        #endregion

        #region 通过计划批次编号查询申报主体（档案编号）计划
        /// <summary>
        /// 通过档案编号查询项目信息
        /// </summary>
        /// <param name="aid"></param>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> QueryCbPCodeByAID(string aid)
        {
            List<Model.CbxmmxbModel> cbxmmxb = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();
            // Here substr(xmbh,0,7) yields the first six characters, the same prefix that other
            // methods compare with archive.acode.
            string sql = "select * from cbxmmxb where substr(xmbh,0,7)=@aid and isdelete=0";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@aid",aid)
            };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            // This tests columns rather than rows, so a result with columns but no rows is still
            // passed to ConvertToModel.
            if (dt.Columns.Count > 0)
            {
                cbxmmxb = dtToList.ConvertToModel(dt);
            }
            return cbxmmxb;
        }
        #endregion

        #region 项目明细数据写入
        /// <summary>
        /// 项目明细数据写入
        /// </summary>
        /// <param name="cbxmmxlist"></param>
        /// <returns></returns>
        public bool InsertCbxmmx(List<Model.CbxmmxbModel> cbxmmxlist)
        {
            bool result = false;
            int row = 0;
            // An empty list skips the loop, row stays 0 and the method returns false.
            if (cbxmmxlist.Count > 0)
            {
                // Each item gets a delete followed by an insert before the next item starts. The
                // delete removes only rows with the same xmbh and bz=0, so a row with this code
                // and any other bz value is left in place.
                for (int i = 0; i < cbxmmxlist.Count; i++)
                {
                    //在批量增加之前，先清除状态为未登记的项目
                    string deletecbxmmxb = "DELETE from cbxmmxb where bz=0 and xmbh=@xmbh";
                    SQLiteParameter[] deleteparameters = new SQLiteParameter[]{
                  new SQLiteParameter("@xmbh",cbxmmxlist[i].Xmbh)
            };
                    sqlhelper.ExecuteNonQuery(deletecbxmmxb, deleteparameters, CommandType.Text);

                    //插入新的数据
                    string strsql = "insert into cbxmmxb (xmbh,xmsbcx,xmdwmc,xmmc,xmnr,daqkslsm,zynf,sszq,xmjxmb,remark,bz,isdelete,provinceid) values(@xmbh,@xmsbcx,@xmdwmc,@xmmc,@xmnr,@daqkslsm,@zynf,@sszq,@xmjxmb,@remark,@bz,@isdelete,@provinceid)";
                    SQLiteParameter[] parameters = new SQLiteParameter[]{
                  new SQLiteParameter("@xmbh",cbxmmxlist[i].Xmbh),
                  new SQLiteParameter("@xmsbcx",cbxmmxlist[i].Xmsbcx),
                  new SQLiteParameter("@xmdwmc",cbxmmxlist[i].Xmdwmc),
                  new SQLiteParameter("@xmmc",cbxmmxlist[i].Xmmc),
                  new SQLiteParameter("@xmnr",cbxmmxlist[i].Xmnr),
                  new SQLiteParameter("@daqkslsm",cbxmmxlist[i].Daqkslsm),
                  new SQLiteParameter("@zynf",cbxmmxlist[i].Zynf),
                  new SQLiteParameter("@sszq",cbxmmxlist[i].Sszq),
                  new SQLiteParameter("@xmjxmb",cbxmmxlist[i].Xmjxmb),
                  new SQLiteParameter("@remark",cbxmmxlist[i].Remark),
                  new SQLiteParameter("@bz",cbxmmxlist[i].Bz),
                  new SQLiteParameter("@isdelete",cbxmmxlist[i].Isdelete),
                  new SQLiteParameter("@provinceid",cbxmmxlist[i].Provinceid)
            };

                    // row is overwritten on every pass, so the boolean result reflects only the
                    // insert for the last item in the list.
                    row = sqlhelper.ExecuteNonQuery(strsql, parameters, CommandType.Text);
                }
            }
            if (row > 0)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region 其他资源调查数据信息写入项目明细
        /// <summary>
        /// 项目明细数据写入
        /// </summary>
        /// <param name="cm"></param>
        /// <returns></returns>
        public bool InsertCbxmmx_single(Model.CbxmmxbModel cm)
        {
            bool result = false;
            int row = 0;

            // Uses the same column list as InsertCbxmmx but deletes nothing first, so an existing
            // row with this xmbh is not removed before the insert.
            string strsql = "insert into cbxmmxb (xmbh,xmsbcx,xmdwmc,xmmc,xmnr,daqkslsm,zynf,sszq,xmjxmb,remark,bz,isdelete,provinceid) values(@xmbh,@xmsbcx,@xmdwmc,@xmmc,@xmnr,@daqkslsm,@zynf,@sszq,@xmjxmb,@remark,@bz,@isdelete,@provinceid)";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                  new SQLiteParameter("@xmbh",cm.Xmbh),
                  new SQLiteParameter("@xmsbcx",cm.Xmsbcx),
                  new SQLiteParameter("@xmdwmc",cm.Xmdwmc),
                  new SQLiteParameter("@xmmc",cm.Xmmc),
                  new SQLiteParameter("@xmnr",cm.Xmnr),
                  new SQLiteParameter("@daqkslsm",cm.Daqkslsm),
                  new SQLiteParameter("@zynf",cm.Zynf),
                  new SQLiteParameter("@sszq",cm.Sszq),
                  new SQLiteParameter("@xmjxmb",cm.Xmjxmb),
                  new SQLiteParameter("@remark",cm.Remark),
                  new SQLiteParameter("@bz",cm.Bz),
                  new SQLiteParameter("@isdelete",cm.Isdelete),
                  new SQLiteParameter("@provinceid",cm.Provinceid)

            };
            row = sqlhelper.ExecuteNonQuery(strsql, parameters, CommandType.Text);

            // Returns true when the insert reports at least one affected row, otherwise false.
            if (row > 0)
            {
                result = true;
            }
            return result;
        }


        #endregion

        #region 获取当前的指定年份的编号数
        /// <summary>
        /// 获取当前的指定年份的编号数
        /// </summary>
        /// <returns></returns>
        public string queryRownumByYear(string year, string acode)
        {

            // Rows are chosen when characters 7–10 equal year and the first six equal acode, and
            // the largest four-character text starting at position 11 is returned. For codes
            // ending in 0003 and 0012 the result is "0012"; this relies on text comparison of
            // zero-padded numbers. Soft-deleted rows are not excluded, so their numbers still
            // count.
            string sql = "SELECT max(substr(xmbh,11,4)) as xmbh FROM cbxmmxb where substr(xmbh,7,4)=@year and substr(xmbh,0,7)=@acode";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@year",year),
                new SQLiteParameter("@acode",acode)
            };
            DataTable dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            // MAX over no rows still returns one row holding NULL, so Rows[0] exists.
            // DBNull.ToString gives an empty string, which is what the caller receives when no
            // code matches.
            string xmbh = dt.Rows[0]["xmbh"].ToString();
            return xmbh;
        }
        #endregion



        #region 查询项目
        /// <summary>
        /// 查询项目
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> GroupQuery(Model.CbxmmxbModel cbxmmxbmodel, string archicode)
        {
            List<Model.CbxmmxbModel> cbxmmxbmodels = new List<Model.CbxmmxbModel>();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string sql = "select * from cbxmmxb where isdelete=0 ";
            // A non-empty code takes priority: archicode is then ignored, and only the code filter
            // and the optional status filter apply.
            if (cbxmmxbmodel.Xmbh != "" && cbxmmxbmodel.Xmbh != null)
            {
                sql = sql + "and xmbh=@xmbh ";
                parameters.Add(new SQLiteParameter("@xmbh", cbxmmxbmodel.Xmbh));
                // A Bz of 3 means any status. Any other value goes into the SQL text as a quoted
                // literal rather than a parameter.
                if (cbxmmxbmodel.Bz != 3)
                {
                    sql = sql + "and bz='" + cbxmmxbmodel.Bz + "' ";

                }
            }
            else
            {
                // The null check runs before Trim, so a null archicode never reaches Trim. An
                // empty string, null or "全部" after trimming all leave the archive prefix
                // unrestricted.
                if ("" != archicode && archicode != null && archicode.Trim() != "全部")
                {
                    sql = sql + "and substr(xmbh,0,7)=@archicode ";
                    parameters.Add(new SQLiteParameter("@archicode", archicode));

                }
                if (cbxmmxbmodel.Bz != 3)
                {
                    sql = sql + "and bz='" + cbxmmxbmodel.Bz + "' ";

                }
            }
            // With Xmbh null, archicode "全部" and Bz 3, no filter is added, and the query returns
            // every live row sorted by code as text.
            sql = sql + " order by xmbh asc";

            DataTable dt = sqlhelper.ExecuteQuery(sql, parameters.ToArray(), CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                cbxmmxbmodels = dtToList.ConvertToModel(dt);
            }
            return cbxmmxbmodels;
        }
        #endregion

        #region 查询项目
        /// <summary>
        /// 所有项目
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> QueryAllXMBH(Model.CbxmmxbModel cbxmmxbmodel, string archicode)
        {
            List<Model.CbxmmxbModel> cbxmmxbmodels = new List<Model.CbxmmxbModel>();
            // Selects every live row, with no status or prefix condition.
            string sql = "select * from cbxmmxb where isdelete=0 ";
            sql = sql + " order by xmbh asc";

            DataTable dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                cbxmmxbmodels = dtToList.ConvertToModel(dt);
            }
            return cbxmmxbmodels;
        }
        #endregion

        #region 查询当年未上传数据改变的项目
        /// <summary>
        /// 查询当年未上传数据改变的项目
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> QueryAllWssXm()
        {
            List<Model.CbxmmxbModel> cbxmmxbmodels = new List<Model.CbxmmxbModel>();

            // The year comes from the local clock and is compared with characters 7–10 of the
            // code. Together with bz=0, this selects the live rows for the current year that are
            // still at status 0.
            string year = DateTime.Now.Year.ToString().Trim();
            string sql = "select * from cbxmmxb where isdelete=0 and bz=0 and substr(xmbh,7,4)='" + year + "'";

            sql = sql + " order by xmbh asc";

            DataTable dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                cbxmmxbmodels = dtToList.ConvertToModel(dt);
            }
            return cbxmmxbmodels;
        }
        #endregion

        #region  通过项目编号和类型查询项目
        public List<Model.CbxmmxbModel> GroupQueryByKey(string xmbh, string key)
        {
            List<Model.CbxmmxbModel> cbxmmxbmodels = new List<Model.CbxmmxbModel>();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            // The single @key parameter appears five times, so one value is matched against five
            // text columns joined by OR.
            string sql = "select * from cbxmmxb where (xmmc like @key or xmnr like @key or daqkslsm like @key or xmjxmb like @key or remark like @key) and isdelete=0 ";
            // The % wrapping turns the match into a substring search, so key "road" becomes
            // "%road%". A null key becomes "%%", which matches any non-null value. SQLite LIKE
            // ignores case for ASCII letters by default.
            parameters.Add(new SQLiteParameter("@key", "%" + key + "%"));
            // Only the empty string skips the code filter. A null xmbh is not equal to "", so it
            // still adds the xmbh=@xmbh condition.
            if (xmbh != "")
            {
                sql = sql + " and xmbh=@xmbh";
                parameters.Add(new SQLiteParameter("@xmbh", xmbh));
            }
            DataTable dt = sqlhelper.ExecuteQuery(sql, parameters.ToArray(), CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                cbxmmxbmodels = dtToList.ConvertToModel(dt);
            }
            return cbxmmxbmodels;
        }
        #endregion

        #region 删除项目
        /// <summary>
        /// 删除项目，逻辑删除
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public bool DeleteCbXmmxByxmbh(string xmbh)
        {
            bool result = false;
            // This is a soft delete: the row stays in the table and is hidden from queries that
            // filter isdelete=0. Rows already deleted still match the WHERE clause, so a second
            // call for the same code also returns true.
            string sql = "update cbxmmxb set isdelete=1  where xmbh=@xmbh";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh)
            };
            int row = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// 删除项目，批量逻辑删除
        /// </summary>
        /// <param name="xmbhList"></param>
        /// <returns></returns>
        public bool DeleteCbXmmxByxmbh(List<string> xmbhList)
        {
            string xh = "";
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            if (xmbhList.Count > 0)
            {
                int i;
                for (i = 0; i < xmbhList.Count; i++)
                {
                    // Placeholders are numbered by list position, so three codes give
                    // "@xmbh0,@xmbh1,@xmbh2" plus one matching parameter each. The last
                    // placeholder gets no comma.
                    parameters.Add(new SQLiteParameter("@xmbh" + i, xmbhList[i]));
                    if (i == xmbhList.Count - 1)
                    {
                        xh = xh + "@xmbh" + i;
                    }
                    else
                    {
                        xh = xh + "@xmbh" + i + ",";
                    }
                }
            }
            bool result = false;
            // With an empty list, xh stays empty and the IN list is built with no entries and no
            // parameters.
            string sql = "update cbxmmxb set isdelete=1  where xmbh in (" + xh + ")";
            int row = sqlhelper.ExecuteNonQuery(sql, parameters.ToArray(), CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region 项目登记
        /// <summary>
        /// 项目登记
        /// </summary>
        /// <param name="xmbh"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public bool DJCbXmmxByxmbh(string xmbh, int flag)
        {
            bool result = false;
            // flag is formatted into the SQL as a quoted literal, so 1 becomes bz='1'. Only the
            // code is bound as a parameter. Soft-deleted rows are updated as well.
            string sql = "update cbxmmxb set bz='" + flag + "'  where xmbh=@xmbh";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh)
            };
            int row = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 项目登记 批量
        /// </summary>
        /// <param name="xmbhList"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public bool DJCbXmmxByxmbh(List<string> xmbhList, int flag)
        {
            bool result = false;
            string ids = "";
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            if (xmbhList.Count > 0)
            {
                foreach (string xmbh in xmbhList)
                {
                    // parameters.Count is read before Add, so the name written into the SQL
                    // matches the parameter added next. The first code becomes @xmbh0 and the
                    // second @xmbh1.
                    ids = ids + "@xmbh" + parameters.Count + ",";
                    parameters.Add(new SQLiteParameter("@xmbh" + parameters.Count, xmbh));
                }
                // Removes the trailing comma the loop leaves behind. This runs only when the list
                // is non-empty, so Substring is never called on an empty string.
                ids = ids.Substring(0, ids.Length - 1);
            }
            string sql = "update cbxmmxb set bz='" + flag + "'  where xmbh in(" + ids + ")";
            int row = sqlhelper.ExecuteNonQuery(sql, parameters.ToArray(), CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;
        }
        #endregion



        #region 查询是否已经添加该项目
        /// <summary>
        /// 查询是否已经添加该项目
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public bool QueryByxmbh(string xmbh)
        {
            bool result = false;
            // Checks for the code among live rows only, so a soft-deleted code returns false.
            string sql = "select * from cbxmmxb where isdelete=0 and xmbh=@xmbh";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh)
            };
            DataTable dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region 更新项目申报层级
        /// <summary>
        /// 更新项目申报层级
        /// </summary>
        /// <param name="xmbh"></param>
        /// <param name="xmcx"></param>
        /// <returns></returns>
        public bool UpdateXmcxByXmbh(string xmbh, int xmcx)
        {
            bool result = false;
            // xmcx is an int formatted directly into the SQL, so it is written unquoted. Only the
            // code is bound as a parameter.
            string sql = "update cbxmmxb set xmsbcx=" + xmcx + " where xmbh =@xmbh";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh)
            };
            int row = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;

        }

        /// <summary>
        /// 更新项目登记状态
        /// </summary>
        /// <param name="xmbh"></param>
        /// <param name="djzt"></param>
        /// <returns></returns>
        public bool UpdateDjztByXmbh(string xmbh, int djzt)
        {
            bool result = false;
            // The status is written unquoted, for example bz=2, whereas DJCbXmmxByxmbh writes
            // bz='2'.
            string sql = "update cbxmmxb set bz=" + djzt + " where xmbh =@xmbh";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh)
            };
            int row = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;

        }
        #endregion

        #region 查询项目
        /// <summary>
        /// 查询项目
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> QueryXmmx()
        {
            List<Model.CbxmmxbModel> cbxmmxbmodels = new List<Model.CbxmmxbModel>();
            // Returns live rows ordered by xmsbcx ascending. Rows with equal xmsbcx come back in
            // no stated order.
            string sql = "select * from cbxmmxb where isdelete=0 order by xmsbcx asc";

            DataTable dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                cbxmmxbmodels = dtToList.ConvertToModel(dt);
            }
            return cbxmmxbmodels;
        }
        #endregion

        #region 修改项目信息
        /// <summary>
        /// 修改项目信息
        /// </summary>
        /// <param name="cbxmmxbmodel"></param>
        /// <returns></returns>
        public bool UpdateXmmxByPcode(Model.CbxmmxbModel cbxmmxbmodel)
        {
            bool result = false;
            // Rewrites eight descriptive columns, matched by xmbh. xmdwmc, bz, isdelete and
            // provinceid keep their stored values, and soft-deleted rows are updated too.
            string sql = "update cbxmmxb set xmsbcx=@xmsbcx,xmmc=@xmmc,xmnr=@xmnr,daqkslsm=@daqkslsm,zynf=@zynf,sszq=@sszq,xmjxmb=@xmjxmb,remark=@remark where xmbh=@xmbh";
            SQLiteParameter[] paramters = new SQLiteParameter[] { 
                new SQLiteParameter("@xmsbcx",cbxmmxbmodel.Xmsbcx ),
                new SQLiteParameter("@xmmc",cbxmmxbmodel.Xmmc ),
                new SQLiteParameter("@xmnr",cbxmmxbmodel.Xmnr ),
                new SQLiteParameter("@daqkslsm",cbxmmxbmodel.Daqkslsm ),
                new SQLiteParameter("@zynf",cbxmmxbmodel.Zynf ),
                new SQLiteParameter("@sszq",cbxmmxbmodel.Sszq ),
                new SQLiteParameter("@xmjxmb",cbxmmxbmodel.Xmjxmb ),
                new SQLiteParameter("@remark",cbxmmxbmodel.Remark),
                new SQLiteParameter("@xmbh",cbxmmxbmodel.Xmbh)
            };
            int row = sqlhelper.ExecuteNonQuery(sql, paramters, CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;

        }
        #endregion

        #region 查询所有年度项目属性
        public List<Model.CbxmmxbModel> QueryALLXM()
        {
            DataTable dt = new DataTable();
            List<Model.CbxmmxbModel> projectmodel = new List<Model.CbxmmxbModel>();
            // Joins each project to its archive by the first six characters of the code, then to
            // city by citycode. It counts distinct codes per city name, year (zynf, aliased nf)
            // and bz, with soft-deleted rows excluded.
            string sql = "select ci.cityname as cityname,zynf as nf,bz,count(distinct(c.xmbh)) as xmNum from cbxmmxb c,archive a,city ci where substr(c.xmbh,0,7)=a.acode and a.citycode=ci.citycode and isdelete = 0 GROUP BY cityname,zynf,bz";
            // This local SqlHelper hides the field. The same pattern repeats in the later report
            // and lookup methods.
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            // The rows are converted without a row-count check, so an empty report is passed to
            // ConvertToModel as it is.
            projectmodel = dtToList.ConvertToModel(dt);
            return projectmodel;


        }

        public List<Model.CbxmmxbModel> QueryALLXM(string provinceid)
        {
            DataTable dt = new DataTable();
            List<Model.CbxmmxbModel> projectmodel = new List<Model.CbxmmxbModel>();
            // Groups by city (jujib.id) and archive. Each CASE yields '1' for one bz value and '0'
            // otherwise, and SUM adds them up. For example, bz values 0,0,1,2 in one archive give
            // xmNum0=2, xmNum1=1, xmNum2=1 and projectnum=4. The province condition is added only
            // when provinceid is non-empty.
            string sql = "SELECT j.aname AS cityname,a.aname AS arname,sum(CASE c.bz WHEN '0' THEN '1' ELSE '0' END)  AS xmNum0,sum(CASE c.bz WHEN '1' THEN '1' ELSE '0' END)  AS xmNum1,sum(CASE c.bz WHEN '2' THEN '1' ELSE '0' END)  AS xmNum2,count(1) AS projectnum,j.id AS aid FROM archive a,jujib j,cbxmmxb c  WHERE c.isdelete = 0 AND a.citycode = j.id AND a.acode = substr(c.xmbh, 0, 7)" + (string.IsNullOrEmpty(provinceid) ? "" : " AND c.provinceid = @provinceid") + " GROUP BY cityname,arname,aid ORDER BY aid,a.acode aSC";
            SQLiteParameter[] parameters = { new SQLiteParameter("@provinceid", provinceid) };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            projectmodel = dtToList.ConvertToModel(dt);
            return projectmodel;
       
        }
        //通过省会编码查询项目
        public List<Model.CbxmmxbModel> queryXmByprovinceId(string provinceid)
        {
            DataTable dt = new DataTable();
            List<Model.CbxmmxbModel> cbxmmxblist = new List<Model.CbxmmxbModel>();
            // Exact match on provinceid among live rows, in no stated order.
            string sql = " select * FROM cbxmmxb  WHERE isdelete=0 and provinceid=@provinceid";
            SQLiteParameter[] parameters = { new SQLiteParameter("@provinceid", provinceid) };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxblist = dtToList.ConvertToModel(dt);
            return cbxmmxblist;

        }
        //根据项目名称，看重名
        public bool queryXmByxmmc(string xmmc)
        {
            DataTable dt = new DataTable();
            // Returns true when any live row already has exactly this name. Soft-deleted rows with
            // the same name are not counted.
            string sql = " select * FROM cbxmmxb  WHERE isdelete=0 and xmmc=@xmmc";
            SQLiteParameter[] parameters = { new SQLiteParameter("@xmmc", xmmc) };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;

        }
        //通过省会编码查询当年项目
        public List<Model.CbxmmxbModel> queryXmByprovinceIdAndYear(string provinceid)
        {
            string year = DateTime.Now.Year.ToString().Trim();
            DataTable dt = new DataTable();
            List<Model.CbxmmxbModel> cbxmmxblist = new List<Model.CbxmmxbModel>();
            // Adds the current local year, compared with characters 7–10 of the code, to the
            // province filter.
            string sql = " select * FROM cbxmmxb  WHERE isdelete=0 and provinceid=@provinceid and substr(xmbh,7,4)='" + year + "'";
            SQLiteParameter[] parameters = { new SQLiteParameter("@provinceid", provinceid) };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxblist = dtToList.ConvertToModel(dt);
            return cbxmmxblist;

        }

        //查询项目  未填报bz=0  已经填报bz=1
        public List<Model.CbxmmxbModel> QueryXMByItem(List<string> ziduan, List<string> city, List<string> year, List<int> bz,string provinceid)
        {
            string strCity = "";
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // Each city becomes a numbered placeholder (@city0, @city1, …) with its own parameter.
            // The last one gets no comma.
            for (int i = 0; i < city.Count; i++)
            {
                parameters.Add(new SQLiteParameter("@city" + i, city[i]));
                if (i == city.Count - 1)
                {
                    strCity = strCity + "@city" + i;
                }
                else
                {
                    strCity = strCity + "@city" + i + ",";
                }
            }
            string strBz = "";
            // Status values are ints written directly into the SQL text, so bz [0,1] gives "0,1".
            // No parameters are added for them.
            for (int i = 0; i < bz.Count; i++)
            {
                if (i == bz.Count - 1)
                {
                    strBz = strBz + bz[i];
                }
                else
                {
                    strBz = strBz + bz[i] + ",";
                }
            }
            string strYear = "";
            // Years are bound as parameters like cities, but with their own @year counter, so
            // parameter names never clash.
            for (int i = 0; i < year.Count; i++)
            {
                parameters.Add(new SQLiteParameter("@year" + i, year[i]));
                if (i == year.Count - 1)
                {
                    strYear = strYear + "@year" + i;
                }
                else
                {
                    strYear = strYear + "@year" + i + ",";
                }
            }
            //年度与省份
            string filter = strYear != "" ? " and c.zynf in (" + strYear + ")" : "";
            // The province condition is added only for a non-empty provinceid, together with its
            // parameter.
            if (!string.IsNullOrEmpty(provinceid))
            {
                parameters.Add(new SQLiteParameter("@provinceid", provinceid));
                filter = filter + " and c.provinceid = @provinceid";
            }

            TBToList<Model.CbxmmxbModel> tblist = new TBToList<Model.CbxmmxbModel>();
            List<Model.CbxmmxbModel> cbxmmbodel;
            DataTable dt = new DataTable();
            string sql = "";
            // All four SQL texts are the report from QueryALLXM(provinceid). They differ only in
            // whether the status and city IN clauses are present; an empty list drops its clause.
            // Results are sorted by aid and then acode, both descending.
            if (strBz != "")
            {
                if (strCity != "")
                {
                    sql = "SELECT j.aname AS cityname,a.aname AS arname,sum(CASE c.bz WHEN '0' THEN '1' ELSE '0' END)  AS xmNum0,sum(CASE c.bz WHEN '1' THEN '1' ELSE '0' END)  AS xmNum1,sum(CASE c.bz WHEN '2' THEN '1' ELSE '0' END)  AS xmNum2,count(1) AS projectnum,j.id AS aid FROM archive a,jujib j,cbxmmxb c  WHERE c.isdelete = 0 AND a.citycode = j.id AND a.acode = substr(c.xmbh, 0, 7) and c.bz in (" + strBz + ")  and  a.citycode in (" + strCity + ")" + filter + "  GROUP BY cityname,arname,aid ORDER BY aid DESC,a.acode DESC";   
                }
                else
                {
                    sql = "SELECT j.aname AS cityname,a.aname AS arname,sum(CASE c.bz WHEN '0' THEN '1' ELSE '0' END)  AS xmNum0,sum(CASE c.bz WHEN '1' THEN '1' ELSE '0' END)  AS xmNum1,sum(CASE c.bz WHEN '2' THEN '1' ELSE '0' END)  AS xmNum2,count(1) AS projectnum,j.id AS aid FROM archive a,jujib j,cbxmmxb c  WHERE c.isdelete = 0 AND a.citycode = j.id AND a.acode = substr(c.xmbh, 0, 7)  and c.bz in (" + strBz + ")" + filter + "  GROUP BY cityname,arname,aid ORDER BY aid DESC,a.acode DESC";       
                }
            }
            else
            {
                if (strCity != "")
                {
                    sql = "SELECT j.aname AS cityname,a.aname AS arname,sum(CASE c.bz WHEN '0' THEN '1' ELSE '0' END)  AS xmNum0,sum(CASE c.bz WHEN '1' THEN '1' ELSE '0' END)  AS xmNum1,sum(CASE c.bz WHEN '2' THEN '1' ELSE '0' END)  AS xmNum2,count(1) AS projectnum,j.id AS aid FROM archive a,jujib j,cbxmmxb c  WHERE c.isdelete = 0 AND a.citycode = j.id AND a.acode = substr(c.xmbh, 0, 7)  and  a.citycode in (" + strCity + ")" + filter + "  GROUP BY cityname,arname,aid ORDER BY aid DESC,a.acode DESC";    
                }
                else
                {
                    sql = "SELECT j.aname AS cityname,a.aname AS arname,sum(CASE c.bz WHEN '0' THEN '1' ELSE '0' END)  AS xmNum0,sum(CASE c.bz WHEN '1' THEN '1' ELSE '0' END)  AS xmNum1,sum(CASE c.bz WHEN '2' THEN '1' ELSE '0' END)  AS xmNum2,count(1) AS projectnum,j.id AS aid FROM archive a,jujib j,cbxmmxb c  WHERE c.isdelete = 0 AND a.citycode = j.id AND a.acode = substr(c.xmbh, 0, 7)" + filter + "  GROUP BY cityname,arname,aid ORDER BY aid DESC,a.acode DESC";     
                }
            }
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters.ToArray(), CommandType.Text);
            cbxmmbodel = tblist.ConvertToModel(dt);
            return cbxmmbodel;
        }

       

        public List<Model.CbxmmxbModel> QueryXMDetial(string cityid, List<string> yearList, List<int> isDjList)
        {
            List<Model.CbxmmxbModel> cbxmmbodel = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            // Joins projects to archives by the first six characters of the code and always
            // filters on the city code passed in.
            string sql = "SELECT a.aname,c.xmdwmc,c.xmbh,c.xmmc,c.xmnr,c.daqkslsm,c.zynf,c.bz,c.sszq,c.xmjxmb,c.remark FROM archive a,cbxmmxb c WHERE a.acode = substr(c.xmbh, 0, 7) AND isdelete = 0 and a.citycode=@cityid";
            parameters.Add(new SQLiteParameter("@cityid", cityid));
            // The IN list is opened here and closed with the last year, so two years give " and
            // c.zynf in(@year0,@year1)". An empty list adds nothing.
            if (yearList.Count > 0)
            {
                sql += " and c.zynf in(";

                for (int i = 0; i < yearList.Count; i++)
                {
                    parameters.Add(new SQLiteParameter("@year" + i, yearList[i]));
                    if (i == yearList.Count - 1)
                    {
                        sql = sql + "@year" + i + ")";
                    }
                    else
                    {
                        sql = sql + "@year" + i + ",";
                    }
                }

            }

            // Status values are appended as literal ints, so [1,2] gives " and c.bz in(1,2)". An
            // empty list adds no status condition.
            if (isDjList.Count > 0)
            {

                sql += " and c.bz in(";

                for (int i = 0; i < isDjList.Count; i++)
                {
                    if (i == isDjList.Count - 1)
                    {
                        sql = sql + isDjList[i] + ")";
                    }
                    else
                    {
                        sql = sql + isDjList[i] + ",";
                    }
                }

            }
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters.ToArray(), CommandType.Text);
            cbxmmbodel = dtToList.ConvertToModel(dt);

            return cbxmmbodel;
        }

        public List<Model.CbxmmxbModel> QueryXMDetial(string city, string year, int bz)
        {
            List<Model.CbxmmxbModel> cbxmmbodel = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();
            // Matches the trimmed city name exactly, with year and status bound as parameters.
            // SELECT * over three tables returns the columns of all of them to the converter.
            string sql = "SELECT * FROM cbxmmxb c, archive a, city ci WHERE substr (c.xmbh, 0, 7) = a.acode AND a.citycode = ci.citycode AND trim(cityname) =@cityname AND c.zynf =@year AND c.bz =@bz  and isdelete = 0 ";
            SQLiteParameter[] parameters = { new SQLiteParameter("@cityname", city), new SQLiteParameter("@year", year), new SQLiteParameter("@bz", bz) };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmbodel = dtToList.ConvertToModel(dt);

            return cbxmmbodel;
        }


        //查询项目详细
        public List<Model.CbxmmxbModel> QueryXMDetialItem(List<string> ziduan, List<string> city, List<string> year, List<int> bz)//查询项目  未填报bz=0  已经填报bz=1
        {
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string strCity = "";
            // Cities and years get numbered placeholders and parameters as in QueryXMByItem.
            // Status values further down become literal ints.
            for (int i = 0; i < city.Count; i++)
            {
                parameters.Add(new SQLiteParameter("@city" + i, city[i]));
                if (i == city.Count - 1)
                {
                    strCity = strCity + "@city" + i;
                }
                else
                {
                    strCity = strCity + "@city" + i + ",";
                }
            }
            string strYear = "";
            for (int i = 0; i < year.Count; i++)
            {
                parameters.Add(new SQLiteParameter("@year" + i, year[i]));
                if (i == year.Count - 1)
                {
                    strYear = strYear + "@year" + i;
                }
                else
                {
                    strYear = strYear + "@year" + i + ",";
                }
            }
            string strBz = "";
            for (int i = 0; i < bz.Count; i++)
            {
                if (i == bz.Count - 1)
                {
                    strBz = strBz + bz[i];
                }
                else
                {
                    strBz = strBz + bz[i] + ",";
                }
            }


            // Collects the non-empty IN lists in a fixed order: city, year, status. ziduan[k] is
            // paired with the k-th entry, so the column names in ziduan must follow that order
            // among the lists that were supplied.
            List<string> ziduanduizhao = new List<string>();
            if (city.Count > 0)
            {
                ziduanduizhao.Add(strCity);
            }
            if (year.Count > 0)
            {
                ziduanduizhao.Add(strYear);
            }
            if (bz.Count > 0)
            {
                ziduanduizhao.Add(strBz);
            }

            TBToList<Model.CbxmmxbModel> tblist = new TBToList<Model.CbxmmxbModel>();
            List<Model.CbxmmxbModel> cbxmmbodel;
            DataTable dt = new DataTable();

            string sql = "";

            // ziduan must not hold more names than there are non-empty lists, or indexing
            // ziduanduizhao throws ArgumentOutOfRangeException. For example, ziduan
            // ["a.citycode","c.bz"], city ["x"], no years and bz [1] give "a"."citycode"
            // in(@city0) and "c"."bz" in(1).
            if (ziduan.Count == 1)
            {
                string col = QuoteColumn(ziduan[0]);
                string items = ziduanduizhao[0];

                sql = "	SELECT * FROM cbxmmxb c, archive a, city ci WHERE substr (c.xmbh, 0, 7) = a.acode AND a.citycode = ci.citycode AND " + col + " in(" + items + ")  and isdelete = 0 ";
            }
            else if (ziduan.Count == 0)
            {
                // With no column names, no IN conditions are added at all, even when lists were
                // given.
                sql = "	SELECT * FROM cbxmmxb c, archive a, city ci WHERE substr (c.xmbh, 0, 7) = a.acode AND a.citycode = ci.citycode and isdelete = 0 ";
            }
            else if (ziduan.Count == 2)
            {
                string col1 = QuoteColumn(ziduan[0]);
                string col2 = QuoteColumn(ziduan[1]);
                string items1 = ziduanduizhao[0];
                string items2 = ziduanduizhao[1];
                sql = "	SELECT * FROM cbxmmxb c, archive a, city ci WHERE substr(c.xmbh, 0, 7) = a.acode AND a.citycode = ci.citycode AND " + col1 + " in(" + items1 + ")and " + col2 + " in(" + items2 + ")  and isdelete = 0";
            }
            else if (ziduan.Count == 3)
            {
                string col1 = QuoteColumn(ziduan[0]);
                string col2 = QuoteColumn(ziduan[1]);
                string col3 = QuoteColumn(ziduan[2]);
                string items1 = ziduanduizhao[0];
                string items2 = ziduanduizhao[1];
                string items3 = ziduanduizhao[2];
                sql = "SELECT * FROM cbxmmxb c, archive a, city ci WHERE substr (c.xmbh, 0, 7) = a.acode AND a.citycode = ci.citycode AND " + col1 + " in(" + items1 + ")and " + col2 + " in(" + items2 + ")and " + col3 + " in(" + items3 + ")  and isdelete = 0";
            }
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters.ToArray(), CommandType.Text);
            cbxmmbodel = tblist.ConvertToModel(dt);
            return cbxmmbodel;
        }

        /// <summary>
        /// Splits on dots and wraps each trimmed part in double quotes, doubling any quote inside
        /// the part. " c.bz " becomes "c"."bz", which SQLite reads as a column qualified by its
        /// table alias.
        /// </summary>
        private static string QuoteColumn(string name)
        {
            string[] parts = name.Trim().Split('.');
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = "\"" + parts[i].Trim().Replace("\"", "\"\"") + "\"";
            }
            return string.Join(".", parts);
        }

        //查询所有项目详细
        public List<Model.CbxmmxbModel> QueryALLXMDetial()
        {
            List<Model.CbxmmxbModel> cbxmmbodel = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();

            // Returns every live row of cbxmmxb alone, with no join to archive or city.
            string sql = "SELECT * FROM cbxmmxb where isdelete = 0 ";
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            cbxmmbodel = dtToList.ConvertToModel(dt);

            return cbxmmbodel;
        }

        #endregion



        #region 根据文物单位名称查询项目编码列表
        /// <summary>
        /// 根据文物单位名称查询项目编码列表
        /// </summary>
        /// <param name="archiveCode"></param>
        /// <returns></returns>
        public List<string> QueryXMBHbyArchiveCode(string archiveCode)
        {
            DataTable dt = new DataTable();
            // Matches the xmdwmc column, not the code prefix, and doesn't filter on isdelete, so
            // codes of soft-deleted rows are returned too.
            string sql = "select xmbh from cbxmmxb where xmdwmc=@archiveCode";
            SQLiteParameter[] parameters = { new SQLiteParameter("@archiveCode", archiveCode) };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            List<string> strList = new List<string>();
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Takes the first column of each row as text. An empty result gives an empty
                    // list.
                    strList.Add(dt.Rows[i][0].ToString());
                }
            }
            return strList;

        }
        #endregion

        #region 通过文物单位编码查询所有项目
        public List<Model.CbxmmxbModel> queryCbxmByArchiCode(string archiCode)
        {
            DataTable dt = new DataTable();
            List<Model.CbxmmxbModel> cbxmmxblist = new List<Model.CbxmmxbModel>();
            // Returns live rows whose first six characters equal archiCode; substr with start 0
            // and length 7 covers exactly those six.
            string sql = " select * from cbxmmxb where isdelete=0 and substr(xmbh,0,7)=@archiCode";
            SQLiteParameter[] parameters = { new SQLiteParameter("@archiCode", archiCode) };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxblist = dtToList.ConvertToModel(dt);
            return cbxmmxblist;

        }
        #endregion

        #region 查询所有项目
        public List<Model.CbxmmxbModel> queryAllCbxm()
        {
            DataTable dt = new DataTable();
            List<Model.CbxmmxbModel> cbxmmxblist = new List<Model.CbxmmxbModel>();
            // Returns every row, soft-deleted ones included.
            string sql = " select * from cbxmmxb";
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            cbxmmxblist = dtToList.ConvertToModel(dt);
            return cbxmmxblist;

        }
        #endregion

        #region 查询本年度所有项目
        public List<Model.CbxmmxbModel> queryAllCbxmByYear()
        {
            string year = DateTime.Now.Year.ToString().Trim();
            DataTable dt = new DataTable();
            List<Model.CbxmmxbModel> cbxmmxblist = new List<Model.CbxmmxbModel>();
            // Compares the current local year with characters 7–10 of the code. There is no
            // isdelete filter, so deleted rows of the year are included.
            string sql = " select * from cbxmmxb where substr(xmbh,7,4)='" + year + "'";
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            cbxmmxblist = dtToList.ConvertToModel(dt);
            return cbxmmxblist;

        }
        #endregion

        #region 写库文件
        /// <summary>
        /// 写入项目库文件
        /// </summary>
        /// <param name="cbxmmxbmodel"></param>
        /// <returns></returns>
        public bool InsertCbxmmxb(Model.CbxmmxbModel cbxmmxbmodel)
        {
            // Makes a fresh SQLiteFileHelper for each call, so this insert goes through that
            // helper rather than sqlhelper.
            sqlitefilehelper = new SQLiteFileHelper();
            bool result = false;
            // isdelete is not in the column list, so the table's default applies to that column.
            string sql = " INSERT INTO cbxmmxb (xmbh,xmsbcx,xmdwmc,xmmc,xmnr,daqkslsm,zynf,sszq,xmjxmb,remark,bz,provinceid) VALUES(@xmbh,@xmsbcx,@xmdwmc,@xmmc,@xmnr,@daqkslsm,@zynf,@sszq,@xmjxmb,@remark,@bz,@provinceid)";
            SQLiteParameter[] parameters = { 
                  new SQLiteParameter("@xmbh",cbxmmxbmodel.Xmbh),    
                  new SQLiteParameter("@xmsbcx",cbxmmxbmodel.Xmsbcx),
                  new SQLiteParameter("@xmdwmc",cbxmmxbmodel.Xmdwmc),
                  new SQLiteParameter("@xmmc",cbxmmxbmodel.Xmmc),
                  new SQLiteParameter("@xmnr",cbxmmxbmodel.Xmnr),
                  new SQLiteParameter("@daqkslsm",cbxmmxbmodel.Daqkslsm),
                  new SQLiteParameter("@zynf",cbxmmxbmodel.Zynf),
                  new SQLiteParameter("@sszq",cbxmmxbmodel.Sszq),
                  new SQLiteParameter("@xmjxmb",cbxmmxbmodel.Xmjxmb),
                  new SQLiteParameter("@remark",cbxmmxbmodel.Remark),
                  new SQLiteParameter("@bz",cbxmmxbmodel.Bz),
                  new SQLiteParameter("@provinceid",cbxmmxbmodel.Provinceid)
            };

            int row = sqlitefilehelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region 库文件查询项目
        /// <summary>
        /// 查询项目
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> LiteQueryCbxmmxbById(string xmbh)
        {
            sqlitefilehelper = new SQLiteFileHelper();
            List<Model.CbxmmxbModel> cbxmmxb = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();
            // Reads eleven columns, leaving out isdelete and provinceid, and doesn't filter on
            // isdelete. Model properties without a selected column are left to whatever
            // ConvertToModel does.
            string sql = "select xmbh,xmsbcx,xmdwmc,xmmc,xmnr,daqkslsm,zynf,sszq,xmjxmb,remark,bz from cbxmmxb where xmbh=@xmbh";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh)
            };
            dt = sqlitefilehelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxb = dtToList.ConvertToModel(dt);
            return cbxmmxb;
        }
        #endregion

        #region 查询项目
        /// <summary>
        /// 查询项目
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> QueryCbxmmxbById(string xmbh)
        {
            List<Model.CbxmmxbModel> cbxmmxb = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();
            // Reads from the xmmx table instead of cbxmmxb, and returns only rows that have
            // isdelete=1 there.
            string sql = "select xmbh,xmsbcx,xmdwmc,xmmc,xmnr,daqkslsm,zynf,sszq,xmjxmb,remark,bz from xmmx where xmbh=@xmbh and isdelete=1";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",xmbh)
            };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxb = dtToList.ConvertToModel(dt);
            return cbxmmxb;
        }
        #endregion

        #region 修改库文件项目
        /// <summary>
        /// 修改库文件项目
        /// </summary>
        /// <param name="cbxmmxbmodel"></param>
        /// <returns></returns>
        public bool LiteUpdateCbxmmxById(Model.CbxmmxbModel cbxmmxbmodel)
        {
            sqlitefilehelper = new SQLiteFileHelper();
            bool result = false;
            // Overwrites every column except xmbh, which is the key, and isdelete, through the
            // SQLiteFileHelper.
            string sql = " Update cbxmmxb set xmsbcx=@xmsbcx,xmdwmc=@xmdwmc,xmmc=@xmmc,xmnr=@xmnr,daqkslsm=@daqkslsm,zynf=@zynf,sszq=@sszq,xmjxmb=@xmjxmb,remark=@remark,bz=@bz,provinceid=@provinceid where xmbh=@xmbh";
            SQLiteParameter[] parameters = { 
                  new SQLiteParameter("@xmsbcx",cbxmmxbmodel.Xmsbcx),
                  new SQLiteParameter("@xmdwmc",cbxmmxbmodel.Xmdwmc),
                  new SQLiteParameter("@xmmc",cbxmmxbmodel.Xmmc),
                  new SQLiteParameter("@xmnr",cbxmmxbmodel.Xmnr),
                  new SQLiteParameter("@daqkslsm",cbxmmxbmodel.Daqkslsm),
                  new SQLiteParameter("@zynf",cbxmmxbmodel.Zynf),
                  new SQLiteParameter("@sszq",cbxmmxbmodel.Sszq),
                  new SQLiteParameter("@xmjxmb",cbxmmxbmodel.Xmjxmb),
                  new SQLiteParameter("@remark",cbxmmxbmodel.Remark),
                  new SQLiteParameter("@bz",cbxmmxbmodel.Bz),
                  new SQLiteParameter("@provinceid",cbxmmxbmodel.Provinceid),
                  new SQLiteParameter("@xmbh",cbxmmxbmodel.Xmbh)
            };

            int row = sqlitefilehelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (row > 0)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region 查询项目
        /// <summary>
        /// 查询项目
        /// </summary>
        /// <returns></returns>
        public List<Model.CbxmmxbModel> QueryCbxmmxByXmbh(string code)
        {
            List<Model.CbxmmxbModel> cbxmmxbList;
            DataTable dt = new DataTable();
            // Matches the code exactly, including soft-deleted rows. The list is empty when
            // nothing matches.
            string sql = "select * from cbxmmxb where xmbh=@xmbh";
            SQLiteParameter[] parameters = new SQLiteParameter[]{
                new SQLiteParameter("@xmbh",code)
            };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxbList = dtToList.ConvertToModel(dt);
            return cbxmmxbList;
        }
        /// <summary>
        /// 判断项目是否被删除
        /// </summary>
        /// <returns></returns>
        public Model.CbxmmxbModel queryFilterByXmbh(string xmbh, string prjYear)
        {
            Model.CbxmmxbModel cbxmmxbModle = null;
            List<Model.CbxmmxbModel> cbxmmxbList;
            DataTable dt = new DataTable();

            // The LEFT JOIN keeps the project row whether or not xmmx has a match. A match needs
            // the same code and an sqrq whose first four characters equal prjYear; a null sqrq
            // becomes '0000'. When no row matches, mx.xmbh is null, IFNULL turns it into '1' and
            // isShenBao becomes '0'; otherwise isShenBao is '1'.
            string sql =
            @" SELECT
	cb.*, 
	CASE IFNULL(mx.xmbh, '1')
	            WHEN '1' THEN
		            '0'
	            ELSE
		            '1'
	            END AS isShenBao
            FROM
	cbxmmxb cb
            LEFT JOIN xmmx mx ON cb.xmbh = mx.xmbh
            AND SUBSTR(IFNULL(mx.sqrq,'0000'),1,4) = @year
        WHERE
	cb.isdelete = '0'
AND cb.xmbh= @xmbh
";
            SQLiteParameter[] parameters = new SQLiteParameter[] {
                new SQLiteParameter("@xmbh",xmbh),
                new SQLiteParameter("@year",prjYear),
            };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxbList = dtToList.ConvertToModel(dt);
            // Several matching xmmx rows would produce several result rows, and only the first is
            // kept. The method returns null when the code is missing or soft-deleted.
            if (cbxmmxbList != null && cbxmmxbList.Count > 0)
            {

                cbxmmxbModle = cbxmmxbList[0];
            }

            return cbxmmxbModle;
        }
        #endregion

        #region 通过文件单位Id查询项目
        public List<Model.CbxmmxbModel> GroupQueryByDocumentID(string xmbh, string key)
        {
            List<Model.CbxmmxbModel> cbxmmxbmodels = new List<Model.CbxmmxbModel>();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();

            string sql = "select * from cbxmmxb where isdelete=0 ";
            // An empty xmbh adds no condition, so every live row is returned.
            if (xmbh != "")
            {
                sql = sql + " and xmbh=@xmbh";
                parameters.Add(new SQLiteParameter("@xmbh", xmbh));
            }
            DataTable dt = sqlhelper.ExecuteQuery(sql, parameters.ToArray(), CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                cbxmmxbmodels = dtToList.ConvertToModel(dt);
            }
            return cbxmmxbmodels;
        }
        #endregion

        #region 根据市区代码查询
        /// <summary>
        /// 根据市区代码查询
        /// </summary>
        public List<Model.CbxmmxbModel> QueryByAcode(string acode)
        {
            List<Model.CbxmmxbModel> cbxmmxbModle;
            DataTable dt = new DataTable();

            // Uses the same isShenBao test as queryFilterByXmbh, but takes the year from SQLite's
            // DATE(), which gives the current UTC date as YYYY-MM-DD. substr(cb.xmbh,1,6) is the
            // same six-character prefix that substr(...,0,7) gives elsewhere.
            string sql =
            @" SELECT
	cb.*, 
	CASE IFNULL(mx.xmbh, '1')
	            WHEN '1' THEN
		            '0'
	            ELSE
		            '1'
	            END AS isShenBao
            FROM
	cbxmmxb cb
            LEFT JOIN xmmx mx ON cb.xmbh = mx.xmbh
            AND SUBSTR(IFNULL(mx.sqrq,'0000'),1,4) = SUBSTR(CAST(DATE() AS VARCHAR(10)),1,4)
        WHERE
	cb.isdelete = '0'
AND substr(cb.xmbh, 1, 6) = @acode                             
";
            SQLiteParameter[] parameters = new SQLiteParameter[] {
                new SQLiteParameter("@acode",acode)
            };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            cbxmmxbModle = dtToList.ConvertToModel(dt);
            return cbxmmxbModle;

        }
        #endregion
        #region 查询项目名称是否重复
        public string QueryXmbhByXmmc(string xmmc)
        {
            DataTable dt = new DataTable();
            // Only live rows with bz='0' count. When several rows share the name, the first row
            // returned decides the result.
            string sql = @"SELECT xmbh  FROM  cbxmmxb  WHERE xmmc=@xmmc and	isdelete = '0' and bz='0'";

            SQLiteParameter[] parameters = new SQLiteParameter[] {
                new SQLiteParameter("@xmmc",xmmc)
            };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0][0].ToString().Trim();
            }
            // Returns "0" instead of null or an empty string when nothing matches, so callers must
            // compare with "0".
            return "0";

        }
        #endregion
        #region 按条件查询项目
        public List<Model.CbxmmxbModel> GropQueryCbxmmx(List<string> citycodeList, int bz)
        {
            List<Model.CbxmmxbModel> cbxmmxbmodels = new List<Model.CbxmmxbModel>();
            DataTable dt = new DataTable();
            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            string sql0 = "";
            string sql = "select c.*,a.aname from cbxmmxb c,archive a where c.isdelete=0 and a.acode=substr(c.xmbh,0,7)";
            if (citycodeList.Count > 0)
            {
                sql0 = " and a.citycode in (";

                string strCitycode = "";
                foreach (string code in citycodeList)
                {
                    // Count is read before Add, so placeholder and parameter names agree: two city
                    // codes give @citycode0 and @citycode1.
                    strCitycode = strCitycode + "@citycode" + parameters.Count + ",";
                    parameters.Add(new SQLiteParameter("@citycode" + parameters.Count, code));
                }
                // Removes the trailing comma and closes the list. It runs only for a non-empty
                // list, so Substring never gets a negative length.
                sql0 = sql0 + strCitycode.Substring(0, strCitycode.Length - 1) + ")";

            }
            // A bz of 3 or more skips the status filter; lower values are appended unquoted. For
            // example, cities "a","b" and bz 1 give " and a.citycode in (@citycode0,@citycode1)
            // and c.bz=1 order by xmbh".
            if (bz < 3)
            {
                sql0 = sql0 + " and c.bz=" + bz;
            }

            sql0 = sql0 + " order by xmbh";
            dt = sqlhelper.ExecuteQuery(sql + sql0, parameters.ToArray(), CommandType.Text);
            cbxmmxbmodels = dtToList.ConvertToModel(dt);
            return cbxmmxbmodels;
        }
        #endregion
    }
}
