/*
 * Task row linked by Projectid; in the tests a second apply for the same project replaces Task, 整理
 * becoming 编目, instead of adding a row.
 */
namespace Model
{
    public class TaskdivideModel
    {
        public long Id { get; set; }
        public string AID { get; set; }
        public string Projectid { get; set; }
        public string Year { get; set; }
        public string Task { get; set; }
        public string Manager { get; set; }
        public double Amount { get; set; }
        public string Reason { get; set; }
        public long Ispart { get; set; }
        public long Islead { get; set; }
        public string Sqrq { get; set; }
    }
}
