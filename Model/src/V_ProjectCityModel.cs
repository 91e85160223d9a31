/*
 * All-string row, so Sqrq stays text and is never parsed here.
 */
namespace Model
{
    public class V_ProjectCityModel
    {
        public string Xmbh { get; set; }
        public string Xmmc { get; set; }
        public string Aname { get; set; }
        public string Sqrq { get; set; }
    }
}
