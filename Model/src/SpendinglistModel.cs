/*
 * Rows link to a project by Projectid; the five-list insert stores only rows whose Year equals the
 * given year.
 */
namespace Model
{
    public class SpendinglistModel
    {
        public long Id { get; set; }
        public string AID { get; set; }
        public string Projectid { get; set; }
        public string Year { get; set; }
        public string Spendingitem { get; set; }
        public double Amount { get; set; }
        public string Explain { get; set; }
        public long Ispart { get; set; }
        public string Sqrq { get; set; }
    }
}
