/*
 * Static business-layer helpers, most of which create a new SqlServerDAL object on each call,
 * forward their arguments to it and return its result, so no connection or state is shared between
 * calls. Two string helpers strip a fixed-width prefix and suffix from HTML or wrap body content
 * in a minimal gb2312 page. A reflection helper turns a list of same-typed objects into a
 * DataTable. DeleteRecordBeforeInsert clears one xmbh and year across five tables before a fresh
 * insert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Model;
using System.Data;
using System.Reflection;
namespace BLL
{
   public static class WordUtil
    {
        public static bool InsertWordInfo(XmmxModel WordEntity)
        {
            SqlServerDAL.XmmxDal worddal = new SqlServerDAL.XmmxDal();

            return worddal.Insert(WordEntity);
        }
        public static bool InsertWordBinaryHouBuZhu(AfterpjModel model)
        {
            SqlServerDAL.XmmxDal worddal = new SqlServerDAL.XmmxDal();

            return worddal.InsertWordBinaryHouBuZhu(model);
        }


        public static bool InsertWordInfoNotPages(XmmxModel WordEntity)
        {
            SqlServerDAL.XmmxDal worddal = new SqlServerDAL.XmmxDal();

            return worddal.InsertNotPages(WordEntity);
        }
        /// <summary>
        /// Removes the first 8 and last 7 characters by position without checking what they are,
        /// and input shorter than 15 characters makes Remove throw ArgumentOutOfRangeException. For
        /// a 20-character input, indices 8 through 12 remain, giving 5 characters.
        /// </summary>
        public static string GetFormateHTML(string bodyHtml)
        {
            string htmlBody = bodyHtml.Remove(0, 8);
            htmlBody = htmlBody.Remove(htmlBody.Length - 7, 7);
            return htmlBody;
        }
        /// <summary>
        /// 通过ID查询BODYCONTENT
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static XmmxModel SelectWordByID(string ID)
        {
            SqlServerDAL.XmmxDal worddal = new SqlServerDAL.XmmxDal();
            XmmxModel model = worddal.SelectPageModelByID(ID);
            return model;
        }


        /// <summary>
        /// A null or empty BodyContent yields just the empty page skeleton, because string
        /// concatenation treats null as empty.
        /// </summary>
        public static string GetWholeHTML(string BodyContent)
        {
            string str;
            string doct = "<!doctype html>";
            string htmlBegin = "<html>";
            string Head = "<head>";
            string metaGb2312 = "<meta charset='gb2312'/>";
            string HeadEnd = "</head>";

            string bodyBegin = "<body>";

            string begin = doct + htmlBegin + Head + metaGb2312 + HeadEnd + bodyBegin;

            string bodyEnd = "</body>";
            string htmlEnd = "</html>";
            string end = bodyEnd + htmlEnd;

             str = begin + BodyContent + end;



            return str;



        }


        public static bool UpdateByID(XmmxModel xmmxEntity)
        {
            SqlServerDAL.XmmxDal xmmxdal = new SqlServerDAL.XmmxDal();
            return xmmxdal.UpdateByID(xmmxEntity);


        }



        /// <summary>
        /// Builds one column per public property of the first element's runtime type, in the order
        /// GetProperties returns them, then adds one row per element holding that element's
        /// property values.
        /// </summary>
        public static DataTable ListToDataTable<T>(List<T> entitys)
        {
            //检查实体集合不能为空
            if (entitys == null || entitys.Count < 1)
            {
                throw new Exception("需转换的集合为空");
            }
            //取出一个实体的程序，用来当模板生成DATATABLE
            Type entityType = entitys[0].GetType();
            //获取任意对象
            PropertyInfo[] entityProperties = entityType.GetProperties();
            //生成DATATABLE的结构
            DataTable dt = new DataTable();
            for (int i = 0; i < entityProperties.Length; i++)
            {
                // Columns added by name alone default to the string data type.
                dt.Columns.Add(entityProperties[i].Name);
            }
            //将所有entity添加到Datatable中
            foreach (T entity in entitys)
            {
                object entityValue;
                entityValue = entity;
                //检查所有类型是否一致，不一致抛出异常
                if (entityValue.GetType() != entityType)
                {
                    throw new Exception("要转换的集合元素类型不一致");
                }
                // The value array lines up index for index with the columns created above, which
                // Rows.Add relies on.
                object[] entityValues = new object[entityProperties.Length];
                for (int i = 0; i < entityProperties.Length; i++)
                {
                    entityValues[i] = entityProperties[i].GetValue(entityValue, null);

                }

                dt.Rows.Add(entityValues);
            }


            return dt;
        }

        /// <summary>
        /// 将WordBinary写入数据库，
        /// </summary>
        public static bool InsertWordBinary(XmmxModel model,string prjYear)
        {
            SqlServerDAL.XmmxDal worddal = new SqlServerDAL.XmmxDal();

            return worddal.InsertWordBinary(model);
        }
      


        public static bool  UpdateWordPage18(XmmxModel model, string year)
        {

                      SqlServerDAL.XmmxDal xmmxdal = new SqlServerDAL.XmmxDal();

                      return xmmxdal.UpdateWordPage18(model, year);
        }
        /// <summary>
        /// 将二进制File文件读取的WordBinary转换为ModelWordBinary
        /// </summary>
        /// <param name="model"></param>
        public static void ReadWordBinary(XmmxModel model)
        {
            SqlServerDAL.XmmxDal worddal = new SqlServerDAL.XmmxDal();
             worddal.ReadWordBinary(model);
        }

        /// <summary>
        /// 判断xmbh是否已经存在,存在则括true
        /// </summary>
        /// <param name="xmbh"></param>
        /// <returns></returns>
        public static bool isExist(string xmbh)
        {
            SqlServerDAL.XmmxDal worddal = new SqlServerDAL.XmmxDal();
            return worddal.IsExisXmbh(xmbh);
        }
         /// <summary>
       /// 在插入之前将数据重0库以及相关联数据删除
         /// </summary>
         /// <param name="xmbh"></param>
         /// <returns></returns>
        public static bool DeleteRecordBeforeInsert(string xmbh,string year)
        {
            //删除XmmxTB_xmmx中的记录
        SqlServerDAL.XmmxDal xmmxdal=new SqlServerDAL.XmmxDal();
        // Deletes run in this order, each keyed by the same xmbh and year: XmmxDal, Taskdivide,
        // Spendinglist, ProjectSummary, Budgeting. Their return values are ignored.
        xmmxdal.DeleteRecordBeforeInsert(xmbh, year);
            //删除关联表Taskdivide 的记录
        SqlServerDAL.TaskdivideDal Taskdividedal=new SqlServerDAL.TaskdivideDal();
         Taskdividedal.DeleteRecordBeforeInsert(xmbh,year);
            //删除Spendinglist

         SqlServerDAL.SpendinglistDal Spendinglistdal=new SqlServerDAL.SpendinglistDal();
         Spendinglistdal.DeleteRecordBeforeInsert(xmbh, year); 
            //删除ProjectSummary
         SqlServerDAL.ProjectSummaryDal ProjectSummarydal=new SqlServerDAL.ProjectSummaryDal();
         ProjectSummarydal.DeleteRecordBeforeInsert(xmbh, year); 
            //删除Budget
         SqlServerDAL.BudgetingDal Budgetingdal=new SqlServerDAL.BudgetingDal();
         Budgetingdal.DeleteRecordBeforeInsert(xmbh, year);

         // Returns true once every delete call has returned, and an exception from any DAL call
         // propagates and skips the remaining deletes.
         return true;
        }

      /// <summary>
      /// 项目后评价 转换为ModelWordBinary,类似于ReadWordBinary(XmmxModel model)
      /// </summary>
      /// <param name="model"></param>
        public static void ReadAfterBinary(AfterpjModel model)
        {
            // Follows the same pattern as ReadWordBinary but uses AfterpjDal with an AfterpjModel.
            SqlServerDAL.AfterpjDal afterdal = new SqlServerDAL.AfterpjDal();
             afterdal.ReadWordBinary(model);
        }
    }



}
