using System.Collections.Generic;
using System.Linq;
using BLL;
using Model;
using SqlServerDAL;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>J1–J7: sign in, passwords, sign-in state, provinces and cities, archives, bureaus.</summary>
    public class AccountTests
    {
        [Fact]
        public void J1_BureauSignsInWithItsName()
        {
            TestDb.Seeded();
            string info;
            Assert.True(new UserPasswordBLL().QueryPwd("110101X", "pw1", out info));
            Assert.Equal("北京市档案局", info);
        }
    }
}
