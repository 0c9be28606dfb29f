/*
 * Closes a POS system's cash desk by turning its recorded sales and payments into accounting and
 * treasury postings. An in-memory sale document is built from the POS's grouped sale lines, with a
 * stock check on the way, and the accounting rows derived from it are added to the caller's
 * HsDocument. Receive articles are then gathered from the closing cash amount, cheque payments and
 * bank deposits. If there are any, a treasury document is validated and inserted, and its
 * accounting rows are merged in. The merged rows are inserted as one accounting document, and the
 * treasury document is pointed at it. Any step that reports failure returns its ResultModel at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        #region   POS

        /// <summary>
        /// TrsSanad and AnHsdocument are supplied by the caller and filled in here: TrsSanad gets
        /// its year, date and details, and AnHsdocument collects Artikle rows from both the sale
        /// and treasury parts before it is inserted. The caller reads the outcome from the returned
        /// ResultModel, including the treasury success message when one was added.
        /// </summary>
        private static async Task<ResultModel> SavePosSystemSaleAsync(SqlConnection connection,
                                                                     PosSystemDto Possystem,
                                                                     long CashDesk,
                                                                     decimal ClosePrice,
                                                                     DateTime CloseDate,
                                                                     TrsDocument TrsSanad,
                                                                     HsDocument AnHsdocument)
        {
            ResultModel returnValue = new ResultModel();
            // Every article is tagged with the base currency, because the SQL below has already
            // multiplied all amounts by Zarib_Arz.
            long BaseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;
            AnDocument Ansanad = new AnDocument();

            Ansanad.Salmali = Possystem.Salmali;
            Ansanad.Date = CloseDate;
            // The codes are set before SetChildAsync so that it can load the document type and
            // customer details; later steps read IsEffectInventory and CustomerMoain from the
            // loaded type.
            Ansanad.SanadType.Code = await GetTopDocumentTypeAsync(RalroZo.Utils.EnumManager.DocumentTypeParentCode.Sale.ToInt(-1), connection);
            Ansanad.Customer.Code = Possystem.Userinfo.Tarafhesab.Code;
            Ansanad.Summery = TextManager.GetInstance().ClosingCashDesk;
            Ansanad.Anbar.Code = Possystem.Anbar.Code;
            await Ansanad.SanadType.SetChildAsync(connection);
            await Ansanad.Customer.SetChildAsync(connection);

            //--------------آرتیکل های فروش با تخفیف و اضافه و بدون اضافات
            string sqlCommand = @" 
                SELECT CodeKala = Rz.Code_Kala
                      ,CodeUnit = Ka.Unit
                      ,ZaribTabdil = 1
                      ,SumMablagh = SUM(SumMablagh * Zarib_Arz)
                      ,QtyOut = SUM(ABS(QtyMain))
                      ,QtyIn = 0
                      ,Takhfif_Riz = SUM(Takhfif_Riz * Zarib_Arz)
                      ,Avarez = SUM(MablaghAvarez * Zarib_Arz)
                      ,Maliyat = SUM(MablaghMaliyat * Zarib_Arz)
                      ,Khales = SUM(SumMablagh * Zarib_Arz) - SUM(Takhfif_Riz * Zarib_Arz) + SUM(MablaghAvarez * Zarib_Arz) + SUM(MablaghMaliyat * Zarib_Arz)
                      ,Fi = CASE 
                                WHEN SUM(ABS(QtyMain)) = 0 THEN 0 
                                ELSE (SUM(SumMablagh * Zarib_Arz)/SUM(ABS(QtyMain)) ) 
                            END
                      ,Ka.IsServices
                      ,ProductId = Rz.Shenaseh
                      ,ProductName = ISNULL(Pr.Name,Rz.NameKala)
                      ,CodePart = Rz.CodePartProperty
                  FROM v_An_RizSanad1 RZ WITH(NOLOCK) 
                 INNER JOIN kala KA ON KA.Code=RZ.Code_kala 
                  LEFT JOIN An_PartProperty Pr ON Pr.Code = Rz.CodePartProperty
                 WHERE Rz.CodeposSystem = @PosSystemCode
                   AND CodeMoadel = 1
                 GROUP BY Code_Kala,Ka.Unit,Ka.IsServices,Rz.Shenaseh,ISNULL(Pr.Name,Rz.NameKala),Rz.CodePartProperty 
            ";
            // The query returns one row per product, unit, service flag, product id, name and
            // part, summed over this POS's rows with CodeMoadel 1. ZaribTabdil is fixed at 1 and
            // quantities are summed as absolute values. Khales is SumMablagh minus Takhfif_Riz
            // plus Avarez plus Maliyat: for example 1000 - 100 + 20 + 90 = 1010. Fi is SumMablagh
            // divided by quantity, and it is 0 when the quantity is 0.
            List<object> dataset = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, new
            {
                PosSystemCode = Possystem.Code
            });
            // With no sale rows, Ansanad gets no details and no sale accounting rows are added,
            // but the treasury steps below still run.
            if (dataset.Count > 0)
            {
                for (int i = 0; i <= dataset.Count - 1; i++)
                {
                    long UnitCode = DataAccess.GetFieldValue(dataset, "CodeUnit", i).ToLong(-1);
                    long ProductCode = DataAccess.GetFieldValue(dataset, "CodeKala", i).ToLong(-1);

                    // Stock is checked only when the document type affects inventory, and only for
                    // non-service products.
                    if (Ansanad.SanadType.IsEffectInventory)
                    {
                        //--------------کنترل موجودی کالا
                        bool isServices = DataAccess.GetFieldValue(dataset, "IsServices", i).ToBool();
                        if (isServices.Not())
                        {
                            string ProductId = DataAccess.GetFieldValue(dataset, "ProductId", i).ToStringEmpty();
                            string ProductName = DataAccess.GetFieldValue(dataset, "ProductName", i).ToStringEmpty();
                            decimal StoreStock = await GetProductStockAsync(ProductCode, ProductId, UnitCode, Ansanad.Anbar.Code, "", "", connection);
                            // The first product whose store stock is below zero ends the whole
                            // close with a message naming that product and the store. This happens
                            // before anything is inserted.
                            if (StoreStock < 0)
                            {
                                string storeName = (await DataAccess.GetSqlResultAsync(connection,
                                    "SELECT Name FROM Anbar WHERE Code=@StoreCode", new { StoreCode = Ansanad.Anbar.Code })).ToStringEmpty();
                                returnValue.Result = false;
                                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Inventory_Stock_NotEnoughPos.Message, ProductName, storeName));
                                return returnValue;
                            }
                        }
                    }

                    // Each grouped row becomes one sale article. The rows are collected on
                    // Ansanad, which this method itself never saves. They are used only to build
                    // the accounting rows.
                    SaleDocumentArtiklDto Artikl = new SaleDocumentArtiklDto();
                    Artikl.SalMali = Ansanad.Salmali;
                    Artikl.Product.Code = ProductCode;
                    Artikl.Unit.Code = UnitCode;
                    Artikl.ZaribTabdil = DataAccess.GetFieldValue(dataset, "ZaribTabdil", i).ToDecimal(-1);
                    Artikl.SumPrice = DataAccess.GetFieldValue(dataset, "SumMablagh", i).ToDecimal(-1);
                    Artikl.Qty = DataAccess.GetFieldValue(dataset, "QtyOut", i).ToDecimal(-1);
                    Artikl.Takhfif = DataAccess.GetFieldValue(dataset, "Takhfif_Riz", i).ToDecimal(-1);
                    Artikl.Tax = DataAccess.GetFieldValue(dataset, "Maliyat", i).ToDecimal(-1);
                    Artikl.Toll = DataAccess.GetFieldValue(dataset, "Avarez", i).ToDecimal(-1);
                    Artikl.Currency.Code = BaseCurrencyCode;
                    Ansanad.Details.Add(Artikl);
                }

                //-------------------------------ردیف های حسابداری سند فروش
                List<HsArtikle> accArticleList = new List<HsArtikle>();
                // The accounting rows are built into accArticleList. If that fails, the close
                // stops before any treasury or accounting insert.
                returnValue = await GetAnDocumentHsArtiklsShopModeAsync(connection, Ansanad, 0, accArticleList);
                if (returnValue.Result.Not()) return returnValue;
                //-----------تعیین سطح2تفصیل
                await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, accArticleList);
                AnHsdocument.Artikle.AddRange(accArticleList);
            }
            //-----------------خلاصه حسابداری آرتیکلهای بستن صندوق
            TrsSanad.Salmali = Ansanad.Salmali;
            // The treasury document takes the same fiscal year (from Possystem.Salmali) and date
            // (CloseDate) as the sale document.
            TrsSanad.DocDate = Ansanad.Date;
            List<PayReceiveArticleParamModel> payReceiveArticleList = new List<PayReceiveArticleParamModel>();

            // The counted cash becomes a single receive article of TrsType 0, and only when it is
            // positive. A zero or negative ClosePrice adds nothing.
            if (ClosePrice > 0)
            {
                PayReceiveArticleParamModel payReceiveArticle = new();
                payReceiveArticle.TrsOperationType = EnumManager.TrsOperationType.Receive;
                payReceiveArticle.CustomerCode = Possystem.Userinfo.Tarafhesab.Code;
                payReceiveArticle.FromMoainCode = Ansanad.SanadType.CustomerMoain.Code;
                payReceiveArticle.TrsType = 0;
                payReceiveArticle.Price = ClosePrice;
                payReceiveArticle.CashDeskCode = CashDesk;
                payReceiveArticle.Summery = TextManager.GetInstance().ForReceiveCashFromSettlementOfCashDeskWithNumber + " " + Possystem.Code.ToString();
                payReceiveArticleList.Add(payReceiveArticle);
            }

            //------------PayInfo-----آرتیکلهای تسویه چکهای بستن صندوق
            sqlCommand = @" 
                SELECT P.Mablagh
                      ,P.TrackingDate
                      ,P.CodePeigiri
                      ,P.NameBank 
                  FROM sl_payinfo P WITH(NOLOCK) 
                 INNER JOIN Factor Fc WITH(NOLOCK) ON Fc.Salmali = P.SalMali AND Fc.Code = P.Codesanad  
                 INNER JOIN FactorTypes Ft WITH(NOLOCK) ON Ft.Code = Fc.State 
                 WHERE Fc.Codepossystem = @PosSystemCode
                   AND P.CodeNoeePardakht = 2 
                   AND Ft.CodeMoadel = 1
            ";
            // Cheque payments (CodeNoeePardakht 2) on this POS's invoices with CodeMoadel 1 are
            // not grouped. Each cheque becomes its own TrsType 2 article carrying its tracking
            // code, tracking date and bank name.
            dataset = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, new
            {
                PosSystemCode = Possystem.Code
            });
            if (dataset.Count > 0)
            {
                for (int i = 0; i <= dataset.Count - 1; i++)
                {
                    PayReceiveArticleParamModel payReceiveArticle = new();
                    payReceiveArticle.TrsOperationType = EnumManager.TrsOperationType.Receive;
                    payReceiveArticle.CustomerCode = Possystem.Userinfo.Tarafhesab.Code;
                    payReceiveArticle.FromMoainCode = Ansanad.SanadType.CustomerMoain.Code;
                    payReceiveArticle.TrsType = 2;
                    payReceiveArticle.Price = DataAccess.GetFieldValue(dataset, "Mablagh", i).ToDecimal(-1);

                    payReceiveArticle.CashDeskCode = CashDesk;
                    payReceiveArticle.TrackingCode = DataAccess.GetFieldValue(dataset, "CodePeigiri", i).ToStringEmpty();
                    // If the stored tracking date does not convert to a DateTime, the
                    // null-conditional call leaves TrackingDate null.
                    payReceiveArticle.TrackingDate = DataAccess.GetFieldValue(dataset, "TrackingDate", i).ToDateTime()?.GetSystemDate();
                    payReceiveArticle.ChequeBankName = DataAccess.GetFieldValue(dataset, "NameBank", i).ToStringEmpty();
                    payReceiveArticle.Summery = TextManager.GetInstance().ForReceiveCheckFromSettlementOfStoreCashDeskWithNumber + " " + Possystem.Code.ToString();
                    payReceiveArticleList.Add(payReceiveArticle);
                }
            }
            //------------PayInfo-----آرتیکلهای واریز به بانک که از کف صندوق است
            sqlCommand = @"
                SELECT P.CodeBank
                      ,MABLAGH = SUM(Mablagh)
                      ,P.NameBank 
                  FROM sl_payinfo P WITH(NOLOCK) 
                 INNER JOIN Factor Fc WITH(NOLOCK) ON Fc.SalMali = P.SalMali AND Fc.Code = P.CodeSanad 
                 INNER JOIN FactorTypes FT WITH(NOLOCK) ON FT.Code = FC.State 
                 WHERE Fc.Codepossystem = @PosSystemCode
                   AND P.CodeNoeePardakht = 3 
                   AND Ft.CodeMoadel = 1
                GROUP BY P.CodeBank, P.NameBank 
            ";
            // Bank deposits (CodeNoeePardakht 3) are grouped by bank in SQL. The result is one
            // TrsType 1 article per bank, carrying that bank's summed amount. For example,
            // payments of 300 and 200 to the same bank give a single article of 500.
            dataset = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, new
            {
                PosSystemCode = Possystem.Code
            });
            if (dataset.Count > 0)
            {
                for (int i = 0; i <= dataset.Count - 1; i++)
                {
                    PayReceiveArticleParamModel payReceiveArticle = new();
                    payReceiveArticle.TrsOperationType = EnumManager.TrsOperationType.Receive;
                    payReceiveArticle.CustomerCode = Possystem.Userinfo.Tarafhesab.Code;
                    payReceiveArticle.FromMoainCode = Ansanad.SanadType.CustomerMoain.Code;
                    payReceiveArticle.TrsType = 1;
                    payReceiveArticle.Price = DataAccess.GetFieldValue(dataset, "Mablagh", i).ToDecimal(-1);
                    payReceiveArticle.BankCode = DataAccess.GetFieldValue(dataset, "CodeBank", i).ToLong(-1);
                    payReceiveArticle.ChequeBankName = DataAccess.GetFieldValue(dataset, "NameBank", i).ToStringEmpty();
                    payReceiveArticle.Summery = TextManager.GetInstance().ForDepositToCardReaderBankOfStoreCashDeskWithNumber + " " + Possystem.Code.ToString();
                    payReceiveArticleList.Add(payReceiveArticle);
                }
            }
            //--------------درج سند خزانه داری
            if (payReceiveArticleList.Count > 0)
            {
                // HsTrsdocument receives the accounting rows that the treasury insert produces.
                // These rows are then appended to AnHsdocument, so that the sale and treasury
                // postings end up in one accounting document.
                HsDocument HsTrsdocument = new();

                // The parameter models are mapped into treasury details, and validation must pass
                // before the insert is attempted.
                TrsSanad.TrsDetail = await TrsServices.MappingTrsArtikles(payReceiveArticleList, connection, false);
                returnValue = await TrsServices.CheckValidDataTrsDocumentAsync(connection, TrsSanad);
                // The outcome of the validation call above is stored in returnValue, so an invalid
                // treasury document stops the close here.
                if (returnValue.Result.Not()) return returnValue;
                // On success, the insert leaves returnValue holding its result. The registration
                // message with TrsSanad.CodeAtfSanad is added to that result.
                returnValue = await TrsServices.InsertTrsSanadServices2Async(connection, TrsSanad, HsTrsdocument, "Anbar");
                if (returnValue.Result.Not()) return returnValue;
                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TreasuryDocumentNumber_RegisterSuccessfully, TrsSanad.CodeAtfSanad));
                AnHsdocument.Artikle.AddRange(HsTrsdocument.Artikle);
            }
            //------------------درج سند حسابداری
            if (AnHsdocument.Artikle.Count > 0)
            {
                // The merged rows are ordered by Bastankar and then by Moain code. As a result,
                // rows are grouped by those keys rather than by whether they came from the sale or
                // the treasury part.
                AnHsdocument.Artikle = AnHsdocument.Artikle.OrderBy(x => x.Bastankar).ThenBy(x => x.Moain.Code).ToList();
                // The accounting year comes from the login info, not from Possystem.Salmali, which
                // the sale and treasury documents use.
                AnHsdocument.SalMali = ConstManager.LoginInfo.CurrentYear;
                // The system label and summary depend on whether there are sale articles. A POS
                // with only cheque or deposit payments and no sale rows is posted as "Trs" with
                // the treasury summary.
                AnHsdocument.SystemSanad = Ansanad.Details.Count > 0 ? "Sale" : "Trs";
                AnHsdocument.SaderKonandeh = ConstManager.LoginInfo.UserName;
                AnHsdocument.CodeSanadType = 1;
                AnHsdocument.Doc_DateM = Ansanad.Date;
                AnHsdocument.Summery = (Ansanad.Details.Count > 0 ? TextManager.GetInstance().IssuedFromSalesSystemToClosingStoreCashDeskWithNumber : TextManager.GetInstance().IssuedFromTrsSystemToClosingStoreCashDeskWithNumber) + " " + Possystem.Code.ToString();
                // A branch code that is zero, negative or fails conversion is stored as -1.
                AnHsdocument.CodeOwnerShobeh = ConstManager.LoginInfo.BranchCode.ToLong(-1) <= 0 ? -1 : ConstManager.LoginInfo.BranchCode.ToLong(-1);
                returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, AnHsdocument, "");
                if (returnValue.Result.Not()) return returnValue;
                // TrsSanad.Code is only checked here to see whether it is positive. When it is,
                // the treasury document row is updated to point at the new accounting document's
                // code. The update's result is not checked.
                if (TrsSanad.Code > 0)
                {
                    sqlCommand = @" 
                        UPDATE Trs_SanadS 
                           SET CodeHs_Sanad = @AccDocumentCode 
                         WHERE Code = @TrsDocumentCode 
                    ";
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, new
                    {
                        AccDocumentCode = AnHsdocument.Code,
                        TrsDocumentCode = TrsSanad.Code
                    });
                }
            }
            // When nothing was posted, this is the ResultModel created at the start or the one
            // returned by the accounting-row builder. Otherwise it is the result of the last
            // insert.
            return returnValue;
        }
        #endregion
    }
}
