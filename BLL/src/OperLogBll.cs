/*
 * Writes and reads operation log entries, creating a new OperlogDal for each call; the query
 * methods return DataTables straight from the DAL, filtered by time range and optionally by log
 * type.
 */
using Model;
using SqlServerDAL;
using System.Data;

namespace BLL
{
    public class OperLogBLL
    {
         public bool Insertlog(OperlogModel loginfo)
        {
            OperlogDal logdal = new OperlogDal();
            return logdal.Insert(loginfo);

        }

         /// <summary>
         /// The start and end times are passed on as unchanged strings, so their format must be
         /// whatever OperlogDal expects.
         /// </summary>
         public DataTable QueryLogBytime(string strattime, string endtime)
         {
             OperlogDal logdal = new OperlogDal();
             return logdal.QueryLogBytime(strattime, endtime); 
         }

         public DataTable QueryLogBytimeType(string strattime, string endtime, string logtype)
         {
             OperlogDal logdal = new OperlogDal();
             return logdal.QueryLogBytimeType(strattime, endtime, logtype);
         }

         public DataTable QueryAllConent()
         {
             OperlogDal logdal = new OperlogDal();
             return logdal.QueryAllConent();
         }

    }
}
