/*
 * Links a project and an archive; Archiveid is a long while AID is text.
 */
namespace Model
{
    public class ParticipateModel
    {
        public string Projectid { get; set; }
        public string AID { get; set; }
        public string Leader { get; set; }
        public long Archiveid { get; set; }
    }
}
