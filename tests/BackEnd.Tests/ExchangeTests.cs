using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using BLL;
using Model;
using SqlServerDAL;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>J20–J25: exchange and storage files, export, exchange file editing, archive census, reference lists, files and tables.</summary>
    public class ExchangeTests
    {
        [Fact]
        public void J20_ExchangeFileMadeByCreateDataBaseIsOpenedByTheHelpers()
        {
            TestDb.Fresh();
            string file = ConfigurationManager.AppSettings["sqlite"];
            DataInOutBll bll = new DataInOutBll();
            Assert.True(bll.CreateDataBase(file, file, ""));
            Assert.True(bll.Insertxmmx(new List<XmmxModel> { new XmmxModel { Xmbh = "11010120260001", Xmmc = "项目", Sqrq = "2026-03-01" } }));
            Assert.Equal("项目", new DataInOutDal().QueryXmbhById("11010120260001", "2026").Single().Xmmc);
        }
    }
}
