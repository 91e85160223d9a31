/*
 * Pjcode matches the int Pjcode carried by XmmxModel and SpauthorModel.
 */
namespace Model
{
    public class PjclassModel
    {
        public int Pjcode { get; set; }
        public string Pjname { get; set; }
    }
}
