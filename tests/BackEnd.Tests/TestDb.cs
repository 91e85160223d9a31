using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using SqlServerDAL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BackEnd.Tests
{
    /// <summary>
    /// A fresh central database made from schema.sql in a temporary folder, with the three settings
    /// pointed into that folder. The settings are shared by the process, so tests run one at a time.
    /// </summary>
    public static class TestDb
    {
        public static string Fresh()
        {
            string dir = Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ConfigurationManager.AppSettings["totalsqlite"] = "Data Source=" + Path.Combine(dir, "central.db");
            ConfigurationManager.AppSettings["sqlite"] = Path.Combine(dir, "exchange.db");
            ConfigurationManager.AppSettings["storagesqlite"] = Path.Combine(dir, "storage.db");
            Exec(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));
            return dir;
        }

        /// <summary>Two provinces, three cities, their bureaus and archives, and one expert (code 1).</summary>
        public static string Seeded()
        {
            string dir = Fresh();
            Exec(@"insert into province values('110','北京'),('120','天津');
                   insert into city values('1101','北京市','110'),('1102','海淀区','110'),('1201','天津市','120');
                   insert into jujib(id,acode,aword,aname,parent) values('11','110000X','pw0','北京档案局','0'),
                     ('1101','110101X','pw1','北京市档案局','11'),('1102','110201X','pw2','海淀区档案局','11'),('1201','120101X','pw3','天津市档案局','0');
                   insert into archive(acode,aname,aword,atime,citycode,provinceid) values('110101','北京市档案馆','a1','2020','1101','110'),
                     ('110102','西城档案馆','a2','2020','1101','110'),('110201','海淀档案馆','a3','2020','1102','110'),('120101','天津市档案馆','a4','2020','1201','120');
                   insert into specialist(sname,sword,memory) values('张三','123',0);");
            return dir;
        }

        public static void Exec(string sql)
        {
            new SqlHelper().ExecuteNonQuery(sql, CommandType.Text);
        }

        public static DataTable Query(string sql)
        {
            return new SqlHelper().ExecuteQuery(sql, CommandType.Text);
        }

        /// <summary>The first column of a query's rows.</summary>
        public static object[] Column(string sql)
        {
            return Query(sql).Rows.Cast<DataRow>().Select(r => r[0]).ToArray();
        }
    }
}
