/*
 * City row; Provincecode holds a ProvinceModel's Pcode.
 */
namespace Model
{
    public class CityModel
    {
        public string Citycode { get; set; }
        public string Cityname { get; set; }
        public string Provincecode { get; set; }
    }
}
