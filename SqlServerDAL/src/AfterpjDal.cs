/*
 * Reads and writes rows of the afterpj table in a SQLite database, and also reads the
 * V_AfterpjProvince view and joins afterpj with the archive table. Every method builds one SQL
 * statement, hands it to the instance's SqlHelper with SQLiteParameter values or as finished text,
 * and maps any returned DataTable to models through TBToList. Writes report success as a bool that
 * is true when at least one row changed. Rows are keyed either by aname, by aID (joined to
 * archive.acode) or by id. No state is kept between calls apart from the two helper objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    /// <summary>
    /// Data access for afterpj rows. Each instance owns one SqlHelper, which all of its methods
    /// share.
    /// </summary>
    public class AfterpjDal
    {
        /// <summary>
        /// Created in the constructor and used by every query and update in this class.
        /// </summary>
        private SqlHelper sqlhelper;
        /// <summary>
        /// Converts result tables into AfterpjModel lists for every query below except
        /// ExportGroupQuery, which maps to V_AfterpjProvinceModel with its own converter.
        /// </summary>
        private TBToList<Model.AfterpjModel> dtToList = new TBToList<Model.AfterpjModel>();
        public AfterpjDal()
        {
            sqlhelper = new SqlHelper();
        }
        /// <summary>
        /// 添加案卷评估信息
        /// </summary>
        /// <param name="grant"></param>
        /// <returns></returns>
        public bool Insert(Model.AfterpjModel grant)
        {
            bool flag = false;
            // atime is taken from DateTime.Today, not from the model, so its time part is
            // midnight. Neither id, provinceid nor the fj attachment columns are written here;
            // InsertByCXL is the insert that supplies them.
            string sql = "insert into afterpj (atime,aID,aname,sjje,xmzj,ccqk,zzsy,remark,psbj,zjsl,tysl,pjje,afterProjectPage) values (@atime,@aID,@aname,@sjje,@xmzj,@ccqk,@zzsy,@remark,@psbj,@zjsl,@tysl,@pjje,@afterProjectPage)";
            SQLiteParameter[] parameters =
                    {
                        new SQLiteParameter("@atime", DateTime.Today), 
                        new SQLiteParameter("@aID",grant.AID),                       
                        new SQLiteParameter("@aname", grant.Aname),
                        new SQLiteParameter("@sjje", grant.Sjje),
                        new SQLiteParameter("@xmzj", grant.Xmzj),
                        new SQLiteParameter("@ccqk",grant.Ccqk),
                        new SQLiteParameter("@zzsy", grant.Zzsy),                    
                        new SQLiteParameter("@remark", grant.Remark),
                        new SQLiteParameter("@psbj", grant.Psbj),
                        new SQLiteParameter("@zjsl", grant.Zjsl),                       
                        new SQLiteParameter("@tysl", grant.Tysl),
                        new SQLiteParameter("@pjje", grant.Pjje), 
                          new SQLiteParameter("@afterProjectPage", grant.AfterProjectPage) 

                    };
            // The affected-row count is turned into a bool: 1 gives true, and 0 gives false.
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 通过案卷编号从后评表查询项目信息
        /// </summary>
        /// <param name="archivesid"></param>
        /// <returns></returns>
        public List<Model.AfterpjModel> QueryArchiveID(string archivesid)
        {
            List<Model.AfterpjModel> apmodel;
            DataTable dt = new DataTable();
            // Returns every afterpj row whose aID equals the given archive code. More than one row
            // can match.
            string sql = "select * from afterpj where aID=@archivesid";
            SQLiteParameter[] parameters =
                    {
                        new SQLiteParameter("@archivesid",archivesid)
                    };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            apmodel = dtToList.ConvertToModel(dt);
            return apmodel;
        }
        /// <summary>
        /// 通过案卷名称从后评表查询项目信息
        /// </summary>
        /// <param name="aname"></param>
        /// <returns></returns>
        public List<Model.AfterpjModel> QueryProjectID(string aname)
        {
            List<Model.AfterpjModel> apmodel;
            DataTable dt = new DataTable();
            // Matches on aname, so every row sharing that name is returned.
            string sql = "select * from afterpj where aname=@aname";
            SQLiteParameter[] parameters =
                    {
                        new SQLiteParameter("@aname",aname)
                    };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            apmodel = dtToList.ConvertToModel(dt);
            return apmodel;
        }
        /// <summary>
        /// 通过案卷名更新后评估信息
        /// </summary>
        /// <param name="afterpj"></param>
        /// <returns></returns>
        public bool UpdateAfterpj(Model.AfterpjModel afterpj)
        {
            bool flag = false;
            // The WHERE clause matches on aname, so every row with that name is overwritten. atime
            // is reset to DateTime.Now, including the time of day. aID, remark, zjsl and tysl are
            // left unchanged.
            string sql = "update afterpj set atime=@atime,sjje=@sjje,xmzj=@xmzj,ccqk=@ccqk," +
                "zzsy=@zzsy,psbj=@psbj,afterProjectPage=@afterProjectPage,pjje=@pjje where aname=@aname";

            SQLiteParameter[] parameters =
            {
                        new SQLiteParameter("@atime",DateTime.Now), 
                        new SQLiteParameter("@sjje",afterpj.Sjje),                       
                        new SQLiteParameter("@xmzj", afterpj.Xmzj),
                        new SQLiteParameter("@ccqk", afterpj.Ccqk),
                        new SQLiteParameter("@zzsy", afterpj.Zzsy),
                        new SQLiteParameter("@psbj",afterpj.Psbj),
                        new SQLiteParameter("@afterProjectPage",afterpj.AfterProjectPage),                  
                        new SQLiteParameter("@pjje", afterpj.Pjje),
                        new SQLiteParameter("@aname",afterpj.Aname)
            };
            // True when at least one row with that aname was updated, and false when none matched.
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 更新后评估附件信息
        /// </summary>
        /// <param name="afterpj"></param>
        /// <returns></returns>
        public bool UpdateAfterpjfujian(Model.AfterpjModel afterpj)
        {
            bool flag = false;
            // Writes all three attachment columns at once for every row with the model's aname. To
            // change a single attachment by id, use Updatefujian1 to Updatefujian3.
            string sql = "update afterpj set fj1=@fj1,fj2=@fj2,fj3=@fj3 where aname=@aname";
            SQLiteParameter[] parameters =
            {
                        new SQLiteParameter("@fj1", afterpj.Fj1),
                        new SQLiteParameter("@fj2", afterpj.Fj2),
                        new SQLiteParameter("@fj3", afterpj.Fj3),    
                        new SQLiteParameter("@aname", afterpj.Aname)  
            };
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 通过案卷名称修改评审标记
        /// </summary>
        /// <param name="aname"></param>
        /// <returns></returns>
        public bool UpdatePsjg(string aname)
        {
            bool flag = false;
            // Sets psbj to 1 for every row whose aname matches the argument.
            string sql = "update afterpj set psbj=1 where aname=@aname";
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("aname",aname)
            };
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 通过评估编号更新评估信息
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool UpdatePsjg(Model.AfterpjModel model)
        {
            bool flag = false;
            // Same psbj = 1 update as the overload above, but it targets the single row whose id
            // equals model.Id.
            string sql = "update afterpj set psbj=1 where id=@id";
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("@id",model.Id)
            };
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// 评估统计，统计案卷数量
        /// </summary>
        /// <param name="ziduan"></param>
        /// <param name="city"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public List<Model.V_AfterpjProvinceModel> ExportGroupQuery(List<string> ziduan, List<string> city, string year)
        {
            // Joins the cities into a quoted SQL list, doubling each embedded single quote so it
            // stays inside its literal. For example ["A","B'C"] becomes 'A','B''C'. An empty list
            // leaves just one quote, and that value is never used because it is not added below.
            string strCity = "'";
            for (int i = 0; i < city.Count; i++)
            {
                if (i == city.Count - 1)
                {
                    strCity = strCity + city[i].Replace("'", "''") + "'";
                }
                else
                {
                    strCity = strCity + city[i].Replace("'", "''") + "','";
                }
            }
            // Filter values are stored by position: the city list comes first if present, then the
            // year. The order of ziduan does not change this, so the branches below pick duizhao
            // indexes to match it.
            List<string> ziduanduizhao = new List<string>();
            if (city.Count > 0)
            {
                ziduanduizhao.Add(strCity);
            }
            // A year of "" adds no filter value. A null year throws a NullReferenceException here.
            if (year.Length > 0)
            {
                ziduanduizhao.Add(year.Replace("'", "''"));
            }


            TBToList<Model.V_AfterpjProvinceModel> toList2 = new TBToList<Model.V_AfterpjProvinceModel>();
            List<Model.V_AfterpjProvinceModel> provinceList;
            DataTable dt = new DataTable();
            string sql = "";
            // Left empty because every value below is written into the SQL text.
            SQLiteParameter[] parameters = new SQLiteParameter[] { };
            if (ziduan.Count == 1)
            {
                string ziduan1 = ziduan[0];
                // ziduanduizhao must have at least as many entries as ziduan, otherwise this
                // indexing throws ArgumentOutOfRangeException.
                string duizhao1 = ziduanduizhao[0];
                if (ziduan1 == "year")
                {
                    // The pseudo-field "year" is turned into the first four characters of atime.
                    // That is compared with the single value, which is wrapped in quotes here
                    // because the year was stored unquoted.
                    ziduan1 = "substr(atime,1,4)";
                    sql = "select aname,atime,aID,archivename from V_AfterpjProvince "
                       + " where " + ziduan1 + "=('" + duizhao1 + "') ";
                }
                else
                {
                    sql = "select aname,atime,aID,archivename from V_AfterpjProvince "
                      + " where " + ziduan1 + " in(" + duizhao1 + ") ";
                }
            }
            else if (ziduan.Count == 2)
            {
                // With two fields, one of them is always treated as the year. The year value sits
                // at index 1 and the city list at index 0, whatever order ziduan lists them in.
                string ziduan1 = ziduan[0];
                string ziduan2 = ziduan[1];
                string duizhao1 = ziduanduizhao[0];
                string duizhao2 = ziduanduizhao[1];
                // For ziduan ["year","cityname"] with cities ["A"] and year "2020", this produces
                // substr(atime,1,4) =('2020') and cityname in('A').
                if (ziduan1 == "year")
                {
                    ziduan1 = "substr(atime,1,4)";
                    sql = "select aname,atime,aID,archivename from V_AfterpjProvince "
                   + " where " + ziduan1 + " =('" + duizhao2 + "')"
                   + "and " + ziduan2 + " in(" + duizhao1 + ")";
                }
                else
                {
                    // When the first field is not "year", the second field name is replaced with
                    // the atime year expression, whatever name was passed.
                    ziduan2 = "substr(atime,1,4)";
                    sql = "select aname,atime,aID,archivename from V_AfterpjProvince "
                   + " where " + ziduan1 + " in(" + duizhao1 + ")"
                   + "and " + ziduan2 + " =('" + duizhao2 + "')";
                }

            }
            // With no fields the whole view is returned unfiltered. Any other count leaves sql as
            // "".
            if (ziduan.Count == 0)
            {
                sql = "select aname,atime,aID,archivename from V_AfterpjProvince";
            }
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            provinceList = toList2.ConvertToModel(dt);
            return provinceList;
        }

        /// <summary>
        ///  查询所有已经完成后评估的案卷
        /// </summary>      
        /// <returns></returns>
        public List<Model.AfterpjModel> QueryAfterForSummary(string year)
        {
            List<Model.AfterpjModel> supermodel;
            DataTable dt = new DataTable();
            // Keeps rows whose psbj is not -1, so a NULL psbj is excluded too. substr(atime,0,5)
            // yields the first four characters of atime, the same as substr(atime,1,4), and these
            // are compared with the year text.
            string sql = "select * from afterpj where psbj<> -1 and substr(atime,0,5)=@year";
            SQLiteParameter[] parameter ={
                                      new SQLiteParameter("@year",year)
                                  };
            dt = sqlhelper.ExecuteQuery(sql, parameter, CommandType.Text);
            supermodel = dtToList.ConvertToModel(dt);
            return supermodel;
        }

        /// <summary>
        /// 专家后评估，查询一个省完成后评估的案卷
        /// </summary>      
        /// <returns></returns>
        public List<Model.AfterpjModel> QueryForExpert(string year, string peovince)
        {
            List<Model.AfterpjModel> supermodel;
            DataTable dt = new DataTable();
            // An inner join on archive.acode = afterpj.aID, so afterpj rows without a matching
            // archive are dropped. The archive's name is returned in the ccqk column, and the
            // afterpj name in aname.
            string sql = "select archive.aname as ccqk,afterpj.aname,afterpj.aID,afterpj.atime " +
                         "from archive,afterpj where archive.acode=afterpj.aID and " +
                         "substr(afterpj.atime,0,5)=@year and afterpj.provinceid=@province";

            SQLiteParameter[] parameter ={
                                      new SQLiteParameter("@year",year),
                                      new SQLiteParameter("@province",peovince)
                                  };
            dt = sqlhelper.ExecuteQuery(sql, parameter, CommandType.Text);
            supermodel = dtToList.ConvertToModel(dt);
            return supermodel;
        }
        /// <summary>
        /// 删除重复的项目
        /// </summary>
        /// <param name="model"></param>
        /// <param name="prjYear"></param>
        public void DeleteSameProject(Model.AfterpjModel model, string prjYear)
        {
            // Deletes only when both the id and the four-character atime year match. The number of
            // rows removed is not checked, so the caller gets no signal when nothing matched.
            string sql = "delete from afterpj where id=@id and substr(afterpj.atime,0,5)=@year";
            SQLiteParameter[] parameter ={
                                      new SQLiteParameter("@id",model.Id),
                                      new SQLiteParameter("@year",prjYear)
                                  };
            sqlhelper.ExecuteNonQuery(sql, parameter, CommandType.Text);
        }

        public bool ExecuteNonQuery(string UiSql)
        {
            // Runs the caller's SQL text as given, with no parameters. It returns false when no
            // row was affected.
            int result = sqlhelper.ExecuteNonQuery(UiSql, CommandType.Text);
            if (result <= 0)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// 统计已完成后评估的项目
        /// </summary>      
        /// <returns></returns>
        public List<Model.AfterpjModel> QueryAllProject(string peovince, string prjYear)
        {
            List<Model.AfterpjModel> supermodel;
            DataTable dt = new DataTable();
            // Returns atime cut to its four-character year. The archive's name comes back in the
            // aID column and the afterpj archive code in AfterArchiveTestCode. Like
            // QueryForExpert, it inner-joins archive, so unmatched rows are left out.
            string sql =
                "select afterpj.id,afterpj.aname,substr(afterpj.atime,0,5) as atime,afterpj.sjje,archive.aname as aID,afterpj.aid as AfterArchiveTestCode,afterpj.fj1,afterpj.fj2,afterpj.fj3 from archive,afterpj " +
                "where archive.acode=afterpj.aID and afterpj.provinceid=@province and substr(afterpj.atime,0,5)=@year";
            SQLiteParameter[] parameter ={
                                      new SQLiteParameter("@province",peovince),
                                      new SQLiteParameter("@year",prjYear)
                                  };
            dt = sqlhelper.ExecuteQuery(sql, parameter, CommandType.Text);
            supermodel = dtToList.ConvertToModel(dt);
            return supermodel;
        }


        public bool InsertByCXL(Model.AfterpjModel grant)
        {
            bool flag = false;
            // Unlike Insert, this writes the model's own id, atime, provinceid and the three
            // attachments. remark is always filled with the current time as text from
            // DateTime.Now.ToString(), and grant.Remark is ignored. afterProjectPage is not
            // written.
            string sql = "insert into afterpj (id,atime,aID,aname,sjje,xmzj,ccqk,zzsy,remark,psbj,zjsl,tysl,pjje,Provinceid,fj1,fj2,fj3) " +
                "values (@id,@atime,@aID,@aname,@sjje,@xmzj,@ccqk,@zzsy,@remark,@psbj,@zjsl,@tysl,@pjje,@Provinceid,@fj1,@fj2,@fj3)";
            SQLiteParameter[] parameters =
                    {
                          new SQLiteParameter("@id",grant.Id), 
                        new SQLiteParameter("@atime",grant.Atime), 
                        new SQLiteParameter("@aID",grant.AID),                       
                        new SQLiteParameter("@aname", grant.Aname),
                        new SQLiteParameter("@sjje", grant.Sjje),
                        new SQLiteParameter("@xmzj", grant.Xmzj),
                        new SQLiteParameter("@ccqk", grant.Ccqk),
                        new SQLiteParameter("@zzsy", grant.Zzsy),
                        new SQLiteParameter("@remark", DateTime.Now.ToString()),
                        new SQLiteParameter("@psbj", grant.Psbj),
                        new SQLiteParameter("@zjsl",grant.Zjsl),                       
                        new SQLiteParameter("@tysl",grant.Tysl),
                        new SQLiteParameter("@pjje", grant.Pjje), 
                        new SQLiteParameter("@fj1",grant.Fj1),
                        new SQLiteParameter("@fj2",grant.Fj2),
                        new SQLiteParameter("@fj3",grant.Fj3) ,
                        new SQLiteParameter("@Provinceid", grant.Provinceid) 

                    };
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 通过后评估编号更新附件1
        /// </summary>
        /// <param name="afterpjmodel"></param>
        /// <returns></returns>
        public bool Updatefujian1(Model.AfterpjModel afterpjmodel)
        {
            bool flag = false;
            // Replaces only fj1, on the row whose id matches. Updatefujian2 and Updatefujian3 do
            // the same for fj2 and fj3.
            string sql = "update afterpj set fj1=@fj1 where id=@id";
            SQLiteParameter[] parameters ={
                        new SQLiteParameter("@fj1", afterpjmodel.Fj1),
                        new SQLiteParameter("@id",afterpjmodel.Id)
                    };
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 通过后评估编号更新附件2
        /// </summary>
        /// <param name="afterpjmodel"></param>
        /// <returns></returns>
        public bool Updatefujian2(Model.AfterpjModel afterpjmodel)
        {
            bool flag = false;
            // Same pattern as Updatefujian1, applied to fj2.
            string sql = "update afterpj set fj2=@fj2 where id=@id";
            SQLiteParameter[] parameters ={
                        new SQLiteParameter("@fj2", afterpjmodel.Fj2),
                        new SQLiteParameter("@id",afterpjmodel.Id)
                    };
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }


        /// <summary>
        /// 通过后评估编号更新附件3
        /// </summary>
        /// <param name="afterpjmodel"></param>
        /// <returns></returns>
        public bool Updatefujian3(Model.AfterpjModel afterpjmodel)
        {
            bool flag = false;
            // Same pattern as Updatefujian1, applied to fj3.
            string sql = "update afterpj set fj3=@fj3 where id=@id";
            SQLiteParameter[] parameters ={
                        new SQLiteParameter("@fj3", afterpjmodel.Fj3),
                        new SQLiteParameter("@id",afterpjmodel.Id)
                    };
            int result = sqlhelper.ExecuteNonQuery(sql, parameters, CommandType.Text);
            if (result > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        ///  通过后评估guid查询
        /// </summary>
        /// <param name="Guid"></param>
        /// <returns></returns>
        public List<Model.AfterpjModel> QueryAfterPjByGuid(string Guid)
        {
            List<Model.AfterpjModel> apmodel;
            DataTable dt = new DataTable();
            // Looks up rows by id using the string value passed in, and returns them as a list
            // even though at most the rows with that id can match.
            string sql = "select * from afterpj where id=@id";
            SQLiteParameter[] parameters =
                    {
                        new SQLiteParameter("@id",Guid)
                    };
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            apmodel = dtToList.ConvertToModel(dt);
            return apmodel;
        }

        #region 读取文件
        public void ReadWordBinary(Model.AfterpjModel model)
        {
            // Passes one-element arrays holding the column name afterProjectPage and the model's
            // StrAfterProjectPage to SqlHelper by ref, together with the row id.
            String[] Filename = new String[1];
            String[] WordBinstr = new String[1];
            Filename[0] = "afterProjectPage";
            WordBinstr[0] = model.StrAfterProjectPage;
            try
            {
                sqlhelper.PullDocFromSqlForAfter(model.Id, ref Filename, ref WordBinstr);
            }
            catch
            {
                // A bare throw rethrows the same exception with its original stack, so any failure
                // from the helper reaches the caller.
                throw;
            }

        }

        #endregion
    }
}
