/*
 * Archive row; the password checks compare against Aword, which ResetPassword sets back to the
 * archive's own Acode.
 */
namespace Model
{
    public class ArchiveModel
    {
        public string Acode { get; set; }
        public string Aname { get; set; }
        public string Aword { get; set; }
        public string Atime { get; set; }
        public string Citycode { get; set; }
        public long Memory { get; set; }
        public string Provinceid { get; set; }
    }
}
