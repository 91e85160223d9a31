/*
 * Holds one project application: text and amount fields plus page fields, most of them byte
 * arrays. In the tests WordUtil.SelectWordByID reads one back by Xmbh, which is built as archive
 * code, year and a four-digit sequence, for example 11010120260001.
 */
namespace Model
{
    public class XmmxModel
    {
        public long Id { get; set; }
        public string Xmbh { get; set; }
        public int Pjcode { get; set; }
        public string Xmmc { get; set; }
        public string AID { get; set; }
        public string Sqrq { get; set; }
        public double Sqje { get; set; }
        public string Xmkssj { get; set; }
        public string Xmjssj { get; set; }
        public string Xmjj { get; set; }
        public int Psjg { get; set; }
        public string Sjpf { get; set; }
        public string Gjjpf { get; set; }
        public string Shbz { get; set; }
        public string Bz { get; set; }
        public string Isout { get; set; }
        public byte[] Page1 { get; set; }
        public byte[] Page2 { get; set; }
        public byte[] Page3 { get; set; }
        public byte[] Page4 { get; set; }
        public byte[] Page5 { get; set; }
        public byte[] Page6 { get; set; }
        public byte[] Page7 { get; set; }
        public byte[] Page8 { get; set; }
        public byte[] Page9 { get; set; }
        public byte[] Page10 { get; set; }
        public byte[] Page11 { get; set; }
        /// <summary>
        /// Page12 is the only string page; the tests store a date such as year-12-31 in it, and
        /// xmmxBll.GetPage12 returns that date.
        /// </summary>
        public string Page12 { get; set; }
        public byte[] Page13 { get; set; }
        public byte[] Page14 { get; set; }
        public byte[] Page15 { get; set; }
        public byte[] Page16 { get; set; }
        public byte[] Page17 { get; set; }
        public byte[] Page18 { get; set; }
        public byte[] Specialistresult { get; set; }
        public string Centerjixiao { get; set; }
        public string Yearje { get; set; }
        public string Provinceid { get; set; }
        /// <summary>
        /// File path: WordUtil.InsertWordBinary and UpdateWordPage18 read the file here into
        /// storage, and ReadWordBinary writes the stored bytes out to it.
        /// </summary>
        public string StrPage18 { get; set; }
    }
}
