/*
 * Strings only, Timestamp included, so every value arrives as text and nothing here checks its
 * format.
 */
namespace Model
{
    public class ExportModel
    {
        public string Xmbh { get; set; }
        public string Xmmc { get; set; }
        public string Year { get; set; }
        public string Type { get; set; }
        public string AID { get; set; }
        public string Aname { get; set; }
        public string Timestamp { get; set; }
    }
}
