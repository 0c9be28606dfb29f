/*
 * Saves and reads a product's opening-period inventory, which is kept as store-opening documents
 * in the Factor tables. The file also maps a sale header, checks cardex balances, switches
 * documents' definitive state, and lists a document's settlements and payment parts.
 * SaveProductFirstInventory groups the submitted rows by store. For each store it edits the
 * existing opening document, replacing this product's lines, or inserts a new one. It then takes
 * the product out of opening documents in stores that were not submitted. All of this runs on one
 * connection inside one TransactionScope. Fiscal year, start date and base currency come from the
 * shared ConstManager.LoginInfo.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Utils;

namespace RalroZo.Dal
{
    /// بخش فروش
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// ثبت موجودی اول دوره
        /// </summary>
        /// <param name="productInventory"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static async Task<ResultModel> SaveProductFirstInventory(List<ProductFirstInventoryParamModel> productInventory, string productId)
        {

            // returnValue is overwritten by each edit or insert result. Every path that reaches
            // the end has therefore had its Result set by the last successful service call.
            ResultModel returnValue = new ResultModel();
            // An empty list is rejected before any database work, so it cannot be used to clear
            // the product from every store.
            if (productInventory.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoRecordForRecordingInformation.Message);
                return returnValue;
            }

            string sqlCommand = "";

            // This document type is stamped on new opening documents. It also scopes the Id
            // numbering in GetMaxCodeAsync.
            long documentType = await GetTopDocumentTypeAsync(EnumManager.DocumentTypeParentCode.StoreOpening.ToInt(), null);

            // New opening documents are dated at the fiscal-year start. factorDateLocal is only
            // used in the error message of the later-documents check.
            var factorDate = ConstManager.LoginInfo.StartSalMali;
            var factorDateLocal = ConstManager.LoginInfo.CurrentYearFromDate;
            var currentYear = ConstManager.LoginInfo.CurrentYear;
            var baseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;

            // Distinct store codes: each store gets at most one opening document. The same list
            // later feeds the NOT IN filter that finds stores to clean up.
            List<long> stores = productInventory.Select(x => x.StoreCode).Distinct().ToList();
            List<string> configNameList = new List<string>();
            configNameList.Add("ThStartDocAnbar");
            // The ThStartDocAnbar setting holds the customer code used as the party of new opening
            // documents.
            var configArray = await GeneralServices.GetConfigArrayAsync(configNameList, false, null);
            string customer;
            customer = configArray.Find(x => x.Param == "ThStartDocAnbar").Value;
            string customerName = "";
            // The name is looked up only for a positive code. The query joins name, famil and
            // CompanyName with single spaces, and ISNULL drops any null part. It runs on its own
            // connection before the transaction starts.
            if (customer.IsNotEmpty() && customer.ToLong() > 0L)
            {
                sqlCommand = $@"
                    SELECT 
                        Name=name+ISNULL(space(1)+famil, SPACE(0))+ ISNULL(space(1)+CompanyName, SPACE(0))  
                    FROM TarafH  
                    WHERE Code=@CustomerCode";
                customerName = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand,
                    new
                    {
                        CustomerCode = customer.ToLong()
                    })).ToStringEmpty();
            }
            // The one-hour timeout allows for many stores. Async flow keeps the ambient
            // transaction across awaits. Complete is called only at the end when Result is true,
            // so every early return rolls back all store edits made so far.
            using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1),
                TransactionScopeAsyncFlowOption.Enabled))
            {
                using (SqlConnection connection = GetConnection())
                {
                    // Opening the connection inside the scope enlists it, so each service call
                    // below that receives it shares the one transaction.
                    await connection.OpenAsync();
                    foreach (long item in stores)
                    {
                        // A store may have several rows, for example one per unit. Each row
                        // becomes its own line in that store's document.
                        List<ProductFirstInventoryParamModel> currentInventory = productInventory.Where(x => x.StoreCode == item).ToList();

                        // This finds the opening documents of this store in the current year,
                        // whatever products they hold. DISTINCT collapses the line-level view to
                        // one row per document.
                        sqlCommand = $@"
                            SELECT Distinct 
                                FactorSerial = Factor_No,
                                IsCertain = Gatee,
                                StoreName = An.Name
                            FROM v_RizFactorLight Rz WITH(NOLOCK) 
                            INNER JOIN Anbar An ON An.Code = Rz.Code_Anbar
                            WHERE 
                                CodeMoadel={EnumManager.DocumentTypeParentCode.StoreOpening.ToInt()}
                            AND SalMali={currentYear}
                            AND Code_Anbar = {item}
                             ";
                        List<object> dataset = await DataAccess.GetTempDataSetAsync(connection, sqlCommand);
                        // More than one opening document for a store is refused, since there is no
                        // rule for which one to edit. The message names the store.
                        if (dataset != null && dataset.Count > 1)
                        {
                            string storeName = DataAccess.GetFieldValue(dataset, "StoreName", 0).ToStringEmpty();
                            returnValue.Result = false;
                            returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_MoreThanOneFactor_EditImpossible.Message, storeName));
                            return returnValue;
                        }
                        else if (dataset != null && dataset.Count == 1)
                        {
                            long factorSerial = DataAccess.GetFieldValue(dataset, "FactorSerial", 0).ToLong();
                            bool isCertain = DataAccess.GetFieldValue(dataset, "IsCertain", 0).ToBool();
                            // A definitive (Gatee) document cannot be edited, so the whole save
                            // stops and rolls back.
                            if (isCertain)
                            {
                                returnValue.Result = false;
                                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_FactorSerial_IsDefinitive_EditImpossible.Message, factorSerial));
                                return returnValue;
                            }

                            var mainFactor = await GetFactorAsync(factorSerial, currentYear, true, connection);

                            // Existing lines are kept and only this product's lines are dropped
                            // before the new rows are added. For example, lines A×5 and B×3 saved
                            // with A×10 become B×3 and A×10.
                            var articleList = MappingFactorArticleList(mainFactor.Artikles, false);

                            articleList.RemoveAll(x => x.Product.Id == productId);
                            foreach (var row in currentInventory)
                            {
                                SaleDocumentArtiklDto article = new SaleDocumentArtiklDto();
                                article.Product.Id = productId;
                                article.Unit.Code = row.UnitCode;
                                article.Qty = row.Amount;
                                article.Summery = row.Summery;
                                // The line total is unit price times quantity. A missing or
                                // unparsable price counts as 0. For example, price 12.5 with Qty 4
                                // gives SumPrice 50. Lines are in base currency at rate 1.
                                article.SumPrice = row.Price.ToDecimal(0) * article.Qty;
                                article.Currency.Code = baseCurrencyCode;
                                article.CurrenctRate = 1;
                                articleList.Add(article);
                            }

                            // The edited document keeps the existing header's customer, date,
                            // number and time. Only its lines and store are replaced.
                            AnDocument factor = MappingOpeningFactor(factorSerial, mainFactor, documentType, currentYear, articleList, item);


                            returnValue = await EditAnSanadServisecAsync(connection, factor, new List<TrsDocumentArtiklDto>(), null);
                            if (returnValue.Result.Not())
                                return returnValue;

                        }
                        else
                        {

                            // A new opening document is refused if any document of the year dated
                            // after the fiscal-year start already has IsSanadUpdated = 1. The
                            // error reports that count and the local start date.
                            sqlCommand = $@" SELECT COUNT(*) FROM Factor WITH(NOLOCK) WHERE SalMali={currentYear} AND IsSanadUpdated=1 AND DateM > @FactorDate ";
                            long controlCount = (await DataAccess.GetSqlResultAsync(connection, sqlCommand,
                                new
                                {
                                    FactorDate = factorDate
                                })).ToLong(-1);
                            if (controlCount > 0)
                            {
                                returnValue.Result = false;
                                returnValue.ErrorMessage.Add(string.Format(
                                    ErrorManager.GetInstance().Format_NumberOf_DocumentAfterDate_RegisteredNumericalControl_InsertImpossible.Message,
                                    controlCount, factorDateLocal));
                                return returnValue;
                            }

                            // The opening customer is required only when inserting. The edit path
                            // keeps the customer already on the document.
                            if (customer == null || customer.ToLong() <= 0)
                            {
                                returnValue.Result = false;
                                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoOpeningCustomerAccount.Message);
                                return returnValue;
                            }

                            List<SaleDocumentArtiklDto> articleList = new List<SaleDocumentArtiklDto>();
                            foreach (var row in currentInventory)
                            {
                                SaleDocumentArtiklDto article = new SaleDocumentArtiklDto();
                                article.Product.Id = productId;
                                article.Unit.Code = row.UnitCode;
                                article.Qty = row.Amount;
                                article.Summery = row.Summery;
                                article.SumPrice = row.Price.ToDecimal(0) * article.Qty;
                                article.Currency.Code = baseCurrencyCode;
                                article.CurrenctRate = 1;
                                articleList.Add(article);
                            }

                            // The new document is dated at the fiscal-year start with time
                            // 00:00:00. Its Id is the next value of Factor.Id within this year and
                            // document type, read on the transaction's connection.
                            AnDocument factor = new AnDocument()
                            {
                                Customer = new CorrespondentDto()
                                {
                                    Code = customer.ToLong()
                                },
                                CustomerDesc = customerName,
                                Date = factorDate.Value,
                                SanadType = new DocumentTypeDto()
                                {
                                    Code = documentType
                                },
                                Salmali = currentYear,
                                Id = await GeneralServices.GetMaxCodeAsync("Factor", "Id", $" SalMali = {currentYear} AND State = {documentType}", connection),
                                Details = articleList,
                                Anbar = new StoreDto()
                                {
                                    Code = item,
                                },
                                InsertTime = "00:00:00",
                                SaveTedadi = true,
                                SaleSystemCode = EnumManager.SaleSystem.Trade.ToInt(),
                            };

                            returnValue = await InsertAnSanadServisecAsync(connection, factor, new List<TrsDocumentArtiklDto>(), null, false);
                            if (returnValue.Result.Not())
                                return returnValue;
                        }
                    }
                    // حذف
                    sqlCommand = $@"
                            SELECT Distinct 
                                FactorSerial = Factor_No,
                                IsCertain = Gatee,
                                StoreName = An.Name,
                                StoreCode = Code_Anbar
                            FROM v_RizFactorLight Rz WITH(NOLOCK) 
                            INNER JOIN Anbar An ON An.Code = Rz.Code_Anbar
                            WHERE 
                                CodeMoadel={EnumManager.DocumentTypeParentCode.StoreOpening.ToInt()}
                            AND SalMali={currentYear}
                            AND Code_Anbar NOT IN ({stores.Join(",")})
                            AND Shenaseh = @ProductId
                             ";
                    List<object> removeList = await DataAccess.GetTempDataSetAsync(connection, sqlCommand,
                        new
                        {
                            ProductId = productId
                        });
                    // Every match is checked first. One definitive document stops the save before
                    // any removal, and the earlier store edits roll back with it.
                    for (int i = 0; i < removeList.Count; i++)
                    {
                        long factorSerial = DataAccess.GetFieldValue(removeList, "FactorSerial", i).ToLong();
                        bool isCertain = DataAccess.GetFieldValue(removeList, "IsCertain", i).ToBool();
                        if (isCertain)
                        {
                            returnValue.Result = false;
                            returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_FactorSerial_IsDefinitive_EditImpossible.Message, factorSerial));
                            return returnValue;
                        }
                    }

                    if (removeList.Count > 0 && returnValue.Result)
                    {
                        // FactorSerial values come back comma-joined, are split, and are parsed
                        // with -1 for bad entries. Index i is also used to read StoreCode from
                        // removeList, so both lists must stay in the same order.
                        List<long> codes = DataAccess.GetAllDataOfColumn(removeList, "FactorSerial").Split(",").Select(x => x.ToLong(-1)).ToList();
                        // Only this product's lines are taken out; a document left with no lines
                        // is deleted, and any other document is edited with its remaining lines.
                        List<long> deleteCodes = new List<long>();
                        for (int i = 0; i < codes.Count; i++)
                        {
                            // Each document is reloaded and this product's lines are dropped.
                            // Empty documents are collected for one batched delete.
                            var mainFactor = await GetFactorAsync(codes[i], currentYear, true, connection);
                            var articleList = MappingFactorArticleList(mainFactor.Artikles, false);
                            articleList.RemoveAll(x => x.Product.Id == productId);
                            if (articleList.Count == 0)
                            {
                                deleteCodes.Add(codes[i]);
                                continue;
                            }
                            AnDocument factor = MappingOpeningFactor(codes[i], mainFactor, documentType, currentYear, articleList, DataAccess.GetFieldValue(removeList, "StoreCode", i).ToLong());
                            returnValue = await EditAnSanadServisecAsync(connection, factor, new List<TrsDocumentArtiklDto>(), null);
                            if (returnValue.Result.Not())
                                return returnValue;
                            // The removed lines are checked in the cardex, as the delete of the whole document did.
                            var removedProducts = mainFactor.Artikles
                                .Where(x => x.ProductIsServices.Not() && (x.ProductId.Contains('-') ? x.ProductId.Split('-')[0] : x.ProductId) == productId)
                                .Select(x => new SaleArticleProduct { ProductId = x.ProductId, UnitCode = x.UnitCode, ProductName = x.ProductName, ProductSerialNumber = x.ProductSerialNumber })
                                .ToList();
                            // The check runs after the edit, so the cardex already reflects the
                            // removal. A negative balance sets Result false, and the return skips
                            // Complete.
                            await CheckRemainedInCardexAsync(removedProducts, factor.Anbar.Code, currentYear, returnValue, connection);
                            if (returnValue.Result.Not())
                                return returnValue;
                        }
                        if (deleteCodes.Count > 0)
                        {
                            // All documents left without lines are deleted in one call on the same
                            // connection.
                            returnValue = await DoDeleteAnSanadMultiAsync(connection, deleteCodes);
                            if (returnValue.Result.Not())
                                return returnValue;
                        }
                    }
                }
                // Disposing the scope without Complete rolls back every insert, edit and delete
                // above.
                if (returnValue.Result) transaction.Complete();

            }
            return returnValue;
        }

        /// <summary>
        /// Builds the edit model for an existing opening document. Serial, customer, description,
        /// date, number and time come from the loaded header, while the lines and store are
        /// supplied by the caller. The header's FactorDate must have a value.
        /// </summary>
        private static AnDocument MappingOpeningFactor(long factorSerial, SaleDocumentModel mainFactor, long documentType, long currentYear, List<SaleDocumentArtiklDto> articleList, long storeCode)
        {
            return new AnDocument()
            {
                Code = factorSerial,
                Customer = new CorrespondentDto()
                {
                    Code = mainFactor.Header.CustomerCode,
                },
                CustomerDesc = mainFactor.Header.CustomerDesc,
                Date = mainFactor.Header.FactorDate.Value,
                SanadType = new DocumentTypeDto()
                {
                    Code = documentType
                },
                Salmali = currentYear,
                Id = mainFactor.Header.FactorNumber.ToLong(),
                Details = articleList,
                Anbar = new StoreDto()
                {
                    Code = storeCode,
                },
                InsertTime = mainFactor.Header.FactorTime,
                SaveTedadi = true,
                SaleSystemCode = EnumManager.SaleSystem.Trade.ToInt(),
            };
        }

        /// <summary>
        /// لیست موجودی اول دوره یک کالا
        /// </summary>
        /// <param name="productCode"></param>
        /// <returns></returns>
        public static async Task<List<ProductFirstInventoryModel>> GetProductFirstInventory(long productCode)
        {
            // Returns one row per line of this product's store-opening documents in the current
            // fiscal year, with store and unit names. Lines whose unit has no Kala_Unit row are
            // left out by the inner join.
            string sqlCommand = $@"
                SELECT 
                    StoreName = An.Name,
                    StoreCode = Code_Anbar,
                    UnitCode = Code_Unit,
                    UnitName = Un.Name,
                    Amount = Qty,
                    Price = Fi,
                    Summery = Rz.Tozihat
                FROM v_RizFactorLight Rz
                INNER JOIN Anbar An ON An.Code = Rz.Code_Anbar
                INNER JOIN Kala_Unit Un ON Un.Code = Rz.Code_Unit 
                WHERE 
                    Rz.Code_kala = {productCode}
                AND Rz.CodeMoadel= {EnumManager.DocumentTypeParentCode.StoreOpening.ToInt()}
                AND SalMali = {ConstManager.LoginInfo.CurrentYear}
            ";
            var result = await DataAccess.GetTempDataSetAsync<ProductFirstInventoryModel>(GetConnection(), sqlCommand);
            return result;
        }

        /// <summary>
        /// تبدیل
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public static async Task<AnDocument> MappingFactorHeaderAsync(SaleDocumentHeaderParamModel header)
        {

            var documentHeaderDto = new AnDocument();
            // Filling FactorTime first means the header object passed in is changed for the
            // caller. The same is true of FactorNumber below.
            if (header.FactorTime.IsEmpty()) { header.FactorTime = DateTime.Now.GetFullTime(); }
            // A POS document, or one with no Persian date, is stamped with the current date and
            // time. Otherwise the Persian date is converted and the hours and minutes of
            // FactorTime are added, so "14:30" gives that date at 14:30 with seconds dropped.
            if (header.PosSystemCode.ToLong(-1) > 0 || header.FactorDatePersian.IsEmpty())
            {
                documentHeaderDto.Date = DateTime.Now;
                documentHeaderDto.InsertTime = DateTime.Now.GetFullTime();
            }
            else
            {
                if (header.FactorTime.IsEmpty()) header.FactorTime = "00:00:00";
                documentHeaderDto.Date = header.FactorDatePersian.GetSystemDate().Value.Date.AddHours(header.FactorTime.Split(':')[0].ToLong(-1)).AddMinutes(header.FactorTime.Split(':')[1].ToLong(-1));
                documentHeaderDto.InsertTime = header.FactorTime;
            }
            // With no sale system given, a positive POS code selects the POS parent system, and
            // anything else selects Trade.
            if (header.SaleSystemCode.ToLong(-1) == -1)
            {
                if (header.PosSystemCode.ToLong(-1) > 0) documentHeaderDto.SaleSystemCode = EnumManager.SaleSystemParent.POS.ToInt(); else documentHeaderDto.SaleSystemCode = EnumManager.SaleSystemParent.Trade.ToInt();
            }
            else
                documentHeaderDto.SaleSystemCode = header.SaleSystemCode.ToLong();

            // A missing or non-positive number is replaced by the next Id for the current year and
            // document type, read on a fresh connection.
            if (header.FactorNumber.ToLong(-1) <= 0)
            {
                header.FactorNumber = await GeneralServices.GetMaxCodeAsync("Factor", "Id", $" SalMali = {ConstManager.LoginInfo.CurrentYear} AND State = {header.DocumentTypeCode}", null);
            }

            // Optional codes that are missing or unparsable are stored as -1 through ToLong(-1).
            documentHeaderDto.Code = header.FactorSerial;
            documentHeaderDto.AnbarMoghabel.Code = header.ToStoreCode.ToLong(-1);
            documentHeaderDto.SanadType.Code = header.DocumentTypeCode;
            documentHeaderDto.Id = header.FactorNumber.ToLong(-1);
            documentHeaderDto.Possytem.Code = header.PosSystemCode.ToLong(-1);
            documentHeaderDto.Salmali = ConstManager.LoginInfo.CurrentYear;
            documentHeaderDto.SlCenter.Code = header.ShoppingCenterCode.ToLong(-1);
            documentHeaderDto.Summery = header.Summery;
            documentHeaderDto.CustomerDesc = header.CustomerDesc;
            documentHeaderDto.Customer.Code = header.CustomerCode;
            documentHeaderDto.Customer2.Code = header.Customer2Code.ToLong(-1);
            documentHeaderDto.Vaseteh.Code = header.MarketerCode.ToLong(-1);
            documentHeaderDto.Anbar.Code = header.StoreCode;
            documentHeaderDto.EtcTel = header.EtcTel;
            documentHeaderDto.SaveTedadi = header.NumberingSave;
            documentHeaderDto.AddressTahvilKala = header.ProductDeliveryAddress;
            documentHeaderDto.CodeAtf = header.CodeAtf;
            documentHeaderDto.StoreHandlingCode = header.StoreHandlingCode;
            return documentHeaderDto;
        }

        /// <summary>
        /// بررسی مانده کالا در کاردکس در فاکتور
        /// </summary>
        /// <param name="productList"></param>
        /// <param name="storeCode"></param>
        /// <param name="year"></param>
        /// <param name="result"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        public static async Task CheckRemainedInCardexAsync(List<SaleArticleProduct> productList, long storeCode, long year, ResultModel result, SqlConnection connection)
        {
            // When the AnbarAllowNegative key is on, no check is made. Otherwise each product's
            // cardex in this store for the given year is scanned for any negative running balance.
            bool isNegativeStore = (await GeneralServices.GetKeyValueAsync("AnbarAllowNegative", "Public", false, connection)).ToBool(false);
            if (isNegativeStore.Not())
            {
                foreach (SaleArticleProduct item in productList)
                {
                    long codePart = -1;
                    // An id like "123-7" is split into product "123" and part code 7. The split
                    // writes the base id back into the caller's list item. Without a '-', the part
                    // code stays -1.
                    if (item.ProductId.Contains("-"))
                    {
                        codePart = item.ProductId.Split('-')[1].ToLong(-1);
                        item.ProductId = item.ProductId.Split('-')[0];
                    }
                    // Both date filters are empty strings, and the year range is the single given
                    // year.
                    var data = await GetProductCardexAsync(item.ProductId, item.UnitCode, storeCode, "", "", year, year, codePart, connection);
                    var negativeRemained = data.Where(x => x.Remained < 0).ToList();
                    // Only the first product with a negative balance is reported, using the store
                    // name and local date of its first negative row. The loop then stops. On
                    // success result is left unchanged, so the caller's earlier Result stands.
                    if (negativeRemained.Count > 0)
                    {
                        result.Result = false;
                        string storeName = negativeRemained[0].StoreName;
                        string date = negativeRemained[0].FactorDateLocal;
                        result.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Inventory_Stock_Date_NotEnoughIfYouWantNegativeInventoryActivateNegativeInventoryOption.Message, item.ProductName, storeName, date));
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// تغییر وضعست قطعیت فاکتور
        /// </summary>
        /// <param name="FactorSerials"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        public static async Task<ResultModel> ChangeDocumentStateAsync(List<long> FactorSerials, bool state)
        {
            ResultModel returnValue = new ResultModel();
            if (FactorSerials.Count == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NoDocumentSelectedForOperation.Message);
                return returnValue;
            }
            long year = ConstManager.LoginInfo.CurrentYear;

            string sqlcommand;
            // Returning documents to non-definitive is refused when any selected document with a
            // stock-affecting type (StateMojodi = 1) already has IsSanadUpdated = 1. The message
            // reports how many.
            if (state.Not())
            {
                sqlcommand = $@" 
                                SELECT COUNT(*)
                                FROM Factor Fc WITH(NOLOCK)  
                                INNER JOIN FactorTypes Ft on Ft.Code = Fc.State 
                                Where Fc.IsSanadUpdated = 1 
                                AND Fc.SalMali = {year}
                                AND Ft.StateMojodi = 1 
                                AND Fc.Code IN ({FactorSerials.Join(",")})";
                long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlcommand)).ToLong(-1);
                if (count > 0)
                {
                    returnValue.Result = false;
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_NumberOf_DocumentIsRialControle_ReturnOperationImpossible.Message, count));
                    return returnValue;
                }
            }

            Dictionary<string, object> sqlParam = new Dictionary<string, object>
            {
                {"Year", year }
            };
            // The log summary lists the affected serials and is shortened when it is too long.
            string summeryLog = TextManager.GetInstance().ChangeDocumentsState + " : " + FactorSerials.Join(",");
            if (summeryLog.Length > 500) summeryLog = summeryLog.Left(47) + "...";
            // The log insert SQL is appended to the UPDATE, so both run in one transactional
            // command.
            string sqlLog = GeneralQuery.InsertLogSql("Factor", "SalMali", null, "Edit", summeryLog, "@Year", sqlParam);
            // Setting Gatee also resets IsSanadUpdated to 0. It records the current user as
            // CodeUserGhatie when marking definitive and clears it to NULL when reverting. Only
            // rows of the current fiscal year are touched.
            sqlcommand = $@" 
                            UPDATE Factor 
                               SET Gatee = {(state ? "1" : "0")},
                                   IsSanadUpdated = 0, 
                                   CodeUserGhatie = {(state ? ConstManager.LoginInfo.UserCode : "NULL")}
                            WHERE Code IN ({FactorSerials.Join(",")}) 
                            AND SalMali = @Year
                            {sqlLog}";
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlcommand, sqlParam);
            // The success message names the serials and uses different text for marking and
            // reverting.
            returnValue.FinalMessage.Add(string.Format((state ? TextManager.GetInstance().Format_DocumentsWithSerials_DefinitiveSuccessfully : TextManager.GetInstance().Format_DocumentsWithSerials_ReturnDefinitiveSuccessfully), FactorSerials.Join(",")));
            return returnValue;
        }

        /// <summary>
        /// لیست قطعی های یک فاکتور
        /// </summary>
        public static async Task<List<TrsDocumentArticleModel>> GetFactorTrsAsync(long factorSerial, SqlConnection connection = null)
        {
            string sqlCommand = SaleQuery.GetFactorTrsSql();
            var sqlParam = new
            {
                FactorSerial = factorSerial,
                Year = ConstManager.LoginInfo.CurrentYear
            };
            // A caller may pass its own connection so the read can share its transaction, for
            // example during a save.
            var result = await DataAccess.GetTempDataSetAsync<TrsDocumentArticleModel>(GetConnection(connection), sqlCommand, sqlParam);
            // Only rows with an English tracking date get a converted system TrackingDate. The
            // others keep their existing value.
            result.Where(x => x.TrackingDateEn.HasValue)
                  .ToList()
                  .ForEach(x => x.TrackingDate = x.TrackingDateEn?.GetSystemDate());
            // TrsTypeName values are passed through the shared translation before returning.
            result = GeneralServices.TranslateData(result, "TrsTypeName");
            return result;
        }

        /// <summary>
        /// لیست قطعی های یک فاکتور از فروشگاه
        /// </summary>
        public static async Task<List<ShopSettleModel>> GetFactorTrsPosAsync(long factorSerial)
        {
            string sqlCommand = SaleQuery.GetFactorTrsPosSql();
            var sqlParam = new
            {
                FactorSerial = factorSerial,
                Year = ConstManager.LoginInfo.CurrentYear
            };
            var result = await DataAccess.GetTempDataSetAsync<ShopSettleModel>(GetConnection(), sqlCommand, sqlParam);
            // Every row's TrackingDate is set from TrackingDateEn, and a null source leaves it
            // null through the conditional access.
            foreach (var item in result)
                item.TrackingDate = item.TrackingDateEn?.GetSystemDate();
            return result;
        }

        /// <summary>
        /// لیست دسته های پرداخت یک فاکتور
        /// </summary>
        public static async Task<List<PaymentPartDetailModel>> GetFactorPaymentPartListAsync(long factorSerial, SqlConnection connection = null)
        {
            string sqlCommand = SaleQuery.GetFactorPaymentPartSql();
            var sqlParam = new
            {
                FactorSerial = factorSerial,
                Year = ConstManager.LoginInfo.CurrentYear
            };
            var result = await DataAccess.GetTempDataSetAsync<PaymentPartDetailModel>(GetConnection(connection), sqlCommand, sqlParam);
            foreach (var item in result)
            {
                // A payment part with no tracking code is shown as Numeric, and one with a code is
                // shown as Masked.
                item.DebitType = item.TrackingCode.IsEmpty() ? EnumManager.DebitType.Numeric : EnumManager.DebitType.Masked;
            }
            return result;
        }
    }
}
