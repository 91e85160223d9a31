/*
 * Saves project detail models, choosing insert or update depending on whether the project number
 * already exists.
 */
using Model;
using SqlServerDAL;

namespace BLL
{
    public class ProjectAccess
    {
        XmmxDal xmmxdal = new XmmxDal();
        public bool Insert(XmmxModel WordEntity)
        {
            // Existence is checked by Xmbh: new projects go through WordUtil.InsertWordInfo, and
            // existing ones through xmmxdal.UpdateByID.
            if (!xmmxdal.IsExistXmmx(WordEntity.Xmbh))
            {
                return WordUtil.InsertWordInfo(WordEntity);
            }
             else
            {
                return xmmxdal.UpdateByID(WordEntity);
            }
        }

      

        public bool updateApplySave(XmmxModel WordEntity)
        {
            return WordUtil.UpdateByID(WordEntity);
        }
    }
}
