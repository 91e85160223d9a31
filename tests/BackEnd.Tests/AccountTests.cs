/*
 * Exercises the account side of the business layer: bureau and expert sign-in, password changes
 * and resets for bureaus, archives and experts, the memory flag that tracks sign-in state, and
 * province, city, archive and bureau lookups. Each test begins with TestDb.Seeded(), and the
 * asserted values show the seed data, such as bureau 110101X with password pw1, expert 1 with
 * password 123, provinces 110 and 120, cities 1101 and 1102, and archives 110101, 110102, 110201
 * and 120101.
 */
using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using SqlServerDAL;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>Sign in, passwords, sign-in state, provinces and cities, archives, bureaus.</summary>
    public class AccountTests
    {
        [Fact]
        public void BureauSignsInWithItsName()
        {
            TestDb.Seeded();
            string info;
            // On success the out value receives the bureau name.
            Assert.True(new UserPasswordBLL().QueryPwd("110101X", "pw1", out info));
            Assert.Equal("北京市档案局", info);
        }

        [Fact]
        public void ShortNameIsAnExpertAndWrongPasswordsGiveNothing()
        {
            TestDb.Seeded();
            UserPasswordBLL bll = new UserPasswordBLL();
            string info;
            // User 1 with password 123 signs in and returns the expert name 张三专家.
            Assert.True(bll.QueryPwd("1", "123", out info));
            Assert.Equal("张三专家", info);
            // A failed check still overwrites info with an empty string, so a name from an earlier
            // call never survives.
            Assert.False(bll.QueryPwd("1", "pw1", out info));
            Assert.Equal("", info);
            // Each password works only for its own account: 123 fails for 110101X.
            Assert.False(bll.QueryPwd("110101X", "123", out info));
            Assert.Equal("", info);
        }

        [Fact]
        public void PasswordsAreResetAndChanged()
        {
            TestDb.Seeded();
            UserPasswordBLL bll = new UserPasswordBLL();
            // ResetPassword takes the code without the X and sets the bureau's password to that
            // code, so 110101X then accepts 110101 instead of pw1.
            Assert.True(bll.ResetPassword("110101"));
            Assert.True(bll.QueryOldPwd(new jujibModel { Acode = "110101X", Aword = "110101" }));
            // UpdatePwd reads only Acode from the model; the new password arrives as the second
            // argument.
            Assert.True(bll.UpdatePwd(new jujibModel { Acode = "110101X" }, "neu"));
            Assert.True(bll.QueryOldPwd(new jujibModel { Acode = "110101X", Aword = "neu" }));
            // Once the password is changed, the reset password is no longer accepted.
            Assert.False(bll.QueryOldPwd(new jujibModel { Acode = "110101X", Aword = "110101" }));

            ArchivesDal archives = new ArchivesDal();
            // Archives follow the same pattern without the X suffix: a reset sets Aword back to
            // the archive's own code, 110201.
            Assert.True(archives.UpdatePwd(new ArchiveModel { Acode = "110201" }, "b"));
            Assert.True(archives.QueryOldPwd(new ArchiveModel { Acode = "110201", Aword = "b" }));
            Assert.True(archives.ResetPassword("110201"));
            Assert.False(archives.QueryOldPwd(new ArchiveModel { Acode = "110201", Aword = "b" }));
            Assert.True(archives.QueryOldPwd(new ArchiveModel { Acode = "110201", Aword = "110201" }));

            SpecialistDal experts = new SpecialistDal();
            // The two new experts get Scode 2 and 3 in insert order, because the seed already
            // holds Scode 1.
            Assert.True(experts.Insert(new SpecialistModel { Sname = "李四", Sword = "s", Telephone = "010", Remark = "r" }));
            // The same name can be inserted twice; names aren't unique.
            Assert.True(experts.Insert(new SpecialistModel { Sname = "李四", Sword = "s" }));
            // CPWDByExperID finds the expert by Scode, and the asserts below show that only Sword
            // changes: Telephone stays 010 and expert 3 keeps s.
            Assert.True(experts.CPWDByExperID(new SpecialistModel { Scode = 2, Sname = "李四", Sword = "t" }));
            SpecialistModel expert = experts.QueryByExperID("2").Single();
            Assert.Equal("t", expert.Sword);
            Assert.Equal("010", expert.Telephone);
            Assert.Equal("s", experts.QueryByExperID("3").Single().Sword);
        }

        [Fact]
        public void SignInStateFollowsMemory()
        {
            TestDb.Seeded();
            UserPasswordBLL bll = new UserPasswordBLL();
            // Before AlterLoginMemory, QueryLoginOnce returns a row carrying province 北京;
            // afterwards it returns null rather than an empty list.
            Assert.Equal("北京", bll.QueryLoginOnce("110101").Single().Pname);
            Assert.True(new ArchivesDal().AlterLoginMemory("110101"));
            Assert.Null(bll.QueryLoginOnce("110101"));

            // For bureaus, AlterLoginJujibMemory moves 110201X out of queryUserInfo's result and
            // into IsLoginedUser's.
            Assert.Single(bll.queryUserInfo("110201X"));
            Assert.Empty(bll.IsLoginedUser());
            Assert.True(bll.AlterLoginJujibMemory("110201X"));
            Assert.Equal("海淀区档案局", bll.IsLoginedUser().Single().Aname);
            Assert.Empty(bll.queryUserInfo("110201X"));
            // QueryForProvince maps archive 120101 to province 120.
            Assert.Equal("120", bll.QueryForProvince("120101").Single().Provinceid);
        }

        [Fact]
        public void ProvincesAndCities()
        {
            TestDb.Seeded();
            // A project row for archive 110201 is inserted directly so that the city-based lookups
            // below have something to find.
            TestDb.Exec("insert into xmmx(xmbh,aID,sqrq,xmmc) values('11020120260001','110201','2026-03-01','项目')");
            ProvinceBll bll = new ProvinceBll();
            // Provinces come back as 北京 then 天津.
            Assert.Equal(new[] { "北京", "天津" }, bll.QueryProvince().Select(p => p.Pname));
            Assert.Equal("天津", bll.QueryPNameByPID("120"));
            Assert.Equal("北京", bll.QueryProvinceNameByID("110"));
            // Given archive 110201, QueryProvinceByname returns 北京; QueryProvinceIDByname goes
            // from a province name back to its code.
            Assert.Equal("北京", bll.QueryProvinceByname("110201"));
            Assert.Equal("120", bll.QueryProvinceIDByname("天津"));
            Assert.Equal(new[] { "1101", "1102" }, bll.QueryCity("110").Select(c => c.Citycode));
            Assert.Equal("项目", bll.QueryByCityName("海淀区").Single().Xmmc);
            // GetCityInfoByXmmc takes no argument and yields one city, 海淀区, to match the single
            // project inserted above.
            Assert.Equal("海淀区", bll.GetCityInfoByXmmc().Single().Cityname);
            Assert.Equal("天津市", new ArchiveBLL().QueryCityByProID("120").Single().Cityname);
            Assert.Equal(2, new IsAProvinceBll().QueryAllProvince().Count);
            Assert.Equal(2, new AfterProjectBll().QuerybyArchives("110").Count);
            Assert.Single(new DataInOutBll().QueryCity("120"));
        }

        [Fact]
        public void OnlyTheKeptProvinceRemains()
        {
            TestDb.Seeded();
            // DeleteOtherProvince takes the name of the province to keep; afterwards only province
            // 110, cities 1101 and 1102, and archives 110101, 110102 and 110201 are listed.
            Assert.True(new IsAProvinceBll().DeleteOtherProvince("北京"));
            Assert.Equal("110", new ProvinceBll().QueryProvince().Single().Pcode);
            Assert.Equal(new[] { "1101", "1102" }, TestDb.Column("select citycode from city"));
            Assert.Equal(new[] { "110101", "110102", "110201" }, new JujubBLL().QueryAllArchive().Select(a => a.Acode));
        }

        [Fact]
        public void ArchivesRegister()
        {
            TestDb.Seeded();
            ArchiveBLL bll = new ArchiveBLL();
            // Insert refuses an Acode that is already present, and the next line shows the stored
            // name is unchanged.
            Assert.False(bll.Insert(new ArchiveModel { Acode = "110101", Aname = "重复" }));
            Assert.Equal("北京市档案馆", bll.QueryRecordByACode("110101").Aname);
            // The new archive is accepted and raises city 1101's archive count to 3.
            Assert.True(bll.Insert(new ArchiveModel { Acode = "110103", Aname = "东城档案馆", Atime = "2026", Citycode = "1101" }));
            Assert.Equal(3, bll.QueeryArchiNameByCityName("1101").Count);

            // UpdateAnameByAcode returns -1 for an empty list, 0 when its one known code updates,
            // and 1 when the unknown code 119999 comes alongside a known one.
            Assert.Equal(-1, bll.UpdateAnameByAcode(new List<ArchiveModel>()));
            Assert.Equal(0, bll.UpdateAnameByAcode(new List<ArchiveModel> { new ArchiveModel { Acode = "110102", Aname = "西城区档案馆" } }));
            Assert.Equal(1, bll.UpdateAnameByAcode(new List<ArchiveModel> { new ArchiveModel { Acode = "119999", Aname = "无" }, new ArchiveModel { Acode = "110102", Aname = "西城区档案馆" } }));
            // Takes a comma-separated code string and returns the matching names, also joined by
            // commas.
            Assert.Equal("北京市档案馆,西城区档案馆", bll.QueryarchiModelByCodeList("110101,110102"));
            // queryArchiveCodeByName goes from code to name and QueryArchiveByProvinceAndAname
            // from name back to code, both within province 110.
            Assert.Equal("海淀档案馆", bll.queryArchiveCodeByName("110201", "110"));
            Assert.Equal("110201", bll.QueryArchiveByProvinceAndAname("110", "海淀档案馆"));
            Assert.Equal("天津", bll.QueryProvinceNameByACode("120101"));
            // QueryArchivesForTree(110000) lists the Beijing archives, with the new 110103 after
            // the seeded ones.
            Assert.Equal(new[] { "110101", "110102", "110201", "110103" }, bll.QueryArchivesForTree("110000").Select(a => a.Acode));
            // With Aname empty, giving Cityname 海淀区 yields 海淀档案馆, and giving only Pname 天津 yields
            // 天津市档案馆.
            Assert.Equal("海淀档案馆", bll.QueeryGroupArchi(new List<V_ArchiSetCodeModel> { new V_ArchiSetCodeModel { Aname = "", Cityname = "海淀区", Pname = "北京" } }).Single().Aname);
            Assert.Equal("天津市档案馆", bll.QueeryGroupArchi(new List<V_ArchiSetCodeModel> { new V_ArchiSetCodeModel { Aname = "", Cityname = "", Pname = "天津" } }).Single().Aname);

            AfterProjectBll after = new AfterProjectBll();
            Assert.Equal("110201", after.QueryByCityName("海淀区").Single().Acode);
            Assert.Equal("110201", after.QueryArchivesByname("海淀档案馆").Single().Acode);
            Assert.Equal("120101", after.QueryArchiveByPcode("120").Single().Acode);
            // QueryArchives(1101) includes the archive added above, which makes 3.
            Assert.Equal(3, after.QueryArchives("1101").Count);
            Assert.Equal("120101", new CbProjectwhBll().QueryCityByPcode("120").Single().Acode);
            Assert.Equal("120101", new JujubBLL().QueryArchiveByProvinceID("120").Single().Acode);
        }

        [Fact]
        public void Bureaus()
        {
            TestDb.Seeded();
            JujubBLL bll = new JujubBLL();
            // The seed holds four bureau rows, with 1101 and 1102 listed under parent 11.
            Assert.Equal(4, bll.QueryAllJu().Count);
            Assert.Equal("北京市档案局", bll.QueryJuById("1101").Single().Aname);
            Assert.Equal(new[] { "1101", "1102" }, bll.QueryJuByParent("11").Select(j => j.Id));
            // QueryJuJiByAcode(110000) returns parent 11 first, then its children 1101 and 1102.
            Assert.Equal(new[] { "11", "1101", "1102" }, new JuJiBLL().QueryJuJiByAcode("110000").Select(j => j.Id));
            // Maps sign-in code 110201X to bureau Id 1102.
            Assert.Equal("1102", new ArchiveBLL().QueryRecordJujiBByACode("110201X").Id);
        }
    }
}
