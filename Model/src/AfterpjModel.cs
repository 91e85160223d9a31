/*
 * Plain property bag with no behavior: amounts are doubles, counts and markers are longs, and one
 * byte array sits beside a string path.
 */
namespace Model
{
    public class AfterpjModel
    {
        public string Id { get; set; }
        public string Atime { get; set; }
        public string AID { get; set; }
        public string Aname { get; set; }
        public double Sjje { get; set; }
        public string Xmzj { get; set; }
        public string Ccqk { get; set; }
        public string Zzsy { get; set; }
        public string Remark { get; set; }
        public long Psbj { get; set; }
        public long Zjsl { get; set; }
        public long Tysl { get; set; }
        public string Fj1 { get; set; }
        public string Fj2 { get; set; }
        public string Fj3 { get; set; }
        public byte[] AfterProjectPage { get; set; }
        public double Pjje { get; set; }
        public string Provinceid { get; set; }
        public string AfterArchiveTestCode { get; set; }
        /// <summary>
        /// In the tests this holds a file path: WordUtil.InsertWordBinaryHouBuZhu reads the file
        /// found there, and WordUtil.ReadAfterBinary writes the stored bytes back out to it.
        /// </summary>
        public string StrAfterProjectPage { get; set; }
    }
}
