/*
 * Exercises project application: saving a project with its summary, task and spending lists, the
 * separate five-list save that filters by year, page-by-page inserts and updates, storing document
 * files as bytes, the summary report and the operation log. Assertions read xmmx, ProjectSummary,
 * taskdivide, spendinglist, taskbudgeting and operlog directly through TestDb, so they check what
 * was actually written. Most tests share one project number, built from archive 110101, the digits
 * 2026 and sequence 0001.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using SqlServerDAL;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Project application, its documents, the project summary, the operation log.</summary>
    public class ApplicationTests
    {
        /// <summary>
        /// Year follows the clock, so the date filters in these tests target the current year.
        /// </summary>
        static readonly string Year = DateTime.Now.Year.ToString();
        /// <summary>
        /// Fixed project number: archive 110101, then 2026, then sequence 0001.
        /// </summary>
        const string Xmbh = "11010120260001";

        /// <summary>
        /// Each call builds a new project for archive 110101 that only the name sets apart, so one
        /// test's edits never reach another's object.
        /// </summary>
        static XmmxModel Project(string name)
        {
            return new XmmxModel { Xmbh = Xmbh, Xmmc = name, AID = "110101", Pjcode = 2, Sqrq = Year + "-03-01", Yearje = "100", Bz = "0" };
        }

        [Fact]
        public void ApplyAddsTheProjectThenUpdatesItAndLogsBoth()
        {
            TestDb.Seeded();
            ProjectApply bll = new ProjectApply();
            List<ProjectSummaryModel> summaries = new List<ProjectSummaryModel> { new ProjectSummaryModel { Xmbh = Xmbh, Year = Year, Province = "110", Company = "北京市档案馆", Money = 50, Sqrq = Year } };
            List<TaskdivideModel> tasks = new List<TaskdivideModel> { new TaskdivideModel { Projectid = Xmbh, Task = "整理", Sqrq = Year } };
            List<SpendinglistModel> spendings = new List<SpendinglistModel> { new SpendinglistModel { Projectid = Xmbh, Spendingitem = "劳务", Amount = 20, Sqrq = Year } };
            // The first Insert for this Xmbh adds the project and logs code 7 for user 110101X.
            Assert.True(bll.Insert("110101X", Project("项目"), summaries, tasks, spendings, Year));
            summaries[0].Money = 60;
            tasks[0].Task = "编目";
            // A second Insert with the same Xmbh updates instead of adding: it replaces the
            // summary Money and the task text and logs code 8.
            Assert.True(bll.Insert("110101X", Project("项目改"), summaries, tasks, spendings, Year));

            // Each table still holds a single row, which shows the lists were replaced rather than
            // appended.
            Assert.Equal(new object[] { "项目改" }, TestDb.Column("select xmmc from xmmx"));
            Assert.Equal(new object[] { 60.0 }, TestDb.Column("select Money from ProjectSummary"));
            Assert.Equal(new object[] { "编目" }, TestDb.Column("select task from taskdivide"));
            Assert.Equal(new object[] { "劳务" }, TestDb.Column("select spendingitem from spendinglist"));
            // Codes 7 then 8 are the 添加 and 修改 events read back in
            // LogIsReadBetweenDatesNewestFirst.
            Assert.Equal(new object[] { 7, 8 }, TestDb.Column("select ccode from operlog where userID='110101X' and projectid='" + Xmbh + "'"));
            Assert.True(bll.IsExistXmmx(Xmbh));
            Assert.False(bll.IsExistXmmx("11010120269999"));
        }

        [Fact]
        public void NewArchiveProjectAndSubsidyTakeTheirProvince()
        {
            TestDb.Seeded();
            // Archive 110103 is registered under city 1101, and the asserts below then find it
            // under province 110.
            Assert.True(new ArchiveBLL().Insert(new ArchiveModel { Acode = "110103", Aname = "东城档案馆", Atime = Year, Citycode = "1101" }));
            XmmxModel project = Project("东城项目");
            project.Xmbh = "11010320260001";
            project.AID = "110103";
            Assert.True(new ProjectApply().Insert("110101X", project, new List<ProjectSummaryModel>(), new List<TaskdivideModel>(), new List<SpendinglistModel>(), Year));
            AfterProjectBll subsidies = new AfterProjectBll();
            // AfterProjectBll.Insert and AfterpjSave each add a row, and QueryAllProject(110,
            // Year) later lists both in insert order.
            Assert.True(subsidies.Insert(new AfterpjModel { AID = "110103", Aname = "补助一" }));
            Assert.True(subsidies.AfterpjSave(new AfterpjModel { AID = "110103", Aname = "补助二" }));

            Assert.Equal("北京", new ArchiveBLL().QueryProvinceNameByACode("110103"));
            Assert.Contains("110103", new JujubBLL().QueryArchiveByProvinceID("110").Select(a => a.Acode));
            Assert.Equal("110", new UserPasswordBLL().QueryForProvince("110103").Single().Provinceid);
            Assert.Equal("东城项目", new DataInOutBll().QueryXmmxByYearAndProvinceId(Year, "110").Single().Xmmc);
            Assert.Equal(new[] { "补助一", "补助二" }, new AfterpjDal().QueryAllProject("110", Year).Select(a => a.Aname));
        }

        [Fact]
        public void FiveListInsertKeepsTheRowsOfTheYearAndWritesTheBudget()
        {
            TestDb.Seeded();
            List<ProjectSummaryModel> summaries = new List<ProjectSummaryModel> {
                new ProjectSummaryModel { Xmbh = Xmbh, Year = "2030", Company = "B" },
                new ProjectSummaryModel { Xmbh = Xmbh, Year = Year, Company = "A" } };
            List<SpendinglistModel> spendings = new List<SpendinglistModel> {
                new SpendinglistModel { Projectid = Xmbh, Year = "2030", Spendingitem = "后年" },
                new SpendinglistModel { Projectid = Xmbh, Year = Year, Spendingitem = "今年" } };
            List<TaskBudGetingModel> budget = new List<TaskBudGetingModel> { new TaskBudGetingModel { Projectid = Xmbh, Year = Year, Total = 30, Sqrq = Year } };
            // This overload stores only entries whose Year equals the given year: company B and
            // the 后年 spending for 2030 are dropped, and the budget Total of 30 lands in column hj.
            Assert.True(new ProjectApply().Insert(summaries, new List<TaskdivideModel>(), spendings, budget, Year));
            Assert.Equal(new object[] { "A" }, TestDb.Column("select Company from ProjectSummary"));
            Assert.Equal(new object[] { "今年" }, TestDb.Column("select spendingitem from spendinglist"));
            Assert.Equal(new object[] { 30.0 }, TestDb.Column("select hj from taskbudgeting"));
        }

        [Fact]
        public void PagesAreInsertedAndUpdated()
        {
            TestDb.Seeded();
            xmmxBll bll = new xmmxBll();
            XmmxModel project = Project("项目");
            // insertPage1 creates the row that updatePage1 and updatePage3 then change in place.
            Assert.True(bll.insertPage1(project));
            project.Xmmc = "项目改";
            Assert.True(bll.updatePage1(project));
            project.Xmkssj = "2026";
            project.Sqje = 5.5;
            // updatePage3 stores Sqje 5.5 and Xmkssj and keeps the name set by updatePage1.
            Assert.True(bll.updatePage3(project));
            XmmxModel stored = WordUtil.SelectWordByID(Xmbh);
            Assert.Equal("项目改", stored.Xmmc);
            Assert.Equal(5.5, stored.Sqje);
            // GetRecordCount counts this Xmbh within the given year, which gives one row.
            Assert.Equal(1, bll.GetRecordCount(Xmbh, Year));
            // Returns the Xmbh of each input entry that exists in xmmx.
            Assert.Equal(new List<string> { Xmbh }, bll.queryXmmxByCbxmbh(new List<CbxmmxbModel> { new CbxmmxbModel { Xmbh = Xmbh } }));

            ProjectApply apply = new ProjectApply();
            // The first InsertPartPage adds the row; the second, for the same Xmbh, keeps Bz 已存
            // but replaces Page1 with {2}.
            Assert.True(apply.InsertPartPage(new XmmxModel { Xmbh = "11010120260002", Bz = "已存", Page1 = new byte[] { 1 } }));
            Assert.True(apply.InsertPartPage(new XmmxModel { Xmbh = "11010120260002", Bz = "新", Page1 = new byte[] { 2 } }));
            XmmxModel part = WordUtil.SelectWordByID("11010120260002");
            Assert.Equal("已存", part.Bz);
            Assert.Equal(new byte[] { 2 }, part.Page1);
        }

        [Fact]
        public void HistoryYearFallsBackToTheGivenYear()
        {
            TestDb.Seeded();
            // Two rows for one Xmbh, dated 2024 and 2025, give the max-year lookup a choice.
            TestDb.Exec("insert into xmmx(xmbh,sqrq) values('" + Xmbh + "','2024-01-01'),('" + Xmbh + "','2025-06-01')");
            xmmxBll bll = new xmmxBll();
            // The latest sqrq year, 2025, is returned; when the project has no rows, the given
            // year 2030 comes back instead.
            Assert.Equal("2025", bll.QueryHistoryProjectMaxYear(Xmbh, "2030"));
            Assert.Equal("2030", bll.QueryHistoryProjectMaxYear("11010120269999", "2030"));
        }

        [Fact]
        public void WordUtilAndXmmxDal()
        {
            TestDb.Seeded();
            XmmxModel project = Project("项目");
            // Page12 holds a date string, which GetPage12 reads back below.
            project.Page12 = Year + "-12-31";
            Assert.True(new ProjectAccess().Insert(project));
            project.Xmmc = "项目改";
            // A second ProjectAccess.Insert with the same Xmbh also succeeds; the count of 3 below
            // shows it added no row.
            Assert.True(new ProjectAccess().Insert(project));
            Assert.True(new ProjectApply().updateApplySave(project));
            Assert.True(WordUtil.InsertWordInfoNotPages(new XmmxModel { Xmbh = "11010120260002", Xmmc = "二", AID = "110101", Pjcode = 3, Sqrq = Year + "-01-01", Isout = "0" }));
            Assert.True(WordUtil.UpdateByID(new XmmxModel { Xmbh = "11010120260002", Xmmc = "二改", Pjcode = 3, Sqrq = Year + "-01-01" }));
            // Project 0003 gets only an Xmbh and a 2020 date; isExist below is false for it but
            // true for the full current-year project.
            Assert.True(WordUtil.InsertWordInfo(new XmmxModel { Xmbh = "11010120260003", Sqrq = "2020-01-01" }));
            Assert.True(WordUtil.isExist(Xmbh));
            Assert.False(WordUtil.isExist("11010120260003"));
            Assert.Equal(Year + "-12-31", new xmmxBll().GetPage12(Xmbh, Year));

            XmmxDal dal = new XmmxDal();
            Assert.Equal("二改", dal.QueryByProjectID("3").Single().Xmmc);
            // QueryByXmbhID takes the Xmbh values already wrapped in single quotes and separated
            // by commas.
            Assert.Equal(2, dal.QueryByXmbhID("'" + Xmbh + "','11010120260002'").Rows.Count);
            // isProjectExist matches the Xmbh within a year, and 2020 finds nothing.
            Assert.True(dal.isProjectExist(Xmbh, Year));
            Assert.False(dal.isProjectExist(Xmbh, "2020"));
            // query runs raw SQL; SQLite returns count(*) as a 64-bit integer, hence 3L.
            Assert.Equal(3L, dal.query("select count(*) from xmmx").Rows[0][0]);

            // Each child table gets one row dated by year alone and one by full date, and
            // DeleteRecordBeforeInsert must clear both.
            new ProjectSummaryDal().Insert(new ProjectSummaryModel { Xmbh = Xmbh, Sqrq = Year });
            new TaskdivideDal().Insert(new TaskdivideModel { Projectid = Xmbh, Sqrq = Year });
            new SpendinglistDal().Insert(new SpendinglistModel { Projectid = Xmbh, Sqrq = Year });
            new BudgetingDal().Insert(new TaskBudGetingModel { Projectid = Xmbh, Sqrq = Year });
            new ProjectSummaryDal().Insert(new ProjectSummaryModel { Xmbh = Xmbh, Sqrq = Year + "-03-01" });
            new TaskdivideDal().Insert(new TaskdivideModel { Projectid = Xmbh, Sqrq = Year + "-03-01" });
            new SpendinglistDal().Insert(new SpendinglistModel { Projectid = Xmbh, Sqrq = Year + "-03-01" });
            new BudgetingDal().Insert(new TaskBudGetingModel { Projectid = Xmbh, Sqrq = Year + "-03-01" });
            Assert.True(WordUtil.DeleteRecordBeforeInsert(Xmbh, Year));
            // Shows that DeleteRecordBeforeInsert removes the project row as well as all four
            // child lists.
            Assert.Equal(new object[] { 0L, 0L, 0L, 0L, 0L }, TestDb.Query("select (select count(*) from xmmx where xmbh='" + Xmbh + "'),(select count(*) from taskdivide),"
                + "(select count(*) from spendinglist),(select count(*) from ProjectSummary),(select count(*) from taskbudgeting)").Rows[0].ItemArray);
        }

        [Fact]
        public void DocumentsComeBackByteForByte()
        {
            // Seeded returns the test directory, which serves here for scratch files.
            string dir = TestDb.Seeded();
            WordUtil.InsertWordInfo(Project("项目"));
            string file = Path.Combine(dir, "apply.doc");
            string back = Path.Combine(dir, "back.doc");
            // Bytes 0 and 255 check that the file is kept as raw binary rather than as text.
            File.WriteAllBytes(file, new byte[] { 0, 1, 2, 255, 0 });
            // InsertWordBinary reads the file named by StrPage18; ReadWordBinary writes the stored
            // bytes to the path in its own StrPage18.
            Assert.True(WordUtil.InsertWordBinary(new XmmxModel { Xmbh = Xmbh, StrPage18 = file }, Year));
            WordUtil.ReadWordBinary(new XmmxModel { Xmbh = Xmbh, StrPage18 = back });
            Assert.Equal(new byte[] { 0, 1, 2, 255, 0 }, File.ReadAllBytes(back));
            File.WriteAllBytes(file, new byte[] { 7, 7 });
            // UpdateWordPage18 replaces the stored bytes, so the next read yields {7,7}.
            Assert.True(WordUtil.UpdateWordPage18(new XmmxModel { Xmbh = Xmbh, StrPage18 = file }, Year));
            WordUtil.ReadWordBinary(new XmmxModel { Xmbh = Xmbh, StrPage18 = back });
            Assert.Equal(new byte[] { 7, 7 }, File.ReadAllBytes(back));

            // InsertByCXL first adds row g1, and the attach and read below find it by that Id.
            new AfterpjDal().InsertByCXL(new AfterpjModel { Id = "g1", AID = "110101", Aname = "补助", Atime = Year + "-05-01" });
            Assert.True(WordUtil.InsertWordBinaryHouBuZhu(new AfterpjModel { Id = "g1", AID = "110101", Aname = "补助", StrAfterProjectPage = file }));
            WordUtil.ReadAfterBinary(new AfterpjModel { Id = "g1", StrAfterProjectPage = back + "2" });
            Assert.Equal(new byte[] { 7, 7 }, File.ReadAllBytes(back + "2"));

            // GetWholeHTML wraps a fragment in a complete document that declares charset gb2312.
            Assert.Equal("<!doctype html><html><head><meta charset='gb2312'/></head><body><p>x</p></body></html>", WordUtil.GetWholeHTML("<p>x</p>"));
            // GetFormateHTML strips the body tags and the CRLF after the opening tag, leaving only
            // the inner markup.
            Assert.Equal("<p>x</p>", WordUtil.GetFormateHTML("<body>\r\n<p>x</p></body>"));
        }

        [Fact]
        public void SummaryIsReplacedAndCounted()
        {
            TestDb.Seeded();
            ProjectSummaryBll bll = new ProjectSummaryBll();
            // Two saves for the same Xmbh and year keep only the later Money, 8 rather than 7.
            Assert.True(bll.Insert(new ProjectSummaryModel { Xmbh = Xmbh, Year = Year, Province = "110", Company = "北京市档案馆", Money = 7, Sqrq = Year }, Year));
            Assert.True(bll.Insert(new ProjectSummaryModel { Xmbh = Xmbh, Year = Year, Province = "110", Company = "北京市档案馆", Money = 8, Sqrq = Year }, Year));
            Assert.True(bll.Insert(new ProjectSummaryModel { Xmbh = "11010220260001", Year = Year, Province = "110", Company = "西城档案馆", Money = 3, Sqrq = Year }, Year));
            // The province-120 row checks that the queries below stay within province 110.
            Assert.True(bll.Insert(new ProjectSummaryModel { Xmbh = "12010120260001", Year = Year, Province = "120", Company = "天津市档案馆", Money = 3, Sqrq = Year }, Year));
            // Only the shared Xmbh also gets an xmmx row, and SummaryProjectByDepartment below
            // lists only that one.
            WordUtil.InsertWordInfo(Project("项目"));

            // GetDataSource returns the province-110 rows: 8 for 11010120260001, then 3 for
            // 11010220260001.
            Assert.Equal(new[] { 8.0, 3.0 }, bll.GetDataSource("110", Year).Select(s => s.Money));
            Assert.Equal(new[] { Xmbh }, bll.SummaryProjectByDepartment("110", Year).Select(s => s.Xmbh));
            // 北京市档案馆 comes first with one project, even though it was saved twice.
            SummaryByCompanyModel company = bll.GetSummary("110", Year).First();
            Assert.Equal("北京市档案馆", company.CompanyName);
            Assert.Equal(1, company.ProjectCount);
        }

        [Fact]
        public void LogIsReadBetweenDatesNewestFirst()
        {
            TestDb.Seeded();
            OperLogBLL bll = new OperLogBLL();
            // A direct insert gives u0 a 2020 time, before the start of the first query range.
            TestDb.Exec("insert into operlog values('u0','2020-01-01 08:00:00',7,'p0')");
            // Insertlog sets the log time itself, since the model has no time field.
            Assert.True(bll.Insertlog(new OperlogModel { UserID = "u1", Ccode = 7, Projectid = "p1" }));
            Assert.True(bll.Insertlog(new OperlogModel { UserID = "u2", Ccode = 8, Projectid = "p2" }));
            // u2's time moves to 2025 so that u1 and u2 both fall in range, and the query returns
            // u1, logged now, ahead of u2.
            TestDb.Exec("update operlog set logtime='2025-01-02 10:00:00' where userID='u2'");

            DataTable all = bll.QueryLogBytime("2021-01-01", Year + "-12-31");
            Assert.Equal(new object[] { "u1", "u2" }, all.Rows.Cast<DataRow>().Select(r => r["userID"]));
            // The type filter takes the event text 修改, not a code; even though the range starts in
            // 2020, only p2 matches, because u0 and u1 carry code 7.
            DataTable changed = bll.QueryLogBytimeType("2020-01-01", Year + "-12-31", "修改");
            Assert.Equal("p2", changed.Rows.Cast<DataRow>().Single()["projectid"]);
            // QueryAllConent lists the event texts 添加 then 修改, in line with codes 7 and 8 from
            // QueryAllCevent.
            Assert.Equal(new object[] { "添加", "修改" }, bll.QueryAllConent().Rows.Cast<DataRow>().Select(r => r[0]));
            Assert.Equal(new[] { 7, 8 }, new CeventDal().QueryAllCevent().Select(c => c.Ccode));
        }
    }
}
