/*
 * Holds one project's pages keyed by XMBH, and every page is a string.
 */
namespace Model
{
    public class PrintPagesModel
    {
        public string XMBH { get; set; }
        /// <summary>
        /// Unlike XmmxModel, where most pages are byte arrays, each page here is text.
        /// </summary>
        public string Page1 { get; set; }
        public string Page2 { get; set; }
        public string Page3 { get; set; }
        public string Page4 { get; set; }
        public string Page5 { get; set; }
        public string Page6 { get; set; }
        public string Page7 { get; set; }
        public string Page8 { get; set; }
        public string Page9 { get; set; }
        public string Page11 { get; set; }
        public string Page12 { get; set; }
        public string Page13 { get; set; }
        public string Page14 { get; set; }
        public string Page15 { get; set; }
        public string Page16 { get; set; }
        public string Page17 { get; set; }
        public string Page18 { get; set; }
    }
}
