/*
 * Rows naming a factor serial, an article code and two document type codes. RialStoreDataSet pairs
 * such rows with a ResultModel. RialStoreParamModel carries them together with the inherited
 * ToDate and product code list, plus IsSaveInState and Log flags.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class StoreRialDatasetModel
    {
        public long FactorSerial { get; set; }
        public long ArticleCode { get; set; }
        public long DocumentTypeCode { get; set; }
        public long DocumentTypeParentCode { get; set; }
    }

    public class RialStoreDataSet
    {
        public ResultModel Result { get; set; }

        public List<StoreRialDatasetModel> Data { get; set; }
    }

    public class RialStoreParamModel : ToDateRialStoreParamModel
    {
        public List<StoreRialDatasetModel> Data { get; set; }
        public bool IsSaveInState { get; set; }
        public bool Log { get; set; }
    }

}
