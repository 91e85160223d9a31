/*
 * Checks the exchange and storage SQLite files and the helpers around them. Seed fills the central
 * database with projects, subsidies, summary, task, spending and budget rows and an important
 * file. It then creates the exchange file named by the sqlite setting through
 * DataInOutBll.CreateDataBase. Export tests read central rows with the DataInOutBll query methods,
 * write them with the matching Insert methods, and read them back through DataInOutDal and
 * SQLiteHelper. The remaining tests cover editing exchange-file rows, the census table, reference
 * lists, IOHelper file operations, and the WordUtil and TBToList converters between lists and
 * DataTables.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BLL;
using Model;
using SqlServerDAL;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Exchange and storage files, export, exchange file editing, archive census, reference lists, files and tables.</summary>
    public class ExchangeTests
    {
        /// <summary>
        /// Current year as text, used in numbers, dates and year filters.
        /// </summary>
        static readonly string Y = DateTime.Now.Year.ToString();
        /// <summary>
        /// Project numbers built as archive code, year and sequence, one for Beijing and one for
        /// Haidian.
        /// </summary>
        static readonly string P1 = "110101" + Y + "0001", P2 = "110201" + Y + "0001";

        /// <summary>A seeded central database with two projects and their rows, a subsidy, and an exchange file made by CreateDataBase.</summary>
        static DataInOutBll Seed()
        {
            TestDb.Seeded();
            // P1, P2 and Y in the SQL are placeholders replaced afterwards. The replace is
            // case-sensitive, so lowercase column names such as yearje and pjcode stay as they
            // are. Dates become the current year plus month and day, and a third project for
            // archive 120101 is added.
            TestDb.Exec(("insert into xmmx(xmbh,aID,sqrq,xmmc,pjcode,psjg,yearje,provinceid) values('P1','110101','Y-03-01','乙',2,1,'50.5','110'),"
                + "('P2','110201','Y-05-01','丁',3,3,'30','110'),('120101Y0001','120101','Y-05-01','戊',4,1,'40','120');"
                + "insert into afterpj(id,atime,aID,aname,sjje,psbj,provinceid) values('g1','Y-06-01','110101','补助一',10,1,'110'),('g2','Y-06-02','110201','补助二',5,0,'110');"
                + "insert into cbxmmxb(xmbh,xmmc,isdelete) values('P1','目录',0);"
                + "insert into Importantfile(year,xmbh,planachieve,applypage) values('Y','P1','计划',x'0102')").Replace("P1", P1).Replace("P2", P2).Replace("Y", Y));
            // Summary, task, spending and budget rows for P1 go in through their DALs, each with
            // Sqrq set to the year alone.
            new ProjectSummaryDal().Insert(new ProjectSummaryModel { Xmbh = P1, Xmmc = "乙", Year = Y, Company = "北京市档案馆", Money = 5, Sqrq = Y });
            new TaskdivideDal().Insert(new TaskdivideModel { Projectid = P1, Task = "整理", Amount = 3, Year = Y, Sqrq = Y });
            new SpendinglistDal().Insert(new SpendinglistModel { Projectid = P1, Spendingitem = "劳务", Amount = 4, Year = Y, Sqrq = Y });
            new BudgetingDal().Insert(new TaskBudGetingModel { Projectid = P1, Total = 9, Wtywf = 1.5, Year = Y, Sqrq = Y });
            string file = ConfigurationManager.AppSettings["sqlite"];
            DataInOutBll bll = new DataInOutBll();
            // The exchange file is created after the central rows exist and is what Seed hands
            // back through the returned object.
            Assert.True(bll.CreateDataBase(file, file, ""));
            return bll;
        }

        [Fact]
        public void ExchangeFileMadeByCreateDataBaseIsOpenedByTheHelpers()
        {
            TestDb.Fresh();
            string file = ConfigurationManager.AppSettings["sqlite"];
            DataInOutBll bll = new DataInOutBll();
            Assert.True(bll.CreateDataBase(file, file, ""));
            // The row written through the business layer is found by the DAL with its number and
            // year 2026, the year of its Sqrq.
            Assert.True(bll.Insertxmmx(new List<XmmxModel> { new XmmxModel { Xmbh = "11010120260001", Xmmc = "项目", Sqrq = "2026-03-01" } }));
            Assert.Equal("项目", new DataInOutDal().QueryXmbhById("11010120260001", "2026").Single().Xmmc);
        }

        [Fact]
        public void StorageFileAndLinks()
        {
            TestDb.Fresh();
            string file = ConfigurationManager.AppSettings["storagesqlite"];
            DataInOutBll bll = new DataInOutBll();
            Assert.True(bll.CreateStorage(file, file, ""));
            // A freshly created storage file has an empty cbxmmxb table.
            Assert.Equal(0, new SQLiteFileHelper().ExecuteQuery("select * from cbxmmxb", CommandType.Text).Rows.Count);
            // Linking returns true for the existing file and false for a path that does not exist.
            // Creating either file in a missing directory throws DirectoryNotFoundException
            // instead of returning false.
            Assert.True(bll.LinkStorage("Data Source=" + file + ";Password=YOUR_DB_PASSWORD", ""));
            Assert.True(bll.LinkDataBase("Data Source=" + file + ";Password=YOUR_DB_PASSWORD", ""));
            Assert.False(bll.LinkStorage("Data Source=" + Path.Combine(file, "no", "such.db"), ""));
            Assert.False(bll.LinkDataBase("Data Source=" + Path.Combine(file, "no", "such.db"), ""));
            string missing = Path.Combine(file + "-no", "such.db");
            Assert.Throws<DirectoryNotFoundException>(() => bll.CreateDataBase(missing, missing, ""));
            Assert.Throws<DirectoryNotFoundException>(() => bll.CreateStorage(missing, missing, ""));
        }

        [Fact]
        public void ExportCarriesTheCentralRowsIntoTheExchangeFile()
        {
            DataInOutBll bll = Seed();
            // Export runs in this order. First the chosen projects are read from the central
            // database. Then for each table, rows are queried by those projects' numbers and dates
            // and inserted into the exchange file. Subsidies are looked up by archive code, name
            // and year, and important files by year.
            List<XmmxModel> projects = bll.QueryByXmbhIdList(new List<string> { P1 });
            Assert.True(bll.Insertxmmx(bll.QueryByXmbhAndSqrqModel(projects)));
            Assert.True(bll.InsertProjectSummary(bll.QueryprojcetSummaryByXmbhAndSqrq(projects)));
            Assert.True(bll.InsertTaskdivide(bll.QuerytaskdivideByXmbhAndSqrq(projects)));
            Assert.True(bll.InsertSpendinglist(bll.QuerySpendingByXmbhAndSqrq(projects)));
            Assert.True(bll.InsertTaskBudGet(bll.QueryTaskBudgetByXmbhAndSqrq(projects)));
            Assert.True(bll.InsertAfterpj(bll.QueryAfterpjByName(new List<AfterpjModel> { new AfterpjModel { AID = "110101", Aname = "补助一", Atime = Y } })));
            Assert.True(bll.InsertImportantFile(bll.QueryImportantFile(Y)));

            DataInOutDal dal = new DataInOutDal();
            XmmxModel project = dal.QueryXmbhById(P1, Y).Single();
            // Yearje stays the text 50.5, while Pjcode and Psjg come back as integers.
            Assert.Equal(new object[] { "乙", 2, 1, "50.5" }, new object[] { project.Xmmc, project.Pjcode, project.Psjg, project.Yearje });
            Assert.Equal(5.0, dal.LiteQueryprojectSummaryByid(P1, Y).Single().Money);
            // The task query is given a full date in year Y and still finds the row stored with
            // the year only.
            Assert.Equal("整理", dal.LiteQuerytaskdivideByid(P1, Y + "-01-01").Single().Task);
            Assert.Equal(4.0, dal.LiteQueryspendingByid(P1, Y).Single().Amount);
            Assert.Equal(10.0, dal.LiteQueryAfterpj(new AfterpjModel { AID = "110101", Aname = "补助一", Atime = Y }).Single().Sjje);
            Assert.Equal(new byte[] { 1, 2 }, dal.LiteQueryAllImportant(Y).Single().Applypage);
            // The budget table keeps Total in column hj; amounts come back as doubles and the
            // project number as text.
            DataRow budget = new SQLiteHelper().ExecuteQuery("select hj,wtywf,projectid from taskbudgeting", CommandType.Text).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { 9.0, 1.5, P1 }, budget.ItemArray);
        }

        [Fact]
        public void ProjectNumbersAreTakenFromTheQuotedList()
        {
            DataInOutBll bll = Seed();
            // The doubled quote stores a number containing a quote and a comma. The list queries
            // must find it intact, skip "none", and return rows in the list's order.
            TestDb.Exec("insert into xmmx(xmbh,sqrq) values('11010''1,2','2020-01-01')");
            List<string> numbers = new List<string> { P1, "11010'1,2", "none" };
            Assert.Equal(new[] { P1, "11010'1,2" }, bll.QueryByXmbhIdList(numbers).Select(x => x.Xmbh));
            Assert.Equal(new[] { P1, "11010'1,2" }, bll.QueryByXmbhIdListToList(numbers).Select(x => x.Xmbh));
            // Only P1 has spending, task and summary rows, so each of these returns one row.
            Assert.Equal("劳务", bll.QuerySpendingByXmbh(numbers).Single().Spendingitem);
            Assert.Equal("整理", bll.QuerytaskdivideByXmbh(numbers).Single().Task);
            Assert.Equal("北京市档案馆", bll.QueryprojcetSummaryByXmbh(numbers).Single().Company);
        }

        [Fact]
        public void ExportFiltersByYearAloneAndByCityAndYear()
        {
            DataInOutBll bll = Seed();
            // An empty city matches every city. Year Y keeps all three current-year projects, 2000
            // finds none, and an empty year drops the year filter.
            Assert.Equal(new[] { P1, P2, "120101" + Y + "0001" }, bll.QueryDataByTimeAndcity("", Y).Select(x => x.Xmbh));
            Assert.Empty(bll.QueryDataByTimeAndcity("", "2000"));
            // Two city names in one comma list, with a space after the comma, both match.
            Assert.Equal(new[] { P1, P2 }, bll.QueryDataByTimeAndcity("北京市, 海淀区", Y).Select(x => x.Xmbh));
            Assert.Equal(3, bll.QueryDataByTimeAndcity("", "").Count);
            Assert.Equal(new[] { "补助一", "补助二" }, bll.QueryAfterPjByTimeAndcity("", Y).Select(a => a.Aname));
            // The subsidy view carries the archive name and code for the matched city.
            V_AfterpjProvinceModel haidian = bll.QueryAfterPjByTimeAndcity("海淀区", Y).Single();
            Assert.Equal(new[] { "补助二", "海淀档案馆", "110201" }, new[] { haidian.Aname, haidian.Archivename, haidian.AID });
            Assert.Equal(new[] { P2 }, bll.QueryDataByTimeAndcity("海淀区", "").Select(x => x.Xmbh));
            Assert.Equal(new[] { "补助二" }, bll.QueryAfterPjByTimeAndcity("海淀区", "").Select(a => a.Aname));
            // The DAL group queries take the filter keys as a list, here year before city,
            // followed by the city values and the year.
            List<string> yearFirst = new List<string> { "year", "cityname" };
            Assert.Equal(new[] { P2 }, new ProjectCollectDal().ExportGroupQuery(yearFirst, new List<string> { "海淀区" }, Y).Select(x => x.Xmbh));
            Assert.Equal(new[] { "补助二" }, new AfterpjDal().ExportGroupQuery(yearFirst, new List<string> { "海淀区" }, Y).Select(a => a.Aname));
        }

        [Fact]
        public void OtherQueriesAndTheExportRecords()
        {
            DataInOutBll bll = Seed();
            // Summaries are matched by project name and year.
            Assert.Equal("乙", bll.projectsummaryByNameAndYear(new List<ProjectSummaryModel> { new ProjectSummaryModel { Xmmc = "乙", Year = Y } }).Single().Xmmc);
            ImportantFileModel file = bll.QueryImportantFile(Y).Single();
            Assert.Equal(new[] { "计划", "北京市档案馆", "目录" }, new[] { file.Planachieve, file.Aname, file.Xmmc });
            // These year and province queries put the archive name in Xmjj and Ccqk respectively,
            // one row per archive with current-year data under 110.
            Assert.Equal(new[] { "北京市档案馆", "海淀档案馆" }, bll.QueryXmmxByYearAndProvinceId(Y, "110").Select(x => x.Xmjj));
            Assert.Equal(new[] { "北京市档案馆", "海淀档案馆" }, bll.QueryAfterpjByYear(Y, "110").Select(a => a.Ccqk));

            Assert.True(bll.InsertProjectAfter(new List<ProjectSummaryModel> { new ProjectSummaryModel { Xmmc = "后", Year = Y } }));
            Assert.Single(new DataInOutDal().QueryProjectForAfter("后", Y));
            // The trailing space after P2 is not stored; the table holds exactly P1 and P2.
            Assert.True(bll.insertCbEncryptionExport(new List<CbxmmxbModel> { new CbxmmxbModel { Xmbh = P1 }, new CbxmmxbModel { Xmbh = P2 + " " } }));
            Assert.Equal(new object[] { P1, P2 }, TestDb.Column("select xmbh from cbEncryptionExport"));
            // The model sets no timestamp, yet timestemp is not empty afterwards, so InsertExport
            // fills it.
            Assert.True(bll.InsertExport(new List<ExportModel> { new ExportModel { Xmbh = P1, Xmmc = "乙", Year = Y, Type = "1", AID = "110101", Aname = "北京市档案馆" } }));
            DataRow export = TestDb.Query("select xmbh,aname,timestemp from Encryptionexport").Rows.Cast<DataRow>().Single();
            Assert.Equal(P1, export["xmbh"]);
            Assert.NotEqual("", export["timestemp"]);
        }

        [Fact]
        public void ExchangeFileRowsAreChangedAndRemoved()
        {
            Seed();
            DataInOutDal dal = new DataInOutDal();
            // Fills the exchange file directly: two P1 summaries differing in Company, two tasks,
            // one spending item, one subsidy, and a 2027 important file. The important file goes
            // through the Insertxmmx overload that takes an ImportantFileModel.
            dal.Insertxmmx(new XmmxModel { Xmbh = P1, Xmmc = "乙", Sqrq = Y + "-03-01" });
            dal.InsertProjectSummary(new ProjectSummaryModel { Xmbh = P1, Xmmc = "乙", Year = Y, Company = "甲", Sqrq = Y });
            dal.InsertProjectSummary(new ProjectSummaryModel { Xmbh = P1, Xmmc = "乙", Year = Y, Company = "丙", Money = 1, Sqrq = Y });
            dal.Inserttaskdivide(new TaskdivideModel { Projectid = P1, Year = Y, Task = "整理", Sqrq = Y });
            dal.Inserttaskdivide(new TaskdivideModel { Projectid = P1, Year = Y, Task = "编目", Sqrq = Y });
            dal.Insertspendinglist(new SpendinglistModel { Projectid = P1, Spendingitem = "劳务", Year = Y, Sqrq = Y });
            dal.Insertafterpj(new AfterpjModel { Id = "g1", AID = "110101", Aname = "补助一", Atime = Y + "-06-01", Sjje = 10 });
            Assert.True(dal.Insertxmmx(new ImportantFileModel { Year = "2027", Planachieve = "计划", Applypage = new byte[] { 5 } }));

            Assert.True(dal.LiteUpdateXmmx(new XmmxModel { Xmbh = P1, Xmmc = "乙改", Sqrq = Y + "-03-01" }));
            Assert.Equal("乙改", dal.QueryXmbhById(P1, Y).Single().Xmmc);
            // The subsidy update is matched to row g1 and its new Sjje 99 is read back.
            Assert.True(dal.LiteUpdateAfterpj(new AfterpjModel { Id = "g1", AID = "110101", Aname = "补助一", Atime = Y + "-06-01", Sjje = 99 }));
            Assert.Equal(99.0, dal.LiteQueryAfterpj(new AfterpjModel { AID = "110101", Aname = "补助一", Atime = Y }).Single().Sjje);
            dal.Insertspendinglist(new SpendinglistModel { Projectid = P1, Spendingitem = "差旅", Year = Y, Sqrq = Y });
            // Spending updates match on project, item and year, so only 差旅 gets amount 7 and 劳务
            // keeps 0.
            Assert.True(dal.LiteUpdateSpending(new SpendinglistModel { Projectid = P1, Spendingitem = "差旅", Year = Y, Amount = 7 }));
            Assert.Equal(new[] { "劳务 0", "差旅 7" }, dal.LiteQueryspendingByid(P1, Y).Select(r => r.Spendingitem + " " + r.Amount));
            // Only the 编目 task receives a manager; 整理's stays empty.
            Assert.True(dal.LiteUpdateTaskDivide(new TaskdivideModel { Projectid = P1, Year = Y, Task = "编目", Manager = "张" }));
            Assert.Equal(new[] { "整理 ", "编目 张" }, dal.LiteQuerytaskdivideByid(P1, Y).Select(t => t.Task + " " + t.Manager));
            // Summary updates also match on Company, so 甲 becomes 3 while 丙 keeps 1.
            Assert.True(dal.LiteUpdateProjectSummary(new ProjectSummaryModel { Xmbh = P1, Xmmc = "乙", Year = Y, Company = "甲", Money = 3 }));
            Assert.Equal(new[] { "甲 3", "丙 1" }, dal.QueryProjectForAfter("乙", Y).Select(r => r.Company + " " + r.Money));
            Assert.Equal("计划", dal.LiteQueryAllImportant("2027").Single().Planachieve);

            // Each delete removes all rows for the project and date, leaving the follow-up query
            // empty.
            Assert.True(dal.DeleteLiteProjectSummary(new ProjectSummaryModel { Xmbh = P1, Sqrq = Y }));
            Assert.Empty(dal.LiteQueryprojectSummaryByid(P1, Y));
            Assert.True(dal.DeleteLiteSpendinglist(new SpendinglistModel { Projectid = P1, Sqrq = Y }));
            Assert.Empty(dal.LiteQueryspendingByid(P1, Y));
            Assert.True(dal.LiteDeleteTaskDivide(new TaskdivideModel { Projectid = P1, Sqrq = Y }));
            Assert.Empty(dal.LiteQuerytaskdivideByid(P1, Y));
            Assert.True(dal.LiteDeleteFile("2027"));
            Assert.Empty(dal.LiteQueryAllImportant("2027"));
            dal.InsertProjectSummary(new ProjectSummaryModel { Xmbh = P2, Xmmc = "丁", Year = Y, Sqrq = Y });
            // Deleting by name and year returns true while a row goes and false once none is left.
            Assert.True(dal.LiteDeleteProject("丁", Y));
            Assert.False(dal.LiteDeleteProject("丁", Y));
        }

        [Fact]
        public void CensusRowsAreStoredAndListed()
        {
            TestDb.Fresh();
            ArchivePuChaBBll bll = new ArchivePuChaBBll();
            // Single inserts, batch inserts and the parameterless InsertArchivePuChaB all add
            // rows. The parameterless call writes a fixed row with code B102 and Digitization 1.
            Assert.True(bll.InsertArchivePuChaB(new ArchivePuChaBModle { ArchivesName = "北京市档案馆", ArchivesCode = "B101", DocCount = 5, StartTime = "1950" }));
            Assert.True(bll.InsertArchivePuChaBs(new List<ArchivePuChaBModle> { new ArchivePuChaBModle { ArchivesName = "甲" }, new ArchivePuChaBModle { ArchivesName = "乙" } }));
            Assert.True(bll.InsertArchivePuChaB());
            List<ArchivePuChaBModle> rows = bll.QueryPuChaList();
            Assert.Equal(new[] { "北京市档案馆", "甲", "乙", "北京市档案馆" }, rows.Select(r => r.ArchivesName));
            Assert.Equal(new object[] { 5L, "1950", "B102", 1L }, new object[] { rows[0].DocCount, rows[0].StartTime, rows[3].ArchivesCode, rows[3].Digitization });

            // The parameterless InsertArchivePuChaBs adds 20000 rows, so 4 + 20000 = 20004.
            // QueryPuChaList1 returns a DataSet whose archivePuChaB table holds only the first 20
            // rows, in insertion order.
            Assert.True(bll.InsertArchivePuChaBs());
            Assert.Equal(20004, bll.QueryPuChaList().Count);
            DataTable first = bll.QueryPuChaList1().Tables["archivePuChaB"];
            Assert.Equal(20, first.Rows.Count);
            Assert.Equal("甲", first.Rows[1]["ArchivesName"]);

            // Two rows with the same Id make the batch throw SQLiteException. A later insert still
            // works, and only 戊 follows the 20004 rows, so neither 丙 nor 丁 is kept.
            List<ArchivePuChaBModle> clash = new List<ArchivePuChaBModle> { new ArchivePuChaBModle { Id = 90000, ArchivesName = "丙" }, new ArchivePuChaBModle { Id = 90000, ArchivesName = "丁" } };
            Assert.Throws<SQLiteException>(() => bll.InsertArchivePuChaBs(clash));
            Assert.True(new ArchivePuChaBBll().InsertArchivePuChaB(new ArchivePuChaBModle { ArchivesName = "戊" }));
            Assert.Equal(new[] { "戊" }, new ArchivePuChaBBll().QueryPuChaList().Skip(20004).Select(r => r.ArchivesName));
        }

        [Fact]
        public void ReferenceListsAndSmallRecords()
        {
            TestDb.Seeded();
            // The seeded result list comes back in this order.
            Assert.Equal(new[] { "同意立项", "调整后立项", "不予立项" }, new PsjgDal().QueryAllResult().Select(p => p.Psjgname));
            Assert.True(new PjclassDal().Insert(new PjclassModel { Pjcode = 5, Pjname = "其他" }));
            // QueryReturnString yields the first value of the query, or an empty string when no
            // row matches.
            Assert.Equal("其他", new UIUsingDal().QueryReturnString("select pjname from pjclass where pjcode=5"));
            Assert.Equal("", new UIUsingDal().QueryReturnString("select pjname from pjclass where pjcode=9"));
            Assert.True(new ZjpsDal().Insert(new ZjpsModel { AID = "110101", XmID = "x1", Jyje = 3.5, Psyj = "同意", Bz = "b" }));
            Assert.Equal(new object[] { "110101", "x1", 3.5, "同意", "b" }, TestDb.Query("select aID,xmID,jyje,psyj,bz from Zjps").Rows[0].ItemArray);
            ParticipateDal participate = new ParticipateDal();
            Assert.True(participate.Insert(new ParticipateModel { Projectid = "p1", AID = "110101", Leader = "张三" }));
            // Setting archiveid by SQL gives QueryParticipate(7) a row to find, while 8 finds
            // none.
            TestDb.Exec("update participate set archiveid=7");
            Assert.Equal("张三", participate.QueryParticipate(7).Single().Leader);
            Assert.Empty(participate.QueryParticipate(8));
            int year = DateTime.Now.Year;
            // productFiveYear lists the current year and the next four as text.
            Assert.Equal(Enumerable.Range(year, 5).Select(i => i.ToString()), new Publicbll().productFiveYear());
        }

        [Fact]
        public void FilesAndFolders()
        {
            // The directory from TestDb.Fresh serves as the parent of the file tests' root.
            string root = Path.Combine(TestDb.Fresh(), "io");
            string file = Path.Combine(root, "a.txt");
            // CreateDir returns false when the directory already exists, and Write returns false
            // when the file does not exist, rather than throwing.
            Assert.True(IOHelper.CreateDir(root));
            Assert.False(IOHelper.CreateDir(root));
            Assert.False(IOHelper.Write(file, "x"));
            Assert.True(IOHelper.CreateFile(file));
            Assert.True(IOHelper.Exists(file));
            // Write on the new, empty file stores the text, and WriteLine appends its text plus a
            // newline, giving 第一行\n二三\n. ReadLine returns only the first line. Later Write calls
            // replace the whole content, whether text or bytes.
            Assert.True(IOHelper.Write(file, "第一行\n二"));
            Assert.True(IOHelper.WriteLine(file, "三"));
            Assert.Equal("第一行\n二三\n", IOHelper.Read(file));
            Assert.Equal("第一行", IOHelper.ReadLine(file));
            Assert.True(IOHelper.ReadHTMLFromDBWrite(file, "<p>x</p>"));
            Assert.Equal("<p>x</p>", IOHelper.Read(file));
            Assert.True(IOHelper.Write(file, "短"));
            Assert.Equal("短", IOHelper.Read(file));
            Assert.True(IOHelper.Write(file, new byte[] { 65, 66 }));
            Assert.Equal("AB", IOHelper.Read(file));

            Directory.CreateDirectory(Path.Combine(root, "sub"));
            File.WriteAllText(Path.Combine(root, "sub", "b.txt"), "b");
            // Both CopyDir overloads copy subfolders and their files; FindFile also searches
            // subfolders.
            Assert.True(IOHelper.CopyDir(root, root + "2"));
            Assert.Equal("b", File.ReadAllText(Path.Combine(root + "2", "sub", "b.txt")));
            Assert.True(IOHelper.CopyDir(new DirectoryInfo(root), root + "3"));
            Assert.Equal("AB", File.ReadAllText(Path.Combine(root + "3", "a.txt")));
            Assert.True(IOHelper.FindFile(root, "b.txt"));
            Assert.True(IOHelper.FindFile(root, "a.txt"));
            Assert.False(IOHelper.FindFile(root, "c.txt"));

            // DeleteFile returns true once and false when the file is already gone.
            Assert.True(IOHelper.DeleteFile(file));
            Assert.False(IOHelper.DeleteFile(file));
            // DeleteDir with false fails on root, which still holds sub; with true it removes the
            // whole tree.
            Assert.False(IOHelper.DeleteDir(root, false));
            Assert.True(IOHelper.DeleteDir(root, true));
            Assert.False(Directory.Exists(root));
            IOHelper.DeleteDir(new DirectoryInfo(root + "2"));
            Assert.False(Directory.Exists(root + "2"));
        }

        [Fact]
        public void ListsAndTables()
        {
            List<CityModel> cities = new List<CityModel> { new CityModel { Citycode = "1101", Cityname = "北京市" } };
            // Columns follow the public properties, and the unset Provincecode becomes DBNull. An
            // empty list throws a plain Exception.
            DataTable table = WordUtil.ListToDataTable(cities);
            Assert.Equal(new object[] { "1101", "北京市", DBNull.Value }, table.Rows[0].ItemArray);
            Assert.Throws<Exception>(() => WordUtil.ListToDataTable(new List<CityModel>()));

            TBToList<CityModel> convert = new TBToList<CityModel>();
            Assert.Equal("北京市", convert.ConvertToModel(table).Single().Cityname);
            // ToList turns DBNull into an empty string for a string property and returns null for
            // a table without rows; ConvertToModel reads the same table.
            CityModel listed = convert.ToList(table).Single();
            Assert.Equal(new[] { "1101", "北京市", "" }, new[] { listed.Citycode, listed.Cityname, listed.Provincecode });
            Assert.Null(convert.ToList(new DataTable()));
            // ToDataTableTow names the columns after the properties and writes a null Id as
            // DBNull.
            DataTable back = convert.ToDataTableTow(cities);
            Assert.Equal(new[] { "Citycode", "Cityname", "Provincecode" }, back.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal("1101", back.Rows[0]["Citycode"]);
            Assert.Equal(DBNull.Value, convert.ToDataTableTow(new List<ArchivePuChaBModle> { new ArchivePuChaBModle { ArchivesName = "甲" } }).Rows[0]["Id"]);
        }

        /// <summary>
        /// Citycode has only a getter, so a converter cannot overwrite its fixed value.
        /// </summary>
        public class CityView
        {
            public string Cityname { get; set; }
            public string Citycode { get { return "固定"; } }
        }

        [Fact]
        public void ToListMatchesEachPropertyToItsOwnColumn()
        {
            TestDb.Seeded();
            // The second row's null amount shows how a null numeric column is converted.
            TestDb.Exec("insert into taskdivide(id,aID,projectid,year,task,amount,ispart,sqrq) values(1,'110101','p1','2026','整理',3.5,1,'2026'),(2,'110201','p2','2026','编目',null,0,'2026')");
            TBToList<TaskdivideModel> convert = new TBToList<TaskdivideModel>();
            // Columns are matched to properties by name, so aID fills AID and the null amount
            // becomes 0. A query returning fewer columns leaves the other properties null.
            List<TaskdivideModel> tasks = convert.ToList(TestDb.Query("select * from taskdivide"));
            Assert.Equal(new[] { "110101 p1 整理 3.5", "110201 p2 编目 0" }, tasks.Select(t => t.AID + " " + t.Projectid + " " + t.Task + " " + t.Amount));
            TaskdivideModel partial = convert.ToList(TestDb.Query("select projectid,task from taskdivide")).First();
            Assert.Equal(new[] { null, "p1", "整理" }, new[] { partial.AID, partial.Projectid, partial.Task });
            TestDb.Exec("insert into afterpj(id,aID,aname,provinceid) values('g1','110101','补助','110')");
            AfterpjModel after = new TBToList<AfterpjModel>().ToList(TestDb.Query("select * from afterpj")).Single();
            Assert.Equal(new[] { "g1", "110101", "110" }, new[] { after.Id, after.AID, after.Provinceid });
            // Cityname is filled from the row, while Citycode keeps its getter's 固定 even though
            // the row has a citycode column.
            CityView city = new TBToList<CityView>().ToList(TestDb.Query("select * from city where citycode='1102'")).Single();
            Assert.Equal(new[] { "海淀区", "固定" }, new[] { city.Cityname, city.Citycode });
        }
    }
}
