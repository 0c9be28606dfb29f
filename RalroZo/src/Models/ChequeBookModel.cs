/*
 * Describes cheque books. The parameter class holds a bank code, a print form and a number range
 * from FromNumber to ToNumber. ChequeBookModel adds bank and print form names and a currency code,
 * and the filter class narrows a combo list by bank.
 */
namespace RalroZo.Models
{
    public class ChequeBookParamModel
    {
        /// <summary>
        /// Nullable, unlike the other codes here, so a parameter object can be built without a
        /// code.
        /// </summary>
        public long? Code { get; set; }
        public string Name { get; set; }
        public long BankCode { get; set; }
        public string PrintForm { get; set; }
        public long FromNumber { get; set; }
        public long ToNumber { get; set; }
        public string Summery { get; set; }
    }

    public class ChequeBookModel: ChequeBookParamModel
    {
        public string BankName { get; set; }
        public string PrintFormName { get; set; }
        public long CurrencyCode { get; set; }
        public long __RowNo_ { get; set; }
        public long __RC { get; set; }
    }

    public class ChequeBookFilterParamModel : FilterComboParamModel
    {
        public long? BankCode { get; set; }
    }
}
