using static RalroZo.Utils.EnumManager;

namespace RalroZo.Models
{
    /// <summary>
    /// Nested enum holder, reached through using static RalroZo.Models.AllEnums.
    /// </summary>
    public static class AllEnums
    {
        /// <summary>
        /// Document type parents (FactorTypes.CodeMoadel) by the way their rows are posted to a
        /// voucher. The members that are one of the parents in DocumentTypeParentCode take its
        /// value. The others have no code in this program, so they carry values that match no
        /// parent, and rows of those types add no lines, as in the default case of the posting.
        /// </summary>
        public enum Erp_DocumentTypeGroup
        {
            FactureFroosh = (int)DocumentTypeParentCode.Sale,
            FactureKharid = (int)DocumentTypeParentCode.Purchase,
            AvalieKala = (int)DocumentTypeParentCode.StoreOpening,
            BargheshtFroosheKala = (int)DocumentTypeParentCode.ReturnSale,
            MostaradKala = (int)DocumentTypeParentCode.ReturnPurchase,
            AvalieFroosheKala = -1,
            EslahieDaramadFroosh = -2,
            SanadTakhsisHazineh = -3,
            TakhsisHazineh = -4,
            SanadMostaradKala = -5
        }
    }
}
