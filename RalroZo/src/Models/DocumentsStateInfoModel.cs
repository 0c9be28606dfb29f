/*
 * Holds document counts: overall, finalized and not finalized, a finalized code range and start
 * date, and counts by date split into certain, temporary and note documents.
 */
namespace RalroZo.Models
{
    public class DocumentsStateInfoModel
    {
        public long AllDocumentsCount { get; set; }
        public long NotFinalizedDocumentsCount { get; set; }
        public long FinalizedDocumentsCount { get; set; }
        public long FinalizedFromCode { get; set; }
        public long FinalizedToCode { get; set; }
        public long DocumentsCountByDate { get; set; }
        public long CertainDocumentsCountByDate { get; set; }
        public long TempDocumentsCountByDate { get; set; }
        public string FinalizedFromDateLocal { get; set; }
        public long NoteDocumentsCountByDate { get; set; }


    }
}
