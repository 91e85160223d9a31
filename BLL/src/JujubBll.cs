/*
 * Read-only queries for archives and jujib records. Each method creates a new data-access object
 * for the call and returns its list unchanged.
 */
using System.Collections.Generic;
using Model;
using SqlServerDAL;

namespace BLL
{
    public class JujubBLL
    {
        //查询所有档号
        public List<ArchiveModel> QueryAllArchive()
        {
            JujibDal jujibdal = new JujibDal();
            return jujibdal.QueryAllArchive();
        }

        //查询所有局
        public List<jujibModel> QueryAllJu()
        {
            JujibDal jujibdal = new JujibDal();
            return jujibdal.QueryAllJu();
        }

        public List<jujibModel> QueryJuById(string provinceid)
        {
            JujibDal jujibdal = new JujibDal();
            return jujibdal.QueryJuById(provinceid);
        }

        /// <summary>
        /// Archive lookups by province go through ArchivesDal rather than JujibDal.
        /// </summary>
        public List<ArchiveModel> QueryArchiveByProvinceID(string provinceid)
        {
            ArchivesDal archivesdal = new ArchivesDal();
            return archivesdal.QueryArchiveByProvinceID(provinceid);
        }

        public List<jujibModel> QueryJuByParent(string parent)
        {
            JujibDal jujibdal = new JujibDal();
            return jujibdal.QueryJuByParent(parent);
        }
    }
}
