/*
 * Business layer over ImportantFileDal for important-file records grouped by year, with one DAL
 * instance created in the constructor and reused by every call.
 */
using System.Collections.Generic;
using Model;
using SqlServerDAL;

namespace BLL
{
    public class ImportantFileBll
    {
        ImportantFileDal importantDal;
        public ImportantFileBll()
        {
            importantDal = new ImportantFileDal();
        }

        public List<ImportantFileModel> QueryFileByyear(string year)
        {
            return importantDal.QueryFileByYear(year);
        }

        public bool IsXmbhExit(string xmbh)
        {
            return importantDal.IsXmbhExit(xmbh);
        }

        /// <summary>
        /// Saves by year: if any record already exists for filemodel.Year it updates, otherwise it
        /// inserts, so a second save for the same year takes the update path instead of adding a
        /// row.
        /// </summary>
        public bool SaveFile(ImportantFileModel filemodel)
        {
            bool isSaveOk = false;
            List<ImportantFileModel> filemodellist = new List<ImportantFileModel>();
            filemodellist = importantDal.QueryFileByYear(filemodel.Year);
            if (filemodellist.Count>0)
            {
                isSaveOk = importantDal.UpdateFile(filemodel);
            }
            else
            {
                isSaveOk = importantDal.Insert(filemodel);
            }
            return isSaveOk;
            
        }

        public bool DeleteImportantFile(string importantFileYear)
        {
            return importantDal.DeleteImportantFile(importantFileYear);
        }
    }
}
