/*
 * Runs a short end-to-end demo against the central SQLite database named by the totalsqlite app
 * setting. On first run, when that file doesn't exist yet, it builds the schema from schema.sql
 * beside the executable and seeds one province, one city and one bureau account. It then signs in
 * as that bureau, registers an archive, applies for a current-year project under that archive, and
 * prints every statistics row. The project takes the archive's Acode both as its AID and as the
 * prefix of its Xmbh.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;
using System.IO;
using BLL;
using Model;
using SqlServerDAL;

namespace Example
{
    /// <summary>
    /// The way in: a central database made from schema.sql, then a few jobs through the business layer.
    /// </summary>
    class Program
    {
        static void Main()
        {
            string year = DateTime.Now.Year.ToString();
            // Only the DataSource part of the connection string is used here, to test whether the
            // database file exists.
            string central = new SQLiteConnectionStringBuilder(ConfigurationManager.AppSettings["totalsqlite"]).DataSource;
            // Seeding runs only when the file is missing, so later runs reuse whatever data is
            // already there.
            if (!File.Exists(central))
            {
                SqlHelper sqlhelper = new SqlHelper();
                sqlhelper.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")), CommandType.Text);
                //没有业务写入的数据：省、市、档案局及其账户
                string sql = "insert into province(pcode,pname) values(@pcode,@pname);"
                           + "insert into city(citycode,cityname,provincecode) values(@citycode,@cityname,@pcode);"
                           + "insert into jujib(id,acode,aword,aname,parent) values(@citycode,@acode,@aword,@aname,'0')";
                // The bureau gets Id 1101 from the city code and password 110101, which is why the
                // sign-in below uses 110101X with 110101.
                SQLiteParameter[] paras = { new SQLiteParameter("@pcode", "110"), new SQLiteParameter("@pname", "北京"),
                                            new SQLiteParameter("@citycode", "1101"), new SQLiteParameter("@cityname", "北京市"),
                                            new SQLiteParameter("@acode", "110101X"), new SQLiteParameter("@aword", "110101"),
                                            new SQLiteParameter("@aname", "北京市档案局") };
                sqlhelper.ExecuteNonQuery(sql, paras, CommandType.Text);
            }

            string aname;
            // On success aname receives the bureau name; the tests show it becomes an empty string
            // on failure.
            bool signedIn = new UserPasswordBLL().QueryPwd("110101X", "110101", out aname);
            Console.WriteLine("sign in 110101X: " + signedIn + " " + aname);

            ArchiveModel archive = new ArchiveModel { Acode = "110102", Aname = "北京市西城区档案馆", Atime = year, Citycode = "1101" };
            // Insert returns false when the Acode is already registered, which happens on every
            // run after the first.
            bool registered = new ArchiveBLL().Insert(archive);
            Console.WriteLine("register archive " + archive.Acode + " " + archive.Aname + ": " + (registered ? "added" : "exists already"));

            // Xmbh is the archive code, then the year, then a four-digit sequence: 110102 + 2026 +
            // 0001 gives 11010220260001.
            XmmxModel project = new XmmxModel { Xmbh = "110102" + year + "0001", Xmmc = "西城区重点档案目录", AID = archive.Acode,
                                                Pjcode = 2, Sqrq = DateTime.Now.ToString("yyyy-MM-dd"), Yearje = "50" };
            // Empty lists save the project with no summary, task or spending rows; the tests show
            // that a repeat Insert with the same Xmbh updates the row, so reruns keep a single
            // project.
            bool applied = new ProjectApply().Insert("110101X", project, new List<ProjectSummaryModel>(), new List<TaskdivideModel>(),
                                                     new List<SpendinglistModel>(), year);
            Console.WriteLine("apply for project " + project.Xmbh + ": " + applied);

            Console.WriteLine("statistics:");
            foreach (V_ProjectCollectModel row in new ProjectCollectBLL().QueryAllXMMX())
            {
                Console.WriteLine("  " + row.Cityname + " " + row.Aname + " " + row.Xmbh + " " + row.Xmmc + " " + row.Year
                                  + " kind " + row.Pjcode + " " + row.Totalmoney);
            }
        }
    }
}
