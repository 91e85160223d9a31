/*
 * Province code-name pair, for example 110 with 北京 in the example data.
 */
namespace Model
{
    public class ProvinceModel
    {
        public string Pcode { get; set; }
        public string Pname { get; set; }
    }
}
