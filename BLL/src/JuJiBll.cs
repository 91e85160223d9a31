/*
 * Looks up JuJi records by acode through a new JuJiDal on each call.
 */
using System.Collections.Generic;
using Model;
using SqlServerDAL;

namespace BLL
{
    public class JuJiBLL
    {
        public List<JuJiModel> QueryJuJiByAcode(string acode)
        {
            JuJiDal jujidal = new JuJiDal();
            return jujidal.QueryJuJiByAcode(acode);
        }
    }
}
