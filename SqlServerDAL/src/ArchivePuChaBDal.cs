/*
 * Reads and writes rows of the SQLite table archivePuChaB and maps them to and from
 * ArchivePuChaBModle. The two query methods each build their own SQLiteConnection from the
 * "totalsqlite" app setting, fill a DataSet with schema and rows, and close the connection in a
 * finally block. QueryPuChaList turns the filled table into a model list through the shared
 * TBToList converter, while QueryPuChaList1 returns the DataSet itself, capped at 20 rows. The
 * insert methods bind a model's 30 fields as named parameters and pass the statement to
 * SqlHelper.ExecuteNonQuery, reporting success from the affected-row count.
 */
using Model;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    /// <summary>
    /// Data access for archivePuChaB; the public methods share only the helper and converter fields
    /// below, so none of them depends on another having been called first.
    /// </summary>
    public class ArchivePuChaBDal
    {
        /// <summary>
        /// Created once in the constructor; the insert methods execute through it, while the query
        /// methods only call its GetConn and then replace that connection with one of their own.
        /// </summary>
        private SqlHelper sqlhelper;
        private SQLiteFileHelper sqlitefilehelper;
        /// <summary>
        /// Turns the rows of a filled DataTable into ArchivePuChaBModle objects; only
        /// QueryPuChaList uses it.
        /// </summary>
        private TBToList<ArchivePuChaBModle> dtToList = new TBToList<ArchivePuChaBModle>();

        /// <summary>
        /// Creates the SqlHelper that every method in this class relies on.
        /// </summary>
        public ArchivePuChaBDal()
        {
            sqlhelper = new SqlHelper();
        }

        #region 插入社区相关数据

        /// <summary>
        /// 查询全部档案接收视图记录
        /// </summary>
        /// <returns></returns>
        public List<ArchivePuChaBModle> QueryPuChaList()
        {
            // Starts as an empty list so that a table with no rows returns an empty list rather
            // than null.
            List<ArchivePuChaBModle> dtList = new List<ArchivePuChaBModle>();
            string strSql = @"SELECT Id,ArchivesName,ArchivesCode,FondsName,FondsNo,DosCatalogNo,DosNo,DosName,StartTime,TermTime,DocCount,PageCount,HasDocCat,HasDocEleCat,DosStatus,Digitization,Micromation,NeedTran,IsOpen,IsWar,ReMark,Field1,Field2,Field3,Field4,Field5,CityCode,ProvinceId,IsExport,RecordStatus,RecordDate FROM archivePuChaB";
            // This second assignment replaces the column list above, so the statement that
            // actually runs selects every column of the table.
            strSql = @"SELECT * FROM archivePuChaB";
            SQLiteConnection con = sqlhelper.GetConn();
            string fileString = System.Configuration.ConfigurationManager.AppSettings["totalsqlite"];
            // The query runs on a connection built from the totalsqlite app setting, which
            // replaces the one returned by GetConn just above.
            con = new SQLiteConnection(fileString);
            try
            {
                con.Open();
                SQLiteDataAdapter da = new SQLiteDataAdapter(strSql, con);
                SQLiteCommandBuilder cb = new SQLiteCommandBuilder(da);
                DataSet ds = new DataSet();
                // FillSchema loads column types and key information into a table named
                // archivePuChaB, and Fill then adds the rows under that same name, which the
                // Tables lookup on the next line relies on.
                da.FillSchema(ds, SchemaType.Source, "archivePuChaB");
                da.Fill(ds, "archivePuChaB");
                DataTable mydt = ds.Tables["archivePuChaB"];
                // When the table is empty, ConvertToModel is skipped and dtList stays empty.
                if (mydt.Rows.Count > 0)    //判断记录集的对象是否大于0
                {
                    //将记录集转换为相应的对象集合
                    dtList = dtToList.ConvertToModel(mydt);
                }
                // Marks every loaded row as unchanged, so the DataSet holds no pending inserts.
                ds.AcceptChanges();
                da.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Runs whether the fill succeeded or threw; the state check closes the connection
                // only if Open actually succeeded.
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
            return dtList;
        }

        /// <summary>
        /// 查询前20条档案接收视图记录
        /// </summary>
        /// <returns></returns>
        public DataSet QueryPuChaList1()
        {
            // The method returns this DataSet instead of a model list.
            DataSet ds = new DataSet();
            string strSql = @"SELECT Id,ArchivesName,ArchivesCode,FondsName,FondsNo,DosCatalogNo,DosNo,DosName,StartTime,TermTime,DocCount,PageCount,HasDocCat,HasDocEleCat,DosStatus,Digitization,Micromation,NeedTran,IsOpen,IsWar,ReMark,Field1,Field2,Field3,Field4,Field5,CityCode,ProvinceId,IsExport,RecordStatus,RecordDate FROM archivePuChaB";
            // The limit clause caps the result at 20 rows; because there is no ORDER BY, SQLite
            // does not guarantee which 20 rows come back.
            strSql = @"SELECT * FROM archivePuChaB limit 20;";
            SQLiteConnection con = sqlhelper.GetConn();
            string fileString = System.Configuration.ConfigurationManager.AppSettings["totalsqlite"];
            // As in QueryPuChaList, the statement runs on a connection built from the totalsqlite
            // setting, not on the one from GetConn.
            con = new SQLiteConnection(fileString);
            try
            {
                con.Open();
                SQLiteDataAdapter da = new SQLiteDataAdapter(strSql, con);
                SQLiteCommandBuilder cb = new SQLiteCommandBuilder(da);
                ds = new DataSet();
                // Inside the returned DataSet the table is named archivePuChaB, so callers must
                // look it up under that name.
                da.FillSchema(ds, SchemaType.Source, "archivePuChaB");
                da.Fill(ds, "archivePuChaB");
                DataTable mydt = ds.Tables["archivePuChaB"];
                ds.AcceptChanges();
                da.Dispose();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (con != null && con.State == ConnectionState.Open)
                {
                    con.Close();
                }
            }
            // On an empty table the DataSet still contains an archivePuChaB table, just with no
            // rows.
            return ds;
        }



        /// <summary>
        /// 插入部门B段相关数据
        /// </summary>
        /// <param name="archivePuChaBModel">档案接收记录</param>
        /// <returns></returns>
        public bool InsertArchivePuChaB(ArchivePuChaBModle archivePuChaBModel)
        {
            bool flag = false;
            int value = 0;
            // Lists 30 columns; RecordDate, which the query methods read, is not supplied here, so
            // SQLite stores that column's default or NULL.
            string strSql = "INSERT INTO archivePuChaB(Id,ArchivesName,ArchivesCode,FondsName,FondsNo,DosCatalogNo,DosNo,DosName,StartTime,TermTime,DocCount,PageCount,HasDocCat,HasDocEleCat,DosStatus,Digitization,Micromation,NeedTran,IsOpen,IsWar,ReMark,Field1,Field2,Field3,Field4,Field5,CityCode,ProvinceId,IsExport,RecordStatus) values(@Id,@ArchivesName,@ArchivesCode,@FondsName,@FondsNo,@DosCatalogNo,@DosNo,@DosName,@StartTime,@TermTime,@DocCount,@PageCount,@HasDocCat,@HasDocEleCat,@DosStatus,@Digitization,@Micromation,@NeedTran,@IsOpen,@IsWar,@ReMark,@Field1,@Field2,@Field3,@Field4,@Field5,@CityCode,@ProvinceId,@IsExport,@RecordStatus)";
            // SQLite binds these parameters by name, so each name must match a placeholder in
            // strSql exactly, while their order in the array does not matter.
            SQLiteParameter[] parameters ={  new SQLiteParameter("@Id", archivePuChaBModel.Id),
                                               new SQLiteParameter("@ArchivesName",archivePuChaBModel.ArchivesName),
                                               new SQLiteParameter("@ArchivesCode", archivePuChaBModel.ArchivesCode),
                                               new SQLiteParameter("@FondsName", archivePuChaBModel.FondsName),
                                              new SQLiteParameter("@FondsNo", archivePuChaBModel.FondsNo),
                                              new SQLiteParameter("@DosCatalogNo", archivePuChaBModel.DosCatalogNo),
                                              new SQLiteParameter("@DosNo", archivePuChaBModel.DosNo),
                                              new SQLiteParameter("@DosName", archivePuChaBModel.DosName),
                                              new SQLiteParameter("@StartTime", archivePuChaBModel.StartTime),
                                               new SQLiteParameter("@TermTime", archivePuChaBModel.TermTime),
                                              new SQLiteParameter("@DocCount", archivePuChaBModel.DocCount),
                                              new SQLiteParameter("@PageCount", archivePuChaBModel.PageCount),
                                              new SQLiteParameter("@HasDocCat", archivePuChaBModel.HasDocCat),
                                              new SQLiteParameter("@HasDocEleCat", archivePuChaBModel.HasDocEleCat),
                                              new SQLiteParameter("@DosStatus", archivePuChaBModel.DosStatus),
                                               new SQLiteParameter("@Digitization", archivePuChaBModel.Digitization),
                                               new SQLiteParameter("@Micromation", archivePuChaBModel.Micromation),
                                               new SQLiteParameter("@NeedTran",archivePuChaBModel.NeedTran),
                                              new SQLiteParameter("@IsOpen", archivePuChaBModel.IsOpen),
                                              new SQLiteParameter("@IsWar", archivePuChaBModel.IsWar),
                                              new SQLiteParameter("@ReMark", archivePuChaBModel.ReMark),
                                              new SQLiteParameter("@Field1", archivePuChaBModel.Field1),
                                              new SQLiteParameter("@Field2", archivePuChaBModel.Field2),
                                              new SQLiteParameter("@Field3", archivePuChaBModel.Field3),
                                               new SQLiteParameter("@Field4", archivePuChaBModel.Field4),
                                               new SQLiteParameter("@Field5", archivePuChaBModel.Field5),
                                               new SQLiteParameter("@CityCode", archivePuChaBModel.CityCode),
                                               new SQLiteParameter("@ProvinceId", archivePuChaBModel.ProvinceId),
                                              new SQLiteParameter("@IsExport", archivePuChaBModel.IsExport),
                                              new SQLiteParameter("@RecordStatus", archivePuChaBModel.RecordStatus)};

            // ExecuteNonQuery returns the number of affected rows; one inserted row gives 1, which
            // sets flag to true, and 0 leaves it false.
            value = sqlhelper.ExecuteNonQuery(strSql, parameters, CommandType.Text);
            if (value > 0)
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// 批量插入部门B段相关数据
        /// </summary>
        /// <param name="modelList">档案接收记录集合</param>
        /// <returns></returns>
        public bool InsertArchivePuChaBs(List<ArchivePuChaBModle> modelList)
        {
            bool flag = false;
            int value = 0;
            // The transaction is started on the connection from GetConn and disposed when the
            // method exits; disposing it before Commit, for example after an insert throws, rolls
            // it back.
            SQLiteConnection conn = sqlhelper.GetConn();
            using SQLiteTransaction tx = conn.BeginTransaction();
            // Each model is inserted by its own ExecuteNonQuery call, with the same statement text
            // and a fresh parameter array for every row.
            for (int i = 0; i < modelList.Count; i++)
            {
                ArchivePuChaBModle archivePuChaBModel = modelList[i];
                string strSql = "INSERT INTO archivePuChaB(Id,ArchivesName,ArchivesCode,FondsName,FondsNo,DosCatalogNo,DosNo,DosName,StartTime,TermTime,DocCount,PageCount,HasDocCat,HasDocEleCat,DosStatus,Digitization,Micromation,NeedTran,IsOpen,IsWar,ReMark,Field1,Field2,Field3,Field4,Field5,CityCode,ProvinceId,IsExport,RecordStatus) values(@Id,@ArchivesName,@ArchivesCode,@FondsName,@FondsNo,@DosCatalogNo,@DosNo,@DosName,@StartTime,@TermTime,@DocCount,@PageCount,@HasDocCat,@HasDocEleCat,@DosStatus,@Digitization,@Micromation,@NeedTran,@IsOpen,@IsWar,@ReMark,@Field1,@Field2,@Field3,@Field4,@Field5,@CityCode,@ProvinceId,@IsExport,@RecordStatus)";
                SQLiteParameter[] parameters ={  new SQLiteParameter("@Id", archivePuChaBModel.Id),
                                               new SQLiteParameter("@ArchivesName",archivePuChaBModel.ArchivesName),
                                               new SQLiteParameter("@ArchivesCode", archivePuChaBModel.ArchivesCode),
                                               new SQLiteParameter("@FondsName", archivePuChaBModel.FondsName),
                                              new SQLiteParameter("@FondsNo", archivePuChaBModel.FondsNo),
                                              new SQLiteParameter("@DosCatalogNo", archivePuChaBModel.DosCatalogNo),
                                              new SQLiteParameter("@DosNo", archivePuChaBModel.DosNo),
                                              new SQLiteParameter("@DosName", archivePuChaBModel.DosName),
                                              new SQLiteParameter("@StartTime", archivePuChaBModel.StartTime),
                                               new SQLiteParameter("@TermTime", archivePuChaBModel.TermTime),
                                              new SQLiteParameter("@DocCount", archivePuChaBModel.DocCount),
                                              new SQLiteParameter("@PageCount", archivePuChaBModel.PageCount),
                                              new SQLiteParameter("@HasDocCat", archivePuChaBModel.HasDocCat),
                                              new SQLiteParameter("@HasDocEleCat", archivePuChaBModel.HasDocEleCat),
                                              new SQLiteParameter("@DosStatus", archivePuChaBModel.DosStatus),
                                               new SQLiteParameter("@Digitization", archivePuChaBModel.Digitization),
                                               new SQLiteParameter("@Micromation", archivePuChaBModel.Micromation),
                                               new SQLiteParameter("@NeedTran",archivePuChaBModel.NeedTran),
                                              new SQLiteParameter("@IsOpen", archivePuChaBModel.IsOpen),
                                              new SQLiteParameter("@IsWar", archivePuChaBModel.IsWar),
                                              new SQLiteParameter("@ReMark", archivePuChaBModel.ReMark),
                                              new SQLiteParameter("@Field1", archivePuChaBModel.Field1),
                                              new SQLiteParameter("@Field2", archivePuChaBModel.Field2),
                                              new SQLiteParameter("@Field3", archivePuChaBModel.Field3),
                                               new SQLiteParameter("@Field4", archivePuChaBModel.Field4),
                                               new SQLiteParameter("@Field5", archivePuChaBModel.Field5),
                                               new SQLiteParameter("@CityCode", archivePuChaBModel.CityCode),
                                               new SQLiteParameter("@ProvinceId", archivePuChaBModel.ProvinceId),
                                              new SQLiteParameter("@IsExport", archivePuChaBModel.IsExport),
                                              new SQLiteParameter("@RecordStatus", archivePuChaBModel.RecordStatus)};
                // value is overwritten on every pass, so after the loop it holds only the count
                // from the last insert.
                value = sqlhelper.ExecuteNonQuery(strSql, parameters, CommandType.Text);
            }
            // Commit is reached only when every insert in the loop returned without throwing.
            tx.Commit();
            // An empty list never enters the loop, so value stays 0 and the method returns false;
            // for three models whose last insert affects 1 row, the method returns true.
            if (value > 0)
            {
                flag = true;
            }
            return flag;
        }

        #endregion
    }
}
