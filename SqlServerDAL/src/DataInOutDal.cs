/*
 * Stores and reads funding-project records in local SQLite database files. CreateDataBase builds
 * seven tables (xmmx, ProjectSummary, taskdivide, spendinglist, afterpj, Importantfile,
 * taskbudgeting), and
 * CreateStorage builds the single cbxmmxb table; the insert, query, update and delete methods then
 * run parameterised SQL against those tables. Each data method builds its SQL text and an
 * SQLiteParameter array and passes both either to a fresh SQLiteHelper kept in the sqlitehelper
 * field or to the shared SqlHelper field. An affected-row count above zero becomes true, and a
 * DataTable becomes a model list through one of the TBToList converters. Year filters compare the
 * first four characters of a stored text with a four-character year. List lookups go through
 * BuildInList, which turns a comma-separated string of project numbers into numbered placeholders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Model;
using System.Data.SQLite;
namespace SqlServerDAL
{
  /// <summary>
  /// No connection is held between calls. The only state is the helper and converter fields, and no
  /// method wraps several statements in a transaction, so each call commits or fails on its own.
  /// </summary>
  public class DataInOutDal
  {
    /// <summary>
    /// Each method that uses this field first assigns a new SQLiteHelper to it, so no method
    /// depends on a value left by an earlier call.
    /// </summary>
    private SQLiteHelper sqlitehelper;

    #region 数据库创建与连接

    /// <summary>
    /// 数据库文件
    /// </summary>
    /// <param name="wenjian" >数据库文件路径及名称</param>
    public bool CreateDataBase(string wenjian,string datasource,string password)
    {
      // Any exception raised while the file is created or the tables are built is caught below
      // and rethrown. The method therefore either returns true or throws; it never returns false.
      try
      {
        //创建文件
        SQLiteConnection.CreateFile(wenjian);
        // The connection string is built with SQLiteConnectionStringBuilder, so DataSource and
        // Password are escaped and joined into the form System.Data.SQLite expects.
        using SQLiteConnection mycon = new SQLiteConnection();
        SQLiteConnectionStringBuilder mycsb = new SQLiteConnectionStringBuilder();
        mycsb.DataSource = wenjian;
        // The file was created empty just above, so setting Password on the builder makes every
        // table below be written under this key. Any later connection to this file has to supply
        // the same key.
        mycsb.Password = "YOUR_DB_PASSWORD";
        mycon.ConnectionString = mycsb.ToString();
        // The connection must be open before the command runs. It points at wenjian, the same path
        // CreateFile just used.
        mycon.Open();
        //创建命令段
        using SQLiteCommand mycom = new SQLiteCommand();
        mycom.Connection = mycon;
        // id is declared INTEGER but not as a primary key, so SQLite does not fill it in.
        // Insertxmmx never sets id, so it stays NULL, and the other methods find xmmx rows by xmbh
        // plus the year prefix of sqrq. page12 is TEXT while the other page columns are BLOB.
        string tablesql1 = @"CREATE TABLE xmmx (id INTEGER    , xmbh TEXT  NOT NULL  , pjcode INT NULL , xmmc TEXT NULL , aID TEXT NULL , sqrq TEXT NULL , sqje REAL NULL ,  xmkssj TEXT NULL ,xmjssj TEXT NULL ,xmjj TEXT NULL , psjg INT NULL , sjpf TEXT NULL , gjjpf TEXT NULL , shbz TEXT NULL , bz TEXT NULL ,isout TEXT NULL , page1 BLOB , page2 BLOB , page3 BLOB , page4 BLOB , page5 BLOB , page6 BLOB , page7 BLOB , page8 BLOB , page9 BLOB , page10 BLOB , page11 BLOB , page12 TEXT ,page13 BLOB , page14 BLOB , page15 BLOB , page16 BLOB , page17 BLOB ,page18 BLOB , specialistresult BLOB ,centerjixiao TEXT,yearje TEXT(20) ,provinceid TEXT(10)); ";
        string tablesql2 = @"CREATE TABLE  ProjectSummary( CollectID  INTEGER  ,xmmc  TEXT ,xmbh  TEXT ,Year  TEXT ,Province  TEXT ,Company  TEXT ,Money  REAL ,IsMain  TEXT , Comment  TEXT,sqrq TEXT);  ";
        string tablesql3 = @"CREATE TABLE  taskdivide  (id   INTEGER  ,aID   TEXT, projectid   TEXT NOT NULL, year   TEXT, task   TEXT, manager   TEXT, amount   REAL, reason   TEXT, ispart   INTEGER, islead   INTEGER ,sqrq TEXT);";
        string tablesql4 =
          @" CREATE TABLE  spendinglist  (	 id   INTEGER ,	 aID   TEXT ,	 projectid   TEXT,	 year   TEXT,	 spendingitem   TEXT,	 amount   REAL,	 explain   TEXT,	 ispart   INTEGER ,sqrq TEXT);";
        string tablesql5 =
          @"CREATE TABLE  afterpj  (id   TEXT ,	 atime   TEXT,	 aID   TEXT,	 aname   TEXT,	 sjje   REAL,	 xmzj   TEXT,	 ccqk   TEXT,	 zzsy   TEXT,	 remark   TEXT,	 psbj   INTEGER,	 zjsl   INTEGER,	 tysl   INTEGER,	 fj1   TEXT,	 fj2   TEXT,	 fj3   TEXT,	 afterProjectPage   BLOB, pjje      REAL , provinceid  TEXT);";
        // Unlike the other tables, Importantfile makes id an INTEGER primary key, which SQLite
        // treats as the rowid. Both inserts below omit id, and each new row still gets a unique id
        // assigned.
        string tablesql6 = @"CREATE TABLE  Importantfile  ( id   INTEGER NOT NULL, provinceid   TEXT, planachieve   TEXT,"
                           +
                           @"lastachievevolume   TEXT, lastsendvolume   TEXT, provincepercent   TEXT, centerpercent   TEXT, "
                           +
                           "achievedate   TEXT,senddate   TEXT, usenumber   TEXT, suggestachieve   TEXT, applypage   BLOB,"
                           +
                           " suggestpage   BLOB, year   TEXT,xmbh TEXT,PRIMARY KEY ( id ));";
        string tablesql7 = @"CREATE TABLE  taskbudgeting  (id   INTEGER  ,aID   TEXT, projectid   TEXT NOT NULL, year   TEXT, hj   REAL, wtywf   REAL, lwf   REAL, zyclf   REAL, zysbgz   REAL, clf   REAL, ispart   INTEGER, islead   INTEGER ,sqrq TEXT)";
        // The seven CREATE statements are joined into one command text. Each statement except the
        // last ends with a semicolon, and System.Data.SQLite runs every statement in the text in
        // turn, so all seven tables exist once ExecuteNonQuery returns.
        string sql = tablesql1 + tablesql2 + tablesql3 + tablesql4 + tablesql5 + tablesql6 + tablesql7;
        mycom.CommandText = sql;
        mycom.ExecuteNonQuery();
        return true;
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// 连接数据库文件
    /// </summary>
    /// <param name="datasource">数据库文件路径及名称</param>
    /// <param name="password">连接密码</param>
    /// <returns></returns>
    public bool LinkDataBase(string datasource, string password)
    {
      // datasource is passed to the SQLiteConnection constructor as a whole connection string, not
      // as a file path, so the caller's string must itself carry Data Source and any password.
      // True means only that Open succeeded; any exception becomes false.
      try
      {
        using SQLiteConnection mycon = new SQLiteConnection(datasource);
        SQLiteCommand mycom = new SQLiteCommand();
        mycom.Connection = mycon;
        mycon.Open();
        return true;
      }
      catch
      {
        return false;
      }
    }
    #endregion

    #region 中间件数据库创建和连接

    /// <summary>
    /// 创建中间件数据库文件
    /// </summary>
    /// <param name="StorageFile"></param>
    /// <param name="StorageDataSource"></param>
    /// <param name="password"></param>
    /// <returns></returns>
    public bool CreateStorage(string StorageFile, string StorageDataSource, string password)
    {
      // The file is created at StorageFile, but the connection opens StorageDataSource. The two
      // must name the same file for the cbxmmxb table to land in the new file. As in
      // CreateDataBase, a failure is rethrown.
      try
      {
        //创建文件
        SQLiteConnection.CreateFile(StorageFile);
        using SQLiteConnection mycon = new SQLiteConnection();
        SQLiteConnectionStringBuilder mycsb = new SQLiteConnectionStringBuilder();
        mycsb.DataSource = StorageDataSource;
        mycsb.Password = "YOUR_DB_PASSWORD";
        mycon.ConnectionString = mycsb.ToString();
        mycon.Open();
        //创建命令段
        using SQLiteCommand mycom = new SQLiteCommand();
        mycom.Connection = mycon;
        // cbxmmxb is the only table in this store. Its id has no primary key, so rows are told
        // apart by xmbh and provinceid.
        string StorageSql = @"CREATE TABLE  cbxmmxb  ( id   INTEGER   , xmbh   TEXT NOT NULL, xmsbcx   INTEGER, xmdwmc   TEXT, xmmc   TEXT, xmnr   TEXT, daqkslsm   TEXT, zynf   TEXT, sszq   TEXT, xmjxmb   TEXT, remark   TEXT, bz   INTEGER,provinceid TEXT)";
        mycom.CommandText = StorageSql;
        mycom.ExecuteNonQuery();
        return true;
      }
      catch (Exception)
      {
        throw;
      }
    }
    /// <summary>
    /// 连接中间件数据库文件
    /// </summary>
    /// <param name="StorageDataSource">中间件数据库路径</param>
    /// <param name="password"></param>
    /// <returns></returns>
    public bool LinkStorage(string StorageDataSource,string password)
    {
      // As with LinkDataBase, StorageDataSource is treated as a full connection string. Any
      // failure to open it returns false instead of throwing.
      try
      {
        using SQLiteConnection mycon = new SQLiteConnection(StorageDataSource);
        mycon.Open();
        return true;
      }
      catch
      {
        return false;
      }
    }

    #endregion

    #region 插入数据库的数据
    
    //技术专家评审结果表格
    SqlHelper sqlhelper = new SqlHelper();
    /// <summary>
    /// 向本地数据库插入专家评审结果
    /// </summary>
    /// <param name="xmmxm">项目模型</param>
    /// <returns></returns>
    XmmxModel xmmxmodel = new XmmxModel();
    /// <summary>
    /// Writes one xmmx row holding every column except id, isout, specialistresult and
    /// centerjixiao, which stay NULL. Nothing checks for an existing row, so inserting the same
    /// xmbh and sqrq twice leaves two rows, and the year-prefix queries below will return both.
    /// </summary>
    public bool Insertxmmx(Model.XmmxModel xmmxm)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      string SQL =
        "insert into xmmx(xmbh,pjcode,xmmc,aID,sqrq,sqje,xmkssj,xmjssj,xmjj,psjg,sjpf,gjjpf,shbz,bz,page1,"
        +
        "page2,page3,page4,page5,page6,page7,page8,page9,page10,page11,page12,page13,page14,page15,page16,"
        +
        "page17,page18,yearje,provinceid) "
        +
        "values(@xmbh,@pjcode,@xmmc,@aID,@sqrq,@sqje,@xmkssj,@xmjssj,@xmjj,@psjg,@sjpf,@gjjpf,@shbz,@bz,@page1,"
        +
        "@page2,@page3,@page4,@page5,@page6,@page7,@page8,@page9,@page10,@page11,@page12,@page13,@page14,@page15,"
        +
        "@page16,@page17,@page18,@yearje,@provinceid)";
      // Parameters bind by name, so their order in this array need not follow the column list in
      // the SQL. Only the names must match the placeholders exactly.
      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@xmbh", xmmxm.Xmbh),
                                      new SQLiteParameter("@pjcode", xmmxm.Pjcode),
                                      new SQLiteParameter("@xmmc",  xmmxm.Xmmc),
                                      new SQLiteParameter("@aID",  xmmxm.AID),
                                      new SQLiteParameter("@sqrq",  xmmxm.Sqrq),
                                      new SQLiteParameter("@sqje",  xmmxm.Sqje),
                                      new SQLiteParameter("@xmkssj",  xmmxm.Xmkssj),
                                      new SQLiteParameter("@xmjssj",  xmmxm.Xmjssj),
                                      new SQLiteParameter("@xmjj",  xmmxm.Xmjj),
                                      new SQLiteParameter("@psjg",  xmmxm.Psjg),
                                      new SQLiteParameter("@sjpf",  xmmxm.Sjpf),
                                      new SQLiteParameter("@gjjpf",  xmmxm.Gjjpf),
                                      new SQLiteParameter("@shbz",  xmmxm.Shbz),
                                      new SQLiteParameter("@bz",  xmmxm.Bz),
                                      new SQLiteParameter("@page1",  xmmxm.Page1),
                                      new SQLiteParameter("@page2",  xmmxm.Page2),
                                      new SQLiteParameter("@page3",  xmmxm.Page3),
                                      new SQLiteParameter("@page4",  xmmxm.Page4),
                                      new SQLiteParameter("@page5",  xmmxm.Page5),
                                      new SQLiteParameter("@page6",  xmmxm.Page6),
                                      new SQLiteParameter("@page7",  xmmxm.Page7),
                                      new SQLiteParameter("@page8",  xmmxm.Page8),
                                      new SQLiteParameter("@page9",  xmmxm.Page9),
                                      new SQLiteParameter("@page10", xmmxm.Page10),
                                      new SQLiteParameter("@page11",  xmmxm.Page11),
                                      new SQLiteParameter("@page12",  xmmxm.Page12),
                                      new SQLiteParameter("@page13",  xmmxm.Page13),
                                      new SQLiteParameter("@page14",  xmmxm.Page14),
                                      new SQLiteParameter("@page15",  xmmxm.Page15),
                                      new SQLiteParameter("@page16",  xmmxm.Page16),
                                      new SQLiteParameter("@page17",  xmmxm.Page17),
                                      new SQLiteParameter("@page18",  xmmxm.Page18),
                                      new SQLiteParameter("@yearje",  xmmxm.Yearje),
                                      new SQLiteParameter("@provinceid",  xmmxm.Provinceid)};
      // The helper returns the affected-row count. A single VALUES row gives 1, which becomes
      // true; a count of 0 becomes false.
      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }


    /// <summary>
    /// 向本地数据库插入项目汇总表
    /// </summary>
    /// <param name="projectsummary">项目汇总表表格模型</param>
    /// <returns></returns>
    public bool InsertProjectSummary(ProjectSummaryModel projectsummary)
    {
      // A new helper is assigned before every call, so this method does not depend on what an
      // earlier method left in the field.
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // The square brackets quote Year as an identifier, a form SQLite accepts. CollectID is taken
      // from the model rather than generated, so the caller decides its value.
      string SQL =
        " INSERT INTO ProjectSummary (CollectID,xmmc,xmbh,[Year],Province,Company,Money,IsMain,Comment,sqrq) "
        + "VALUES(@CollectID,@xmmc,@xmbh,@Year,@Province,@Company,@Money,@IsMain,@Comment,@sqrq)";

      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@CollectID",projectsummary.CollectID),
                                      new SQLiteParameter("@xmmc",projectsummary.Xmmc),
                                      new SQLiteParameter("@xmbh",projectsummary.Xmbh),
                                      new SQLiteParameter("@Year",projectsummary.Year),
                                      new SQLiteParameter("@Province",projectsummary.Province),
                                      new SQLiteParameter("@Company",projectsummary.Company),
                                      new SQLiteParameter("@Money",projectsummary.Money),
                                      new SQLiteParameter("@IsMain",projectsummary.IsMain),
                                      new SQLiteParameter("@Comment",projectsummary.Comment),
                                      new SQLiteParameter("@sqrq",projectsummary.Sqrq)
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 向本地数据库插入后评价表格
    /// </summary>
    /// <param name="afterpj">后评价表格模型</param>
    /// <returns></returns>
    public bool Insertafterpj(AfterpjModel afterpj)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // Every afterpj column is written, including id, which is TEXT here and comes from the
      // model. The row is later found by atime, aID and aname, not by id.
      string SQL =
        "insert INTO afterpj (id,atime,aID,aname,sjje,xmzj,ccqk,zzsy,remark,psbj,zjsl,tysl,fj1,fj2,fj3,afterProjectPage,pjje,provinceid) "
        +
        "VALUES (@id,@atime,@aID,@aname,@sjje,@xmzj,@ccqk,@zzsy,@remark,@psbj,@zjsl,@tysl,@fj1,@fj2,@fj3,@afterProjectPage,@pjje,@provinceid)";

      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@id",afterpj.Id),
                                      new SQLiteParameter("@atime",afterpj.Atime),
                                      new SQLiteParameter("@aID",afterpj.AID),
                                      new SQLiteParameter("@aname",afterpj.Aname),
                                      new SQLiteParameter("@sjje",afterpj.Sjje),
                                      new SQLiteParameter("@xmzj",afterpj.Xmzj),
                                      new SQLiteParameter("@ccqk",afterpj.Ccqk),
                                      new SQLiteParameter("@zzsy",afterpj.Zzsy),
                                      new SQLiteParameter("@remark",afterpj.Remark),
                                      new SQLiteParameter("@psbj",afterpj.Psbj),
                                      new SQLiteParameter("@zjsl",afterpj.Zjsl),
                                      new SQLiteParameter("@tysl",afterpj.Tysl),
                                      new SQLiteParameter("@fj1",afterpj.Fj1),
                                      new SQLiteParameter("@fj2",afterpj.Fj2),
                                      new SQLiteParameter("@fj3",afterpj.Fj3),
                                      new SQLiteParameter("@afterProjectPage",afterpj.AfterProjectPage),
                                      new SQLiteParameter("@pjje",afterpj.Pjje),
                                      new SQLiteParameter("@provinceid",afterpj.Provinceid)
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 向本地数据库插入重要附件表格
    /// </summary>
    /// <param name="important">重要附件表格模型</param>
    /// <returns></returns>
    public bool Insertxmmx(Model.ImportantFileModel important)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // This overload is picked when the argument is an ImportantFileModel. It writes to the
      // Importantfile table, since SQLite matches table names without regard to case. It leaves
      // xmbh, lastsendvolume, suggestachieve and suggestpage NULL and reads applypage from
      // Applypage, whereas InsertImportantFile also fills xmbh and reads Applypage1.
      string SQL =
        "insert into ImportantFile (provinceid,planachieve,lastachievevolume,provincepercent,centerpercent,achievedate,senddate,usenumber,applypage,year) values (@provinceid,@planachieve,@lastachievevolume,@provincepercent,@centerpercent,@achievedate,@senddate,@usenumber,@applypage,@year)";

      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@provinceid",important .Provinceid),
                                      new SQLiteParameter("@planachieve",important .Planachieve),
                                      new SQLiteParameter("@lastachievevolume",important .Lastachievevolume),
                                      new SQLiteParameter("@provincepercent",important .Provincepercent),
                                      new SQLiteParameter("@centerpercent",important .Centerpercent),
                                      new SQLiteParameter("@achievedate",important .Achievedate),
                                      new SQLiteParameter("@senddate",important .Senddate),
                                      new SQLiteParameter("@usenumber",important .Usenumber),
                                      new SQLiteParameter("@applypage",important .Applypage),
                                      new SQLiteParameter("@year",important .Year)
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 向本地插入任务分解表
    /// </summary>
    /// <param name="taskdivide"></param>
    /// <returns></returns>
    public bool Inserttaskdivide(TaskdivideModel taskdivide)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // id is left NULL, and sqrq is stored exactly as given. Later lookups compare only its first
      // four characters with a year.
      string SQL =
        "INSERT INTO taskdivide (aID,projectid,year,task,manager,amount,reason,ispart,islead,sqrq) VALUES(@aID,@projectid,@year,@task,@manager,@amount,@reason,@ispart,@islead,@sqrq)";

      SQLiteParameter[] cmdparms = {
                                      new SQLiteParameter("@aID",taskdivide.AID),
                                      new SQLiteParameter("@projectid",taskdivide.Projectid),
                                      new SQLiteParameter("@year",taskdivide.Year),
                                      new SQLiteParameter("@task",taskdivide.Task),
                                      new SQLiteParameter("@manager",taskdivide.Manager),
                                      new SQLiteParameter("@amount",taskdivide.Amount),
                                      new SQLiteParameter("@reason",taskdivide.Reason),
                                      new SQLiteParameter("@ispart",taskdivide.Ispart),
                                      new SQLiteParameter("@islead",taskdivide.Islead),
                                      new SQLiteParameter("@sqrq",taskdivide.Sqrq),        };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 向本地插入任务预算表
    /// </summary>
    /// <param name="taskbudgeting"></param>
    /// <returns></returns>
    public bool Inserttaskdivide(TaskBudGetingModel taskbudgeting)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      string SQL =
        "INSERT INTO taskbudgeting (aID,projectid,year,hj,wtywf,lwf,zyclf,zysbgz,clf,ispart,islead,sqrq) VALUES(@aID,@projectid,@year,@hj,@wtywf,@lwf,@zyclf,@zysbgz,@clf,@ispart,@islead,@sqrq)";

      SQLiteParameter[] cmdparms = {
                                      new SQLiteParameter("@aID",taskbudgeting.AID),
                                      new SQLiteParameter("@projectid",taskbudgeting.Projectid),
                                      new SQLiteParameter("@year",taskbudgeting.Year),
                                      new SQLiteParameter("@hj",taskbudgeting.Total),
                                      new SQLiteParameter("@wtywf",taskbudgeting.Wtywf),
                                      new SQLiteParameter("@lwf",taskbudgeting.Lwf),
                                      new SQLiteParameter("@zyclf",taskbudgeting.Zyclf),
                                      new SQLiteParameter("@zysbgz",taskbudgeting.Zysbgz),
                                      new SQLiteParameter("@clf",taskbudgeting.Clf),
                                      new SQLiteParameter("@ispart",taskbudgeting.Ispart),
                                      new SQLiteParameter("@islead",taskbudgeting.Islead),
                                      new SQLiteParameter("@sqrq",taskbudgeting.Sqrq),        };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }
    #endregion

    #region 数据库查询
    //数据转换为列表
    TBToList<XmmxModel> dtToList = new TBToList<XmmxModel>();
    /// <summary>
    /// 查询本地数据库项目编号得到项目文件模型
    /// </summary>
    /// <param name="xmbh">项目编号</param>
    /// <returns></returns>
    public List<XmmxModel> QueryXmbhById(string xmbh,string sqrq)
    {
      sqlitehelper = new SQLiteHelper();
      List<XmmxModel> xmmxlist = new List<XmmxModel>();
      DataTable dt = new DataTable();
      // With a start of 0, SQLite's substr counts a position before the first character, so
      // substr(sqrq,0,5) returns the first four characters; for 'ABCDEFG' it gives 'ABCD'. The
      // sqrq argument is compared unchanged, so the caller must pass exactly four characters or
      // nothing matches.
      string SQL = @"select * from xmmx where xmbh=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = {
                                     new SQLiteParameter("@xmbh",xmbh),
                                     new SQLiteParameter("@sqrq",sqrq)
      };
      dt = sqlitehelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      xmmxlist = dtToList.ConvertToModel(dt);
      return xmmxlist;

    }
    /// <summary>
    /// 数据转换为列表
    /// </summary>
    TBToList<AfterpjModel> afdtToList = new TBToList<AfterpjModel>();
    /// <summary>
    /// 根据项目编号列表查询本地数据库
    /// </summary>
    /// <param name="xmbh"></param>
    /// <returns></returns>
    public List<XmmxModel> QueryByXmbhIdList(string xmbh)
    {
      List<XmmxModel> xmmxlist = new List<XmmxModel>();
      DataTable dt = new DataTable();
      List<SQLiteParameter> parms = new List<SQLiteParameter>();
      // BuildInList adds one parameter per listed value to parms and returns their names. For the
      // input 'A','B' the SQL becomes select * from xmmx where xmbh in(@xmbh0,@xmbh1), and the
      // values never enter the SQL text.
      string SQL = @"select * from xmmx where xmbh in(" + BuildInList(xmbh, parms) + ")";
      SQLiteParameter[] cmdparms = parms.ToArray();
      // This query runs through the shared sqlhelper field, not a new SQLiteHelper. It returns
      // rows of every year for the listed numbers.
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      xmmxlist = dtToList.ConvertToModel(dt);
      return xmmxlist;
    }

    /// <summary>
    /// Uses the same SQL, helper and conversion as QueryByXmbhIdList, so both return identical
    /// lists for identical input.
    /// </summary>
    public List<XmmxModel> QueryByXmbhTOList(string xmbh)
    {
      List<XmmxModel> xmmxlist = new List<XmmxModel>();
      DataTable dt = new DataTable();
      List<SQLiteParameter> parms = new List<SQLiteParameter>();
      string SQL = @"select * from xmmx where xmbh in(" + BuildInList(xmbh, parms) + ")";
      SQLiteParameter[] cmdparms = parms.ToArray();
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      xmmxlist = dtToList.ConvertToModel(dt);
      return xmmxlist;
    }
    /// <summary>
    /// 数据转换为列表
    /// </summary>
    TBToList<TaskdivideModel> tadtToList = new TBToList<TaskdivideModel>();
    /// <summary>
    /// 根据项目编号列表在本地查询任务分解表
    /// </summary>
    /// <param name="xmbh"></param>
    /// <returns></returns>
    public List<TaskdivideModel> QuerytaskdivideByXmbh(string xmbh)
    {
      List<TaskdivideModel> taskdividelist = new List<TaskdivideModel>();
      DataTable dt = new DataTable();
      List<SQLiteParameter> parms = new List<SQLiteParameter>();
      // taskdivide stores the project number in projectid rather than xmbh, so the placeholder
      // list is matched against projectid. Rows of all years are returned.
      string SQL = @"select * from taskdivide where projectid in(" + BuildInList(xmbh, parms) + ")";
      SQLiteParameter[] cmdparms = parms.ToArray();
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      taskdividelist = tadtToList.ConvertToModel(dt);
      return taskdividelist;
    }
    
    /// <summary>
    /// 数据转换为列表
    /// </summary>
    TBToList<ProjectSummaryModel> prdtToList = new TBToList<ProjectSummaryModel>();
    /// <summary>
    /// 根据项目编号列表查询本地据中的项目文件汇总
    /// </summary>
    /// <param name="xmbh"></param>
    /// <returns></returns>
    public List<ProjectSummaryModel> QueryprojcetSummaryByXmbh(string xmbh)
    {
      List<ProjectSummaryModel> prolist = new List<ProjectSummaryModel>();
      DataTable dt = new DataTable();
      List<SQLiteParameter> parms = new List<SQLiteParameter>();
      // Matches the listed numbers against ProjectSummary.xmbh and returns rows of every year. If
      // the input holds no values, the list inside in() is empty.
      string SQL = @"select * from ProjectSummary where xmbh in(" + BuildInList(xmbh, parms) + ")";
      SQLiteParameter[] cmdparms = parms.ToArray();
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      prolist = prdtToList.ConvertToModel(dt);
      return prolist;
    }
    /// <summary>
    /// 根据后补助项名称查询本地项目文件申请
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public List<ProjectSummaryModel> QueryProjectForAfter(string name, string year)
    {
      sqlitehelper = new SQLiteHelper();
      List<ProjectSummaryModel> prolist = new List<ProjectSummaryModel>();
      DataTable dt = new DataTable();
      // Filters on the project name xmmc and on the first four characters of the Year column, not
      // sqrq. year must be passed as exactly four characters.
      string SQL = @"select * from ProjectSummary where xmmc =@name and substr(Year,0,5)=@year";
      SQLiteParameter[] cmdparms = {
                                     new SQLiteParameter("@name",name),
                                     new SQLiteParameter("@year",year)
      };
      dt = sqlitehelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      prolist = prdtToList.ConvertToModel(dt);
      return prolist;
    }

    /// <summary>
    /// 根据项目编号查询任务分解表
    /// </summary>
    /// <param name="xmbh"></param>
    /// <returns></returns>
    public List<TaskdivideModel> LiteQuerytaskdivideByid(string xmbh,string sqrq)
    {
      sqlitehelper = new SQLiteHelper();
      List<TaskdivideModel> taskdividelist = new List<TaskdivideModel>();
      DataTable dt = new DataTable();
      string SQL = @"select * from taskdivide where projectid=@xmbh and substr(sqrq,0,5)=@sqrq";
      // Here the caller may pass a full date, because Substring(0,4) keeps only the first four
      // characters. A value shorter than four characters throws ArgumentOutOfRangeException, and a
      // null throws NullReferenceException.
      SQLiteParameter[] cmdparms = {    new SQLiteParameter("@xmbh",xmbh),
                                        new SQLiteParameter("@sqrq",sqrq.Substring(0,4))
                                   };
      dt = sqlitehelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      taskdividelist = tadtToList.ConvertToModel(dt);
      return taskdividelist;
    }

    /// <summary>
    /// 根据项目编号查询本地数据 的项目汇总表
    /// </summary>
    /// <param name="xmbh"></param>
    /// <returns></returns>
    public List<ProjectSummaryModel> LiteQueryprojectSummaryByid(string xmbh,string sqrq)
    {
      sqlitehelper = new SQLiteHelper();
      List<ProjectSummaryModel> prolist = new List<ProjectSummaryModel>();
      DataTable dt = new DataTable();
      // Unlike LiteQuerytaskdivideByid, sqrq is not cut here, so the caller must already pass the
      // four-character year.
      string SQL = @"select * from ProjectSummary where xmbh=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = {
                                     new SQLiteParameter("@xmbh",xmbh),
                                     new SQLiteParameter("@sqrq",sqrq)
      };
      dt = sqlitehelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      prolist = prdtToList.ConvertToModel(dt);
      return prolist;
    }
    
    /// <summary>
    /// Finds evaluations by aID, aname and the year part of atime. Atime is cut to four characters
    /// before binding, so a full date is accepted, but a shorter or null Atime throws.
    /// </summary>
    public List<AfterpjModel> LiteQueryAfterpj(AfterpjModel afterpj)
    {
      sqlitehelper = new SQLiteHelper();
      List<AfterpjModel> afterpjlist = new List<AfterpjModel>();
      DataTable dt = new DataTable();
      string SQL = @"select * from afterpj where substr(atime,0,5)=@atime and aID=@aID and aname=@aname";
      SQLiteParameter[] cmdparms = {
                                     new SQLiteParameter("@atime",afterpj.Atime.Substring(0,4)),
                                     new SQLiteParameter("@aID",afterpj.AID),
                                     new SQLiteParameter("@aname",afterpj.Aname)
      };
      dt = sqlitehelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      afterpjlist = afdtToList.ConvertToModel(dt);
      return afterpjlist;
    }

    #endregion

    #region 数据库修改
    /// <summary>
    /// 修改项目-第一部分查询 本地数据库 的项目编号
    /// </summary>
    /// <param name="xmmxm">项目模型</param>
    /// <returns></returns>
    public bool LiteUpdateXmmx(Model.XmmxModel xmmxm)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // Rows are matched on xmbh and the whole sqrq text, not its year prefix, so the model's Sqrq
      // must equal the stored value exactly. xmbh, sqrq, isout, specialistresult and centerjixiao
      // are never changed, and every row sharing that pair is overwritten.
      string SQL =
        "update xmmx set pjcode=@pjcode,xmmc=@xmmc,aID=@aID,sqje=@sqje,xmkssj=@xmkssj,xmjssj=@xmjssj,xmjj=@xmjj,"
        +
        "psjg=@psjg,sjpf=@sjpf,gjjpf=@gjjpf,shbz=@shbz,bz=@bz,page1=@page1,page2=@page2,page3=@page3,page4=@page4,"
        +
        "page5=@page5,page6=@page6,page7=@page7,page8=@page8,page9=@page9,page10=@page10,page11=@page11,"
        +
        "page12=@page12,page13=@page13,page14=@page14,page15=@page15,page16=@page16,page17=@page17,"
        +
        "page18=@page18,yearje=@yearje,provinceid=@provinceid where xmbh=@xmbh and sqrq=@sqrq";
      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@xmbh", xmmxm.Xmbh),
                                      new SQLiteParameter("@pjcode", xmmxm.Pjcode),
                                      new SQLiteParameter("@xmmc",  xmmxm.Xmmc),
                                      new SQLiteParameter("@aID",  xmmxm.AID),
                                      new SQLiteParameter("@sqrq",  xmmxm.Sqrq),
                                      new SQLiteParameter("@sqje",  xmmxm.Sqje),
                                      new SQLiteParameter("@xmkssj",  xmmxm.Xmkssj),
                                      new SQLiteParameter("@xmjssj",  xmmxm.Xmjssj),
                                      new SQLiteParameter("@xmjj",  xmmxm.Xmjj),
                                      new SQLiteParameter("@psjg",  xmmxm.Psjg),
                                      new SQLiteParameter("@sjpf",  xmmxm.Sjpf),
                                      new SQLiteParameter("@gjjpf",  xmmxm.Gjjpf),
                                      new SQLiteParameter("@shbz",  xmmxm.Shbz),
                                      new SQLiteParameter("@bz",  xmmxm.Bz),
                                      new SQLiteParameter("@page1",  xmmxm.Page1),
                                      new SQLiteParameter("@page2",  xmmxm.Page2),
                                      new SQLiteParameter("@page3",  xmmxm.Page3),
                                      new SQLiteParameter("@page4",  xmmxm.Page4),
                                      new SQLiteParameter("@page5",  xmmxm.Page5),
                                      new SQLiteParameter("@page6",  xmmxm.Page6),
                                      new SQLiteParameter("@page7",  xmmxm.Page7),
                                      new SQLiteParameter("@page8",  xmmxm.Page8),
                                      new SQLiteParameter("@page9",  xmmxm.Page9),
                                      new SQLiteParameter("@page10", xmmxm.Page10),
                                      new SQLiteParameter("@page11",  xmmxm.Page11),
                                      new SQLiteParameter("@page12",  xmmxm.Page12),
                                      new SQLiteParameter("@page13",  xmmxm.Page13),
                                      new SQLiteParameter("@page14",  xmmxm.Page14),
                                      new SQLiteParameter("@page15",  xmmxm.Page15),
                                      new SQLiteParameter("@page16",  xmmxm.Page16),
                                      new SQLiteParameter("@page17",  xmmxm.Page17),
                                      new SQLiteParameter("@page18",  xmmxm.Page18),
                                      new SQLiteParameter("@yearje",  xmmxm.Yearje),
                                      new SQLiteParameter("@provinceid",  xmmxm.Provinceid)};
      // val counts every row the WHERE matched. It is 0 when no stored row has that exact xmbh and
      // sqrq, and then the method returns false.
      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 修改-本地查询后评价表格
    /// </summary>
    /// <param name="afterpj">后评价表格模型</param>
    /// <returns></returns>
    public bool LiteUpdateAfterpj(AfterpjModel afterpj)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // Rows are located by the full atime text plus aID and aname, while LiteQueryAfterpj
      // compares only the year part of atime. id is among the overwritten values, so it is not
      // part of the key.
      string SQL =
        "update afterpj set id=@id,sjje=@sjje,xmzj=@xmzj,ccqk=@ccqk,zzsy=@zzsy,remark=@remark,psbj=@psbj,"
        +
        "zjsl=@zjsl,tysl=@tysl,fj1=@fj1,fj2=@fj2,fj3=@fj3,afterProjectPage=@afterProjectPage,pjje=@pjje,provinceid=@provinceid where atime=@atime and aID=@aID and aname=@aname";

      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@id",afterpj.Id),
                                      new SQLiteParameter("@atime",afterpj.Atime),
                                      new SQLiteParameter("@aID",afterpj.AID),
                                      new SQLiteParameter("@aname",afterpj.Aname),
                                      new SQLiteParameter("@sjje",afterpj.Sjje),
                                      new SQLiteParameter("@xmzj",afterpj.Xmzj),
                                      new SQLiteParameter("@ccqk",afterpj.Ccqk),
                                      new SQLiteParameter("@zzsy",afterpj.Zzsy),
                                      new SQLiteParameter("@remark",afterpj.Remark),
                                      new SQLiteParameter("@psbj",afterpj.Psbj),
                                      new SQLiteParameter("@zjsl",afterpj.Zjsl),
                                      new SQLiteParameter("@tysl",afterpj.Tysl),
                                      new SQLiteParameter("@fj1",afterpj.Fj1),
                                      new SQLiteParameter("@fj2",afterpj.Fj2),
                                      new SQLiteParameter("@fj3",afterpj.Fj3),
                                      new SQLiteParameter("@afterProjectPage",afterpj.AfterProjectPage),
                                      new SQLiteParameter("@pjje",afterpj.Pjje),
                                      new SQLiteParameter("@provinceid",afterpj.Provinceid)
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 修改本地数据库支出表
    /// </summary>
    /// <param name="spendinglist"></param>
    /// <returns></returns>
    public bool LiteUpdateSpending(SpendinglistModel spendinglist)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // The row is found by projectid, year and spendingitem, and gets the model's aID, amount,
      // explain and ispart; sqrq is left unchanged.
      string SQL =
        "update spendinglist set aID=@aID,year=@year,spendingitem=@spendingitem,amount=@amount,explain=@explain,ispart=@ispart where projectid=@projectid and year=@year and spendingitem=@spendingitem";

      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@aID",spendinglist.AID),
                                      new SQLiteParameter("@projectid",spendinglist.Projectid),
                                      new SQLiteParameter("@year",spendinglist.Year),
                                      new SQLiteParameter("@spendingitem",spendinglist.Spendingitem),
                                      new SQLiteParameter("@amount",spendinglist.Amount),
                                      new SQLiteParameter("@explain",spendinglist.Explain),
                                      new SQLiteParameter("@ispart",spendinglist.Ispart),
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 本地修改任务分解表
    /// </summary>
    /// <param name="taskdivide">任务分解表的模型</param>
    /// <returns></returns>
    public bool LiteUpdateTaskDivide(TaskdivideModel taskdivide)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // The row is found by projectid, year and task. sqrq is not part of the SET list and keeps its
      // stored value.
      string SQL =
        "update taskdivide set aID=@aID,year=@year,task=@task,manager=@manager,amount=@amount,reason=@reason,ispart=@ispart,islead=@islead where projectid=@projectid and year=@year and task=@task";

      SQLiteParameter[] cmdparms = {
                                      new SQLiteParameter("@aID",taskdivide.AID),
                                      new SQLiteParameter("@projectid",taskdivide.Projectid),
                                      new SQLiteParameter("@year",taskdivide.Year),
                                      new SQLiteParameter("@task",taskdivide.Task),
                                      new SQLiteParameter("@manager",taskdivide.Manager),
                                      new SQLiteParameter("@amount",taskdivide.Amount),
                                      new SQLiteParameter("@reason",taskdivide.Reason),
                                      new SQLiteParameter("@ispart",taskdivide.Ispart),
                                      new SQLiteParameter("@islead",taskdivide.Islead),
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    /// <summary>
    /// 修改项目文件汇总表
    /// </summary>
    /// <param name="projectsummary">项目汇总表的模型</param>
    /// <returns></returns>
    public bool LiteUpdateProjectSummary(ProjectSummaryModel projectsummary)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // The row is found by xmbh, Year and Company. sqrq is neither matched nor changed, and the
      // model's Sqrq is ignored.
      string SQL =
        " update ProjectSummary set CollectID=@CollectID,xmmc=@xmmc,[Year]=@Year,Province=@Province,Company=@Company,Money=@Money,IsMain=@IsMain,Comment=@Comment" +
        "  where xmbh=@xmbh and [Year]=@Year and Company=@Company";

      SQLiteParameter[] cmdparms = {  new SQLiteParameter("@CollectID",projectsummary.CollectID),
                                      new SQLiteParameter("@xmmc",projectsummary.Xmmc),
                                      new SQLiteParameter("@xmbh",projectsummary.Xmbh),
                                      new SQLiteParameter("@Year",projectsummary.Year),
                                      new SQLiteParameter("@Province",projectsummary.Province),
                                      new SQLiteParameter("@Company",projectsummary.Company),
                                      new SQLiteParameter("@Money",projectsummary.Money),
                                      new SQLiteParameter("@IsMain",projectsummary.IsMain),
                                      new SQLiteParameter("@Comment",projectsummary.Comment)
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }
    #endregion

    #region 数据库删除项目

    /// <summary>
    /// 根据项目名称删除项目汇总表
    /// </summary>
    /// <param name="name">项目名称</param>
    /// <param name="year">申请日期</param>
    /// <returns></returns>
    public bool LiteDeleteProject(string name, string year)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // Deletes all summary rows with this exact name whose Year column starts with the
      // four-character year. Returns false when no row matched.
      string SQL = @" Delete from ProjectSummary  where xmmc=@xmmc and substr(Year,0,5)=@year";
      SQLiteParameter[] cmdparms = {
                                     new SQLiteParameter("@xmmc",name),
                                     new SQLiteParameter("@year",year)
      };  
      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      {
        pdValue = true;
      }
      return pdValue;
    }
    /// <summary>
    /// 根据项目编号和年份删除本地数据的项目汇总表
    /// </summary>
    /// <param name="projectsummary"></param>
    /// <returns></returns>
    public bool DeleteLiteProjectSummary(Model.ProjectSummaryModel projectsummary)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      string SQL = @" Delete from ProjectSummary  where xmbh=@xmbh and substr(sqrq,0,5)=@sqrq";
      // ToString then Trim lets Sqrq be of any type and drops surrounding spaces before the first
      // four characters are taken; ' ABCDEFG ' gives 'ABCD'. A trimmed value shorter than four
      // characters throws ArgumentOutOfRangeException.
      SQLiteParameter[] cmdparms = {   
                                      new SQLiteParameter("@xmbh",projectsummary.Xmbh),
                                      new SQLiteParameter("sqrq",projectsummary.Sqrq.ToString().Trim().Substring(0,4))
                                    };
      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      {
        pdValue = true;
      }
      return pdValue;
    }


    /// <summary>
    /// Inserts one cbEncryptionExport row per model in a single INSERT ... SELECT statement, and
    /// every row gets the same outTime text.
    /// </summary>
    public bool InsertXmDcXx(List<CbxmmxbModel> cbList)
    {
      SqlServerDAL.SqlHelper sqlDal = new SqlServerDAL.SqlHelper();
      bool pdValue = false;
      string sqlsj, sql;
      int i;
      DateTime dt = DateTime.Now;
      // DateTime.ToString without a format uses the current culture's date and time pattern, so
      // the stored text differs between machines with different regional settings.
      sqlsj = dt.ToString();

      sql = "insert into cbEncryptionExport(xmbh,outTime)";
      List<SQLiteParameter> cmdparms = new List<SQLiteParameter>();
      cmdparms.Add(new SQLiteParameter("@outTime", sqlsj));
      // The loop stops one short of the last item and adds a UNION ALL branch for each earlier
      // item. For three models the text becomes select @xmbh0,@outTime union ALL select
      // @xmbh1,@outTime union ALL select @xmbh2,@outTime.
      for (i = 0; i < cbList.Count - 1; i++)
      {
        sql = sql + " select @xmbh" + i + ",@outTime union ALL";
        cmdparms.Add(new SQLiteParameter("@xmbh" + i, cbList[i].Xmbh.Trim()));
      }
      // After the loop, i equals Count - 1, so this final branch without a trailing union ALL uses
      // the last index. A list of one item skips the loop and produces only this branch.
      sql = sql + " select @xmbh" + i + ",@outTime";
      // An empty list makes this index -1 and throws ArgumentOutOfRangeException before any SQL
      // runs. A null Xmbh throws at Trim.
      cmdparms.Add(new SQLiteParameter("@xmbh" + i, cbList[cbList.Count - 1].Xmbh.Trim()));
      // All rows go in through one statement, so the returned count is the number of models and
      // val > 0 holds whenever the statement succeeds.
      int val = sqlDal.ExecuteNonQuery(sql, cmdparms.ToArray(), CommandType.Text);
      if (val > 0)
      {
        pdValue = true;
      }
      return pdValue;
    }

    /// <summary>
    /// 根据项目编号删除任务分解表
    /// </summary>
    /// <param name="taskdivide"></param>
    /// <returns></returns>
    public bool LiteDeleteTaskDivide(Model.TaskdivideModel taskdivide)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // The model's Sqrq is trimmed and cut to its first four characters, so all task rows of that
      // project whose sqrq starts with that year are removed together.
      string SQL = @"Delete from taskdivide where projectid=@projectid and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = {   
                                      new SQLiteParameter("@projectid",taskdivide.Projectid),
                                      new SQLiteParameter("sqrq",taskdivide.Sqrq.ToString().Trim().Substring(0,4))
                                    };
      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      {
        pdValue = true;
      }
      return pdValue;
    }

    #endregion

    #region 重要附件

    TBToList<ImportantFileModel> impToList = new TBToList<ImportantFileModel>();
    /// <summary>
    /// 通过年份查找所有的重要附件
    /// </summary>
    /// <returns></returns>
    public List<ImportantFileModel> LiteQueryAllImportant(string year)
    {
      sqlitehelper = new SQLiteHelper();
      List<ImportantFileModel> implist = new List<ImportantFileModel>();
      DataTable dt = new DataTable();
      // year is compared with the whole year column, not a prefix as elsewhere in this class, so
      // the text must match the stored value exactly.
      string str = "select * from Importantfile where year=@year";
      SQLiteParameter[] cmdparms = {   
                                     new SQLiteParameter("@year",year) 
                                   };
      dt = sqlitehelper.ExecuteQuery(str, cmdparms, CommandType.Text);
      implist = impToList.ConvertToModel(dt);
      return implist;
    }

    public bool LiteDeleteFile(string year)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // Removes every Importantfile row of that year at once, for all provinces and project
      // numbers.
      string SQL = @"Delete from Importantfile where year=@year";
      SQLiteParameter[] cmdparms = {   
                                      new SQLiteParameter("@year",year)
                                   };
      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      {
        pdValue = true;
      }
      return pdValue;
    }

    public bool InsertImportantFile(ImportantFileModel important)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // Fills the same columns as the Insertxmmx overload plus xmbh, and reads applypage from
      // Applypage1 rather than Applypage. id is assigned by SQLite because it is the table's
      // INTEGER primary key.
      string str = "insert into ImportantFile (provinceid,planachieve,lastachievevolume,provincepercent,centerpercent,"
                  + "achievedate,senddate,usenumber,applypage,year,xmbh) values (@provinceid,@planachieve,"
                  + "@lastachievevolume,@provincepercent,@centerpercent,@achievedate,@senddate,@usenumber,@applypage,@year,@xmbh)";
        SQLiteParameter[] cmdparms = {  new SQLiteParameter("@provinceid",important .Provinceid),
                                      new SQLiteParameter("@planachieve",important .Planachieve),
                                      new SQLiteParameter("@lastachievevolume",important .Lastachievevolume),
                                      new SQLiteParameter("@provincepercent",important .Provincepercent),
                                      new SQLiteParameter("@centerpercent",important .Centerpercent),
                                      new SQLiteParameter("@achievedate",important .Achievedate),
                                      new SQLiteParameter("@senddate",important .Senddate),
                                      new SQLiteParameter("@usenumber",important .Usenumber),
                                      new SQLiteParameter("@applypage",important .Applypage1),
                                      new SQLiteParameter("@year",important .Year),
                                      new SQLiteParameter("@xmbh",important .Xmbh)
        };

      int val = sqlitehelper.ExecuteNonQuery(str, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }

    #endregion

    #region 项目支出表

    TBToList<SpendinglistModel> spdtToList = new TBToList<SpendinglistModel>();
    
    public List<SpendinglistModel> LiteQueryspendingByid(string xmbh, string sqrq)
    {
      sqlitehelper = new SQLiteHelper();
      List<SpendinglistModel> spendingmodel = new List<SpendinglistModel>();
      DataTable dt = new DataTable();
      // sqrq is cut to four characters before binding, so a full date works, but a value shorter
      // than four characters throws ArgumentOutOfRangeException.
      string SQL = @"select * from spendinglist where projectid=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = {   
                                      new SQLiteParameter("@xmbh",xmbh),
                                      new SQLiteParameter("@sqrq",sqrq.Substring(0,4))
                                   };
      dt = sqlitehelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      spendingmodel = spdtToList.ConvertToModel(dt);
      return spendingmodel;
    }

    /// <summary>
    /// 删除项目支出表
    /// </summary>
    /// <param name="spendinglistmodel"></param>
    /// <returns></returns>
    public bool DeleteLiteSpendinglist(Model.SpendinglistModel spendinglistmodel)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // Spendinglist names the spendinglist table, because SQLite matches table names without
      // regard to case. All spending rows of the project in that year are removed.
      string SQL = @" Delete from Spendinglist  where projectid=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = {   
                                      new SQLiteParameter("@xmbh",spendinglistmodel.Projectid),
                                      new SQLiteParameter("@sqrq",spendinglistmodel.Sqrq.ToString().Trim().Substring(0,4))
                                    };
      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      {
        pdValue = true;
      }
      return pdValue;
    }
    
    /// <summary>
    /// 向本地插入支出表
    /// </summary>
    /// <param name="spendinglist"></param>
    /// <returns></returns>
    public bool Insertspendinglist(SpendinglistModel spendinglist)
    {
      sqlitehelper = new SQLiteHelper();
      bool pdValue = false;
      // id is left NULL, and sqrq is stored unchanged. The year-based query, delete and update
      // methods rely on its first four characters being the year.
      string SQL =
        "insert into spendinglist (aID,projectid,year,spendingitem,amount,explain,ispart,sqrq) values "
        + "(@aID,@projectid,@year,@spendingitem,@amount,@explain,@ispart,@sqrq)";
      SQLiteParameter[] cmdparms = { 
                                      new SQLiteParameter("@aID",spendinglist.AID),
                                      new SQLiteParameter("@projectid",spendinglist.Projectid),
                                      new SQLiteParameter("@year",spendinglist.Year),
                                      new SQLiteParameter("@spendingitem",spendinglist.Spendingitem),
                                      new SQLiteParameter("@amount",spendinglist.Amount),
                                      new SQLiteParameter("@explain",spendinglist.Explain),
                                      new SQLiteParameter("@ispart",spendinglist.Ispart),
                                      new SQLiteParameter("@sqrq",spendinglist.Sqrq)
      };

      int val = sqlitehelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      if (val > 0)
      { pdValue = true; }
      return pdValue;
    }
    
    /// <summary>
    /// 根据项目编号查询本地支出表
    /// </summary>
    /// <param name="xmbh"></param>
    /// <returns></returns>
    public List<SpendinglistModel> QuerySpendingByXmbh(string xmbh)
    {
      sqlitehelper = new SQLiteHelper();
      List<SpendinglistModel> spendinglist = new List<SpendinglistModel>();
      DataTable dt = new DataTable();
      List<SQLiteParameter> parms = new List<SQLiteParameter>();
      // The project numbers are parsed by BuildInList and matched against projectid, and the query
      // runs through the shared sqlhelper field. Rows of every year come back.
      string SQL = @"select * from spendinglist where projectid in(" + BuildInList(xmbh, parms) + ")";
      SQLiteParameter[] cmdparms = parms.ToArray();
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      spendinglist = spdtToList.ConvertToModel(dt);
      return spendinglist;
    }

    public List<XmmxModel> QueryByXmbhAndSqrqModel(string xmbh, string sqrq)
    {
      List<XmmxModel> xmmxlist = new List<XmmxModel>();
      DataTable dt = new DataTable();
      // Same filter as QueryXmbhById, but it goes through the shared sqlhelper field. sqrq must
      // already be the four-character year.
      string SQL = @"select * from xmmx where xmbh=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = {
                                     new SQLiteParameter("@xmbh",xmbh),
                                     new SQLiteParameter("@sqrq",sqrq)
                                   };
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      xmmxlist = dtToList.ConvertToModel(dt);
      return xmmxlist;
    }
    /// <summary>
    /// 通过项目编号和年份查询支出表
    /// </summary>
    /// <param name="xmbh"></param>
    /// <param name="sqrq"></param>
    /// <returns></returns>
    public List<SpendinglistModel> QuerySpendingByXmbhAndSqrq(string xmbh, string sqrq)
    {
      sqlitehelper = new SQLiteHelper();
      List<SpendinglistModel> spendinglist = new List<SpendinglistModel>();
      DataTable dt = new DataTable();
      // sqrq is bound unchanged, unlike LiteQueryspendingByid, so the caller supplies exactly four
      // characters. The query runs through the shared sqlhelper field.
      string SQL = @"select * from spendinglist where projectid=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = { new SQLiteParameter("@xmbh", xmbh), 
                                     new SQLiteParameter("@sqrq", sqrq)};
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      spendinglist = spdtToList.ConvertToModel(dt);
      return spendinglist;
    }
    public List<TaskdivideModel> QuerytaskdivideByXmbhAndSqrq(string xmbh, string sqrq)
    {
      List<TaskdivideModel> taskdividelist = new List<TaskdivideModel>();
      DataTable dt = new DataTable();
      // Matches projectid and the four-character year prefix of sqrq, and the caller passes the
      // year already cut to four characters.
      string SQL = @"select * from taskdivide where projectid=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = { new SQLiteParameter("@xmbh", xmbh),
                                   new SQLiteParameter("@sqrq", sqrq)
                                   };
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      taskdividelist = tadtToList.ConvertToModel(dt);
      return taskdividelist;
    }

    TBToList<TaskBudGetingModel> budtToList = new TBToList<TaskBudGetingModel>();
    public List<TaskBudGetingModel> QueryTaskBudgetByXmbhAndSqrq(string xmbh, string sqrq)
    {
      List<TaskBudGetingModel> taskbudgetlist = new List<TaskBudGetingModel>();
      DataTable dt = new DataTable();
      string SQL = @"select id,aID,projectid,year,hj as Total,wtywf,lwf,zyclf,zysbgz,clf,ispart,islead,sqrq from taskbudgeting where projectid=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = { new SQLiteParameter("@xmbh", xmbh),
                                   new SQLiteParameter("@sqrq", sqrq)
                                   };
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      taskbudgetlist = budtToList.ConvertToModel(dt);
      return taskbudgetlist;
    }

    public List<ProjectSummaryModel> QueryprojcetSummaryByXmbhAndSqrq(string xmbh, string sqrq)
    {
      List<ProjectSummaryModel> prolist = new List<ProjectSummaryModel>();
      DataTable dt = new DataTable();
      // Same filter as LiteQueryprojectSummaryByid, but it runs through the shared sqlhelper field
      // instead of a new SQLiteHelper.
      string SQL = @"select * from ProjectSummary where xmbh=@xmbh and substr(sqrq,0,5)=@sqrq";
      SQLiteParameter[] cmdparms = { new SQLiteParameter("@xmbh", xmbh),
                                   new SQLiteParameter("@sqrq", sqrq)
                                   };
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms, CommandType.Text);
      prolist = prdtToList.ConvertToModel(dt);
      return prolist;
    }
    #endregion

    public bool InsertExport(ExportModel exportmodel)
    {
      // This local SqlHelper hides the class field of the same name, so the insert runs on an
      // instance created only for this call.
      SqlHelper sqlhelper = new SqlHelper();
      bool pdValue = false;
      // Writes one Encryptionexport row. The timestemp column receives the model's Timestamp
      // property.
      string SQL = "insert into Encryptionexport(xmbh,xmmc,year,type,aID,aname,timestemp) "
        + "values(@xmbh,@xmmc,@year,@type,@aID,@aname,@timestemp)";
      SQLiteParameter[] cmdparms = {
                                      new SQLiteParameter("@xmbh",exportmodel.Xmbh),
                                      new SQLiteParameter("@xmmc",exportmodel.Xmmc),
                                      new SQLiteParameter("@year",exportmodel.Year),
                                      new SQLiteParameter("@type",exportmodel.Type),
                                      new SQLiteParameter("@aID",exportmodel.AID),
                                      new SQLiteParameter("@aname",exportmodel.Aname),
                                      new SQLiteParameter("@timestemp",exportmodel.Timestamp),
      };

      int val = sqlhelper.ExecuteNonQuery(SQL, cmdparms, CommandType.Text);
      // Whatever the count, SQLiteConnection.ClearAllPools runs next and empties every
      // System.Data.SQLite connection pool in the process, not only the one this insert used. If
      // the insert throws, the pools are left as they were.
      if (val > 0)
      { pdValue = true; }
      // 关闭所有连接
      SQLiteConnection.ClearAllPools();
      return pdValue;
    }
    public List<AfterpjModel> QueryAfterpjByName(AfterpjModel afterpj)
    {
      List<AfterpjModel> AfterpjList = new List<AfterpjModel>();
      DataTable dt = new DataTable();
      // Uses the same filter as LiteQueryAfterpj but through the shared sqlhelper field. Atime is
      // cut to four characters, so a shorter or null value throws before the query runs.
      string SQL = @"select * from afterpj where aID=@aID and aname=@aname and  substr(atime,0,5)=@atime ";
      SQLiteParameter[] cmdparms ={
                                     new SQLiteParameter("@aID",afterpj.AID),
                                     new SQLiteParameter("@aname",afterpj.Aname),
                                     new SQLiteParameter("@atime",afterpj.Atime.Substring(0,4))
                                  };
      dt = sqlhelper.ExecuteQuery(SQL, cmdparms,CommandType.Text);
      AfterpjList = afdtToList.ConvertToModel(dt);
      return AfterpjList;
    }

    /// <summary>
    /// 将逗号分隔的项目编号列表转换为参数占位符
    /// </summary>
    private static string BuildInList(string values, List<SQLiteParameter> parms)
    {
      // A null input is treated as empty. It then adds no parameters and returns an empty string,
      // which leaves in() with nothing inside.
      string s = values ?? string.Empty;
      // Placeholder names restart at @xmbh0 on every call. Each caller therefore passes a fresh
      // list and uses BuildInList only once per statement, so names never collide.
      List<string> names = new List<string>();
      System.Text.StringBuilder item = new System.Text.StringBuilder();
      // inQuote tracks whether the scan is inside single quotes. hasQuote records that the current
      // item used quotes, even if they held nothing.
      bool inQuote = false;
      bool hasQuote = false;
      // The loop runs to i == s.Length, one past the last character, so the final item is flushed
      // by the same branch that handles a comma.
      for (int i = 0; i <= s.Length; i++)
      {
        // Commas inside quotes are part of the value; only a comma outside quotes, or the end of
        // the string, closes an item.
        if (i == s.Length || (!inQuote && s[i] == ','))
        {
          // An empty gap such as ",," adds nothing, but an explicit '' is kept as an empty-string
          // value because hasQuote is set.
          if (item.Length > 0 || hasQuote)
          {
            string name = "@xmbh" + names.Count;
            names.Add(name);
            parms.Add(new SQLiteParameter(name, item.ToString()));
          }
          item.Length = 0;
          hasQuote = false;
          continue;
        }
        char c = s[i];
        if (c == '\'')
        {
          // Inside quotes, two quotes in a row stand for one literal quote, and i is advanced past
          // the second so it is not read again.
          if (inQuote && i + 1 < s.Length && s[i + 1] == '\'')
          {
            item.Append(c);
            i++;
          }
          else
          {
            // Any other quote opens or closes a quoted section. If a quote is never closed, the
            // rest of the string, commas included, becomes one value.
            inQuote = !inQuote;
            hasQuote = true;
          }
        }
        else if (inQuote || !char.IsWhiteSpace(c))
        {
          // Whitespace outside quotes is dropped even in the middle of a token, so A 1 becomes A1,
          // while spaces inside quotes are kept.
          item.Append(c);
        }
      }
      // For the input 'A1', B2 ,'C,3','D''E' the parameters are A1, B2, C,3 and D'E. The returned
      // text is @xmbh0,@xmbh1,@xmbh2,@xmbh3.
      return string.Join(",", names);
    }
  }
}
