/*
 * Links AID and XmID, and carries the double amount Jyje plus text fields.
 */
namespace Model
{
    public class ZjpsModel
    {
        public string AID { get; set; }
        public string XmID { get; set; }
        public double Jyje { get; set; }
        public string Psyj { get; set; }
        public string Bz { get; set; }
    }
}
