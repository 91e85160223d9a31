/*
 * Inserts one Pjclass row holding a code and a name, reporting success when ExecuteNonQuery
 * returns a positive count.
 */
using System;
using Model;
using System.Data.SQLite;
using System.Data;


namespace SqlServerDAL
{
    public class PjclassDal
    {
        private SqlHelper sqlhelper;
        /// <summary>
        /// 初始化
        /// </summary>
        public PjclassDal()
        {
            sqlhelper = new SqlHelper();
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <returns></returns>
        public bool Insert(Model.PjclassModel pjm)
        {
            bool flag = false;
            // Only pjcode and pjname are written, and no check for an existing pjcode is made
            // before the insert.
            String sql = "insert into Pjclass(pjcode,pjname) values(@pjcode,@pjname)";
            SQLiteParameter[] pars ={
                                   new SQLiteParameter("@pjcode", pjm.Pjcode),
                                   new SQLiteParameter("@pjname", pjm.Pjname)     
                                  
                               };
            int count = sqlhelper.ExecuteNonQuery(sql, pars, CommandType.Text);
            if (count > 0)
            {
                flag = true;
            }
            return flag;
        }


    }
}
