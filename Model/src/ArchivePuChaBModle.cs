/*
 * Carries one record as text fields plus many long-valued counts and markers, with no behavior; Id
 * is the only nullable member.
 */
namespace Model
{
    public class ArchivePuChaBModle
    {
        /// <summary>
        /// Being long?, Id can be null here, unlike the non-nullable long Id of the other models.
        /// </summary>
        public long? Id { get; set; }
        public string ArchivesName { get; set; }
        public string ArchivesCode { get; set; }
        public string FondsName { get; set; }
        public string FondsNo { get; set; }
        public string DosCatalogNo { get; set; }
        public string DosNo { get; set; }
        public string DosName { get; set; }
        public string StartTime { get; set; }
        public string TermTime { get; set; }
        /// <summary>
        /// Every field from here through IsWar is a non-nullable long, so an unset one reads as 0
        /// rather than null.
        /// </summary>
        public long DocCount { get; set; }
        public long PageCount { get; set; }
        public long HasDocCat { get; set; }
        public long HasDocEleCat { get; set; }
        public long DosStatus { get; set; }
        public long Digitization { get; set; }
        public long Micromation { get; set; }
        public long NeedTran { get; set; }
        public long IsOpen { get; set; }
        public long IsWar { get; set; }
        public string ReMark { get; set; }
        /// <summary>
        /// Field1 through Field5 are untyped text slots; nothing in this class gives them a meaning
        /// or a format.
        /// </summary>
        public string Field1 { get; set; }
        public string Field2 { get; set; }
        public string Field3 { get; set; }
        public string Field4 { get; set; }
        public string Field5 { get; set; }
        public string CityCode { get; set; }
        public string ProvinceId { get; set; }
        public long IsExport { get; set; }
        public long RecordStatus { get; set; }
        public string RecordDate { get; set; }
        public string RecorderNo { get; set; }
    }
}
