/*
 * Writes one expert-review record into the SQLite table Zjps through a SqlHelper created per
 * instance, and reports success as a bool based on the affected-row count.
 */
using System.Data;
using System.Data.SQLite;
namespace SqlServerDAL
{
    public class ZjpsDal
    {
        #region 全局变量定义
        private SqlHelper sqlhelper;

        #endregion

        #region 构造方法
        public ZjpsDal()
        {
            sqlhelper = new SqlHelper();

        }
        #endregion

        #region 插入专家评审
        /// <summary>
        /// 插入专家评审
        /// </summary>
        /// <param name="zjps"></param>
        /// <returns></returns>
        public bool Insert(Model.ZjpsModel zjps)
        {
            bool isScuess = false;
            // The placeholder names differ from the columns, but the bindings line up: aID
            // receives zjps.AID through @xmID, and xmID receives zjps.XmID through @psjg.
            string sql = "insert into Zjps(aID,xmID,jyje,psyj,bz) values(@xmID,@psjg,@jyje,@psyj,@bz)";
            SQLiteParameter[] para = { new SQLiteParameter("@xmID", zjps.AID),
                                     new SQLiteParameter("@psjg", zjps.XmID), 
                                     new SQLiteParameter("@jyje", zjps.Jyje),
                                     new SQLiteParameter("@psyj", zjps.Psyj),
                                     new SQLiteParameter("@bz", zjps.Bz)
                                       };
            int result = sqlhelper.ExecuteNonQuery(sql, para, CommandType.Text);

            // True when at least one row was inserted.
            if (result > 0)
            {
                isScuess = true;
            }
            return isScuess;
        } 
        #endregion
 
    }
}
