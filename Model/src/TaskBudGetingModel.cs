/*
 * Budget row linked by Projectid and Year; amounts are doubles and Ispart and Islead are longs.
 */
namespace Model
{
    public class TaskBudGetingModel
    {
        public long Id { get; set; }
        public string AID { get; set; }
        public string Projectid { get; set; }
        public string Year { get; set; }
        /// <summary>
        /// Total is stored in the taskbudgeting column hj; the tests write 30 and read 30.0 back.
        /// </summary>
        public double Total { get; set; }
        public double Wtywf { get; set; }
        public double Lwf { get; set; }
        public double Zyclf { get; set; }
        public double Zysbgz { get; set; }
        public double Clf { get; set; }
        public long Ispart { get; set; }
        public long Islead { get; set; }
        public string Sqrq { get; set; }
    }
}
