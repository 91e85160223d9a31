/*
 * GetSummary returns one per company, together with that company's project count.
 */
namespace Model
{
    public class SummaryByCompanyModel
    {
        public string CompanyName { get; set; }
        public long ProjectCount { get; set; }
    }
}
