/*
 * Filter for QueeryGroupArchi; the tests match by Cityname, or by Pname alone.
 */
namespace Model
{
    public class V_ArchiSetCodeModel
    {
        public string Acode { get; set; }
        public string Aname { get; set; }
        public string Cityname { get; set; }
        public string Pname { get; set; }
    }
}
