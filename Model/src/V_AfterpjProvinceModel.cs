/*
 * Flat row that combines province, bureau, city and archive fields with a year, amounts and
 * counts; it has no behavior.
 */
namespace Model
{
    public class V_AfterpjProvinceModel
    {
        public string ProId { get; set; }
        public string Jucode { get; set; }
        public string Juname { get; set; }
        public string Citycode { get; set; }
        public string Cityname { get; set; }
        public string AID { get; set; }
        public string Aname { get; set; }
        public string Archivename { get; set; }
        public string Atime { get; set; }
        public string Year { get; set; }
        public string Remark { get; set; }
        public long Psbj { get; set; }
        /// <summary>
        /// Sjje, Jyje and Totalmoney are doubles and Psbj and Projectnum are longs, so unset values
        /// read as zero.
        /// </summary>
        public double Sjje { get; set; }
        public double Jyje { get; set; }
        public long Projectnum { get; set; }
        public double Totalmoney { get; set; }
    }
}
