/*
 * Groups nested view-model classes, each of which bundles a main model with the lists that go with
 * it. The outer ViewModels class has no members of its own and serves only as a container, so
 * callers refer to the inner classes as ViewModels.StoreViewModel and so on. No property here has
 * an initializer, so every list and model is null until a caller assigns it, and code that reads
 * these objects must allow for that.
 */
using System.Collections.Generic;
using ObvoMex.Models;

namespace RalroZo.Models
{
    public class ViewModels
    {
        public class StoreViewModel
        {
            public List<UserModel> UserList { get; set; }
            public StoreModel Store { get; set; }
        }
        public class CustomerViewModel
        {
            public CustomerParamModel Customer { get; set; }
            public List<PriceHeader> PriceListCaption { get; set; }
        }
        /// <summary>
        /// Two access flags sit alongside the product data. ProductGroupId is a plain string,
        /// separate from the ProductGroupModel objects in ProductGroupList.
        /// </summary>
        public class ProductViewModel
        {
            public bool ServiceAccess { get; set; }
            public bool TradeAccess { get; set; }

            public List<StoreModel> StoreList { get; set; }
            public ProductModel Product { get; set; }
            public List<CodeNameModel> FinanceGroupList { get; set; }
            public List<ProductGroupModel> ProductGroupList { get; set; }
            public string ProductGroupId { get; set; }
        }
        public class StoreHandlingSaveViewModel
        {
            public List<ProductGroupedByPropertyModel> AllProduct { get; set; }
            public StoreHandlingModel StoreHandling { get; set; }
        }
        public class InvoiceSaveViewModel
        {
            public List<MoainLiteModel> MoainList { get; set; }
            public List<CurrencyModel> CurrencyList { get; set; }
        }
        public class ProductFirstInventoryViewModel
        {
            public List<StoreModel> StoreList { get; set; }
            public List<UnitModel> UnitList { get; set; }
        }
        public class ShopViewModel
        {
            public PosOpenCloseInfo PosInfo { get; set; }
            public List<CustomerParamModel> CustomerList { get; set; }
        }
        public class BarcodePrintViewModel
        {
            public List<BarcodeTemplateModel> TemplateList { get; set; }
        }
        /// <summary>
        /// ComboValues is a single string, not a list, so any splitting into items is left to
        /// whoever reads it.
        /// </summary>
        public class ReportViewModel
        {
            public List<ReportParamDetailModel> Parameters { get; set; }
            public string ComboValues { get; set; }
        }
        public class SalaryReceiptExportViewModel
        {
            public List<ComboItemSharedModel> YearList { get; set; }
            public List<ComboItemSharedModel> MonthList { get; set; }
            public List<ComboItemSharedModel> WorkshopList { get; set; }
            public List<ComboItemSharedModel> CostCenterList { get; set; }
        }
        /// <summary>
        /// Holds three separate lists of the same HD_RevenueTypes type next to one
        /// WageReceiptModel.
        /// </summary>
        public class SalaryReceiptInfoViewModel
        {
            public WageReceiptModel WageReceipt { get; set; }
            public List<HD_RevenueTypes> WageFactor1 { get; set; }
            public List<HD_RevenueTypes> WageFactor2 { get; set; }
            public List<HD_RevenueTypes> WageFactor3 { get; set; }
        }
        /// <summary>
        /// WageRulingLastAmount is held apart from WageRuling, so the two can be set independently.
        /// </summary>
        public class RulingSaveViewModel
        {
            public List<HD_RevenueTypes> WageFactor { get; set; }
            public List<ComboItemSharedModel> WageTypeList { get; set; }
            public WageRulingModel WageRuling { get; set; }
            public WageRulingAmount WageRulingLastAmount { get; set; }
        }
        public class ConflictBankSaveViewModel
        {
            public List<ComboItemSharedModel> TemplateList { get; set; }
            public BankConflictHeaderModel BankHeader { get; set; }
        }
        public class SummaryFormSaveViewModel
        {
            public List<ComboItemSharedModel> YearList { get; set; }
            public List<ComboItemSharedModel> MonthList { get; set; }
            public SummaryFormParamModel SummaryForm { get; set; }
        }

        public class ProductGroupSaveViewModel
        {
            public ProductGroupModel ProductGroup { get; set; }
        }

        public class PosViewModel
        {
            public List<BankModel> BankList { get; set; }
        }
    }
}
