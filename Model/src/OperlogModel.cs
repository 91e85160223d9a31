/*
 * Log entry with no time field; Ccode matches a CeventModel code.
 */
namespace Model
{
    public class OperlogModel
    {
        public string UserID { get; set; }
        public int Ccode { get; set; }
        public string Projectid { get; set; }
    }
}
