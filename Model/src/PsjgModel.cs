/*
 * Integer code with its name; XmmxModel.Psjg holds the same int code.
 */
namespace Model
{
    public class PsjgModel
    {
        public int Psjg { get; set; }
        public string Psjgname { get; set; }
    }
}
