/*
 * Thin pass-through over one PrintPagesDal created in the constructor, for print-page records
 * looked up by project number or city name.
 */
using System.Collections.Generic;
using Model;
using SqlServerDAL;

namespace BLL
{
    public class PrintPagesBll
    {
        PrintPagesDal dal;
        public PrintPagesBll()
        {
            dal = new PrintPagesDal();
        }
        public List<CityModel> QueryByXmmx()
        {
            return dal.QueryByXmmx();

        }

        public bool InsertModel(PrintPagesModel model)
        {
            return dal.InsertModel(model);
        }

        public PrintPagesModel QueryPagesByXmbh(string xmbh)
        {
            return dal.QueryPagesByXmbh(xmbh);
        }

        public List<string> QueryXmbhByCityName(string CityName)
        {
            return dal.QueryXmbhByCityName(CityName);
        }
    }
}
