/*
 * Property bag of text and long fields, several of them count-named longs, with no behavior.
 */
namespace Model
{
    public class CbxmmxbModel
    {
        public long Id { get; set; }
        /// <summary>
        /// In the tests, queryXmmxByCbxmbh reads only Xmbh from each entry and returns the Xmbh
        /// values that match a stored project.
        /// </summary>
        public string Xmbh { get; set; }
        public long Xmsbcx { get; set; }
        public string Xmdwmc { get; set; }
        public string Xmmc { get; set; }
        public string Xmnr { get; set; }
        public string Daqkslsm { get; set; }
        public string Zynf { get; set; }
        public string Sszq { get; set; }
        public string Xmjxmb { get; set; }
        public string Remark { get; set; }
        public long Bz { get; set; }
        public string Provinceid { get; set; }
        public long Isdelete { get; set; }
        public string Cityname { get; set; }
        public string Nf { get; set; }
        public long XmNum { get; set; }
        public string Arname { get; set; }
        public long XmNum0 { get; set; }
        public long XmNum1 { get; set; }
        public long XmNum2 { get; set; }
        public long Projectnum { get; set; }
        public string Aid { get; set; }
        public string Aname { get; set; }
        /// <summary>
        /// IsShenBao is a string while Isdelete and Bz are longs, so callers compare them in
        /// different ways.
        /// </summary>
        public string IsShenBao { get; set; }
    }
}
