/*
 * One summary row; in the tests, saving again for the same Xmbh and Year replaces Money instead of
 * adding a row.
 */
namespace Model
{
    public class ProjectSummaryModel
    {
        public long CollectID { get; set; }
        public string Xmmc { get; set; }
        public string Xmbh { get; set; }
        public string Year { get; set; }
        /// <summary>
        /// In the tests Province takes a province code such as 110.
        /// </summary>
        public string Province { get; set; }
        public string Company { get; set; }
        public double Money { get; set; }
        public string IsMain { get; set; }
        public string Comment { get; set; }
        public string Sqrq { get; set; }
    }
}
