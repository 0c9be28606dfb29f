/*
 * Builds the return-sale documents written when a point-of-sale cash desk is closed, validates an
 * invoice document before insert or update, and loads a discount list with its products. Closing
 * runs in a fixed order. Returned sale rows are totalled per product into an in-memory return
 * document and turned into accounting articles. Cash paid out on return invoices becomes one
 * treasury payment, which is inserted and adds its own accounting articles. Then one accounting
 * document holding both sets of articles is inserted, and the treasury document is linked to it.
 * The caller's trsDocument and accDocument are filled in along the way, and a failed step returns
 * at once with its result.
 */
using RalroZo.Models;
using RalroZo.Utils;
using Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// ایجاد و ثبت سند برگشت از فروش برای بستن صندوق فروشگاهی 
        /// </summary>
        private async static Task<ResultModel> SavePosSystemReturnSaleAsync(SqlConnection connection, PosSystemDto Possystem, long CashDesk, decimal ClosePrice, DateTime CloseDate, TrsDocument trsDocument, HsDocument accDocument)
        {
            ResultModel returnValue = new ResultModel();
            var baseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;

            // Ansanad carries the header and aggregated rows to
            // GetAnDocumentHsArtiklsShopModeAsync; its fiscal year and CloseDate are also copied
            // to the treasury document further down.
            var Ansanad = new AnDocument()
            {
                Salmali = Possystem.Salmali,
                Date = CloseDate,
                Summery = TextManager.GetInstance().ClosingCashDesk,
            };

            Ansanad.Customer.Code = Possystem.Userinfo.Tarafhesab.Code;
            // The document type is the one GetTopDocumentTypeAsync returns for the ReturnSale
            // parent code.
            Ansanad.SanadType.Code = await GetTopDocumentTypeAsync(((int)DocumentTypeParentCode.ReturnSale).ToInt(), connection);
            Ansanad.Anbar.Code = Possystem.Anbar.Code;

            // These calls run after the codes are set above; SanadType.CustomerMoain is read later
            // when the payment row is built.
            await Ansanad.SanadType.SetChildAsync(connection);
            await Ansanad.Customer.SetChildAsync(connection);


            // Totals this POS system's CodeMoadel 10 rows into one row per product and unit.
            // Quantities are summed as absolute values. Khales is the net amount, SumMablagh minus
            // Takhfif_Riz plus MablaghAvarez plus MablaghMaliyat. Fi is the average unit price,
            // and it is 0 when the quantity is 0. For example, SumMablagh 1000 over quantity 4
            // with discount 100, toll 20 and tax 90 gives Fi 250 and Khales 1010. WITH(NOLOCK)
            // reads Rz without taking shared locks.
            string sqlCommand = @" 
                SELECT ProductCode = Rz.Code_Kala
                      ,UnitCode = Ka.Unit
                      ,ZaribTabdil = 1	
                      ,SumMablagh = SUM(SumMablagh)
                      ,QtyIn = SUM(ABS(QtyMain))
                      ,QtyOut = 0
                      ,Takhfif_Riz = SUM(Takhfif_Riz)
                      ,Avarez = SUM(MablaghAvarez)
                      ,Maliyat = SUM(MablaghMaliyat)
                      ,Khales = SUM(SumMablagh) - SUM(Takhfif_Riz) + SUM(MablaghAvarez) + SUM(MablaghMaliyat)
                      ,Fi= CASE WHEN SUM(ABS(QtyMain)) = 0 THEN 0 ELSE (SUM(SumMablagh)/SUM(ABS(QtyMain)) ) END
                      ,CodeAnbar = @StoreCode
                      ,Deleted = 0 
                  FROM v_An_RizSanad1 Rz WITH(NOLOCK) 
                 INNER JOIN Kala Ka ON Ka.Code = Rz.Code_kala 
                 WHERE Rz.CodeposSystem = @PosSystemCode
                   AND CodeMoadel = 10 
                 GROUP BY Code_Kala, Ka.Unit  
            ";
            // StoreCode is only echoed back as the CodeAnbar column.
            var sqlParam = new
            {
                StoreCode = Possystem.Anbar.Code,
                PosSystemCode = Possystem.Code
            };

            List<object> dataset = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, sqlParam);

            // With no returned rows, no inventory articles are added, but the cash payment step
            // below still runs.
            if (dataset.Count > 0)
            {
                for (int i = 0; i <= dataset.Count - 1; i++)
                {
                    var Artikl = new SaleDocumentArtiklDto();

                    Artikl.SalMali = Ansanad.Salmali;
                    Artikl.Product.Code = DataAccess.GetFieldValue(dataset, "ProductCode", i).ToLong();
                    Artikl.Unit.Code = DataAccess.GetFieldValue(dataset, "UnitCode", i).ToLong();
                    Artikl.ZaribTabdil = DataAccess.GetFieldValue(dataset, "ZaribTabdil", i).ToDecimal();
                    Artikl.SumPrice = DataAccess.GetFieldValue(dataset, "SumMablagh", i).ToDecimal();
                    // Qty takes QtyIn, so each row's quantity is the positive total even when the
                    // source quantities are negative.
                    Artikl.Qty = DataAccess.GetFieldValue(dataset, "QtyIn", i).ToDecimal();
                    Artikl.Takhfif = DataAccess.GetFieldValue(dataset, "Takhfif_Riz", i).ToDecimal();
                    Artikl.Tax = DataAccess.GetFieldValue(dataset, "Maliyat", i).ToDecimal();
                    Artikl.Toll = DataAccess.GetFieldValue(dataset, "Avarez", i).ToDecimal();
                    Artikl.Currency.Code = ConstManager.LoginInfo.BaseCurrencyCode;

                    Ansanad.Details.Add(Artikl);
                }

                var accArticleList = new List<HsArtikle>();

                // accArticleList is filled by this call from the rows of Ansanad. If it fails, the
                // method returns before anything is added to accDocument.
                returnValue = await GetAnDocumentHsArtiklsShopModeAsync(connection, Ansanad, 0, accArticleList);

                if (returnValue.Result.Not())
                    return returnValue;

                // Tafsil levels are set on the new articles before they are merged into the
                // accounting document.
                await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, accArticleList);

                accDocument.Artikle.AddRange(accArticleList);
            }

            trsDocument.Salmali = Ansanad.Salmali;
            trsDocument.DocDate = Ansanad.Date;

            var payReceiveArticleList = new List<PayReceiveArticleParamModel>();

            // Totals the amounts with CodeNoeePardakht 1 on invoices of this POS system whose
            // factor type has CodeMoadel 10. A SUM without GROUP BY yields a single row even when
            // nothing matches, with a NULL value. So the price > 0 check below, not the row count,
            // decides whether a payment is created.
            sqlCommand = @"  
                SELECT Mablagh = SUM(P.Mablagh)   
                  FROM sl_payinfo P WITH(NOLOCK) 
                 INNER JOIN Factor Fc WITH(NOLOCK) ON Fc.salmali = P.salmali AND Fc.Code = P.CodeSanad  
                 INNER JOIN FactorTypes Ft WITH(NOLOCK) ON Ft.Code = Fc.State 
                 WHERE Fc.Codepossystem = @PosSystemCode
                   AND P.CodeNoeePardakht = 1 
                   AND Ft.CodeMoadel = 10 
            ";
            dataset = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, new
            {
                PosSystemCode = Possystem.Code
            });

            if (dataset.Count > 0)
            {
                var price = DataAccess.GetFieldValue(dataset, "Mablagh", 0).ToDecimal();

                if (price > 0)
                {
                    // A single payment row moves the total from the closing cash desk to the POS
                    // user's customer account, under the customer moain of the return document
                    // type. Its description ends with the POS system code.
                    var payReceiveArticle = new PayReceiveArticleParamModel()
                    {
                        TrsOperationType = TrsOperationType.Payment,
                        CustomerCode = Possystem.Userinfo.Tarafhesab.Code,
                        ToMoainCode = Ansanad.SanadType.CustomerMoain.Code,
                        TrsType = 0,
                        Price = price,
                        CashDeskCode = CashDesk,
                        Summery = TextManager.GetInstance().ForPaymentFromCashDeskForReturnCashDeskSalesWithNumber + " " + Possystem.Code.ToString(),
                    };

                    payReceiveArticleList.Add(payReceiveArticle);
                }
            }

            if (payReceiveArticleList.Count > 0)
            {
                // HsTrsdocumend receives the accounting articles produced when the treasury
                // document is inserted. They are appended to accDocument after the insert
                // succeeds.
                var HsTrsdocumend = new HsDocument();
                //ارسال لیست ردیف های سند نقدی و چکی به سرور جهت ثبت
                trsDocument.TrsDetail = await Dal.TrsServices.MappingTrsArtikles(payReceiveArticleList, connection, false);

                // The validation runs before the insert, so a rejected treasury document leaves
                // nothing written by this branch.
                returnValue = await TrsServices.CheckValidDataTrsDocumentAsync(connection, trsDocument);

                if (returnValue.Result.Not())
                    return returnValue;

                //ثبت سند نقدی و چکی در سیستم
                returnValue = await TrsServices.InsertTrsSanadServices2Async(connection, trsDocument, HsTrsdocumend, "Anbar");

                if (returnValue.Result.Not())
                    return returnValue;

                // CodeAtfSanad is read only after the insert, which is what assigns the number
                // shown in the message.
                returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_TreasuryDocumentNumber_RegisterSuccessfully, trsDocument.CodeAtfSanad));

                accDocument.Artikle.AddRange(HsTrsdocumend.Artikle);
            }

            // The accounting document is inserted only when the inventory step or the treasury
            // step contributed at least one article.
            if (accDocument.Artikle.Count > 0)
            {
                // مرتب کردن حسابها بر اساس بستانکار و معین
                accDocument.Artikle = accDocument.Artikle.OrderBy(x => (x.Bastankar)).ThenBy(x => x.Moain.Code).ToList();

                // The fiscal year comes from the login's current year, not from the POS system's
                // Salmali used for the other documents.
                accDocument.SalMali = ConstManager.LoginInfo.CurrentYear;
                accDocument.SystemSanad = "Sale";
                accDocument.SaderKonandeh = ConstManager.LoginInfo.UserName;
                accDocument.CodeSanadType = ((int)AccDocumentType.Normal).ToInt();
                accDocument.Doc_DateM = Ansanad.Date;
                accDocument.Summery = TextManager.GetInstance().IssuedFromSalesSystemForClosingCashDeskOfReturnSalesDocuments;
                // A branch code of 0 or below is stored as -1. For example, 0 becomes -1 and 5
                // stays 5.
                accDocument.CodeOwnerShobeh = ConstManager.LoginInfo.BranchCode.ToLong() <= 0 ? -1 : ConstManager.LoginInfo.BranchCode.ToLong();

                returnValue = await AccountingServices.InsertDocumentServisecAsync(
                    connection, accDocument, "");

                if (returnValue.Result.Not())
                    return returnValue;

                // Writes the new accounting document code onto the treasury document row. This
                // runs only when trsDocument has a positive Code, and the command's outcome is not
                // checked.
                if (trsDocument.Code > 0)
                {
                    sqlCommand = @" 
                        UPDATE Trs_SanadS 
                           SET CodeHs_Sanad = @AccDocumentCode 
                         WHERE Code = @TrsDocumentCode
                    ";

                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, new
                    {
                        AccDocumentCode = accDocument.Code,
                        TrsDocumentCode = trsDocument.Code
                    });
                }
            }
            // The result returned is the last one assigned, or the initial ResultModel when no
            // payment and no articles were produced.
            return returnValue;
        }

        /// <summary>
        /// بررسی صحت اطلاعات فاکتور جهت ایجاد یا بروزرسانی 
        /// </summary>
        private static async Task<ResultModel> ValidateFactorAsync(AnDocument Ansanad, OperationMode mode, SqlConnection connection)
        {
            // Checks run in a fixed order, and the first failure returns with a single error
            // message and Result false.
            ResultModel returnValue = new ResultModel();

            // InsertTime must be exactly 8 characters and split into hour, minute and second. For
            // example, "09:05:30" passes, while "25:00:00" has the right length but fails the hour
            // check.
            string[] timeArr = Ansanad.InsertTime.Split(":");

            if (Ansanad.InsertTime.Length != 8)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentTimeNotEnteredCorrectly.Message);
                return returnValue;
            }

            if (timeArr.Length < 3 || timeArr[0].ToInt() > 23 || timeArr[1].ToInt() > 59 || timeArr[2].ToInt() > 59)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().IncorrectTime.Message);
                return returnValue;
            }

            // A document with no detail rows is rejected.
            if (Ansanad.Details.Count <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoRowToRegister.Message);
                return returnValue;
            }

            if (Ansanad.Salmali <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentFiscalYearNotEnteredCorrectly.Message);
                return returnValue;
            }
            // The allowed range runs from midnight on the fiscal year's start day to 23:59:00 on
            // its end day. Both bounds are rebuilt by formatting the date as text and parsing it
            // again, so a time of 23:59:30 on the last day falls outside the range.
            if (Ansanad.Date < ((ConstManager.LoginInfo.StartSalMali.Value.ToShortDateString().ToString() + " 00:00:00").ToDateTime()) ||
                Ansanad.Date > ((ConstManager.LoginInfo.EndSalMali.Value.ToShortDateString().ToString() + " 23:59:00").ToDateTime()))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateNotInFiscalYear.Message);
                return returnValue;
            }
            // Only documents of the login's current fiscal year are accepted, even when the date
            // falls inside the year range checked above.
            if (Ansanad.Salmali != ConstManager.LoginInfo.CurrentYear)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().IssueDocumentPossibleOnlyForCurrentFiscalYear.Message);
                return returnValue;
            }
            // A null Summery passes, because the null-conditional gives a null length and the
            // comparison is then false.
            if (Ansanad.Summery?.Length > 200)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CharactersCountEnteredToDescribeInvoiceIsTooMuchOfAllowed.Message);
                return returnValue;
            }
            // Update mode also needs an existing document code and checks that the document is not
            // referenced by An_DoreAnbargardani.
            if (mode == OperationMode.Update)
            {
                if (Ansanad.Code <= 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentSerialNotEnteredCorrectly.Message);
                    return returnValue;
                }

                // A matching An_DoreAnbargardani row in the same fiscal year, where CodeSanadEzafi
                // or CodeSanadKasr equals the document code, blocks the update, and its Name is
                // put into the error message.
                var sqlCommand = @"
                    SELECT Name 
                      FROM An_DoreAnbargardani 
                     WHERE SalMali = @SalMali
                       AND (CodeSanadEzafi = @DocumentCode OR CodeSanadKasr = @DocumentCode)
                ";
                var sqlParam = new
                {
                    SalMali = Ansanad.Salmali,
                    DocumentCode = Ansanad.Code
                };

                var storeHandlingName = (await DataAccess.GetSqlResultAsync(GetConnection(connection), sqlCommand, sqlParam)).ToStringEmpty();

                if (storeHandlingName.IsNotEmpty())
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().FactorExportedFromStoreHandlingCantEdit.Message, storeHandlingName));
                    return returnValue;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Loads a discount list's general info and its product rows with the same P1 parameter,
        /// then fills the derived fields of the first header row.
        /// </summary>
        public static async Task<DiscountListViewModel> GetDiscountListSearch(long discountCode)
        {
            var p1 = new { P1 = discountCode };
            var sql = SaleQuery.GetDiscountListDetailSql();

            var discountGeneralInfo = (await DataAccess.GetTempDataSetAsync<DiscountListViewModel>(GetConnection(null), sql, p1))
                .FirstOrDefault();

            sql = SaleQuery.GetDiscountListDetailProductSql();

            var discountListProducts = await DataAccess.GetTempDataSetAsync<DiscountListProductModel>(GetConnection(null), sql, p1);

            // The local dates are converted with GetSystemDate and stay null when the stored date
            // is null.
            discountGeneralInfo.FromDateLocal = discountGeneralInfo.FromDate?.GetSystemDate();
            discountGeneralInfo.ToDateLocal = discountGeneralInfo.ToDate?.GetSystemDate();
            discountGeneralInfo.DiscountListProduct = discountListProducts;
            // PriceListString is a comma-separated list, so "3,7" becomes [3, 7]. A null string
            // leaves PriceList null.
            discountGeneralInfo.PriceList = discountGeneralInfo.PriceListString
                ?.Split(',').Select(x => x.ToInt())
                .ToList();

            return discountGeneralInfo;
        }
    }
}
