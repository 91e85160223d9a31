/*
 * In the tests, inserts receive Scode 2, then 3; CPWDByExperID changes Sword.
 */
namespace Model
{
    public class SpecialistModel
    {
        public long Scode { get; set; }
        public string Sname { get; set; }
        public string Sword { get; set; }
        public string Telephone { get; set; }
        public long Memory { get; set; }
        public string Remark { get; set; }
    }
}
