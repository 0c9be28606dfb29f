/*
 * Rows of store control data, one per factor, with its serial, number, in/out state, date, type
 * name and insert time. ControlStoreDataSet pairs a ResultModel with such rows, while
 * StoreControlDatasetParamModel carries the rows alone.
 */
using System.Collections.Generic;

namespace RalroZo.Models
{
    public class  StoreControlDatasetModel
    {
        public long FactorSerial { get; set; }
        public long FactorNo { get; set; }
        public long StateInOut { get; set; }
        public string FactorDate { get; set; }
        public string FactorTypeName { get; set; }
        public string InsertTime { get; set; }
    }
    public class  ControlStoreDataSet
    {
        public ResultModel Result { get; set; }
        public List<StoreControlDatasetModel> Data { get; set; }
    }
    public class  StoreControlDatasetParamModel
    {
        public List<StoreControlDatasetModel> Data { get; set; }
    }
}
