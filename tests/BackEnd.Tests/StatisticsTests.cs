/*
 * Checks the statistics and look-up queries of the project, registration and post-project subsidy
 * classes against one small data set. Each test first calls Seed, which rebuilds the database
 * through TestDb and adds five projects and three subsidies, so no test sees another's writes.
 * Years come from the clock, so the seeded rows fall in the current or previous year, and expected
 * values are built from Y and Last. Some results are sorted in the test before they are compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using SqlServerDAL;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Project statistics, registration look-ups, post-project subsidies and their statistics.</summary>
    public class StatisticsTests
    {
        static readonly string Y = DateTime.Now.Year.ToString();
        static readonly string Last = (DateTime.Now.Year - 1).ToString();
        /// <summary>
        /// The name of project kind code 2, as CodeToName asserts below.
        /// </summary>
        const string Kind2 = "中央组织和确定的重大专题开发项目";

        /// <summary>Five projects of three archives, two years and four kinds; three subsidies, two passed.</summary>
        static void Seed()
        {
            TestDb.Seeded();
            // Y and L are placeholders replaced by the current and previous year, so every
            // uppercase Y or L in this text is replaced; column names must stay free of them. 丙
            // ends in 2099 so its period differs from the others.
            TestDb.Exec(("insert into xmmx(xmbh,aID,sqrq,xmmc,pjcode,psjg,yearje,xmkssj,xmjssj,provinceid) values"
                + "('110101L0001','110101','L-03-01','甲',1,1,'100','L','L','110'),('110101Y0001','110101','Y-03-01','乙',2,1,'50.5','Y','Y','110'),"
                + "('110101Y0002','110101','Y-04-01','丙',2,2,'20','Y','2099','110'),('110201Y0001','110201','Y-05-01','丁',3,3,'30','Y','Y','110'),"
                + "('120101Y0001','120101','Y-05-01','戊',4,1,'40','Y','Y','120');"
                + "insert into afterpj(id,atime,aID,aname,sjje,pjje,psbj,remark,provinceid) values('g1','Y-06-01','110101','补助一',10,8,1,'r','110'),"
                + "('g2','Y-06-02','110201','补助二',5,4,0,'r','110'),('g3','L-06-02','110101','补助三',7,6,1,'r','110');").Replace("Y", Y).Replace("L", Last));
        }

        [Fact]
        public void CollectGivesProjectsAndMoneyPerBureauAndYear()
        {
            Seed();
            ProjectCollectBLL bll = new ProjectCollectBLL();
            // For archive 110101 this year: 乙 50.5 and 丙 20, both kind 2, plus subsidy g1 of 10,
            // give three items and 80.5; 甲 belongs to last year and drops out.
            V_ProjectCollectModel beijing = bll.QueryProjectCollect("110101", Y, "", "").Single();
            Assert.Equal("北京市档案局", beijing.Juname);
            Assert.Equal("北京市档案馆", beijing.Arname);
            Assert.Equal(3, beijing.Projectnum);
            Assert.Equal(80.5, beijing.Totalmoney);
            // As asserted here and below, ProType1 to ProType3 count kinds 2 to 4 and ProType4
            // counts subsidies, each with its matching Promoney sum.
            Assert.Equal(new object[] { 2L, 70.5, 0L, 1L, 10.0 }, new object[] { beijing.ProType1, beijing.Promoney1, beijing.ProType2, beijing.ProType4, beijing.Promoney4 });
            // A comma-separated archive list gives one row per archive and year, so 110101 appears
            // once for each of the two years.
            Assert.Equal(new[] { "110201", "110101", "110101" }, bll.queryAllProjectCollect("110101,110201").Select(r => r.Jucode));
            Assert.Equal(new object[] { 1L, 30.0 }, bll.queryAllProjectCollect("110201").Select(r => new object[] { r.ProType2, r.Promoney2 }).Single());
            // Empty filters return every archive and year pair: 110101 twice, then 110201 and
            // 120101.
            List<V_ProjectCollectModel> all = bll.QueryProjectCollect("", "", "", "");
            Assert.Equal(4, all.Count);
            Assert.Equal(new object[] { 1L, 40.0 }, all.Where(r => r.Jucode == "120101").Select(r => new object[] { r.ProType3, r.Promoney3 }).Single());
            Assert.Equal(new[] { Y, Y }, bll.QueryProjectCollect("", Y, "", "").Where(r => r.Jucode.StartsWith("110")).Select(r => r.Year));
        }

        [Fact]
        public void QueryXMMXTurnsKindAndResultNamesIntoCodes()
        {
            Seed();
            ProjectCollectBLL bll = new ProjectCollectBLL();
            // City, year, kind and result are passed as names; 同意立项 matches psjg 1, so only 乙 is
            // found.
            V_ProjectCollectModel agreed = bll.QueryXMMX("北京市", Y, Kind2, "同意立项").Single();
            Assert.Equal("乙", agreed.Xmmc);
            Assert.Equal(50.5, agreed.Totalmoney);
            Assert.Equal(1, agreed.Projectnum);
            // Both filled arguments take comma-separated names; the two results cover psjg 2 and 3
            // in two cities, with year and kind left open.
            Assert.Equal(new[] { "丙", "丁" }, bll.QueryXMMX("北京市,海淀区", "", "", "调整后立项,不予立项").Select(r => r.Xmmc));
            Assert.Equal(new[] { "甲" }, bll.QueryXMMX("", Last, "国家重点档案目录基础体系建设项目", "").Select(r => r.Xmmc));
            Assert.Equal(new[] { "戊" }, bll.QueryXMMX("天津市", "", "区域性国家重点档案保护中心建设项目", "").Select(r => r.Xmmc));
            // CodeToName gives Kind2 for code 2 and is asserted to give an empty string for code
            // 1.
            Assert.Equal(Kind2, bll.CodeToName(2));
            Assert.Equal("", bll.CodeToName(1));
            Assert.Equal(4, bll.projectNameToCode("区域性国家重点档案保护中心建设项目"));
            // The subsidy kind name maps to code 0.
            Assert.Equal(0, bll.projectNameToCode("后补助项目"));
        }

        [Fact]
        public void ProjectsByCityArchiveYearAndKind()
        {
            Seed();
            ProjectCollectBLL bll = new ProjectCollectBLL();
            // The third argument is a kind code, not a name.
            Assert.Equal(new[] { "乙", "丙" }, bll.queryByProvencYearObjectType("北京市", Y, "2").Select(r => r.Xmmc));
            List<V_ProjectCollectModel> chosen = bll.queryByGuName("110101", Y, "", "");
            // Projects of the archive come first, then its subsidies of the same year.
            Assert.Equal(new[] { "乙", "丙", "补助一" }, chosen.Select(r => r.Xmmc));
            // Sszq is end year minus start year plus one: 乙 runs from Y to Y, giving 1; 丙 runs
            // from Y to 2099, giving 2100 minus Y.
            Assert.Equal(new long[] { 1, 1 + 2099 - DateTime.Now.Year }, chosen.Take(2).Select(r => r.Sszq));
            // The subsidy kind name limits results to subsidies, so project 丁 of the same archive
            // is left out.
            Assert.Equal(new[] { "补助二" }, bll.queryByGuName("110201", "", "后补助项目", "").Select(r => r.Xmmc));
            // Only the five project rows are counted, not subsidies.
            Assert.Equal(5, bll.QueryAllXMMX().Count);
        }

        [Fact]
        public void ProjectCollectDalLookups()
        {
            Seed();
            ProjectCollectDal dal = new ProjectCollectDal();
            Assert.Equal(new[] { "乙", "丙" }, dal.QueryByProAndPjType(new SpauthorModel { ProCode = "110", Pjcode = 2 }).Select(r => r.Xmmc));
            Assert.Equal(5, dal.QueryProjectView().Count);
            Assert.Equal("戊", dal.QueryArchiveByProviName("天津").Single().Xmmc);
            Assert.Equal("海淀区", dal.QueryProviNameByPjID("110201" + Y + "0001").Single().Cityname);
            Assert.Equal(2, dal.QueryByProvincePjcode("110", 2).Count);
            // Kind codes in use, ascending.
            Assert.Equal(new[] { 1, 2, 3, 4 }, dal.QueryProvincePjcode().Select(r => r.Pjcode));
            V_ProjectCollectModel kind2 = dal.SelectAllProjectByYear().First();
            // The first row is Beijing kind 2: 乙 and 丙, 50.5 + 20 = 70.5.
            Assert.Equal(new object[] { "北京", 2, 2L, 70.5 }, new object[] { kind2.Pname, kind2.Pjcode, kind2.Projectnum, kind2.Totalmoney });
            // The first list names the filters that apply; the others hold city codes, years and
            // kind names. citycode is not named, so the empty city list plays no part. Year Y and
            // Kind2 leave 乙 and 丙, both of archive 110101.
            List<V_ProjectCollectModel> byKind = dal.GroupQuery(new List<string> { "year", "pjname" }, new List<string>(), new List<string> { Y }, new List<string> { Kind2 });
            Assert.Equal(new object[] { "110101", 2L, 70.5 }, new object[] { byKind.Single().Jucode, byKind.Single().Projectnum, byKind.Single().Totalmoney });
            List<V_ProjectCollectModel> threeFields = dal.GroupQuery(new List<string> { "citycode", "year", "pjname" }, new List<string> { "1101", "1102" }, new List<string> { Y },
                new List<string> { Kind2, "围绕国家档案局提出选题方向和社会关切的专题开发项目" });
            // Rows carry bureau name, kind name and count; the second kind's single row is 丁.
            Assert.Equal(new[] { "北京市档案局 " + Kind2 + " 2", "海淀区档案局 围绕国家档案局提出选题方向和社会关切的专题开发项目 1" },
                threeFields.Select(r => r.Juname + " " + r.Pjname + " " + r.Projectnum));
            // For the subsidy kind, Jucode is the four-digit city code and Totalmoney is sjje: g2
            // 5, g1 10, g3 7. The rows are sorted here as strings.
            Assert.Equal(new[] { "1102 " + Y + " 1 5", "1101 " + Y + " 1 10", "1101 " + Last + " 1 7" },
                dal.GroupQuery(new List<string> { "pjname" }, new List<string>(), new List<string>(), new List<string> { "后补助项目" })
                    .Select(r => r.Jucode + " " + r.Year + " " + r.Projectnum + " " + r.Totalmoney).OrderByDescending(r => r));
        }

        [Fact]
        public void RegistrationLookupsPickByTheEmptyFields()
        {
            Seed();
            ProjectMaintainBll bll = new ProjectMaintainBll();
            Assert.Equal("戊", bll.QuerySTByProvice("120").Single().Xmmc);
            Assert.Equal("丁", bll.QuerySTByCityName("海淀区").Single().Xmmc);
            Assert.Equal(3, bll.QuerySTByArchiName("北京市档案馆").Count);
            // The argument is a kind code: 3 gives 丁.
            Assert.Equal("丁", bll.QuerySTByProjID("3").Single().Xmmc);
            // QuerySTBBysan takes province code, city name, archive name and kind code, and which
            // one it filters on depends on which are empty: city overrides province, archive
            // overrides city, and kind overrides all.
            Assert.Equal(new[] { "戊" }, bll.QuerySTBBysan("120", "", "", "").Select(r => r.Xmmc));
            Assert.Equal(new[] { "丁" }, bll.QuerySTBBysan("120", "海淀区", "", "").Select(r => r.Xmmc));
            Assert.Equal(3, bll.QuerySTBBysan("120", "海淀区", "北京市档案馆", "").Count);
            Assert.Equal(new[] { "戊" }, bll.QuerySTBBysan("120", "海淀区", "北京市档案馆", "4").Select(r => r.Xmmc));
            // With the city empty but archive and kind filled, no rows come back.
            Assert.Empty(bll.QuerySTBBysan("120", "", "北京市档案馆", "4"));
            Assert.Equal("丁", bll.QueryByXmbh("110201" + Y + "0001").Single().Xmmc);
        }

        [Fact]
        public void AfterpjSaveInsertsThenUpdatesByName()
        {
            Seed();
            AfterProjectBll bll = new AfterProjectBll();
            // No row named 补助四 exists yet, so this save inserts one.
            Assert.True(bll.AfterpjSave(new AfterpjModel { AID = "110102", Aname = "补助四", Sjje = 4 }));
            // The Aname is the same, so this save updates that row; Single below shows no second
            // row was added.
            Assert.True(bll.AfterpjSave(new AfterpjModel { AID = "110102", Aname = "补助四", Sjje = 6, Xmzj = "总结" }));
            AfterpjModel saved = bll.QueryByArchname("补助四").Single();
            Assert.Equal(6, saved.Sjje);
            Assert.Equal("总结", saved.Xmzj);
            // The save fills in Atime, starting with the current year.
            Assert.StartsWith(Y, saved.Atime);
            // Insert adds a second row for archive 110102, which QueryArchiveID counts.
            Assert.True(bll.Insert(new AfterpjModel { AID = "110102", Aname = "补助五", Sjje = 3 }));
            Assert.Equal(2, bll.QueryArchiveID("110102").Count);
        }

        [Fact]
        public void SubsidyColumnsAreChanged()
        {
            Seed();
            AfterProjectBll bll = new AfterProjectBll();
            // SaveAfterPj rewrites g1, chosen by Id.
            Assert.True(bll.SaveAfterPj(new AfterpjModel { Id = "g1", AID = "110101", Aname = "补助一改", Atime = Y + "-07-01", Sjje = 11, Provinceid = "110" }, Y));
            AfterpjModel fujian = new AfterpjModel { Id = "g1", Fj1 = "一", Fj2 = "二", Fj3 = "三" };
            // Each Updatefujian call sets one attachment column, chosen by Id.
            Assert.True(bll.Updatefujian1(fujian));
            Assert.True(bll.Updatefujian2(fujian));
            Assert.True(bll.Updatefujian3(fujian));
            AfterpjModel g1 = bll.QueryAfterPjByGuid("g1").Single();
            Assert.Equal(new object[] { "补助一改", 11.0, "一", "二", "三" }, new object[] { g1.Aname, g1.Sjje, g1.Fj1, g1.Fj2, g1.Fj3 });

            // This update picks the row by Aname and sets all three attachment columns of g2.
            Assert.True(bll.UpdageAfterpjfujian(new AfterpjModel { Aname = "补助二", Fj1 = "a", Fj2 = "b", Fj3 = "c" }));
            // Chosen by Id, g2's psbj goes from 0 to 1.
            Assert.True(bll.UpdatePsjg(new AfterpjModel { Id = "g2" }));
            Assert.Equal(new object[] { "c", 1L }, new object[] { bll.QueryAfterPjByGuid("g2").Single().Fj3, bll.QueryAfterPjByGuid("g2").Single().Psbj });
            // g3 is reset to 0 so the by-name overload below shows a change.
            TestDb.Exec("update afterpj set psbj=0 where id='g3'");
            Assert.True(bll.UpdatePsjg("补助三"));
            Assert.Equal(1, bll.QueryAfterPjByGuid("g3").Single().Psbj);

            AfterpjDal dal = new AfterpjDal();
            // Only this year's subsidies are returned; g3 belongs to last year. Sorting by length
            // gives a fixed order: 补助一改 is longer than 补助二.
            Assert.Equal(new[] { "补助一改", "补助二" }, dal.QueryAfterForSummary(Y).Select(a => a.Aname).OrderByDescending(a => a.Length));
            AfterpjModel listed = dal.QueryAllProject("110", Y).Single(a => a.Id == "g1");
            // Listing rows give Atime as the year only, AID as the archive's name and the archive
            // code in AfterArchiveTestCode.
            Assert.Equal(new object[] { Y, "北京市档案馆", "110101" }, new object[] { listed.Atime, listed.AID, listed.AfterArchiveTestCode });
            // True when a row changes, false when none matches.
            Assert.True(dal.ExecuteNonQuery("update afterpj set remark='x' where id='g2'"));
            Assert.False(dal.ExecuteNonQuery("update afterpj set remark='x' where id='none'"));
        }

        [Fact]
        public void PassAndFailAreCountedPerCityBureauAndYear()
        {
            Seed();
            AfterpjProvinceBll bll = new AfterpjProvinceBll();
            // Psbj 1 and 0 are named pass and fail.
            Assert.Equal("通过", bll.jieguoIDtoName(1));
            Assert.Equal("不通过", bll.jieguoIDtoName(0));
            // One row per city, year and psbj: g3 with 7 last year, g1 with 10 and g2 with 5 this
            // year.
            Assert.Equal(new[] { "北京市 " + Last + " 1 1 7", "北京市 " + Y + " 1 1 10", "海淀区 " + Y + " 0 1 5" },
                bll.queryAllHBZ().Select(r => r.Cityname + " " + r.Year + " " + r.Psbj + " " + r.Projectnum + " " + r.Totalmoney));
            V_AfterpjProvinceModel bureau = bll.QueryHBZCollect("1101", Y, "").Single();
            // Totalmoney sums sjje and Jyje sums pjje of g1: 10 and 8.
            Assert.Equal(new object[] { "北京市档案局", 1L, 10.0, 8.0 }, new object[] { bureau.Juname, bureau.Projectnum, bureau.Totalmoney, bureau.Jyje });
            // City codes are comma-separated; an empty year keeps both years, which gives three
            // rows.
            Assert.Equal(3, bll.QueryHBZCollect("1101,1102", "", "").Count);
            Assert.Equal(new[] { "补助一" }, bll.queryBtnQuery("北京市档案局", Y).Select(r => r.Aname));
            Assert.Equal(3, bll.QueryHBZAllDetailCollect().Count);
            // Detail filters take city name, year and result name; 不通过 picks psbj 0.
            Assert.Equal(new[] { "补助二" }, bll.QueryHBZDetailCollect("海淀区", Y, "不通过").Select(r => r.Aname));
            Assert.Equal(new[] { "补助一" }, bll.QueryHBZDetailCollect("", Y, "通过").Select(r => r.Aname));
            // An empty year and result leave only the city filter: g1 and g3 of 北京市.
            Assert.Equal(new[] { "补助一", "补助三" }, bll.QueryHBZDetailCollect("北京市", "", "").Select(r => r.Aname));
        }
    }
}
