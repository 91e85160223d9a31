/*
 * Code-text pair; the tests pair log code 8 with 修改.
 */
namespace Model
{
    public class CeventModel
    {
        public int Ccode { get; set; }
        public string Content { get; set; }
    }
}
