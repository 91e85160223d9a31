/*
 * Builds reporting queries over post-evaluation data, mostly on the V_AfterpjProvince view and on
 * afterpj joined through archive to jujib. Most methods turn caller-chosen field names and value
 * lists into an SQL WHERE clause by text concatenation. The value lists are placed in fixed
 * positions, so the field list must name its filters in that same order. Each method creates its
 * own SqlHelper and converts the result table with TBToList. Dates are reduced to a year by taking
 * the first four characters of atime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace SqlServerDAL
{
    /// <summary>
    /// Keeps no fields. Every method creates its own helper and converter.
    /// </summary>
    public class AfterpjProvinceDal
    {

        /// <summary>
        /// 后评估
        /// </summary>
        /// <returns></returns>      
        public List<Model.V_AfterpjProvinceModel> GroupQueryAllAfterDetail()
        {
            TBToList<Model.V_AfterpjProvinceModel> toList = new TBToList<Model.V_AfterpjProvinceModel>();
            List<Model.V_AfterpjProvinceModel> provinceList;
            DataTable dt = new DataTable();
            string sql = "";
            // Counts rows (non-null pcode) and sums sjje for psbj 0 and 1, grouped by city,
            // four-character year and psbj. Each result row is therefore one city, one year and
            // one flag value.
            sql = "select cityname,substr(atime,0,5) as year,psbj,COUNT(pcode)as projectnum,SUM(sjje)as totalmoney from V_AfterpjProvince  "
                + "where psbj in(0,1) GROUP BY cityname,substr(atime,0,5) ,psbj";
            // A new SqlHelper for this call only. This query takes no parameters.
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            provinceList = toList.ConvertToModel(dt);
            return provinceList;
        }

        /// <summary>
        /// 后评统计    作用：统计预算和结算
        /// </summary>
        /// <param name="ziduan">字段</param>
        /// <param name="shenglist">省级名称</param>
        /// <param name="year">年份</param>
        /// <returns></returns>
        public List<Model.V_AfterpjProvinceModel> AfterProGroupQuery(List<string> ziduan, List<string> shenglist, List<string> year)
        {
            // Quotes each province name, doubling embedded single quotes, and joins them with
            // commas. For example ["X","Y"] becomes 'X','Y'. The year list below is built the same
            // way.
            string strSheng = "'";
            for (int i = 0; i < shenglist.Count; i++)
            {
                if (i == shenglist.Count - 1)
                {
                    strSheng = strSheng + shenglist[i].Replace("'", "''") + "'";
                }
                else
                {
                    strSheng = strSheng + shenglist[i].Replace("'", "''") + "','";
                }
            }

            string strYear = "'";
            for (int i = 0; i < year.Count; i++)
            {
                if (i == year.Count - 1)
                {
                    strYear = strYear + year[i].Replace("'", "''") + "'";
                }
                else
                {
                    strYear = strYear + year[i].Replace("'", "''") + "','";
                }
            }

            // The province list is stored first and the year list second, so ziduan must name its
            // fields in that order, using column names of t3.
            List<string> ziduanduizhao = new List<string>();
            if (shenglist.Count > 0)
            {
                ziduanduizhao.Add(strSheng);
            }
            if (year.Count > 0)
            {
                ziduanduizhao.Add(strYear);
            }

            TBToList<Model.V_AfterpjProvinceModel> toList1 = new TBToList<Model.V_AfterpjProvinceModel>();
            List<Model.V_AfterpjProvinceModel> provinceList;
            DataTable dt = new DataTable();
            string sql = "";

            // A single filter field is matched against the first stored list.
            if (ziduan.Count == 1)
            {
                string ziduan1 = ziduan[0];
                string duizhao1 = ziduanduizhao[0];
                // From the inside out: afterpj rows are given a year from atime, sjje is renamed
                // sqje and pjje is renamed jyje. A LEFT JOIN to archive on aID = acode adds
                // citycode, and a LEFT JOIN to jujib on citycode adds juname and jucode. Unmatched
                // rows are kept with nulls. The outer query filters, then counts projects and sums
                // both amounts per bureau, year and remark, sorted by jucode descending.
                sql = " SELECT " +
                    "	t3.jucode as jucode, " +
                    "	t3.juname as juname,  " +
                    " t3.year as year,  " +
                    " t3.remark as remark, " +
                    " COUNT(t3.aname) AS projectNum, " +
                    " SUM(t3.sqje) as totalmoney, " +
                    " sum (t3.jyje) as jyje " +
                    "FROM " +
                    "	( " +
                    "	SELECT " +
                    "	t2.*, " +
                    "	ju.aname AS juname, " +
                    "	ju.id  as jucode " +
                    "FROM " +
                    "	( " +
                    "	SELECT " +
                    "	t1.*, " +
                    "	ar.citycode" +
                    "	FROM " +
                    "	(" +
                    "SELECT " +
                    "	t.proId, " +
                    "	t. YEAR, " +
                    "	t.remark," +
                    "	t.aID, " +
                    "	t.aname, " +
                    "	t.sqje, " +
                    "	t.jyje " +
                    "FROM " +
                    "	( " +
                    "	SELECT " +
                    "		t1.provinceid AS proId, " +
                    "		Substr(atime,0,5) AS YEAR, " +
                    "	t1.remark, " +
                    "		t1.aname,t1.sjje AS sqje, " +
                    "	t1.pjje AS jyje,t1.aID " +
                    "	FROM " +
                    "		afterpj t1" +
                    "		) t " +
                    "	) t1  " +
                    "	LEFT JOIN archive ar ON t1.aID = ar.acode " +
                    "	) t2 " +
                    "LEFT JOIN jujib ju ON t2.citycode = ju.Id " +
                    ") t3  WHERE " + ziduan1 + " in(" + duizhao1 + ")  " +
                    "GROUP BY  t3.jucode,t3.juname,t3.year,t3.remark ORDER BY jucode DESC";
            }
            else if (ziduan.Count == 2)
            {
                // Two fields: the first is matched against the province list and the second
                // against the year list.
                string ziduan1 = ziduan[0];
                string ziduan2 = ziduan[1];
                string duizhao1 = ziduanduizhao[0];
                string duizhao2 = ziduanduizhao[1];
                // Same nested query as the single-field case, with both IN filters joined by and.
                sql = " SELECT " +
                    "	t3.jucode as jucode, " +
                    "	t3.juname as juname,  " +
                    " t3.year as year,  " +
                    " t3.remark as remark, " +
                    " COUNT(t3.aname) AS projectNum, " +
                    " SUM(t3.sqje) as totalmoney, " +
                    " sum (t3.jyje) as jyje " +
                    "FROM " +
                    "	( " +
                    "	SELECT " +
                    "	t2.*, " +
                    "	ju.aname AS juname, " +
                    "	ju.id  as jucode " +
                    "FROM " +
                    "	( " +
                    "	SELECT " +
                    "	t1.*, " +
                    "	ar.citycode" +
                    "	FROM " +
                    "	(" +
                    "SELECT " +
                    "	t.proId, " +
                    "	t. YEAR, " +
                    "	t.remark," +
                    "	t.aID, " +
                    "	t.aname, " +
                    "	t.sqje, " +
                    "	t.jyje " +
                    "FROM " +
                    "	( " +
                    "	SELECT " +
                    "		t1.provinceid AS proId, " +
                    "		Substr(atime,0,5) AS YEAR, " +
                    "	t1.remark, " +
                    "		t1.aname,t1.sjje AS sqje, " +
                    "	t1.pjje AS jyje,t1.aID " +
                    "	FROM " +
                    "		afterpj t1" +
                    "		) t " +
                    "	) t1  " +
                    "	LEFT JOIN archive ar ON t1.aID = ar.acode " +
                    "	) t2 " +
                    "LEFT JOIN jujib ju ON t2.citycode = ju.Id " +
                    ") t3 WHERE " + ziduan1 + " in (" + duizhao1 + ") and " + ziduan2 + " in (" + duizhao2 + ") " +
                    "GROUP BY t3.jucode,t3.juname,t3.year,t3.remark ORDER BY jucode DESC";
            }
            // Only one or two fields produce a statement. Any other count leaves sql as "".
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            provinceList = toList1.ConvertToModel(dt);
            return provinceList;
        }

        /// <summary>      
        /// 后评统计   作用:查询局的预算和结算明细
        /// </summary> 
        /// <param name="afterinfo">局信息</param>
        /// <param name="year">年份</param>
        /// <returns></returns>
        public List<Model.V_AfterpjProvinceModel> AfterDetailGroupQuery(Model.V_AfterpjProvinceModel afterinfo, List<string> year)
        {
            TBToList<Model.V_AfterpjProvinceModel> toList1 = new TBToList<Model.V_AfterpjProvinceModel>();
            List<Model.V_AfterpjProvinceModel> provinceList;
            DataTable dt = new DataTable();
            string sql = "";
            SQLiteParameter[] parameter =
            {
            };
            // Same nesting as AfterProGroupQuery, without grouping. sqje is returned as sjje, and
            // the archive name as archivename. The bureau name is bound as @juname instead of
            // being written into the text.
            sql = " SELECT * " +
                        "FROM ( " +
                        "SELECT " +
                        " t2.*, " +
                        " ju.aname AS juname " +
                        " FROM ( " +
                        "SELECT " +
                        "t1.*, " +
                        "ar.citycode,ar.aname as archivename" +
                        " FROM ( " +
                        " SELECT t.proId,t.[year],t.remark, t.aID, t.aname, t.sqje as sjje,t.jyje " +
                        " FROM( " +
                        "SELECT t1.provinceid AS proId,substr(atime,0,5) AS [year],t1.remark,t1.aname,t1.sjje AS sqje, t1.pjje AS jyje,t1.aID" +
                        " FROM afterpj t1)t) t1 " +
                        "LEFT JOIN archive ar ON t1.aID = ar.acode) t2 " +
                        "LEFT JOIN jujib ju ON t2.citycode = ju.Id)t3 " +
                        "WHERE t3.juname=@juname ";
            // The year filter and the ORDER BY aID DESC are added only when years are given. With
            // none, every year is returned in no set order.
            if (year.Count > 0)
            {
                sql = sql + " And year in ('";
                string strYear = "";
                for (int i = 0; i < year.Count; i++)
                {
                    strYear = strYear + year[i].Replace("'", "''") + "','";
                }
                // Drops the trailing comma and quote. For ["2020","2021"] the loop gives
                // 2020','2021',' and this cut leaves 2020','2021', which with the opening ('
                // produces ('2020','2021').
                strYear = strYear.Substring(0, strYear.Length - 2);
                sql = sql + strYear + ") ORDER BY aID DESC";
            }
            // Replaces the empty parameter array so that @juname is bound to afterinfo.Juname.
            parameter = new SQLiteParameter[]{
                                new SQLiteParameter("@juname",afterinfo.Juname),
                            };
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameter, CommandType.Text);
            provinceList = toList1.ConvertToModel(dt);
            return provinceList;
        }

        /// <summary>
        /// 后评估
        /// </summary>
        /// <returns></returns>      
        public List<Model.V_AfterpjProvinceModel> queryAfterAllDetail()
        {
            TBToList<Model.V_AfterpjProvinceModel> toList = new TBToList<Model.V_AfterpjProvinceModel>();
            DataTable dt = new DataTable();
            // Lists projects with psbj 0 or 1. Grouping by every selected column collapses rows
            // that are identical in all six values.
            string sql = "select cityname,archivename,aname,substr(atime,0,5) as year,psbj,sjje "+
                "from V_AfterpjProvince where psbj in (0,1) GROUP BY cityname,aname,archivename,substr(atime,0,5),psbj,sjje";
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            List<Model.V_AfterpjProvinceModel> provinceList = toList.ConvertToModel(dt);
            return provinceList;
        }
        /// <summary>
        /// 后评统计 作用：统计档案展示
        /// </summary>
        /// <param name="ziduan"></param>
        /// <param name="shenglist"></param>
        /// <param name="year"></param>
        /// <param name="resultlist"></param>
        /// <returns></returns>
        public List<Model.V_AfterpjProvinceModel> frmAfterDetailGroupQuery(List<string> ziduan, List<string> shenglist, List<string> year, List<int> resultlist)
        {
            string strSheng = "'";
            for (int i = 0; i < shenglist.Count; i++)
            {
                if (i == shenglist.Count - 1)
                {
                    strSheng = strSheng + shenglist[i].Replace("'", "''") + "'";
                }
                else
                {
                    strSheng = strSheng + shenglist[i].Replace("'", "''") + "','";
                }
            }
        
            string strYear = "'";
            for (int i = 0; i < year.Count; i++)
            {
                if (i == year.Count - 1)
                {
                    strYear = strYear + year[i].Replace("'", "''") + "'";
                }
                else
                {
                    strYear = strYear + year[i].Replace("'", "''") + "','";
                }
            }
            // Review results are integers and are joined without quotes. For example [0,1] gives
            // 0,1.
            string strResult = "";
            for (int i = 0; i < resultlist.Count; i++)
            {
                if (i == resultlist.Count - 1)
                {
                    strResult = strResult + resultlist[i];
                }
                else
                {
                    strResult = strResult + resultlist[i] + ",";
                }
            }
            // Positions run province, year, result, keeping only the non-empty lists. ziduan must
            // name its fields in that same order, for example ["cityname","psbj"] when only
            // provinces and results are given.
            List<string> ziduanduizhao = new List<string>();
            if (shenglist.Count > 0)
            {
                ziduanduizhao.Add(strSheng);
            }
            if (year.Count > 0)
            {
                ziduanduizhao.Add(strYear);
            }
            if (resultlist.Count > 0)
            {
                ziduanduizhao.Add(strResult);
            }
            TBToList<Model.V_AfterpjProvinceModel> toList1 = new TBToList<Model.V_AfterpjProvinceModel>();
            List<Model.V_AfterpjProvinceModel> provinceList;
            DataTable dt = new DataTable();
            string sql = "";
            if (ziduan.Count == 1)
            {
                string ziduan1 = ziduan[0];
                string duizhao1 = ziduanduizhao[0];
                // When the filter itself is psbj, the caller's values decide which flags appear.
                // Otherwise the psbj in (0,1) default is added.
                if (ziduan1 == "psbj")
                {
                    sql = "select cityname,archivename,aname, substr(atime,0,5) as year,psbj,sjje "
                        + "from V_AfterpjProvince WHERE " + ziduan1 + " in(" + duizhao1 + ") GROUP BY cityname,aname,archivename,substr(atime,0,5),psbj,sjje";
                }
                else
                {
                    sql = "select cityname,archivename,aname,substr(atime,0,5) as year,psbj,sjje "
                        + "from V_AfterpjProvince WHERE " + ziduan1 + " in (" + duizhao1 + ") and psbj in (0,1) GROUP BY cityname,psbj,aname,archivename,substr(atime,0,5),sjje";
                }

            }
            else if (ziduan.Count == 2)
            {
                string ziduan1 = ziduan[0];
                string ziduan2 = ziduan[1];
                string duizhao1 = ziduanduizhao[0];
                string duizhao2 = ziduanduizhao[1];
                // If either field is psbj, no default psbj filter is added. For
                // ["cityname","psbj"] with ["'A'","1"], the WHERE clause is cityname in('A') and
                // psbj in(1).
                if (ziduan1 == "psbj" || ziduan2 == "psbj")
                {
                    sql = "select cityname,archivename,aname,substr(atime,0,5) as year,psbj,sjje "
                         + "from V_AfterpjProvince WHERE " + ziduan1 + " in(" + duizhao1 + ")and " + ziduan2 + " in(" + duizhao2 + ") GROUP BY cityname,aname,archivename, substr(atime,0,5),psbj,sjje";
                }
                else
                {
                    sql = "select cityname,archivename,aname,substr(atime,0,5) as year,psbj,sjje "
                          + "from V_AfterpjProvince WHERE " + ziduan1 + " in(" + duizhao1 + ")and " + ziduan2 + " in(" + duizhao2 + ") and psbj in (0,1) GROUP BY cityname,aname,archivename,substr(atime,0,5),psbj,sjje";
                }
            }
            else if (ziduan.Count == 3)
            {
                string ziduan1 = ziduan[0];
                string ziduan2 = ziduan[1];
                string ziduan3 = ziduan[2];
                string duizhao1 = ziduanduizhao[0];
                string duizhao2 = ziduanduizhao[1];
                string duizhao3 = ziduanduizhao[2];
                // The same rule with three fields: the psbj default is added only when none of
                // them is psbj.
                if (ziduan1 == "psbj" || ziduan2 == "psbj" || ziduan3 == "psbj")
                {
                    sql = "select cityname,archivename,aname,substr(atime,0,5) as year,psbj,sjje  "
                            + "from V_AfterpjProvince where " + ziduan1 + " in(" + duizhao1 + ") and " + ziduan2 + " in(" + duizhao2 + ")and " + ziduan3 + " in(" + duizhao3 + ") GROUP BY cityname,aname,archivename,substr(atime,0,5),psbj,sjje";
                }
                else
                {
                    sql = "select cityname,archivename,aname,substr(atime,0,5) as year,psbj,sjje from V_AfterpjProvince where " + ziduan1 + " in(" + duizhao1 + ")and " + ziduan2 + " in(" + duizhao2 + ")and " + ziduan3 + " in(" + duizhao3 + ")  and psbj in (0,1) GROUP BY cityname,aname,archivename,substr(atime,0,5),psbj,sjje";
                }
            }
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            provinceList = toList1.ConvertToModel(dt);
            return provinceList;
        }

        /// <summary>
        /// 通过市级项目编号获取案卷信息
        /// </summary>
        /// <param name="pcode"></param>
        /// <returns></returns>
        public List<Model.ArchiveModel> QueryArchiveByPcode(string pcode)
        {
            TBToList<Model.ArchiveModel> toList = new TBToList<Model.ArchiveModel>();
            // substr(acode,0,4) yields the first three characters of acode, so this returns
            // archives whose code starts with a three-character pcode. For example pcode 123
            // matches acode 123456.
            string sql = "select * from archive where substr(acode,0,4)=@pcode";
            SQLiteParameter[] parameters =
            {
                new SQLiteParameter("@pcode", pcode)
            };
            DataTable dt = new DataTable();
            SqlHelper sqlhelper = new SqlHelper();
            dt = sqlhelper.ExecuteQuery(sql, parameters, CommandType.Text);
            List<Model.ArchiveModel> grantlist = toList.ConvertToModel(dt);
            return grantlist;
        }
    }
}
