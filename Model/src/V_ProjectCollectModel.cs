/*
 * Flat statistics row that joins province, city, bureau and archive names to a project; the
 * example prints one line per row of ProjectCollectBLL.QueryAllXMMX.
 */
namespace Model
{
    public class V_ProjectCollectModel
    {
        public string Id { get; set; }
        public string Pcode { get; set; }
        public string Pname { get; set; }
        public string Citycode { get; set; }
        public string Cityname { get; set; }
        public string Jucode { get; set; }
        public string Juname { get; set; }
        public string Arname { get; set; }
        public string Aname { get; set; }
        public string Xmbh { get; set; }
        public string Xmmc { get; set; }
        public string Year { get; set; }
        /// <summary>
        /// Pjcode and Psjg are ints, as in XmmxModel, but Sszq is a long here while CbxmmxbModel
        /// keeps it as a string.
        /// </summary>
        public int Pjcode { get; set; }
        public string Pjname { get; set; }
        public int Psjg { get; set; }
        public double Amount { get; set; }
        public long Sszq { get; set; }
        public string Provinceid { get; set; }
        /// <summary>
        /// ProType1 to ProType4 pair by number with Promoney1 to Promoney4; nothing in this class
        /// fixes what each number stands for.
        /// </summary>
        public long ProType1 { get; set; }
        public long ProType2 { get; set; }
        public long ProType3 { get; set; }
        public long ProType4 { get; set; }
        public long Projectnum { get; set; }
        public double Totalmoney { get; set; }
        public double Promoney1 { get; set; }
        public double Promoney2 { get; set; }
        public double Promoney3 { get; set; }
        public double Promoney4 { get; set; }
    }
}
