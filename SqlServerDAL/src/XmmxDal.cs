/*
 * Reads and writes rows of the SQLite table xmmx. Rows are keyed by the project code xmbh and, in
 * most queries, also by an application year taken from the first four characters of sqrq. Each
 * instance creates its own SqlHelper. Most methods build a parameterised statement and run it
 * through ExecuteQuery or ExecuteNonQuery. Queries map the resulting DataTable to XmmxModel
 * objects with the shared TBToList converter, and writes turn the affected-row count into a bool.
 * Header, date, amount and page columns are written by separate insert and update methods. The
 * Word document in page18, and the afterpj page, go through SqlHelper's Push/Pull document helpers
 * instead of SQL text. Year filters use either the current clock year or a year the caller passes,
 * so the same xmbh can match different rows depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using Model;
namespace SqlServerDAL
{
    /// <summary>
    ///  XmmxDal 的摘要说明
    /// </summary>
    public class XmmxDal
    {
        #region 全局变量定义
        /// <summary>
        /// Created once in the constructor. Every method of this class runs its SQL or document
        /// transfer through this single helper.
        /// </summary>
        private SqlHelper sqlhelper;
        /// <summary>
        /// Converts a select * result table into a list of XmmxModel. It is reused by every query
        /// here that returns models, so their columns must line up with the model's properties.
        /// </summary>
        private TBToList<XmmxModel> dtToList = new TBToList<XmmxModel>();
        #endregion

        #region 构造方法
        public XmmxDal()
        {
            sqlhelper = new SqlHelper(); 
        }
        #endregion

        #region 根据APID判断该项目是否已经录过申报材料
        /// <summary>
        /// 根据APID判断该项目是否已经录过申报材料
        /// </summary>
        /// <param name="xmbh"></param>
        /// <param name="prjYear"></param>
        /// <returns></returns>
        public bool isProjectExist(string xmbh, string prjYear)
        {
            bool isIn = false;
            DataTable dt;
            // IFNULL maps a missing sqrq to '0000', so a row without an application date never
            // matches a real year. SUBSTR(...,1,4) compares only the leading four characters: a
            // sqrq starting with four year digits matches a prjYear of those same four digits.
            string sql = "select * from xmmx where xmbh =@xmbh and SUBSTR(IFNULL(sqrq,'0000'),1,4)=@prjYear";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmbh), new SQLiteParameter("@prjYear", prjYear) };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text); 
            // A null table from ExecuteQuery is treated the same as an empty one, so this returns
            // false rather than throwing.
            if (dt != null && dt.Rows.Count > 0)
            {
                isIn = true;
            }
            return isIn;
        }
        #endregion

        #region  根据项目申报阿帕奇ID查询项目基本信息
        /// <summary>
        /// 根据项目申报阿帕奇ID查询项目基本信息
        /// </summary>
        /// <param name="pjcode"></param>
        /// <returns></returns>
        public List<XmmxModel> QueryByProjectID(string pjcode)
        {
            List<XmmxModel> xmmxModelList;
            DataTable dataTable = new DataTable();
            // Filters on pjcode, not xmbh, and has no year condition, so every matching row of
            // every year is returned.
            string sql = "select * from xmmx where pjcode =@pjcode";
            SQLiteParameter[] para = { new SQLiteParameter("@pjcode", pjcode) };
            dataTable = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            xmmxModelList = this.dtToList.ConvertToModel(dataTable);
            return xmmxModelList;
        }
        #endregion

        #region 插入完整申报表
        /// <summary>
        /// 插入完整申报表
        /// </summary>
        /// <param name="xmmxm"></param>
        /// <returns></returns>
        public bool Insert(XmmxModel xmmxm)
        {
            bool isScuess = false;
            // Writes 32 columns in one statement. The list runs from page9 straight to page11;
            // page10 is not written here. Placeholders are named, so the parameter array below
            // does not have to follow the column order.
            string sql = "insert into xmmx(xmbh,pjcode,xmmc,aID,sqrq,sqje,xmkssj,xmjssj,xmjj,psjg,sjpf,gjjpf,shbz,bz,page1,page2,page3,page4,page5,page6,page7,page8,page9,page11,page12,page13,page14,page15,page16,page17,page18,yearje)" +
                        " values(@xmbh,@pjcode,@xmmc,@aID,@sqrq,@sqje,@xmkssj,@xmjssj,@xmjj,@psjg,@sjpf,@gjjpf,@shbz,@bz,@page1,@page2,@page3,@page4,@page5,@page6,@page7,@page8,@page9,@page11,@page12,@page13,@page14,@page15,@page16,@page17,@page18,@yearje)";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmmxm.Xmbh),
                                     new SQLiteParameter("@pjcode", xmmxm.Pjcode),
                                     new SQLiteParameter("@xmmc", xmmxm.Xmmc),
                                     new SQLiteParameter("@aID", xmmxm.AID),
                                     new SQLiteParameter("@sqrq", xmmxm.Sqrq),
                                     new SQLiteParameter("@sqje", xmmxm.Sqje),
                                     new SQLiteParameter("@xmkssj", xmmxm.Xmkssj),
                                     new SQLiteParameter("@xmjssj", xmmxm.Xmjssj),
                                     new SQLiteParameter("@xmjj", xmmxm.Xmjj),
                                     new SQLiteParameter("@psjg", xmmxm.Psjg),
                                     new SQLiteParameter("@sjpf", xmmxm.Sjpf),
                                     new SQLiteParameter("@gjjpf", xmmxm.Gjjpf),
                                     new SQLiteParameter("@shbz", xmmxm.Shbz),
                                     new SQLiteParameter("@bz", xmmxm.Bz),
                                     new SQLiteParameter("@page1", xmmxm.Page1),
                                     new SQLiteParameter("@page2", xmmxm.Page2),
                                     new SQLiteParameter("@page3", xmmxm.Page3),
                                     new SQLiteParameter("@page4", xmmxm.Page4),
                                     new SQLiteParameter("@page5", xmmxm.Page5),
                                     new SQLiteParameter("@page6", xmmxm.Page6),
                                     new SQLiteParameter("@page7", xmmxm.Page7),
                                     new SQLiteParameter("@page8", xmmxm.Page8),
                                     new SQLiteParameter("@page9", xmmxm.Page9),
                                     new SQLiteParameter("@page11", xmmxm.Page11),
                                     new SQLiteParameter("@page12", xmmxm.Page12),
                                     new SQLiteParameter("@page13", xmmxm.Page13),
                                     new SQLiteParameter("@page14", xmmxm.Page14),
                                     new SQLiteParameter("@page15", xmmxm.Page15),
                                     new SQLiteParameter("@page16", xmmxm.Page16),
                                     new SQLiteParameter("@page17", xmmxm.Page17),
                                     new SQLiteParameter("@page18", xmmxm.Page18),
                                     new SQLiteParameter("@yearje",xmmxm.Yearje)               
                                       };
            // Success means at least one row was inserted. Any exception that ExecuteNonQuery lets
            // out is not caught here and reaches the caller.
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        } 
        #endregion

        #region 更新完整申报表
        /// <summary>
        /// 更新完整申报表
        /// </summary>
        /// <param name="xmmxm"></param>
        /// <returns></returns>
        public bool UpdateByID(XmmxModel xmmxm)
        {
            bool isScuess = false;
            // The row is chosen by the current clock year, not by model.Sqrq. A model whose stored
            // row belongs to another year therefore updates nothing and the method returns false.
            string _prjYear = DateTime.Now.Year.ToString();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("update xmmx set ");
            // Only header fields, amounts, yearje and page12 are written. The other page columns
            // keep their stored values.
            strSql.Append("pjcode=@pjcode,xmmc=@xmmc,aID=@aID,sqrq=@sqrq,sqje=@sqje,xmkssj=@xmkssj,xmjssj=@xmjssj,xmjj=@xmjj,psjg=@psjg,sjpf=@sjpf,gjjpf=@gjjpf,shbz=@shbz,bz=@bz,yearje=@yearje,page12=@page12");
            // In SQLite, substr(sqrq,0,5) starts one position before the first character, so it
            // returns the first four characters, the same as substr(sqrq,1,4). A null sqrq gives
            // null and never matches. The same year expression is used throughout this class.
            strSql.Append(" where xmbh=@xmbh and substr(sqrq,0,5)=@year");
            // Parameters bind by name, so listing @year and @page12 early has no effect on the
            // statement.
            SQLiteParameter[] para ={ new SQLiteParameter("@xmbh",xmmxm.Xmbh),
                                      new SQLiteParameter("@year",_prjYear),
                                     new SQLiteParameter("@pjcode",xmmxm.Pjcode),
                                     new SQLiteParameter("@page12", xmmxm.Page12),
                                     new SQLiteParameter("@xmmc",xmmxm.Xmmc),
                                     new SQLiteParameter("@aID",xmmxm.AID),
                                     new SQLiteParameter("@sqrq",xmmxm.Sqrq),
                                     new SQLiteParameter("@sqje",xmmxm.Sqje),
                                     new SQLiteParameter("@xmkssj",xmmxm.Xmkssj),
                                     new SQLiteParameter("@xmjssj",xmmxm.Xmjssj),
                                     new SQLiteParameter("@xmjj",xmmxm.Xmjj),
                                     new SQLiteParameter("@psjg",xmmxm.Psjg),
                                     new SQLiteParameter("@sjpf",xmmxm.Sjpf),
                                     new SQLiteParameter("@gjjpf",xmmxm.Gjjpf),
                                     new SQLiteParameter("@shbz",xmmxm.Shbz),
                                     new SQLiteParameter("@bz",xmmxm.Bz),
                                     new SQLiteParameter("@yearje",xmmxm.Yearje)
                                        };
            int result = sqlhelper.ExecuteNonQuery(strSql.ToString(), para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        }
        #endregion

        #region 根据项目ID查询项目完整信息
        /// <summary>
        /// 根据项目ID查询项目完整信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public XmmxModel SelectPageModelByID(string ID)
        {
            List<XmmxModel> xmmxModelList;
            DataTable dataTable = new DataTable();
            // No year condition, so rows of every year with this xmbh are read.
            string sql = "select * from  xmmx where xmbh=@projectid";
            SQLiteParameter[] para = { new SQLiteParameter("@projectid", ID) };
            dataTable = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            xmmxModelList = this.dtToList.ConvertToModel(dataTable);
            // Without ORDER BY, SQLite decides which row comes first when several years share the
            // xmbh. Null signals that no row matched.
            if (xmmxModelList.Count > 0)
            {
                return xmmxModelList[0];
            }
            else
            {
                return null;
            }
        } 
        #endregion

        #region  执行查询语句
        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable query(string sql)
        {
            DataTable dt = new DataTable();
            // Runs the caller's SQL text as given, with an empty parameter array.
            dt = sqlhelper.ExecuteQuery(sql, new SQLiteParameter[0], CommandType.Text);
            return dt;
        } 
        #endregion

        #region 判断项目xmmx表中是否存在该条记录
        /// <summary>
        /// 判断项目xmmx表中是否存在该条记录
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool IsExistXmmx(string ID)
        {
            DataTable dt = new DataTable();
            string sql = "select xmbh from xmmx where xmbh = @xmbh";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", ID) };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            // Returns true as soon as any year's row has this xmbh.
            if (dt.Rows.Count > 0)
            { return true; }
            else
            {
                return false;
            }
        } 
        #endregion

        #region 根据xmbh 查询申报项目
        /// <summary>
        /// 根据xmbh 查询申报项目
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public List<XmmxModel> QueryByXmbh(string xmbh)
        {
            List<XmmxModel> xmmxModelList;
            DataTable dt = new DataTable();
            // Same filter as SelectPageModelByID, but every matching row is returned instead of
            // only the first.
            string sql = @"select * from xmmx where xmbh =@xmbh";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmbh) };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            xmmxModelList = this.dtToList.ConvertToModel(dt);
            return xmmxModelList;
        }
        #endregion 

        #region 根据项目内码XmbhID查询项目信息
        /// <summary>
        /// 根据项目内码XmbhID查询项目信息
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public DataTable QueryByXmbhID(string xmbh)
        { 
            DataTable dt = new DataTable();
            string bhStr = "";
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();
            // A null argument becomes "" and Split always yields at least one item. bhStr
            // therefore always has at least one placeholder before its trailing comma is cut off.
            foreach (string item in (xmbh ?? "").Split(','))
            {
                string value = item.Trim();
                // Accepts items that are already wrapped in SQL quotes. The outer quotes are
                // removed and doubled quotes collapsed, so both 'A''B' and A'B bind as A'B.
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }
                // Each value gets its own numbered placeholder. For example, the input "'P1', P2"
                // binds @xmbh0 = P1 and @xmbh1 = P2 and builds the clause in(@xmbh0,@xmbh1).
                string paraName = "@xmbh" + paraList.Count;
                bhStr += paraName + ",";
                paraList.Add(new SQLiteParameter(paraName, value));
            }
            // Drops the comma that follows the last placeholder.
            bhStr = bhStr.Substring(0, bhStr.Length - 1);
            string sql = @"select * from xmmx where xmbh in(" + bhStr + ")";
            dt = sqlhelper.ExecuteQuery(sql, paraList.ToArray(), CommandType.Text);
            return dt;  
        }
        #endregion

        #region 插入项目申报表
        /// <summary>
        /// 插入项目申报表
        /// </summary>
        /// <param name="xmmxm"></param>
        /// <returns></returns>
        public bool InsertPartXmmx(XmmxModel xmmxm)
        {
            bool isScuess = false;
            // Writes bz, yearje and the page columns up to page14, with no page10. sqrq is not
            // set, so unless the table supplies a value, the year-filtered methods will not find
            // this row.
            string sql = "insert into xmmx(xmbh,bz,page1,page2,page3,page4,page5,page6,page7,page8,page9,page11,page12,page13,page14,yearje)" +
                        " values(@xmbh,@bz,@page1,@page2,@page3,@page4,@page5,@page6,@page7,@page8,@page9,@page11,@page12,@page13,@page14,@yearje)";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmmxm.Xmbh), 
                                     new SQLiteParameter("@bz", xmmxm.Bz),
                                     new SQLiteParameter("@page1", xmmxm.Page1),
                                     new SQLiteParameter("@page2", xmmxm.Page2),
                                     new SQLiteParameter("@page3", xmmxm.Page3),
                                     new SQLiteParameter("@page4", xmmxm.Page4),
                                     new SQLiteParameter("@page5", xmmxm.Page5),
                                     new SQLiteParameter("@page6", xmmxm.Page6),
                                     new SQLiteParameter("@page7", xmmxm.Page7),
                                     new SQLiteParameter("@page8", xmmxm.Page8),
                                     new SQLiteParameter("@page9", xmmxm.Page9),
                                     new SQLiteParameter("@page11", xmmxm.Page11),
                                     new SQLiteParameter("@page12", xmmxm.Page12),
                                     new SQLiteParameter("@page13", xmmxm.Page13),
                                     new SQLiteParameter("@page14", xmmxm.Page14),
                                     new SQLiteParameter("@yearje",xmmxm.Yearje)               
                                       };
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        }
        #endregion

        #region 部分更新项目申报表
        /// <summary>
        /// 部分更新项目申报表
        /// </summary>
        /// <param name="xmmxm"></param>
        /// <returns></returns>
        public bool UpdatePartXmmx(XmmxModel xmmxm)
        {
            bool isScuess = false;
            System.Text.StringBuilder strSql = new System.Text.StringBuilder();
            strSql.Append("update xmmx set ");
            strSql.Append("bz=@bz,page1=@page1,page2=@page2,page3=@page3,page4=@page4,page5=@page5,page6=@page6,page7=@page7,page8=@page8,page9=@page9,page11=@page11,page12=@page12,page13=@page13,page14=@page14");
            // No year condition, so every row with this xmbh receives the same page data, whatever
            // its year.
            strSql.Append(" where xmbh=@xmbh");
            SQLiteParameter[] para ={   
                                     new SQLiteParameter("@bz",xmmxm.Bz),
                                     new SQLiteParameter("@page1",xmmxm.Page1),
                                     new SQLiteParameter("@page2",xmmxm.Page2),
                                     new SQLiteParameter("@page3",xmmxm.Page3),
                                     new SQLiteParameter("@page4",xmmxm.Page4),
                                     new SQLiteParameter("@page5",xmmxm.Page5),
                                     new SQLiteParameter("@page6",xmmxm.Page6),
                                     new SQLiteParameter("@page7",xmmxm.Page7),
                                     new SQLiteParameter("@page8",xmmxm.Page8),
                                     new SQLiteParameter("@page9",xmmxm.Page9),
                                     new SQLiteParameter("@page11",xmmxm.Page11),
                                     new SQLiteParameter("@page12",xmmxm.Page12),
                                     new SQLiteParameter("@page13",xmmxm.Page13),
                                     new SQLiteParameter("@page14",xmmxm.Page14),
                                     new SQLiteParameter("@xmbh",xmmxm.Xmbh)
                                        };
            int result = sqlhelper.ExecuteNonQuery(strSql.ToString(), para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        }
        #endregion

        #region 根据城市编码查询项目
        public List<XmmxModel> QueryByCityName(string CityName)
        {
            List<XmmxModel> xmmxModelList = new List<XmmxModel>();
            DataTable dt = new DataTable();
            // substr(xmbh,0,7) is the first six characters of xmbh. They are matched against the
            // acode of each archive whose citycode belongs to a city with exactly this name.
            string sql = "select * from xmmx where substr(xmbh,0,7) in(select acode from archive where citycode in(select citycode from city where cityname =@cityname))";
            SQLiteParameter[] para = { new SQLiteParameter("@cityname", CityName) };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            xmmxModelList = this.dtToList.ConvertToModel(dt);
            return xmmxModelList;
        }
        #endregion

        #region 判断XMBH是否存在 
        public bool IsExisXmbh(string xmbh)
        {
            DataTable dt = new DataTable();
            string sql = "select * from xmmx where xmbh =@xmbh and substr(sqrq,0,5)=@sqrq";
            // Only rows of the current clock year count. A project recorded solely in earlier
            // years returns false.
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmbh), new SQLiteParameter("@sqrq", DateTime.Now.Year.ToString()) };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        } 
        #endregion

        #region 第一页项目基本信息表-插入
        /// <returns></returns>
        public bool InsertPage1(XmmxModel xmmxm)
        {
            bool isScuess = false;
            // Creates the row with header fields only. Every other column is left to the table's
            // defaults.
            string sql = "insert into xmmx(xmbh,pjcode,xmmc,aID,sqrq) values(@xmbh,@pjcode,@xmmc,@aID,@sqrq)";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmmxm.Xmbh), 
                                     new SQLiteParameter("@pjcode", xmmxm.Pjcode),
                                     new SQLiteParameter("@xmmc", xmmxm.Xmmc),
                                     new SQLiteParameter("@aID", xmmxm.AID),
                                     new SQLiteParameter("@sqrq", xmmxm.Sqrq)
                                       };
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        } 
        #endregion

        #region 第一页项目基本信息表-更新
        /// <returns></returns>
        public bool UpdatePage1(XmmxModel xmmxm)
        {
            bool isScuess = false;
            // Setting xmbh to its own bound value keeps the key unchanged. With no year condition,
            // all years' rows for this xmbh get the same header, including sqrq.
            string sql = "update xmmx set xmbh=@xmbh,pjcode=@pjcode,xmmc=@xmmc,aID=@aID,sqrq=@sqrq where xmbh=@xmbh";
            SQLiteParameter[] para ={ 
                                     new SQLiteParameter("@xmbh", xmmxm.Xmbh),
                                     new SQLiteParameter("@pjcode", xmmxm.Pjcode),
                                     new SQLiteParameter("@xmmc", xmmxm.Xmmc),
                                     new SQLiteParameter("@aID", xmmxm.AID),
                                     new SQLiteParameter("@sqrq", xmmxm.Sqrq)
                                       };
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        } 
        #endregion

        public bool UpdatePage3(XmmxModel xmmxm)
        {
            bool isScuess = false;
            // SQLite column names are case-insensitive, so Xmkssj and the others address the same
            // columns as the lowercase names used elsewhere. All years' rows for the xmbh are
            // updated.
            string sql = "update xmmx set Xmkssj=@Xmkssj,Xmjssj=@Xmjssj,Xmjj=@Xmjj,Sqje=@Sqje where xmbh=@xmbh";
            SQLiteParameter[] para ={ 
                                     new SQLiteParameter("@Xmkssj", xmmxm.Xmkssj),
                                     new SQLiteParameter("@Xmjssj", xmmxm.Xmjssj),
                                     new SQLiteParameter("@Xmjj", xmmxm.Xmjj),
                                     new SQLiteParameter("@Sqje", xmmxm.Sqje),
                                     new SQLiteParameter("@xmbh", xmmxm.Xmbh)
                                       };
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        }

        #region 将二进制数据块存储进sqlite中
        /// <summary>
        /// 将二进制数据块存储进sqlite中
        /// </summary>
        /// <returns></returns>
        public bool InsertWordBinary(XmmxModel model)
        {
            // Only page18 is sent, holding model.StrPage18. The row is identified to the helper by
            // Xmbh alone, with no year.
            string[] FieldColNames = { "page18" };
            string[] values = { model.StrPage18 };

            // Any exception from the push becomes false, so the caller gets no reason for the
            // failure.
            try
            {
                sqlhelper.PushDocToSQLite("xmmx", model.Xmbh, ref FieldColNames, ref values);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        #region 将更新的Binary数据块存储进sqlite中
        /// <summary>
        /// 将更新的Binary数据块存储进sqlite中
        /// </summary>
        /// <returns></returns>
        public bool UpdateWordPage18(XmmxModel model,string year)
        {
            try
            {
                //只确认该年度的记录存在,旧文件保留到新文件写入为止
                string sql = "update xmmx set page18=page18 where xmbh=@xmbh and substr(sqrq,0,5)=@year";

                SQLiteParameter[] para ={ 
                                      new SQLiteParameter("@xmbh",model.Xmbh),
                                      new SQLiteParameter("@year",year)
                                           };
                
                // The SET page18=page18 changes no data, but SQLite still counts each matched row
                // as changed. result > 0 therefore confirms that a row exists for this xmbh and
                // year before the document is pushed, and false means there is no such row.
                int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);
                if (result > 0)
                {
                    string[] FieldColNames = { "page18" };
                    string[] values = { model.StrPage18 };
                    // The push itself receives only Xmbh, not the year checked above.
                    sqlhelper.PushDocToSQLite("xmmx", model.Xmbh, ref FieldColNames, ref values);
                    return true;
                }
                return false;
            }

            catch
            {
                return false;
            }
        }
        #endregion

        #region 插入不含页面数据的申报表
        /// <summary>
        /// 插入不含页面数据的申报表
        /// </summary>
        /// <param name="xmmxm"></param>
        /// <returns></returns>
        public bool InsertNotPages(XmmxModel xmmxm)
        {
            bool isScuess = false;
            // Inserts the header without document data. It sets the descriptive and amount columns
            // plus isout, Provinceid and page12, but none of the other page columns.
            string sql = @"insert into xmmx(xmbh,pjcode,xmmc,aID,sqrq,sqje,xmkssj,xmjssj,xmjj,psjg,sjpf,gjjpf,shbz,bz,isout,yearje,Provinceid,page12)" +
                        " values(@xmbh,@pjcode,@xmmc,@aID,@sqrq,@sqje,@xmkssj,@xmjssj,@xmjj,@psjg,@sjpf,@gjjpf,@shbz,@bz,@isout,@yearje,@Provinceid,@page12)";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmmxm.Xmbh),
                                     new SQLiteParameter("@pjcode", xmmxm.Pjcode),
                                     new SQLiteParameter("@xmmc", xmmxm.Xmmc),
                                     new SQLiteParameter("@page12", xmmxm.Page12),
                                     new SQLiteParameter("@aID", xmmxm.AID),
                                     new SQLiteParameter("@sqrq", xmmxm.Sqrq),
                                     new SQLiteParameter("@sqje", xmmxm.Sqje),
                                     new SQLiteParameter("@xmkssj", xmmxm.Xmkssj),
                                     new SQLiteParameter("@xmjssj", xmmxm.Xmjssj),
                                     new SQLiteParameter("@xmjj", xmmxm.Xmjj),
                                     new SQLiteParameter("@psjg", xmmxm.Psjg),
                                     new SQLiteParameter("@sjpf", xmmxm.Sjpf),
                                     new SQLiteParameter("@gjjpf", xmmxm.Gjjpf),
                                     new SQLiteParameter("@shbz", xmmxm.Shbz),
                                     new SQLiteParameter("@bz", xmmxm.Bz),
                                     new SQLiteParameter("@isout", xmmxm.Isout),
                                     new SQLiteParameter("@yearje", xmmxm.Yearje),
                                     new SQLiteParameter("@Provinceid", xmmxm.Provinceid)
                                       };
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);

            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        }
        #endregion


        #region 从数据库中读取电子申报表
        public void ReadWordBinary(XmmxModel model)
        {
            string[] FieldColNames = { "page18" };
            string[] values = { model.StrPage18 };
            try
            {
                // Reads through PullDocFromSQLite using Xmbh and the page18 column name; no table
                // name is passed here. The catch rethrows unchanged, so any exception reaches the
                // caller as is.
                sqlhelper.PullDocFromSQLite(model.Xmbh, ref FieldColNames, ref values);
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region 插入前删除指定年度的项目记录
        public bool DeleteRecordBeforeInsert(string xmbh, string year)
        {
            bool isScuess = false;
            // Removes every row for this xmbh whose sqrq starts with the given year. A false
            // return only means no row matched, not that the statement failed.
            string sql = "Delete from xmmx where xmbh=@xmbh and substr(sqrq,0,5)=@year";
            SQLiteParameter[] para ={  new SQLiteParameter("@xmbh", xmbh),
                                       new SQLiteParameter("@year", year)
                                  };
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        }
        #endregion

        #region 查询指定年度和省份的全部导出项目
        public List<XmmxModel> QueryAllExport(string year, string province)
        {
            List<XmmxModel> xmmxModelList = new List<XmmxModel>();
            DataTable dt = new DataTable();
            // DISTINCT applies to the whole selected row, not just xmbh, despite the parentheses.
            // The join keeps only rows whose aID has an archive, and archive.aname comes back
            // under the alias xmjj in place of the project's own xmjj.
            string sql = "select distinct (xmmx.xmbh),xmmx.xmmc,xmmx.sqrq,xmmx.aID,archive.aname as xmjj from xmmx,archive where xmmx.aID=archive.acode and substr(xmmx.sqrq,0,5)=@year and xmmx.provinceid=@province";
            SQLiteParameter[] para ={  new SQLiteParameter("@year", year),
                                       new SQLiteParameter("@province", province)
                                  };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            xmmxModelList = this.dtToList.ConvertToModel(dt);
            return xmmxModelList;
        }
        #endregion

        #region 插入后补助项目书png
        /// <summary>
        /// 将二进制数据块存储进sqlite中
        /// </summary>
        /// <returns></returns>
        public bool InsertWordBinaryHouBuZhu(AfterpjModel model)
        {
            string[] FieldColNames = { "afterProjectPage" };
            string[] values = { model.StrAfterProjectPage};
            
            try
            {
                // Unlike InsertWordBinary, the whole model goes to the helper, together with the
                // table afterpj and the column afterProjectPage. Any exception becomes false.
                sqlhelper.PushDocToSQLiteHouBuZhu("afterpj", model, ref FieldColNames, ref values);
                return true;
            }
            catch 
            {
                return false;
            }
        }
        #endregion


        #region 查询某个城市已经申报的项目名称
        /// <summary>
        /// 查询某个城市已经申报的项目名称
        /// </summary>
        /// <param name="cbxList"></param>
        /// <returns></returns>
        public List<string> queryXmmxByCbxm(List<CbxmmxbModel> cbxList)
        {  
            string bhStr = "";
            List<SQLiteParameter> paraList = new List<SQLiteParameter>();
            // A null cbxList throws at Count. For a non-empty list, each Xmbh (null becoming "")
            // gets a numbered placeholder. For an empty list, the literal '' keeps the IN clause
            // valid, so only rows with an empty xmbh can match.
            if (cbxList.Count >0)
            {
                foreach (CbxmmxbModel model in cbxList)
                {
                    string paraName = "@xmbh" + paraList.Count;
                    bhStr += paraName + ",";
                    paraList.Add(new SQLiteParameter(paraName, model.Xmbh ?? ""));
                }
                bhStr = bhStr.Substring(0,bhStr.Length-1);
            }
            else
            {
                bhStr = "''";
            }


            DataTable dt = new DataTable();
            string sql = "select * from xmmx where xmbh in(" + bhStr + ")";
            dt = sqlhelper.ExecuteQuery(sql, paraList.ToArray(), CommandType.Text);

            List<string> strList = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Index 1 is the second column of select *, so the result depends on the table's
                // column order. A project with rows in several years contributes one entry per
                // row.
                strList.Add(dt.Rows[i][1].ToString().Trim());
            }
            return strList;
        }
        #endregion

        #region 查询指定项目的申报截至日期
        public string GetPage12(string xmmxID,string prjYear)
        {
            List<XmmxModel> xmmxModelList;
            DataTable dt = new DataTable();
            // Picks the rows of the given year. If several match, the first converted one supplies
            // Page12, and null means no row.
            string sql = @"select * from xmmx where xmbh =@xmbh and substr(sqrq,0,5)=@year";
            SQLiteParameter[] para ={  new SQLiteParameter("@xmbh", xmmxID),
                                       new SQLiteParameter("@year",prjYear)
                                  };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            xmmxModelList = this.dtToList.ConvertToModel(dt);

            if (xmmxModelList.Count > 0)
            {
                return xmmxModelList[0].Page12;
            }
            return null;
            
        }
        #endregion 

        #region 查询指定年度相同项目编号的记录数
        public int GetRecordCount(string prjCode, string selectyear)
        {
            DataTable dt = new DataTable();
            string sql = "select count(*) from xmmx where xmbh=@xmbh and substr(sqrq,0,5)=@year";
            SQLiteParameter[] para ={  new SQLiteParameter("@xmbh", prjCode),
                                       new SQLiteParameter("@year", selectyear)
                                  };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            // count(*) without GROUP BY always returns exactly one row, so Rows[0][0] exists.
            // SQLite returns a 64-bit count, which Convert.ToInt32 narrows.
            return Convert.ToInt32(dt.Rows[0][0]);
        }
        #endregion

        #region 查询项目的最大申报年份
        public string QueryHistoryProjectMaxYear(string xmbh)
        {
            DataTable dt = new DataTable();
            // max compares the four-character year strings as text, which orders four-digit years
            // correctly. When no row has this xmbh the result is NULL, and DBNull's ToString
            // returns an empty string.
            string sql = "select max(substr(sqrq,0,5)) from xmmx where xmbh=@xmbh";
            SQLiteParameter[] para = { new SQLiteParameter("@xmbh", xmbh) };
            dt = sqlhelper.ExecuteQuery(sql, para, CommandType.Text);
            return dt.Rows[0][0].ToString();
        }
        #endregion
    }
}
