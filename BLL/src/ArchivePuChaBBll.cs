/*
 * Business wrapper over ArchivePuChaBDal for survey records. List queries and single or bulk
 * inserts pass straight to the DAL, and two parameterless overloads build fixed sample data to
 * exercise those inserts. The DAL is created once in the constructor and shared by all methods.
 */
using System.Collections.Generic;
using Model;
using SqlServerDAL;
using System.Data;
namespace BLL
{
    public class ArchivePuChaBBll
    {
        private ArchivePuChaBDal dal;
        public ArchivePuChaBBll()
        {
            dal = new ArchivePuChaBDal();
        }

        /// <summary>
        /// 查询项目列表
        /// </summary>
        /// <returns></returns>
        public List<ArchivePuChaBModle> QueryPuChaList()
        {
            return dal.QueryPuChaList();
        }

        /// <summary>
        /// 查询项目列表
        /// </summary>
        /// <returns></returns>
        public DataSet QueryPuChaList1()
        {
            return dal.QueryPuChaList1();
        }

        /// <summary>
        /// 单个新增
        /// </summary>
        /// <param name="ArchivePuChaBModle"></param>
        /// <returns></returns>
        public bool InsertArchivePuChaB(ArchivePuChaBModle ArchivePuChaBModle)
        {
            return dal.InsertArchivePuChaB(ArchivePuChaBModle);
        }

        //单个测试
        public bool InsertArchivePuChaB()
        {
            // Builds one record with fixed archive and fonds values and Digitization set to 1;
            // RecorderNo is left unset.
            ArchivePuChaBModle modle = new ArchivePuChaBModle();
            modle.ArchivesName = "北京市档案馆";
            modle.ArchivesCode = "B102";

            modle.FondsName = "中科院化学院";
            modle.FondsNo = "B";

            modle.Digitization = 1;
            return dal.InsertArchivePuChaB(modle);


        }


        /// <summary>
        /// 批量新增
        /// </summary>
        /// <param name="modelList"></param>
        /// <returns></returns>
        public bool InsertArchivePuChaBs(List<ArchivePuChaBModle> modelList)
        {
            return dal.InsertArchivePuChaBs(modelList);
        }



        //批量测试
        public bool InsertArchivePuChaBs()
        {
            List<ArchivePuChaBModle> modelList = new List<ArchivePuChaBModle>();

            // Generates 20000 records into one list and inserts them with a single batch call.
            // RecorderNo is "B102" followed by the 1-based index padded to seven digits, so i = 0
            // gives B1020000001 and i = 19999 gives B1020020000.
            for (int i = 0; i < 20000; i++)
            {
                ArchivePuChaBModle modle = new ArchivePuChaBModle();

                modle.RecorderNo = "B102" + string.Format("{0}", i + 1).PadLeft(7, '0');
                // The record at i = 20, the 21st, gets an empty RecorderNo, so the batch always
                // contains exactly one record without a number.
                if (i == 20)
                {
                    modle.RecorderNo = "";
                }
                modle.ArchivesName = "北京市档案馆";
                modle.ArchivesCode = "B102";

                modle.FondsName = "中科院化学院";
                modle.FondsNo = "B";

                modle.Digitization = 1;
                modelList.Add(modle);

            }

            return dal.InsertArchivePuChaBs(modelList);
        }


    }
}
