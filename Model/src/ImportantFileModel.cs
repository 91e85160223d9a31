/*
 * Property bag of string-typed figures, percentages and dates beside three byte arrays, with no
 * behavior.
 */
namespace Model
{
    public class ImportantFileModel
    {
        public long Id { get; set; }
        public string Provinceid { get; set; }
        public string Planachieve { get; set; }
        public string Lastachievevolume { get; set; }
        public string Lastsendvolume { get; set; }
        /// <summary>
        /// Percent and volume values are strings, so nothing here checks that they are numeric.
        /// </summary>
        public string Provincepercent { get; set; }
        public string Centerpercent { get; set; }
        public string Achievedate { get; set; }
        public string Senddate { get; set; }
        public string Usenumber { get; set; }
        public string Suggestachieve { get; set; }
        /// <summary>
        /// Applypage, Applypage1 and Suggestpage are the only binary fields, and each stays null
        /// until set.
        /// </summary>
        public byte[] Applypage { get; set; }
        public byte[] Applypage1 { get; set; }
        public byte[] Suggestpage { get; set; }
        public string Year { get; set; }
        public string Xmbh { get; set; }
        public string Aname { get; set; }
        public string Xmmc { get; set; }
    }
}
