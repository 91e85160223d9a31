/*
 * Reads project and funding summaries from a SQLite database and returns them as lists of
 * V_ProjectCollectModel or V_ProjectCityModel rows. Lookups by a single key bind their values as
 * SQLiteParameter objects. The grouped and filtered reports instead build SQL text by hand: each
 * filter list becomes a comma-separated, single-quoted IN list through EscapeSql, and column names
 * given by the caller are passed through QuoteIdentifier. Several reports combine per-year rows of
 * the xmmx table with rows from afterpj, either in one UNION or as a second query whose rows are
 * appended and re-sorted in memory. Every result goes through SqlHelper.ExecuteQuery and then
 * TBToList.ConvertToModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using Model;
namespace SqlServerDAL
{
    public class ProjectCollectDal
    {
        /// <summary>
        /// Shared helper for most methods here; GroupQueryNew, GroupQuery, GroupQueryDetail and
        /// QueryAllXMMX create their own SqlHelper instead of using this one.
        /// </summary>
        private SqlHelper sqlhelper = new SqlHelper();

        /// <summary>
        /// Doubles every single quote so the value can sit between single quotes in SQL text, e.g.
        /// it's becomes it''s. Callers add the surrounding quotes themselves. A null input returns
        /// null, and C# string concatenation then treats it as empty.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Quotes each dot-separated part as a double-quoted SQLite identifier, so t4.year becomes
        /// "t4"."year", and a double quote inside a part is doubled. Later Contains checks in
        /// GroupQuery see this quoted form.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return string.Join(".", name.Split('.').Select(part => "\"" + part.Replace("\"", "\"\"") + "\""));
        }
        /// <summary>
        /// 根据档案馆归属地查询
        /// </summary>
        /// <param name="sheng">归属地集合</param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> GroupQuery(List<string> sheng, List<string> year, List<string> protype)
        {
            return null;
        }
        /// <summary>
        /// 按区域及项目种类查询
        /// </summary>
        /// <param name="projectcollectmodel"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> QueryByProAndPjType(SpauthorModel projectcollectmodel)
        {
            TBToList<V_ProjectCollectModel> toobjectlist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> projectcollect = null;
            DataTable dt = new DataTable();
            // Both keys are bound as parameters rather than spliced into the text; the rows of
            // V_ProjectCollect matching both pcode and pjcode are handed to ConvertToModel.
            string sql = "select * from V_ProjectCollect where  pcode = @pcode and pjcode = @pjcode";
            SQLiteParameter[] parm = { new SQLiteParameter("@pcode", projectcollectmodel.ProCode), new SQLiteParameter("@pjcode", projectcollectmodel.Pjcode) };
            dt = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            projectcollect = toobjectlist.ConvertToModel(dt);
            return projectcollect;
        }

        /// <summary>
        /// Per-archive, per-year funding summary. Only sheng and year take part in the query below:
        /// sheng filters on archive code ar.acode, and year filters on the four-character year.
        /// </summary>
        public List<V_ProjectCollectModel> GroupQueryNew(List<string> ziduan, List<string> sheng, List<string> year, List<string> protype)
        {
            // Builds a quoted IN list. For sheng = [a, b] the loop yields 'a','b', and for a
            // single item it yields 'a'. An empty list leaves only the opening quote, which the
            // WHERE clause below tests for to drop that filter.
            string strSheng = "'";
            for (int i = 0; i < sheng.Count; i++)
            {
                if (i == sheng.Count - 1)
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "'";
                }
                else
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "','";
                }
            }
            // Same pattern for years; the items are later compared with the first four characters
            // of sqrq, so they should look like 2019.
            string years = "'";
            for (int i = 0; i < year.Count; i++)
            {
                if (i == year.Count - 1)
                {
                    years = years + EscapeSql(year[i]) + "'";
                }
                else
                {
                    years = years + EscapeSql(year[i]) + "','";
                }
            }
            // Project-type names are trimmed before escaping, so ' x ' and 'x' give the same
            // entry.
            string proyype = "'";
            for (int i = 0; i < protype.Count; i++)
            {
                if (i == protype.Count - 1)
                {
                    proyype = proyype + EscapeSql(protype[i].Trim()) + "'";
                }
                else
                {
                    proyype = proyype + EscapeSql(protype[i].Trim()) + "','";
                }
            }

            List<string> listDetail1 = new List<string>();
            if (sheng.Count > 0)
            {
                listDetail1.Add(strSheng);
            }
            if (year.Count > 0)
            {
                listDetail1.Add(years);
            }
            if (protype.Count > 0)
            {
                listDetail1.Add(proyype);
            }

            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect1 = null;
            DataTable collectdb1 = new DataTable();
            SqlHelper ahelper = new SqlHelper();

            // The inner set x stacks xmmx rows on afterpj rows; afterpj supplies atime as the date
            // and sjje as the amount, tagged pjcode '5'. Because this is UNION, rows identical in
            // all four columns collapse into one. t1 groups by archive id and the first four
            // characters of the date: SQLite substr with start 0 and length 5 returns four
            // characters, so 2019-03-01 gives 2019. Per group it counts rows and, through CASE,
            // counts and sums amounts for pjcode 2, 3, 4 and 5 separately.
            string sql1 = "SELECT\tt1.aID AS jucode,ju.aname AS juname,ar.aname AS arname,substr(t1.sqrq, 0, 5) AS year,  cast(t1.pjcode as int), " +
                              " t1.proType1,t1.proType2,t1.proType3,t1.proType4,t1.projectnum,cast(t1.totalmoney as double) as totalmoney,cast(t1.promoney1 as double) as promoney1,cast(t1.promoney2 as double) as promoney2,cast(t1.promoney3 as double) as promoney3,cast(t1.promoney4 as double) as promoney4  FROM  (select aID,sqrq,pjcode,\tsum(x.yearje) AS totalmoney, " +
                              " sum(CASE x.pjcode WHEN '2' THEN '1' ELSE '0' END) AS proType1,sum(CASE x.pjcode WHEN '2' THEN x.yearje ELSE '0' END) AS promoney1, " +
                              " sum(CASE x.pjcode WHEN '3' THEN '1' ELSE '0' END) AS proType2,sum(CASE x.pjcode WHEN '3' THEN x.yearje ELSE '0' END) AS promoney2, " +
                              " sum(CASE x.pjcode WHEN '4' THEN '1' ELSE '0' END) AS proType3,sum(CASE x.pjcode WHEN '4' THEN x.yearje ELSE '0' END) AS promoney3, " +
                              " sum(CASE x.pjcode WHEN '5' THEN\t'1'\tELSE '0' END) AS proType4,sum(CASE x.pjcode WHEN '5' THEN x.yearje ELSE '0' END) AS promoney4, " +
                              " count(1) AS projectnum " +
                              " from (SELECT\taID AS aID,sqrq  AS sqrq,pjcode as pjcode,yearje as yearje\tFROM xmmx " +
                              " union \t SELECT  aID AS aID,atime AS sqrq,'5'    as pjcode,sjje   as yearje  from afterpj) x " +
                              " GROUP BY\taID,substr(sqrq, 0, 5)) t1 " +
                              " INNER JOIN archive ar ON ar.acode = t1.aID " +
                              " INNER JOIN jujib ju ON ar.citycode = ju.id " +
                              " WHERE 1 = 1 " +
                              (strSheng == "'" ? "" : "  AND ar.acode           in (" + strSheng + ")") +
                              (years == "'" ? "" : "  AND substr(t1.sqrq, 0, 5) in (" + years + ")") +
                              "  ORDER BY t1.aID desc";
            // The inner joins drop groups whose aID has no archive row, or whose archive citycode
            // has no jujib row; the surviving groups come back ordered by archive id descending.
            collectdb1 = ahelper.ExecuteQuery(sql1, CommandType.Text);
            collect1 = tolist.ConvertToModel(collectdb1);

            return collect1;
        }

        /// <summary>
        /// ziduan names the columns to filter on. Each name is paired by position with the
        /// non-empty lists among sheng, year and protype, in that order. The result depends on
        /// whether a pjname column is among them and on whether the type list mentions 后补助项目.
        /// </summary>
        public List<V_ProjectCollectModel> GroupQuery(List<string> ziduan, List<string> sheng, List<string> year, List<string> protype)
        {
            // Same quoted-list construction as in GroupQueryNew. Here, empty lists are simply left
            // out of listDetail1 below rather than tested for the lone quote.
            string strSheng = "'";
            for (int i = 0; i < sheng.Count; i++)
            {
                if (i == sheng.Count - 1)
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "'";
                }
                else
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "','";
                }
            }
            string years = "'";
            for (int i = 0; i < year.Count; i++)
            {
                if (i == year.Count - 1)
                {
                    years = years + EscapeSql(year[i]) + "'";
                }
                else
                {
                    years = years + EscapeSql(year[i]) + "','";
                }
            }
            // Types are trimmed and escaped; the finished string is also searched for 后补助项目 to
            // choose the query shape.
            string proyype = "'";
            for (int i = 0; i < protype.Count; i++)
            {
                if (i == protype.Count - 1)
                {
                    proyype = proyype + EscapeSql(protype[i].Trim()) + "'";
                }
                else
                {
                    proyype = proyype + EscapeSql(protype[i].Trim()) + "','";
                }
            }

            // Holds only the non-empty lists, keeping the order sheng, year, protype. With sheng
            // empty and the other two filled, listDetail1[0] is the year list and listDetail1[1]
            // the type list, so ziduan[0] must name the year column. ziduan.Count must not exceed
            // listDetail1.Count, or the indexing below throws.
            List<string> listDetail1 = new List<string>();
            if (sheng.Count > 0)
            {
                listDetail1.Add(strSheng);
            }
            if (year.Count > 0)
            {
                listDetail1.Add(years);
            }
            if (protype.Count > 0)
            {
                listDetail1.Add(proyype);
            }

            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect1 = null;
            List<V_ProjectCollectModel> collect2 = null;
            DataTable collectdb1 = new DataTable();
            DataTable collectdb2 = new DataTable();
            string sql1 = "";
            SqlHelper ahelper = new SqlHelper();
            // Quoting runs before the pjname test, so a plain pjname arrives as "pjname" and still
            // matches Contains. A dotted name such as t4.pjname matches too.
            ziduan = ziduan.Select(QuoteIdentifier).ToList();
            // With a pjname filter the result mixes aggregated xmmx rows with afterpj rows
            // labelled 后补助项目, taken from two queries. Without one, only the xmmx query runs.
            if (ziduan.Exists(zd => zd.Contains("pjname")))
            {
                // The combined path runs when the type-list text contains 后补助项目 or when three
                // columns are given, so a count of 3 never reaches the else branch. Inside this
                // branch ziduan.Count must be 1, 2 or 3. For any other count, collect1 and
                // collect2 stay null and the appending loop below throws.
                if (proyype.Contains("后补助项目") || ziduan.Count == 3)
                {
                    if (ziduan.Count == 1)
                    {
                        string zdone = ziduan[0];
                        // One column: it is paired with the first non-empty list.
                        string shengone = listDetail1[0];

                        // t1 reads xmmx rows with a four-character year, and t2 pairs each archive
                        // with its jujib row through citycode. t3 adds pjname from pjclass by LEFT
                        // JOIN, so a pjcode without a class keeps a null pjname. Rows are grouped
                        // per jujib name, year and pjname, counting xmbh and summing yearje.
                        // [year] > '2000' is a text comparison: 2000 itself is excluded and 2001
                        // passes. jucode keeps the first six characters of the jujib acode.
                        sql1 = @"SELECT substr(t4.jucode,0,7) as jucode, t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
	x.aID,x.xmbh,
	substr( (x.sqrq),0,5) AS [year],x.pjcode,
	x.yearje
	FROM xmmx x ) t1
				JOIN (
				 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4 
 where " + zdone + " in (" + shengone + ") AND  [year] > '2000' GROUP BY 	t4.aname,t4.[year],	t4.pjname ORDER BY jucode DESC";

                        // The converted xmmx rows become the base list that the afterpj rows are
                        // appended to after the branch.
                        collectdb1 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect1 = tolist.ConvertToModel(collectdb1);
                        //后补助项目
                        sql1 = "";
                        // The afterpj counterpart takes the year from the first four characters of
                        // atime and the amount from sjje. It attaches the jujib name and id
                        // through archive by LEFT JOINs, so afterpj rows without an archive or
                        // city still count, with null name and id. The groups include remark, so
                        // two rows differing only in remark come out as separate rows. No year
                        // lower bound is applied here.
                        sql1 = @"SELECT 
	t3.jucode as jucode, 
	t3.juname as juname,  
	t3.year as year, '后补助项目' as pjname, COUNT(t3.aname) AS projectnum,
	SUM(t3.sqje) as totalmoney
FROM
	( 
	SELECT 
	t2.*, ju.aname AS juname,ju.id  as jucode
FROM
	( SELECT 
	t1.*, ar.citycode
	FROM ( SELECT t.proId, t. YEAR, t.remark,
	t.aID, t.aname, t.sqje,
	t.jyje FROM ( SELECT 
	t1.provinceid AS proId, Substr(atime,0,5) AS YEAR,
	t1.remark, 
	t1.aname,
	t1.sjje AS sqje,
	t1.pjje AS jyje,
	t1.aID
FROM
	afterpj t1
	) t 
	) t1 LEFT JOIN archive ar ON t1.aID = ar.acode ) t2 LEFT JOIN jujib ju ON t2.citycode = ju.Id ) t3 
 WHERE " + zdone + " in(" + shengone + ")  GROUP BY  t3.jucode,t3.juname,t3.year,t3.remark ORDER BY jucode DESC";
                        // collect2 keeps the afterpj rows until they are merged below.
                        collectdb2 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect2 = tolist.ConvertToModel(collectdb2);

                    }
                    else if (ziduan.Count == 2)
                    {
                        // Two columns: the first is filtered by listDetail1[0] and the second by
                        // listDetail1[1], and both conditions must hold.
                        string zdone = ziduan[0];
                        string zdtwo = ziduan[1];
                        string shengone = listDetail1[0];
                        string shengtwo = listDetail1[1];

                        // Same xmmx aggregation as the one-column case, with both IN conditions
                        // ANDed after the year bound.
                        sql1 = @"SELECT substr(t4.jucode,0,7) as jucode, t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
 FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
	x.aID,x.xmbh,
	substr( (x.sqrq),0,5) AS [year],x.pjcode,
	x.yearje
	FROM xmmx x ) t1
				JOIN (
 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4
where [year] > '2000' and " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")  GROUP BY t4.aname,t4.[year],	t4.pjname ORDER BY jucode DESC";
                        collectdb1 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect1 = tolist.ConvertToModel(collectdb1);
                        //后补助项目
                        sql1 = "";
                        // afterpj counterpart carrying the same two IN conditions.
                        sql1 = @"SELECT 
	t3.jucode as jucode, 
	t3.juname as juname,  
	t3.year as year, '后补助项目' as pjname, COUNT(t3.aname) AS projectnum,
	SUM(t3.sqje) as totalmoney
FROM
	( 
	SELECT 
	t2.*, ju.aname AS juname,ju.id  as jucode
FROM
	( SELECT 
	t1.*, ar.citycode
	FROM ( SELECT t.proId, t. YEAR, t.remark,
	t.aID, t.aname, t.sqje,
	t.jyje FROM ( SELECT 
	t1.provinceid AS proId, Substr(atime,0,5) AS YEAR,
	t1.remark, 
	t1.aname,
	t1.sjje AS sqje,
	t1.pjje AS jyje,
	t1.aID
FROM
	afterpj t1
	) t 
	) t1 LEFT JOIN archive ar ON t1.aID = ar.acode ) t2 LEFT JOIN jujib ju ON t2.citycode = ju.Id ) t3 
 WHERE " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")  GROUP BY  t3.jucode,t3.juname,t3.year,t3.remark ORDER BY jucode DESC";
                        collectdb2 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect2 = tolist.ConvertToModel(collectdb2);
                    }
                    else if (ziduan.Count == 3)
                    {
                        // Three columns use all three lists, so sheng, year and protype must each
                        // be non-empty here.
                        string zdone = ziduan[0];
                        string zdtwo = ziduan[1];
                        string zdthree = ziduan[2];
                        string shengone = listDetail1[0];
                        string shengtwo = listDetail1[1];
                        string shengthree = listDetail1[2];

                        // Same xmmx aggregation, now with three ANDed IN conditions.
                        sql1 = @"SELECT substr(t4.jucode,0,7) as jucode, t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
 FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
	x.aID,x.xmbh,
	substr( (x.sqrq),0,5) AS [year],x.pjcode,
	x.yearje
	FROM xmmx x ) t1
				JOIN (
 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4 
where [year] > '2000' and " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")and " + zdthree + " in(" + shengthree + ") GROUP BY t4.aname,	t4.[year],	t4.pjname ORDER BY jucode DESC";
                        collectdb1 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect1 = tolist.ConvertToModel(collectdb1);
                        //后补助项目
                        sql1 = "";
                        // afterpj counterpart with the same three IN conditions.
                        sql1 = @"SELECT 
	t3.jucode as jucode, 
	t3.juname as juname,  
	t3.year as year, '后补助项目' as pjname, COUNT(t3.aname) AS projectnum,
	SUM(t3.sqje) as totalmoney
FROM
	( 
	SELECT 
	t2.*, ju.aname AS juname,ju.id  as jucode
FROM
	( SELECT 
	t1.*, ar.citycode
	FROM ( SELECT t.proId, t. YEAR, t.remark,
	t.aID, t.aname, t.sqje,
	t.jyje FROM ( SELECT 
	t1.provinceid AS proId, Substr(atime,0,5) AS YEAR,
	t1.remark, 
	t1.aname,
	t1.sjje AS sqje,
	t1.pjje AS jyje,
	t1.aID
FROM
	afterpj t1
	) t 
	) t1 LEFT JOIN archive ar ON t1.aID = ar.acode ) t2 LEFT JOIN jujib ju ON t2.citycode = ju.Id ) t3 
 WHERE " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")and " + zdthree + " in(" + shengthree + ")  GROUP BY  t3.jucode,t3.juname,t3.year,t3.remark ORDER BY jucode DESC";
                        collectdb2 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect2 = tolist.ConvertToModel(collectdb2);
                    }
                    // Appends the afterpj rows after the xmmx rows; collect2 is non-null only when
                    // one of the three count branches above ran.
                    foreach (V_ProjectCollectModel item in collect2)
                    {
                        collect1.Add(item);
                    }
                    // Re-sorts the merged list by Juname with the default string comparer, so null
                    // names come first. List.Sort is not stable, so rows sharing a Juname may end
                    // up in any relative order, and the SQL ORDER BY jucode is not kept.
                    collect1.Sort(
                                           delegate(V_ProjectCollectModel p1, V_ProjectCollectModel p2)
                                           {
                                               return Comparer<string>.Default.Compare(p1.Juname, p2.Juname);
                                           }
                                           );
                    return collect1;

                }
                else
                {
                    // This branch is reached when a pjname column is present, the type list lacks
                    // 后补助项目 and the count is not 3. Only counts 1 and 2 are handled; any other
                    // count leaves collect2 null before the appending loop.
                    if (ziduan.Count == 1)
                    {
                        string zdone = ziduan[0];
                        string shengone = listDetail1[0];

                        // Like the one-column query of the first branch, but it also restricts
                        // pjname to five fixed class names, one of which is 后补助项目 itself.
                        sql1 = @"SELECT substr(t4.jucode,0,7) as jucode, t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
	x.aID,x.xmbh,
	substr( (x.sqrq),0,5) AS [year],x.pjcode,
	x.yearje
	FROM xmmx x ) t1
				JOIN (
				 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4 
 where " + zdone + " in (" + shengone + ") AND  [year] > '2000' and pjname in('国家重点档案目录基础体系建设项目','中央组织和确定的重大专题开发项目','围绕国家档案局提出选题方向和社会关切的专题开发项目','区域性国家重点档案保护中心建设项目','后补助项目') GROUP BY 	t4.aname,t4.[year],	t4.pjname ORDER BY jucode DESC";

                        collectdb1 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect1 = tolist.ConvertToModel(collectdb1);
                        //后补助项目
                        sql1 = "";
                        // The afterpj query appends the same five-name condition; every row it
                        // produces is labelled 后补助项目.
                        sql1 = @"SELECT 
	t3.jucode as jucode, 
	t3.juname as juname,  
	t3.year as year, '后补助项目' as pjname, COUNT(t3.aname) AS projectnum,
	SUM(t3.sqje) as totalmoney
FROM
	( 
	SELECT 
	t2.*, ju.aname AS juname,ju.id  as jucode
FROM
	( SELECT 
	t1.*, ar.citycode
	FROM ( SELECT t.proId, t. YEAR, t.remark,
	t.aID, t.aname, t.sqje,
	t.jyje FROM ( SELECT 
	t1.provinceid AS proId, Substr(atime,0,5) AS YEAR,
	t1.remark, 
	t1.aname,
	t1.sjje AS sqje,
	t1.pjje AS jyje,
	t1.aID
FROM
	afterpj t1
	) t 
	) t1 LEFT JOIN archive ar ON t1.aID = ar.acode ) t2 LEFT JOIN jujib ju ON t2.citycode = ju.Id ) t3 
 WHERE " + zdone + " in(" + shengone + ") and pjname in('国家重点档案目录基础体系建设项目','中央组织和确定的重大专题开发项目','围绕国家档案局提出选题方向和社会关切的专题开发项目','区域性国家重点档案保护中心建设项目','后补助项目')  GROUP BY  t3.jucode,t3.juname,t3.year,t3.remark ORDER BY jucode DESC";
                        collectdb2 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect2 = tolist.ConvertToModel(collectdb2);

                    }
                    else if (ziduan.Count == 2)
                    {
                        string zdone = ziduan[0];
                        string zdtwo = ziduan[1];
                        string shengone = listDetail1[0];
                        string shengtwo = listDetail1[1];

                        // Two-column version with the five-name pjname restriction added after
                        // both IN conditions.
                        sql1 = @"SELECT 
substr(t4.jucode,0,7) as jucode, 
t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
 FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
		x.aID,x.xmbh,
		substr( (x.sqrq),0,5) AS [year],x.pjcode,
		x.yearje
	FROM xmmx x ) t1
				JOIN (
 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4
where [year] > '2000' and " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ") and pjname in('国家重点档案目录基础体系建设项目','中央组织和确定的重大专题开发项目','围绕国家档案局提出选题方向和社会关切的专题开发项目','区域性国家重点档案保护中心建设项目','后补助项目') GROUP BY t4.aname,t4.[year],	t4.pjname ORDER BY jucode DESC";
                        collectdb1 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect1 = tolist.ConvertToModel(collectdb1);
                        //后补助项目
                        sql1 = "";
                        // afterpj counterpart with both IN conditions and the same five-name
                        // condition.
                        sql1 = @"SELECT 
	t3.jucode as jucode, 
	t3.juname as juname,  
	t3.year as year, '后补助项目' as pjname, COUNT(t3.aname) AS projectnum,
	SUM(t3.sqje) as totalmoney
FROM
	( 
	SELECT 
	t2.*, ju.aname AS juname,ju.id  as jucode
FROM
	( SELECT 
	t1.*, ar.citycode
	FROM ( SELECT t.proId, t. YEAR, t.remark,
	t.aID, t.aname, t.sqje,
	t.jyje FROM ( SELECT 
	t1.provinceid AS proId, Substr(atime,0,5) AS YEAR,
	t1.remark, 
	t1.aname,
	t1.sjje AS sqje,
	t1.pjje AS jyje,
	t1.aID
FROM
	afterpj t1
	) t 
	) t1 LEFT JOIN archive ar ON t1.aID = ar.acode ) t2 LEFT JOIN jujib ju ON t2.citycode = ju.Id ) t3 
 WHERE " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ") and pjname in('国家重点档案目录基础体系建设项目','中央组织和确定的重大专题开发项目','围绕国家档案局提出选题方向和社会关切的专题开发项目','区域性国家重点档案保护中心建设项目','后补助项目')  GROUP BY  t3.jucode,t3.juname,t3.year,t3.remark ORDER BY jucode DESC";
                        collectdb2 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                        collect2 = tolist.ConvertToModel(collectdb2);
                    }
                    // Same merge as in the first branch: afterpj rows follow the xmmx rows.
                    foreach (V_ProjectCollectModel item in collect2)
                    {
                        collect1.Add(item);
                    }
                    // Sorted by Juname with nulls first; rows with equal names keep no guaranteed
                    // order.
                    collect1.Sort(
                                               delegate(V_ProjectCollectModel p1, V_ProjectCollectModel p2)
                                               {
                                                   return Comparer<string>.Default.Compare(p1.Juname, p2.Juname);
                                               }
                                               );
                    return collect1;
                }
            }
            else
            {
                // Without a pjname column, only xmmx rows are aggregated and no afterpj query
                // runs. Counts 1 to 3 build the text; any other count leaves sql1 empty when it is
                // executed.
                if (ziduan.Count == 1)
                {
                    string zdone = ziduan[0];
                    string shengone = listDetail1[0];
                    // One IN condition plus the year bound, grouped per jujib name, year and
                    // pjname.
                    sql1 = @"SELECT substr(t4.jucode,0,7) as jucode, t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
	x.aID,x.xmbh,
	substr( (x.sqrq),0,5) AS [year],x.pjcode,
	x.yearje
	FROM xmmx x ) t1
				JOIN (
				 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4 
 where " + zdone + " in (" + shengone + ") AND  [year] > '2000' GROUP BY 	t4.aname,t4.[year],	t4.pjname ORDER BY jucode DESC";

                }
                else if (ziduan.Count == 2)
                {
                    string zdone = ziduan[0];
                    string zdtwo = ziduan[1];
                    string shengone = listDetail1[0];
                    string shengtwo = listDetail1[1];
                    // Two ANDed IN conditions after the year bound.
                    sql1 = @"SELECT substr(t4.jucode,0,7) as jucode,t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
	x.aID,x.xmbh,
	substr( (x.sqrq),0,5) AS [year],x.pjcode,
	x.yearje
	FROM xmmx x ) t1
				JOIN (
 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4
where [year] > '2000' and " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")  GROUP BY t4.aname,t4.[year],	t4.pjname ORDER BY jucode DESC";
                }
                else if (ziduan.Count == 3)
                {
                    string zdone = ziduan[0];
                    string zdtwo = ziduan[1];
                    string zdthree = ziduan[2];
                    string shengone = listDetail1[0];
                    string shengtwo = listDetail1[1];
                    string shengthree = listDetail1[2];
                    // Three ANDed IN conditions; all three lists must be non-empty.
                    sql1 = @"SELECT substr(t4.jucode,0,7) as jucode,t4.aname As juname, 
	t4.[year] As year , t4.pjname As pjname, COUNT (t4.xmbh) AS projectnum,
	SUM (t4.yearje) AS totalmoney
FROM
	(
		SELECT
			t3.*, pj.pjname
		FROM
			(
				SELECT
					t1.*, t2.*
				FROM
					(SELECT
	x.aID,x.xmbh,
	substr( (x.sqrq),0,5) AS [year],x.pjcode,
	x.yearje
	FROM xmmx x ) t1
				JOIN (
 SELECT
					archive.acode,citycode, ju.aname,ju.acode as jucode
			FROM
				archive,
				jujib ju
			WHERE
				citycode = ju.id
					) t2 ON t1.aID = t2.acode
			) t3 LEFT JOIN pjclass pj ON t3.pjcode = pj.pjcode
) t4 
where [year] > '2000' and " + zdone + " in (" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")and " + zdthree + " in(" + shengthree + ") GROUP BY t4.aname,	t4.[year],	t4.pjname ORDER BY jucode DESC";
                }
                // The result keeps the SQL order, jucode descending, with no in-memory re-sort.
                collectdb1 = ahelper.ExecuteQuery(sql1, CommandType.Text);
                collect1 = tolist.ConvertToModel(collectdb1);
                return collect1;
            }
        }
        /// <summary>
        /// 所有档案机构汇总查询
        /// </summary>
        /// <param name="sheng"></param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> SelectAllProject(List<string> sheng)
        {
            // Quoted IN list of archive codes: 'a','b' for [a, b]. An empty list leaves only the
            // opening quote, which removes the WHERE clause below, so every archive is returned.
            string strSheng = "'";
            for (int i = 0; i < sheng.Count; i++)
            {
                if (i == sheng.Count - 1)
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "'";
                }
                else
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "','";
                }
            }
            TBToList<V_ProjectCollectModel> projectcollecttolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> responecode;
            DataTable projectcollectdb = new DataTable();
            // Same UNION-and-pivot aggregation as GroupQueryNew, with the archive filter as the
            // only optional condition. Per archive and four-character year it gives the row count,
            // the total, and a count and sum for each pjcode from 2 to 5, where afterpj rows fall
            // under 5. cast turns the summed amounts into doubles.
            string sql = "SELECT\tt1.aID AS jucode,ju.aname AS juname,ar.aname AS arname,substr(t1.sqrq, 0, 5) AS year, cast(t1.pjcode as int), " +
                         " t1.proType1,t1.proType2,t1.proType3,t1.proType4,t1.projectnum,cast(t1.totalmoney as double) as totalmoney,cast(t1.promoney1 as double) as promoney1,cast(t1.promoney2 as double) as promoney2,cast(t1.promoney3 as double) as promoney3,cast(t1.promoney4 as double) as promoney4  FROM  (select aID,sqrq,pjcode,\tsum(x.yearje) AS totalmoney, " +
                         " sum(CASE x.pjcode WHEN '2' THEN '1' ELSE '0' END) AS proType1,sum(CASE x.pjcode WHEN '2' THEN x.yearje ELSE '0' END) AS promoney1, " +
                         " sum(CASE x.pjcode WHEN '3' THEN '1' ELSE '0' END) AS proType2,sum(CASE x.pjcode WHEN '3' THEN x.yearje ELSE '0' END) AS promoney2, " +
                         " sum(CASE x.pjcode WHEN '4' THEN '1' ELSE '0' END) AS proType3,sum(CASE x.pjcode WHEN '4' THEN x.yearje ELSE '0' END) AS promoney3, " +
                         " sum(CASE x.pjcode\tWHEN '5' THEN\t'1'\tELSE '0' END) AS proType4,sum(CASE x.pjcode WHEN '5' THEN x.yearje ELSE '0' END) AS promoney4, " +
                         " count(1) AS projectnum " +
                         " from (SELECT\taID AS aID,sqrq  AS sqrq,pjcode as pjcode,yearje as yearje\tFROM xmmx " +
                         " union \t SELECT  aID AS aID,atime AS sqrq,'5'    as pjcode,sjje   as yearje  from afterpj) x " +
                         " GROUP BY\taID,substr(x.sqrq, 0, 5)) t1 " +
                         " INNER JOIN archive ar ON ar.acode = t1.aID " +
                         " INNER JOIN jujib ju ON ar.citycode = ju.id " +
                         (strSheng == "'" ? "" : " where ar.acode in (" + strSheng + ") ") +
                         " ORDER BY t1.aID desc";
            projectcollectdb = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            responecode = projectcollecttolist.ConvertToModel(projectcollectdb);
            return responecode;
        }
        /// <summary>
        /// Lists detail rows of V_ProjectCollect for one city, year and pjcode, all three bound as
        /// parameters.
        /// </summary>
        public List<V_ProjectCollectModel> SelectProjectByPnameYearType(V_ProjectCollectModel projectdetailinfo)
        {
            TBToList<V_ProjectCollectModel> tobjectlist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> projects = null;
            DataTable pdb = new DataTable();
            // cityname is trimmed in SQL but the argument is not, so the caller's value must carry
            // no surrounding spaces. Because xmbh is a GROUP BY column, projectnum is 1 on every
            // row and totalmoney is the amount summed for that one xmbh.
            string sql = @"select cityname,aname,xmbh,xmmc,[year],pjcode,sum(amount) as totalmoney,count(DISTINCT xmbh) as projectnum from V_ProjectCollect where trim(cityname)=@cityname and year=@year and pjcode=@pjcode AND  [year] > '2000'  GROUP BY cityname,aname,xmbh,xmmc,[year],pjcode";
            SQLiteParameter[] parm = { new SQLiteParameter("@cityname", projectdetailinfo.Cityname), new SQLiteParameter("@year", projectdetailinfo.Year), new SQLiteParameter("@pjcode", projectdetailinfo.Pjcode) };
            pdb = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            projects = tobjectlist.ConvertToModel(pdb);
            return projects;
        }
        /// <summary>
        /// 档案馆查询
        /// </summary>
        /// <param name="provs">归属省查询</param>
        /// <param name="year">年份查询</param>
        /// <param name="ObjectType">种类查询</param>
        /// <returns></returns>
        public List<V_ProjectCollectModel> SelectProjectByJuName(List<string> provs, List<string> year, List<string> ObjectType)
        {
            TBToList<V_ProjectCollectModel> tobjectlist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> projects = null;
            List<V_ProjectCollectModel> projects1 = null;
            DataTable pdb = new DataTable();
            DataTable pdb1 = new DataTable();
            string sql = "";


            // First query: one row per xmmx record, joined to archive, pjclass and jujib by
            // implicit inner joins, so a record missing any of them is left out. sszq is end year
            // minus start year plus one, with SQLite turning the four-character substrings into
            // numbers: 2016 to 2018 gives 3.
            sql = "SELECT CAST (x.id AS text) AS id,ju.aname AS juname,\tar.aname,x.xmbh,x.xmmc,\tCAST (x.yearje AS real) AS totalmoney,substr(x.sqrq, 0, 5) AS year,\tpj.pjname, substr(xmjssj, 0, 5) - substr(xmkssj, 0, 5) + 1 AS sszq,\tx.provinceid FROM ";
            sql += "\txmmx x,archive ar,\tpjclass pj,\tjujib ju WHERE\tx.aID = ar.acode AND x.pjcode = pj.pjcode AND ar.citycode = ju.id";
            // Each filter is appended only when its list is non-empty. The loop leaves a trailing
            // comma and quote, and Substring drops those last two characters: [a, b] gives
            // a','b',' and then a','b', which between the opening (' and the closing ) reads
            // ('a','b').
            if (provs.Count > 0)
            {
                sql += " and ar.acode in ('";
                string str = "";
                for (int i = 0; i < provs.Count; i++)
                {
                    str += EscapeSql(provs[i]) + "','";
                }
                str = str.Substring(0, str.Length - 2);
                sql += str + ")";
            }
            if (year.Count > 0)
            {
                sql += " And year in ('";
                string str = "";
                for (int i = 0; i < year.Count; i++)
                {
                    str += EscapeSql(year[i]) + "','";
                }
                str = str.Substring(0, str.Length - 2);
                sql += str + ")";
            }
            if (ObjectType.Count > 0)
            {
                sql += " And pjname in ('";
                string str = "";
                for (int i = 0; i < ObjectType.Count; i++)
                {
                    str += EscapeSql(ObjectType[i]) + "','";
                }
                str = str.Substring(0, str.Length - 2);
                sql += str + ")";
            }
            if (sql == null)
            {
                sql = "";
            }
            // An empty parameter array; all values are already in the SQL text.
            SQLiteParameter[] parm = new SQLiteParameter[] { };
            pdb = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            projects = tobjectlist.ConvertToModel(pdb);

            // The second query lists afterpj rows as projects: xmbh is the empty string, pjname is
            // fixed to 后补助项目, the amount is sjje, and year is cut from atime to four characters.
            // LEFT JOINs keep rows whose archive or jujib city is missing. The trailing where 1=1
            // lets the conditions below start with and.
            sql = "SELECT * FROM ( SELECT t2.id,ju.aname AS juname, t2.aname, t2.xmbh, t2.xmmc, t2.totalmoney,\t substr(t2.year,0,5) as year,\tt2.pjname, t2.provinceid FROM " +
                  "(SELECT ar.aname AS aname, '' AS xmbh,\tt1.*, ar.citycode,t1.year as year\tFROM " +
                  "(SELECT\tt.id,t.aname AS xmmc, t.sqje AS totalmoney,'后补助项目' AS pjname,\tt.aID,\tt.proId AS provinceid,t.atime as year FROM ( " +
                  "\tSELECT t1.id,t1.provinceid AS proId, t1.atime , t1.aname, t1.sjje AS sqje,t1.aID \tFROM afterpj t1\t) t\t) t1\t" +
                  "LEFT JOIN archive ar ON t1.aID = ar.acode ) t2 LEFT JOIN jujib ju ON t2.citycode = ju.Id ) t3  where 1=1 ";
            // With an archive filter, the whole text is rebuilt so that the aID condition sits
            // inside the innermost afterpj select. This must happen before the year and type
            // conditions are appended, since the rebuild would discard them.
            if (provs.Count > 0)
            {
                // Same trailing-two-characters trim as above, applied to the aID list.
                string provinces = " where t1.aID in ('";
                for (int i = 0; i < provs.Count; i++)
                {
                    provinces += EscapeSql(provs[i]) + "','";
                }
                provinces = provinces.Substring(0, provinces.Length - 2);

                provinces += ")";
                sql = "SELECT * FROM ( SELECT t2.id,ju.aname AS juname, t2.aname, t2.xmbh, t2.xmmc, t2.totalmoney,\t substr(t2.year,0,5) as year,\tt2.pjname, t2.provinceid FROM " +
                      "(SELECT ar.aname AS aname, '' AS xmbh,\tt1.*, ar.citycode,t1.year as year\tFROM " +
                      "(SELECT\tt.id,t.aname AS xmmc, t.sqje AS totalmoney,'后补助项目' AS pjname,\tt.aID,\tt.proId AS provinceid,t.atime as year FROM ( " +
                      "\tSELECT t1.id,t1.provinceid AS proId, t1.atime , t1.aname, t1.sjje AS sqje,t1.aID \tFROM afterpj t1 ";
                sql += provinces;
                sql += " ) t\t) t1\tLEFT JOIN archive ar ON t1.aID = ar.acode ) t2 LEFT JOIN jujib ju ON t2.citycode = ju.Id ) t3 where 1=1";
            }
            // These conditions apply to the outer t3 columns, where year already has four
            // characters, so a value such as 2019 matches.
            if (year.Count > 0)
            {
                sql += " and year in ('";
                string years = "";
                for (int i = 0; i < year.Count; i++)
                {
                    years += EscapeSql(year[i]) + "','";
                }
                years = years.Substring(0, years.Length - 2);
                sql += years + ") ";
            }
            if (ObjectType.Count > 0)
            {
                sql += " And pjname in ('";
                string pjnames = "";
                for (int i = 0; i < ObjectType.Count; i++)
                {
                    pjnames += EscapeSql(ObjectType[i]) + "','";
                }
                pjnames = pjnames.Substring(0, pjnames.Length - 2);
                sql += pjnames + ")";
            }
            parm = new SQLiteParameter[] { };
            pdb1 = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            projects1 = tobjectlist.ConvertToModel(pdb1);
            // Appends the afterpj rows to the xmmx rows from the first query.
            foreach (var item in projects1)
            {
                projects.Add(item);
            }
            // Sorts the combined list by Pname with the default string comparer, nulls first;
            // equal names have no guaranteed order.
            projects.Sort(
                               delegate(V_ProjectCollectModel p1, V_ProjectCollectModel p2)
                               {
                                   return Comparer<string>.Default.Compare(p1.Pname, p2.Pname);
                               }
                               );

            return projects;
        }
        /// <summary>
        /// Returns every row of V_ProjectCollect, unfiltered and in no set order.
        /// </summary>
        public List<V_ProjectCollectModel> QueryProjectView()
        {

            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect;
            DataTable collectdb = new DataTable();
            string sql = "select * from V_ProjectCollect";
            collectdb = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            collect = tolist.ConvertToModel(collectdb);
            return collect;
        }
        /// <summary>
        /// Parameterized match on pname. When no row matches, the empty list created above is
        /// returned without calling ConvertToModel.
        /// </summary>
        public List<V_ProjectCollectModel> QueryArchiveByProviName(string pName)
        {
            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect = new List<V_ProjectCollectModel>();
            DataTable collectdb = new DataTable();
            string sql = "select * from V_ProjectCollect where pname=@pname";
            SQLiteParameter[] parm ={ new SQLiteParameter("@pname", pName) };
            collectdb = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            if (collectdb.Rows.Count > 0)
            {
                collect = tolist.ConvertToModel(collectdb);
            }
            return collect;
        }
        /// <summary>
        /// Same pattern as QueryArchiveByProviName, keyed on xmbh; an empty list comes back when
        /// nothing matches.
        /// </summary>
        public List<V_ProjectCollectModel> QueryProviNameByPjID(string xmbh)
        {
            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect = new List<V_ProjectCollectModel>();
            DataTable collectdb = new DataTable();
            string sql = "select * from V_ProjectCollect where xmbh=@xmbh";
            SQLiteParameter[] parm ={ new SQLiteParameter("@xmbh", xmbh) };
            collectdb = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            if (collectdb.Rows.Count > 0)
            {
                collect = tolist.ConvertToModel(collectdb);
            }
            return collect;
        }
        /// <summary>
        /// Detail counterpart of GroupQuery over V_ProjectCollect. Up to four columns in ziduan are
        /// paired by position with the non-empty lists among sheng, year, protype and result, in
        /// that order.
        /// </summary>
        public List<V_ProjectCollectModel> GroupQueryDetail(List<string> ziduan, List<string> sheng, List<string> year, List<int> protype, List<int> result)
        {
            string strSheng = "'";
            for (int i = 0; i < sheng.Count; i++)
            {
                if (i == sheng.Count - 1)
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "'";
                }
                else
                {
                    strSheng = strSheng + EscapeSql(sheng[i]) + "','";
                }
            }
            string years = "'";
            for (int i = 0; i < year.Count; i++)
            {
                if (i == year.Count - 1)
                {
                    years = years + EscapeSql(year[i]) + "'";
                }
                else
                {
                    years = years + EscapeSql(year[i]) + "','";
                }
            }
            // protype and result hold integers, so they are joined without quotes or escaping: [2,
            // 3] becomes 2,3 inside IN ( ).
            string proyype = "";
            for (int i = 0; i < protype.Count; i++)
            {
                if (i == protype.Count - 1)
                {
                    proyype = proyype + protype[i];
                }
                else
                {
                    proyype = proyype + protype[i] + ",";
                }
            }
            string success = "";
            for (int i = 0; i < result.Count; i++)
            {
                if (i == result.Count - 1)
                {
                    success = success + result[i];
                }
                else
                {
                    success = success + result[i] + ",";
                }
            }
            // Only non-empty lists are kept, in the order sheng, year, protype, result. ziduan
            // must name its columns in that same order and have no more entries than this list.
            List<string> listDetail1 = new List<string>();
            if (sheng.Count > 0)
            {
                listDetail1.Add(strSheng);
            }
            if (year.Count > 0)
            {
                listDetail1.Add(years);
            }
            if (protype.Count > 0)
            {
                listDetail1.Add(proyype);
            }
            if (result.Count > 0)
            {
                listDetail1.Add(success);
            }

            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect;
            DataTable collectdb = new DataTable();
            string sql = "";
            ziduan = ziduan.Select(QuoteIdentifier).ToList();
            // Each count from 1 to 4 builds the same grouped select with one more ANDed IN
            // condition; any other count leaves sql empty when it is executed. Grouping by xmbh
            // makes projectnum 1 on each row.
            if (ziduan.Count == 1)
            {
                string zdone = ziduan[0];
                string shengone = listDetail1[0];
                sql = "select cityname,aname,xmbh,xmmc,[year],pjcode,sum(amount) as totalmoney,count(DISTINCT xmbh) as projectnum from V_ProjectCollect  where " + zdone + " in (" + shengone + ") AND  [year] > '2000'  GROUP BY cityname,aname,xmbh,xmmc,[year],pjcode";
            }
            else if (ziduan.Count == 2)
            {
                string zdone = ziduan[0];
                string zdtwo = ziduan[1];
                string shengone = listDetail1[0];
                string shengtwo = listDetail1[1];
                sql = "select cityname,aname,xmbh,xmmc,[year],pjcode,sum(amount) as totalmoney,count(DISTINCT xmbh) as projectnum from V_ProjectCollect  where " + zdone + " in(" + shengone + ")and " + zdtwo + " in(" + shengtwo + ") AND  [year] > '2000'  GROUP BY cityname,aname,xmbh,xmmc,[year],pjcode";
            }
            else if (ziduan.Count == 3)
            {
                string zdone = ziduan[0];
                string zdtwo = ziduan[1];
                string zdthree = ziduan[2];
                string shengone = listDetail1[0];
                string shengtwo = listDetail1[1];
                string shengthree = listDetail1[2];
                sql = "select cityname,aname,xmbh,xmmc,[year],pjcode,sum(amount) as totalmoney,count(DISTINCT xmbh) as projectnum from V_ProjectCollect  where " + zdone + " in(" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")and " + zdthree + " in(" + shengthree + ") AND  [year] > '2000'  GROUP BY cityname,aname,xmbh,xmmc,[year],pjcode";
            }
            else if (ziduan.Count == 4)
            {
                string zdone = ziduan[0];
                string zdtwo = ziduan[1];
                string zdthree = ziduan[2];
                string zdfour = ziduan[3];
                string shengone = listDetail1[0];
                string shengtwo = listDetail1[1];
                string shengthree = listDetail1[2];
                string shengfour = listDetail1[3];
                sql = "select cityname,aname,xmbh,xmmc,[year],pjcode,sum(amount) as totalmoney,count(DISTINCT xmbh) as projectnum from V_ProjectCollect  where " + zdone + " in(" + shengone + ")and " + zdtwo + " in(" + shengtwo + ")and " + zdthree + " in(" + shengthree + ")and " + zdfour + " in(" + shengfour + ") AND  [year] > '2000'  GROUP BY cityname,aname,xmbh,xmmc,[year],pjcode";
            }
            // A fresh SqlHelper runs this query; the text carries all values, so no parameters are
            // passed.
            SqlHelper getgroupdetail = new SqlHelper();
            collectdb = getgroupdetail.ExecuteQuery(sql, CommandType.Text);
            collect = tolist.ConvertToModel(collectdb);
            return collect;
        }

        public List<V_ProjectCollectModel> QueryAllXMMX()
        {
            // All grouped detail rows with year above '2000' as text and no other filter: one row
            // per city, archive, xmbh, name, year and pjcode, with amount summed.
            string sql = "select cityname,aname,xmbh,xmmc,[year],pjcode,sum(amount) as totalmoney,count(DISTINCT xmbh) as projectnum from V_ProjectCollect where year > '2000' GROUP BY cityname,aname,xmbh,xmmc,[year],pjcode";
            SqlHelper getgroupdetails = new SqlHelper();
            DataTable datatable = new DataTable();
            datatable = getgroupdetails.ExecuteQuery(sql, CommandType.Text);
            TBToList<V_ProjectCollectModel> toobjectlist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> alldetailproject = toobjectlist.ConvertToModel(datatable);
            return alldetailproject;
        }
        public List<V_ProjectCollectModel> QueryByProvincePjcode(string province, int pjcode)
        {
            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect;
            DataTable db = new DataTable();
            // Both values are bound as parameters, with pjcode passed as an int.
            string sql = "select * from V_ProjectCollect where pcode=@pcode and pjcode=@pjcode";
            SQLiteParameter[] parm = { new SQLiteParameter("pcode", province), new SQLiteParameter("pjcode", pjcode) };
            db = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            collect = tolist.ConvertToModel(db);
            return collect;
        }
        public List<V_ProjectCollectModel> QueryProvincePjcode()
        {
            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect;
            DataTable db = new DataTable();
            // Distinct pname and pjcode pairs present in the view.
            string sql = "select DISTINCT pname,pjcode from V_ProjectCollect ";
            db = sqlhelper.ExecuteQuery(sql, CommandType.Text);
            collect = tolist.ConvertToModel(db);
            return collect;
        }
        public List<V_ProjectCollectModel> SelectAllProjectByYear()
        {
            TBToList<V_ProjectCollectModel> tolist = new TBToList<V_ProjectCollectModel>();
            List<V_ProjectCollectModel> collect;
            DataTable db = new DataTable();
            // Only the year of the current local date is used.
            DateTime dt = DateTime.Now;
            // Totals per pname and pjcode for that year: COUNT(pcode) counts rows with a non-null
            // pcode, and amount is summed.
            string sql = "select pname,[year],pjcode,COUNT(pcode)as projectnum,SUM(amount) as totalmoney from V_ProjectCollect where [year]=@year GROUP BY pname,[year],pjcode";
            SQLiteParameter[] parm = { new SQLiteParameter("year", dt.Year) };
            db = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            collect = tolist.ConvertToModel(db);
            return collect;
        }
        #region 导出会用到的方法（分组查询）
        /// <summary>
        /// 导出的分组查询
        /// </summary>
        /// <param name="ziduan">点击的字段</param>
        /// <param name="city">城市</param>
        /// <param name="year">年份</param>
        /// <returns></returns>
        public List<V_ProjectCityModel> ExportGroupQuery(List<string> ziduan, List<string> city, string year)
        {
            // Quoted city list built as elsewhere: [a, b] gives 'a','b'.
            string strsheng = "'";
            for (int i = 0; i < city.Count; i++)
            {
                if (i == city.Count - 1)
                {
                    strsheng = strsheng + EscapeSql(city[i]) + "'";
                }
                else
                {
                    strsheng = strsheng + EscapeSql(city[i]) + "','";
                }
            }
            // listDetail1 holds the city list first, if there is one, then the escaped year
            // without quotes; the quotes around the year are added when its condition is written.
            List<string> listDetail1 = new List<string>();
            if (city.Count > 0)
            {
                listDetail1.Add(strsheng);
            }
            // year must not be null; an empty string leaves the year out of listDetail1.
            if (year.Length > 0)
            {
                listDetail1.Add(EscapeSql(year));
            }

            TBToList<V_ProjectCityModel> tolist = new TBToList<V_ProjectCityModel>();
            List<V_ProjectCityModel> collect;
            DataTable collectdb = new DataTable();
            string sql = "";
            SQLiteParameter[] parm = new SQLiteParameter[] { };
            // With one column, the name year selects a comparison on the first four characters of
            // sqrq (substr from 1 with length 4, so 2019-05-10 gives 2019). Any other name is
            // quoted and matched against the city list.
            if (ziduan.Count == 1)
            {
                string zdone = ziduan[0];
                string shengone = listDetail1[0];
                // In the year case shengone is listDetail1[0], which holds the year only when the
                // city list is empty.
                if (zdone == "year")
                {
                    zdone = "substr(sqrq,1,4)";
                    sql = "select xmbh,xmmc,aname,sqrq from V_ProjectCity  where " + zdone + "=(" + "'" + shengone + "'" + ") ";
                }
                else
                {
                    zdone = QuoteIdentifier(zdone);
                    sql = "select xmbh,xmmc,aname,sqrq from V_ProjectCity  where " + zdone + "in(" + shengone + ") ";
                }
            }
            else if (ziduan.Count == 2)
            {
                // Two columns need both a non-empty city list and a year, so that listDetail1 has
                // two entries.
                string zdone = ziduan[0];
                string zdtwo = ziduan[1];
                string shengone = listDetail1[0];
                string shengtwo = listDetail1[1];
                // If year comes first, it is compared with shengtwo and the second column is
                // matched against the city list in shengone.
                if (zdone == "year")
                {
                    zdone = "substr(sqrq,1,4)";
                    sql = "select xmbh,xmmc,aname,sqrq from V_ProjectCity  where " + zdone + " =(" + "'" + shengtwo + "'" + ")and " + QuoteIdentifier(zdtwo) + " in(" + shengone + ")";
                }
                else
                {
                    // If the first column is not year, the second is taken as the year condition
                    // whatever its name, and the first column gets the city list.
                    zdtwo = "substr(sqrq,1,4)";
                    sql = "select xmbh,xmmc,aname,sqrq from V_ProjectCity  where " + QuoteIdentifier(zdone) + " in(" + shengone + ")and " + zdtwo + " =(" + "'" + shengtwo + "'" + ")";
                }
            }
            // With no columns, every row of V_ProjectCity is returned; more than two columns leave
            // sql empty when it is executed.
            if (ziduan.Count == 0)
            {
                sql = "select xmbh,xmmc,aname,sqrq from V_ProjectCity";
            }
            // parm is empty; all values are already in the SQL text.
            collectdb = sqlhelper.ExecuteQuery(sql, parm, CommandType.Text);
            collect = tolist.ConvertToModel(collectdb);
            return collect;
        }
        #endregion

    }
}
