/*
 * Links SpName and ProCode to an int Pjcode; plain fields with no behavior.
 */
namespace Model
{
    public class SpauthorModel
    {
        public string SpName { get; set; }
        public string ProCode { get; set; }
        public int Pjcode { get; set; }
    }
}
