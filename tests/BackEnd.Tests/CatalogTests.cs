/*
 * Checks the catalog-project business layer against the shared central database. Each test calls
 * Seed, which adds four catalog rows through CbProjectwhBll. The tests then cover inserts,
 * archive-code-to-name translation, logical deletion, registration and updates, the storage file,
 * and per-archive statistics in StorageBll. They also cover important files with their attached
 * document, and print pages. Project numbers are built from the current year so that year filters
 * match the seeded rows, except for the one 2025 row. All tests use the database and files named
 * in the application settings and start from TestDb's seeded state.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using BLL;
using Model;
using SqlServerDAL;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Catalog projects and their statistics, important files, print pages.</summary>
    public class CatalogTests
    {
        /// <summary>
        /// Current year as text; every seeded project except H1 (Zynf 2025) uses it as its year.
        /// </summary>
        static readonly string Y = DateTime.Now.Year.ToString();
        /// <summary>
        /// Each number is a six-digit archive code, then the year, then a four-digit sequence; for
        /// example A2 is 110101 + year + 0002, and the later queryRownumByYear check expects that
        /// 0002.
        /// </summary>
        static readonly string A1 = "110101" + Y + "0001", A2 = "110101" + Y + "0002", H1 = "110201" + Y + "0001", T1 = "120101" + Y + "0001";

        /// <summary>Four catalog projects: two of 北京市档案馆 (unregistered), one of 海淀 (registered, 2025), one of 天津 (state 2).</summary>
        static List<CbxmmxbModel> Seed()
        {
            // Starts from TestDb's seeded state before adding the four catalog rows.
            TestDb.Seeded();
            List<CbxmmxbModel> list = new List<CbxmmxbModel> {
                new CbxmmxbModel { Xmbh = A1, Xmsbcx = 1, Xmdwmc = "110101", Xmmc = "目录一", Xmnr = "文书", Zynf = Y, Bz = 0, Provinceid = "110" },
                new CbxmmxbModel { Xmbh = A2, Xmsbcx = 2, Xmdwmc = "110101,110102", Xmmc = "目录二", Zynf = Y, Bz = 0, Provinceid = "110" },
                new CbxmmxbModel { Xmbh = H1, Xmsbcx = 1, Xmdwmc = "110201", Xmmc = "目录三", Zynf = "2025", Bz = 1, Provinceid = "110" },
                new CbxmmxbModel { Xmbh = T1, Xmsbcx = 1, Xmdwmc = "120101", Xmmc = "目录四", Zynf = Y, Bz = 2, Provinceid = "120" } };
            // Returns the list so StorageFileIsWrittenAndRead can write the same rows into the
            // storage file.
            Assert.True(new CbProjectwhBll().InsertCbXmmx(list));
            return list;
        }

        [Fact]
        public void InsertReplacesTheUnregisteredRowAndNumbersGrow()
        {
            Seed();
            CbProjectwhBll bll = new CbProjectwhBll();
            // A1 is unregistered (Bz 0), so inserting its number again replaces the row and only
            // the new name is read back. H1 is registered (Bz 1), so its second insert adds a row,
            // and two rows come back for H1.
            Assert.True(bll.InsertCbXmmx(new List<CbxmmxbModel> { new CbxmmxbModel { Xmbh = A1, Xmdwmc = "110101", Xmmc = "目录一改", Zynf = Y } }));
            Assert.True(bll.InsertCbXmmx(new List<CbxmmxbModel> { new CbxmmxbModel { Xmbh = H1, Xmdwmc = "110201", Xmmc = "目录三又", Zynf = Y } }));
            Assert.Equal(new[] { "目录一改" }, bll.QueryCbxmmxListByxmbh(A1).Select(c => c.Xmmc));
            Assert.Equal(2, bll.QueryCbxmmxListByxmbh(H1).Count);
            // Two numbers exist for code 110101 in year Y, and the expected 0002 matches A2's
            // suffix; a year with no numbers answers "0".
            Assert.Equal("0002", bll.queryRownumByYear(Y, "110101"));
            Assert.Equal("0", bll.queryRownumByYear("1999", "110101"));
            // Both A1 and A2 are found for archive 110101; province 120 finds only T1.
            Assert.Equal(2, bll.QueryPjCodeByAID("110101").Count);
            Assert.Equal(T1, bll.QueryPjCodeByPID("120").Single().Xmbh);
        }

        [Fact]
        public void ArchiveCodesAreTurnedIntoNames()
        {
            Seed();
            CbProjectwhBll bll = new CbProjectwhBll();
            // Every code in Xmdwmc's comma list is replaced by its archive name, so 110101,110102
            // becomes two names joined by a comma. Bz 3 with 110101 returns both unregistered
            // Beijing rows, while Bz 1 with 全部 returns only the registered Haidian row.
            Assert.Equal(new[] { "北京市档案馆", "北京市档案馆,西城档案馆" }, bll.QueryGroup(new CbxmmxbModel { Xmbh = "", Bz = 3 }, "110101").Select(c => c.Xmdwmc));
            Assert.Equal(new[] { "海淀档案馆" }, bll.QueryGroup(new CbxmmxbModel { Xmbh = "", Bz = 1 }, "全部").Select(c => c.Xmdwmc));
            Assert.Equal(new[] { "北京市档案馆,西城档案馆" }, bll.QueryGroup(new CbxmmxbModel { Xmbh = A2, Bz = 3 }, "").Select(c => c.Xmdwmc));
            Assert.Equal("北京市档案馆,西城档案馆", bll.GroupQueryByKey("", "目录二").Xmdwmc);
            Assert.Equal("北京市档案馆", bll.GroupQueryByKey(A1, "文书").Xmdwmc);
            // QueryXmmx applies the same translation to every row; the Xmsbcx 1 names are sorted
            // ordinally so the check does not depend on query order.
            Assert.Equal(new[] { "北京市档案馆,西城档案馆" }, bll.QueryXmmx().Where(c => c.Xmsbcx == 2).Select(c => c.Xmdwmc));
            Assert.Equal(new[] { "北京市档案馆", "天津市档案馆", "海淀档案馆" }, bll.QueryXmmx().Where(c => c.Xmsbcx == 1).Select(c => c.Xmdwmc).OrderBy(s => s, StringComparer.Ordinal));
            Assert.Equal(4, bll.QueryGroupAllXMBH(new CbxmmxbModel(), "").Count);

            // 119999 gets no name in any of the checks below. A lone unknown code becomes an empty
            // string, and inside a list it leaves an empty slot after the comma ("北京市档案馆,").
            TestDb.Exec("insert into cbxmmxb(xmbh,xmsbcx,xmdwmc,xmmc,bz,isdelete) values('X1',3,'119999','无馆',0,0),('X2',3,'110101,119999','半馆',0,0)");
            Assert.Equal(new[] { "", "北京市档案馆," }, bll.QueryXmmx().Where(c => c.Xmsbcx == 3).Select(c => c.Xmdwmc));
            Assert.Equal("北京市档案馆,", bll.QueryGroup(new CbxmmxbModel { Xmbh = "X2", Bz = 3 }, "").Single().Xmdwmc);
            Assert.Equal("北京市档案馆,", bll.GroupQueryByKey("X2", "半馆").Xmdwmc);
        }

        [Fact]
        public void DeleteIsLogical()
        {
            Seed();
            CbProjectwhBll bll = new CbProjectwhBll();
            // QueryByxmbh is true while the row is live and false once it is flagged deleted.
            Assert.True(bll.QueryByxmbh(A1));
            Assert.True(bll.DeleteCbxmmxByxmbh(new List<string> { A1 }));
            Assert.False(bll.QueryByxmbh(A1));
            Assert.Equal(new[] { A2 }, bll.QueryPjCodeByAID("110101").Select(c => c.Xmbh));
            Assert.Null(bll.GroupQueryByDocumentID(A1, ""));
            // The row is still stored, with Isdelete 1, while the archive lookup and
            // GroupQueryByDocumentID above no longer return it.
            Assert.Equal(1L, bll.QueryCbxmmxListByxmbh(A1).Single().Isdelete);
        }

        [Fact]
        public void RegistrationAndUpdates()
        {
            Seed();
            CbProjectwhBll bll = new CbProjectwhBll();
            // Only the two Bz 0 rows are listed; DJCbxmmxByxmbh sets A2's Bz to 1, which drops it
            // from the list.
            Assert.Equal(new[] { A1, A2 }, bll.QueryAllWSSXmByBN().Select(c => c.Xmbh));
            Assert.True(bll.DJCbxmmxByxmbh(new List<string> { A2 }, 1));
            Assert.Equal(new[] { A1 }, bll.QueryAllWSSXmByBN().Select(c => c.Xmbh));
            Assert.True(bll.UpdateXmcxByXmbh(new List<string> { A2 }, new List<int> { 5 }));
            Assert.Equal(5, bll.GroupQueryByDocumentID(A2, "").Xmsbcx);
            // Returns false because "none" matches no row, yet A1 still receives 4, as the next
            // check shows.
            Assert.False(bll.UpdateXmcxByXmbh(new List<string> { "none", A1 }, new List<int> { 4, 4 }));
            Assert.Equal(4, bll.GroupQueryByDocumentID(A1, "").Xmsbcx);
            Assert.True(bll.UpdateXmmxByPcode(new List<CbxmmxbModel> { new CbxmmxbModel { Xmbh = A2, Xmsbcx = 6, Xmmc = "目录二改", Zynf = Y } }));
            CbxmmxbModel changed = bll.QueryCbxmmxListByxmbh(A2).Single();
            // Integer columns come back as long; Bz stays 1 from the registration above, so this
            // update does not reset it.
            Assert.Equal(new object[] { 6L, "目录二改", 1L }, new object[] { changed.Xmsbcx, changed.Xmmc, changed.Bz });
            Assert.Equal(A1, bll.QueryXmbhByXmmc("目录一"));
            // A2, now named 目录二改, is not returned by name; the lookup answers "0".
            Assert.Equal("0", bll.QueryXmbhByXmmc("目录二改"));

            // An xmmx row for A1 dated in year Y turns A1's IsShenBao to "1", while A2 without one
            // stays "0". Filtering by 2020 gives "0" for A1.
            TestDb.Exec("insert into xmmx(xmbh,sqrq) values('" + A1 + "','" + Y + "-02-01')");
            Assert.Equal(new[] { A1 + " 1", A2 + " 0" }, bll.QueryByAcode("110101").Select(c => c.Xmbh + " " + c.IsShenBao).OrderBy(s => s));
            CbxmmxbDal dal = new CbxmmxbDal();
            Assert.Equal("1", dal.queryFilterByXmbh(A1, Y).IsShenBao);
            Assert.Equal("0", dal.queryFilterByXmbh(A1, "2020").IsShenBao);
            Assert.True(dal.InsertCbxmmx_single(new CbxmmxbModel { Xmbh = "110102" + Y + "0001", Xmdwmc = "110102", Xmmc = "单", Zynf = Y }));
            Assert.True(dal.UpdateDjztByXmbh("110102" + Y + "0001", 2));
            Assert.Equal(2, dal.QueryCbxmmxByXmbh("110102" + Y + "0001").Single().Bz);
            // QueryCbxmmxbById returns 3, the Xmsbcx of this xmmx row with isdelete 1, not the
            // catalog row's 1.
            TestDb.Exec("insert into xmmx(xmbh,xmmc,xmsbcx,xmdwmc,isdelete) values('" + H1 + "','删',3,'110201',1)");
            Assert.Equal(3, dal.QueryCbxmmxbById(H1).Single().Xmsbcx);
        }

        [Fact]
        public void StorageFileIsWrittenAndRead()
        {
            List<CbxmmxbModel> list = Seed();
            // Path from the storagesqlite setting. CreateStorage makes the file before
            // InsertCbxmmxb copies the seeded list into it. The Lite methods below read and update
            // that file rather than the central database.
            string file = ConfigurationManager.AppSettings["storagesqlite"];
            Assert.True(new DataInOutBll().CreateStorage(file, file, ""));
            Assert.True(new CbProjectwhBll().InsertCbxmmxb(list));
            CbxmmxbDal dal = new CbxmmxbDal();
            Assert.Equal("110101,110102", dal.LiteQueryCbxmmxbById(A2).Single().Xmdwmc);
            Assert.Equal(2, dal.LiteQueryCbxmmxbById(T1).Single().Bz);
            // Replaces A2's name and Bz in the storage file; Bz reads back as long.
            Assert.True(dal.LiteUpdateCbxmmxById(new CbxmmxbModel { Xmbh = A2, Xmmc = "改", Bz = 1, Provinceid = "110" }));
            CbxmmxbModel stored = dal.LiteQueryCbxmmxbById(A2).Single();
            Assert.Equal(new object[] { "改", 1L }, new object[] { stored.Xmmc, stored.Bz });
        }

        [Fact]
        public void StatisticsPerBureauArchiveAndState()
        {
            Seed();
            StorageBll bll = new StorageBll();
            // Each archive has projects in one state only, so XmNum0*0 + XmNum1*1 + XmNum2*2 names
            // that state. Tianjin has one project in state 2, giving 2; Haidian one in state 1,
            // giving 1; Beijing two in state 0, giving 0. Argument 3 returns archives of every
            // state.
            Assert.Equal(new[] { "天津市档案馆 2", "海淀档案馆 1", "北京市档案馆 0" },
                bll.GroupQuery("", "", 3, "").Select(c => c.Arname + " " + (c.XmNum0 * 0 + c.XmNum1 * 1 + c.XmNum2 * 2)));
            // Code 1101 with state 0 yields only the Beijing bureau, whose two projects are both
            // counted in XmNum0; in state 1 it has none.
            CbxmmxbModel beijing = bll.GroupQuery("1101", "", 0, "").Single();
            Assert.Equal(new object[] { "北京市档案局", 2L, 2L }, new object[] { beijing.Cityname, beijing.XmNum0, beijing.Projectnum });
            Assert.Empty(bll.GroupQuery("1101", "", 1, ""));
            // The overload with the extra argument takes a comma list of codes and finds Haidian
            // in state 1.
            Assert.Equal(new[] { "海淀档案馆" }, bll.GroupQuery("1101,1102", "", 1, 0, "").Select(c => c.Arname));
            Assert.Equal(new[] { "海淀档案馆" }, bll.GroupQuery("", "2025", 3, "").Select(c => c.Arname));
            Assert.Equal(new[] { "天津市档案馆" }, bll.GroupQuery("", "", 3, "120").Select(c => c.Arname));
            Assert.Equal(3, bll.queryAllGroup("").Count);
            Assert.Equal("天津市档案馆", bll.queryAllGroup("120").Single().Arname);
            // Each city name is three characters, so Substring(3) sorts by the text after it. For
            // example, " 0 Y 2" comes before " 1 2025 1" and " 2 Y 1".
            Assert.Equal(new[] { "北京市 0 " + Y + " 2", "海淀区 1 2025 1", "天津市 2 " + Y + " 1" },
                bll.queryAllGroup().Select(c => c.Cityname + " " + c.Bz + " " + c.Nf + " " + c.XmNum).OrderBy(s => s.Substring(3)));

            // Detail lists by city name or code, year and state. An empty city or code matches
            // every city, as the H1 and T1 results show, and state 3 again spans all states.
            Assert.Equal(new[] { A1, A2 }, bll.GroupDetailQuery("北京市", Y, 0, 1).Select(c => c.Xmbh));
            Assert.Equal(new[] { H1 }, bll.GroupDetailQuery("", "2025", 1, 0).Select(c => c.Xmbh));
            Assert.Equal(new[] { H1 }, bll.queryDetail("海淀区", "2025", 1).Select(c => c.Xmbh));
            Assert.Equal(new[] { A1, A2 }, bll.queryDetailX("1101", Y, 3).Select(c => c.Xmbh));
            Assert.Empty(bll.queryDetailX("1101", "", 1));
            Assert.Equal(new[] { A1, A2 }, bll.groupQueryCbxmDetail("1101", 3).Select(c => c.Xmbh));
            Assert.Equal(new[] { T1 }, bll.groupQueryCbxmDetail("", 2).Select(c => c.Xmbh));
        }

        [Fact]
        public void CountsAndLookups()
        {
            Seed();
            StorageBll bll = new StorageBll();
            // T1 is flagged deleted first, so counts that skip deleted rows see 3 and those that
            // keep them see 4.
            new CbProjectwhBll().DeleteCbxmmxByxmbh(new List<string> { T1 });
            Assert.Equal(3, bll.queryAllCbx().Count);
            Assert.Equal(4, bll.queryAllCbxm().Count);
            Assert.Equal(4, bll.queryAllCbxmByYear().Count);
            Assert.Equal(3, bll.queryAllXMMX("110").Count);
            Assert.Equal(3, bll.queryAllXMMXAndYear("110").Count);
            // True for the live row named 目录三 and false for 目录四, whose row was just flagged
            // deleted.
            Assert.True(bll.queryCbxmByGjzddaml("目录三"));
            Assert.False(bll.queryCbxmByGjzddaml("目录四"));
            Assert.Equal(new[] { H1 }, bll.QueryXMBHbyArchiCode("110201"));
            Assert.Equal(2, bll.queryCbxmByArchiCode("110101").Count);
        }

        [Fact]
        public void ImportantFileIsSavedThenUpdatedAndItsDocumentRoundTrips()
        {
            Seed();
            ImportantFileBll bll = new ImportantFileBll();
            // SaveFile runs twice for the same year and number; the second call updates the row,
            // so a single row holding 二 is read back.
            ImportantFileModel file = new ImportantFileModel { Year = Y, Xmbh = A1, Provinceid = "110", Planachieve = "一", Applypage = new byte[] { 1, 2 } };
            Assert.True(bll.SaveFile(file));
            file.Planachieve = "二";
            Assert.True(bll.SaveFile(file));
            ImportantFileModel stored = bll.QueryFileByyear(Y).Single();
            // Aname and Xmmc are filled in from the archive and catalog data for A1; the stored
            // Applypage bytes come back in Applypage1.
            Assert.Equal(new object[] { "二", "北京市档案馆", "目录一" }, new object[] { stored.Planachieve, stored.Aname, stored.Xmmc });
            Assert.Equal(new byte[] { 1, 2 }, stored.Applypage1);
            Assert.True(bll.IsXmbhExit(A1));
            Assert.False(bll.IsXmbhExit(A2));

            // The document is written beside the storage file. PushDocToSQLiteImportFile stores it
            // under year Y. PullDocToSQLiteImportFile writes row Id's bytes back out, and they
            // must match exactly, zero bytes included.
            string doc = Path.Combine(Path.GetDirectoryName(ConfigurationManager.AppSettings["storagesqlite"]), "plan.pdf");
            File.WriteAllBytes(doc, new byte[] { 0, 9, 255, 0 });
            string[] paths = { doc };
            Assert.True(new SqlHelper().PushDocToSQLiteImportFile(Y, ref paths));
            new SqlHelper().PullDocToSQLiteImportFile(stored.Id.ToString(), doc + ".back");
            Assert.Equal(new byte[] { 0, 9, 255, 0 }, File.ReadAllBytes(doc + ".back"));
            // With applypage null the pull throws InvalidCastException rather than writing a file.
            TestDb.Exec("update Importantfile set applypage=null");
            Assert.Throws<InvalidCastException>(() => new SqlHelper().PullDocToSQLiteImportFile(stored.Id.ToString(), doc + ".none"));

            Assert.True(bll.DeleteImportantFile(Y));
            Assert.Empty(bll.QueryFileByyear(Y));
        }

        [Fact]
        public void PrintPages()
        {
            TestDb.Seeded();
            PrintPagesBll bll = new PrintPagesBll();
            // InsertModel is keyed by XMBH; the second call changes Page1 and keeps Page18 from
            // the first.
            PrintPagesModel pages = new PrintPagesModel { XMBH = H1, Page1 = "<p>1</p>", Page18 = "<p>18</p>" };
            Assert.True(bll.InsertModel(pages));
            pages.Page1 = "<p>一</p>";
            Assert.True(bll.InsertModel(pages));
            PrintPagesModel stored = bll.QueryPagesByXmbh(H1);
            Assert.Equal(new[] { "<p>一</p>", "<p>18</p>" }, new[] { stored.Page1, stored.Page18 });
            // A number without pages gives null, and a city with no paged project gives null
            // rather than an empty list.
            Assert.Null(bll.QueryPagesByXmbh(A1));
            Assert.Equal(new List<string> { H1 }, bll.QueryXmbhByCityName("海淀区"));
            Assert.Null(bll.QueryXmbhByCityName("北京市"));
            Assert.Equal("海淀区", bll.QueryByXmmx().Single().Cityname);
            PrintPagesDal dal = new PrintPagesDal();
            Assert.Single(dal.QueryByCityName("海淀区"));
            // DeleteModel returns true only while the row exists.
            Assert.True(dal.DeleteModel(H1));
            Assert.False(dal.DeleteModel(H1));
        }
    }
}
