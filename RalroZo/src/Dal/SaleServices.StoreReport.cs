/*
 * Builds SQL text for pricing store article rows and for several store and sale report queries,
 * runs it through DataAccess on GetConnection(), and adjusts the returned rows in memory. The
 * pricing method collects the statements for every item in one StringBuilder and sends them as a
 * single batch at the end. It reports failures in a ResultModel instead of throwing. The browsing,
 * turnover and sale report methods share one pattern: an anonymous parameter object whose dates
 * are padded to the start or end of the day, a where string of AND conditions added only for
 * filters that are set, and a store-permission subquery for non-admin users. Rows are then fetched
 * a page at a time with GetTempDataSetAsync. Branch and user codes from ConstManager.LoginInfo are
 * written straight into the SQL text, while most other filters are passed as named parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Data.SqlClient;
using Utils;
using RalroZo.Models;
using RalroZo.Utils;
using static RalroZo.Utils.EnumManager;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Returns Result false with a message instead of throwing. When a parent-type-11 item has
        /// no Tl_RizSanadTolid row, it returns before anything is executed, so statements already
        /// built for earlier items are discarded too. With an empty list the batch holds only the
        /// log statement, or nothing.
        /// </summary>
        public static async Task<ResultModel> SaveRialStoreByArticleCodeAsync(List<StoreRialDatasetModel> data, bool isSaveInState, string toDate, List<long> productGroupCodeList, List<long> productCodeList, bool log)
        {
            var returnValue = new ResultModel();

            // isAvg is true unless the Public setting AnbarReyaliType equals "1". It picks the
            // stored procedure used for items that are not parent type 11.
            var isAvg = await GeneralServices.GetKeyValueAsync("AnbarReyaliType", "Public", false) != "1";
            var sqlLog = "";
            // A branch code of zero or less leaves the bulk update unrestricted by branch.
            var branchCode = ConstManager.LoginInfo.BranchCode;
            try
            {
                // Nothing runs until the loop completes, because every statement is appended here
                // and executed once after the loop.
                var sqlCommand = new StringBuilder();

                foreach (var item in data)
                {
                    // isSaveInState is cleared at the end of every iteration, so this bulk update
                    // is appended at most once, in the first iteration, ahead of all per-item
                    // statements.
                    if (isSaveInState)
                    {
                        // Sets the cost to ABS(Qty*fi*Zarib_Arz) for rows dated up to @Date that
                        // have no Code_Hs_SanadAn and have StateMojodi 1. Empty group or product
                        // lists add no condition. The NOT IN drops rows whose CodeMoadel is listed
                        // in v_MoadelBaFactorTypes with HasManualRialAnbar 0. The CASE lines
                        // remove a row's own code 10 or 15 from that list when its CodeRizMabna is
                        // null. So a CodeMoadel 10 row without CodeRizMabna is still updated,
                        // while one with CodeRizMabna set is excluded if 10 is listed.
                        sqlCommand.Append(
                            $@" 
                            UPDATE Ar 
                               SET GeymatTamamShodeh = ABS(Rz.Qty * Rz.fi * Rz.Zarib_Arz) 
                              FROM RizFactor Ar 
                             INNER JOIN v_RizFactorLight rz ON Ar.Code = rz.Code 
                             WHERE Rz.DateM <= @Date
                               AND Ar.Code_Hs_SanadAn IS NULL 
                               AND rz.StateMojodi = 1 
                               {(branchCode > 0 ? $"AND Rz.CodeOwnerShobeh = {branchCode}" : "")}
                               {(productGroupCodeList.Count > 0 ? "AND Rz.ParentCode IN (" + productGroupCodeList.Join(",") + ")" : "")}
                               {(productCodeList.Count > 0 ? "AND Ar.Code_kala IN (SELECT txt_value FROM dbo.Fn_ParseText2Table('" + productCodeList.Join(",") + "',','))" : "")}
                               AND rz.CodeMoadel NOT IN ( 
                                                         SELECT code 
                                                           FROM v_MoadelBaFactorTypes 
                                                          WHERE HasManualRialAnbar = 0 
                                                            AND StateMojodi = 1 
                                                            AND Code <> (CASE WHEN rz.CodeMoadel = 10 AND Rz.CodeRizMabna IS NULL THEN 10 ELSE -1 END)
                                                            AND Code <> (CASE WHEN rz.CodeMoadel = 15 AND Rz.CodeRizMabna IS NULL THEN 15 ELSE -1 END)  
                                                        )
                        ");
                    }

                    // Parent type 11 items are priced from production records. All other items go
                    // through a stored procedure.
                    if (item.DocumentTypeParentCode == 11)
                    {
                        // Counts the Tl_RizSanadTolid rows for this FactorSerial in the logged-in
                        // current year.
                        var sqlValid = $" SELECT COUNT(*) FROM Tl_RizSanadTolid WHERE CodeAn_sanad = {item.FactorSerial} AND SalmaliSanad={ConstManager.LoginInfo.CurrentYear}";
                        // A count of zero or below aborts the whole method. No statement from any
                        // item has been sent yet.
                        var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlValid)).ToLong(-1);
                        if (count <= 0)
                        {
                            returnValue.Result = false;
                            returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_StoreDocumentsWereSuccessfullyRialededBeforeInvoiceSerialTolid_AnErrorOccurred.Message, item.FactorSerial));
                            return returnValue;
                        }

                        // Unit cost per CodeType. Type 0 is Ms (type 1 costs times Zarib_Arz,
                        // summed per CodeTolid) minus ZT (type 2 SumMablagh times Zarib_Arz) plus
                        // HH (summed IncDec*Qty charges). Type 1 is Ms alone, type 2 is the row's
                        // own SumMablagh, and any other type is 0. The unit cost is divided by
                        // T2.Qty and multiplied by the row's Qty. Example: Ms 1000, ZT 200, HH 50,
                        // T2.Qty 10, Rz.Qty 3 gives (850/10)*3 = 255. The same value goes into
                        // both columns, and the right side reads SumMablagh as it was before this
                        // update.
                        sqlCommand.Append($@" 
                                     UPDATE Rz 
                                        SET GeymatTamamshodeh=(ISNULL(CASE WHEN Tl.CodeType=0 THEN ISNULL(Ms.GeymatTamamShodeh ,0) - ISNULL(ZT.GeymatTamamShodeh,0)+ISNULL(HH.SumHazineh,0) 
                                                               WHEN Tl.CodeType=1 THEN Ms.GeymatTamamShodeh
                                                               WHEN Tl.CodeType=2 THEN ISNULL(Rz.SumMablagh,0) ELSE 0 END,0)/T2.Qty)*Rz.Qty,
                                            SumMablagh=(ISNULL(CASE WHEN Tl.CodeType=0 THEN ISNULL(Ms.GeymatTamamShodeh,0) - ISNULL(ZT.GeymatTamamShodeh,0)+ISNULL(HH.SumHazineh,0)
                                                        WHEN Tl.CodeType=1 THEN Ms.GeymatTamamShodeh 
                                                        WHEN Tl.CodeType=2 Then Isnull(Rz.SumMablagh,0) Else 0 end ,0 )/T2.Qty)*Rz.Qty 
                                     FROM RizFactor rz 
                                     INNER JOIN Tl_RizSanadTolid TL ON rz.Factor_No = Tl.CodeAn_sanad AND rz.SalMali = Tl.SalmaliSanad
                                     LEFT  JOIN Tl_SefareshTolid T2 on t2.Code=Tl.CodeTolid
                                     LEFT JOIN (SELECT Sr.CodeTolid, GeymatTamamShodeh = SUM(Rz.GeymatTamamShodeh * ISNULL(Rz.Zarib_Arz,1))  
                                                FROM RizFactor Rz 
                                                INNER JOIN Tl_RizSanadTolid Sr ON Sr.CodeAn_sanad = Rz.Factor_No AND Sr.SalmaliSanad = Rz.SalMali AND sr.CodeType = 1 
                                                Group by Sr.CodeTolid 
                                               )Ms ON Ms.CodeTolid = Tl.CodeTolid 
                                     LEFT JOIN (SELECT CodeSefaresh, SumHazineh = SUM(IncDec*Hk.Qty) 
                                                FROM Tl_SefareshHazineKhadamat Hk 
                                                INNER JOIN Tl_HazinehKhadamatTypes Ht ON Ht.Code = Hk.CodeHazineKhadamat
                                                Group By CodeSefaresh 
                                               )HH On Hh.CodeSefaresh = Tl.CodeTolid 
                                     LEFT JOIN (Select Sr.CodeTolid, GeymatTamamShodeh = SUM(Rz.SumMablagh * ISNULL(Rz.Zarib_Arz,1)) 
                                                From RizFactor Rz 
                                                INNER JOIN Tl_RizSanadTolid Sr ON Sr.CodeAn_sanad = Rz.Factor_No AND Sr.SalmaliSanad = Rz.SalMali AND sr.CodeType = 2 
                                                INNER JOIN Tl_SefareshTolid Tl ON tl.Code = sr.CodeTolid 
                                                INNER JOIN TL_KartStd Sd ON Sd.Code = Tl.CodeCardStd 
                                                INNER JOIN Factor Fc ON Fc.Code = Sd.CodesanadZayaat AND Fc.SalMali = Sd.SalMali 
                                                GROUP BY Sr.CodeTolid 
                                               )ZT ON Zt.CodeTolid = Tl.CodeTolid 
                                     WHERE rz.code = {item.ArticleCode}");
                    }
                    else
                    {
                        // The IF makes the following EXECUTE run only when this article row's cost
                        // is null or not positive. A row already costed at 120 is skipped, while
                        // one at 0 is priced.
                        sqlCommand.Append($" IF ((SELECT COUNT(*) FROM RizFactor WHERE Code = {item.ArticleCode} AND ISNULL(GeymatTamamShodeh,0) <= 0) > 0 ) ");
                        // The average setting calls SP_AN_DoOutputPricingKala with a second
                        // argument of 1; otherwise An_SetFifoRialArtikl is called.
                        if (isAvg)
                            sqlCommand.Append($" EXECUTE dbo.SP_AN_DoOutputPricingKala {item.ArticleCode},1");
                        else
                            sqlCommand.Append($" EXECUTE dbo.An_SetFifoRialArtikl {item.ArticleCode}");
                    }

                    // Clearing the parameter here keeps the bulk update to the first iteration.
                    // Since bool is passed by value, the caller's variable is unaffected.
                    isSaveInState = false;
                }


                // @Date is the last second of toDate, so rows on that day are included. Only the
                // bulk update refers to @Date.
                var sqlParam = TeamTools.GetDictionary(new { Date = (toDate.IsNotEmpty() ? toDate + " 23:59:59" : "").GetSystemDate() });

                // The log statement uses the same parameters and is appended after all updates, so
                // it travels in the same command.
                if (log)
                    sqlLog = GeneralQuery.InsertLogSql("RizFactor", "GeymatTamamshodeh", "", "Edit",
                        TextManager.GetInstance().MakeRialStoreDocument + " : " + toDate, "-1", sqlParam);

                sqlCommand.Append(sqlLog);

                // The whole batch goes out as one command. Any exception from it is turned into
                // error messages by the catch below.
                await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand.ToString(), sqlParam);

                // Reached only when the batch call returned without throwing.
                returnValue.FinalMessage.Add(TextManager.GetInstance().MakeRialStoreDocumentWasSuccessful);
            }
            catch (Exception ex)
            {
                returnValue.Result = false;
                // The message always names the first item's serial and article code, whichever
                // item actually failed.
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_StoreDocumentsWereSuccessfullyRialededBeforeInvoiceSerial_AnErrorOccurred.Message, data[0].FactorSerial, data[0].ArticleCode));
                returnValue.ErrorDescription.Add(ex.Message);
                if (ex is SqlException)
                {
                    // For a SqlException, the text before the first colon is used as the key for
                    // Translate.GetValue. A message "Key: details" adds the translation of "Key".
                    var message = ex.Message;
                    if (message.Contains(":")) message = message.Split(":")[0];
                    returnValue.ErrorMessage.Add(Translate.GetValue(message));
                }

            }

            return returnValue;
        }


        /// <summary>
        /// The SQL comes from SaleQuery.GetRialiBrowsingSql for the chosen level and filters, and
        /// rows are paged by pageNo with the caller's sort and filter. Here toDate is converted
        /// without time padding, unlike the other report methods.
        /// </summary>
        public static async Task<List<ReportRialiBrowsing>> GetRialiBrowsingAsync(StoreRialBrowsingLevel level, string toDate, long productCode, long codePart, long storeCode, int pageNo, string filter, string sort)
        {
            // The BranchCode member takes its name from the LoginInfo property through
            // anonymous-type projection.
            var sqlParam = new { Date = toDate.GetSystemDate(), Year = ConstManager.LoginInfo.CurrentYear, ConstManager.LoginInfo.BranchCode, ProductCode = productCode, CodePart = codePart, StoreCode = storeCode };
            var sqlcommand = SaleQuery.GetRialiBrowsingSql(level, toDate, productCode, codePart, storeCode);
            var result = await DataAccess.GetTempDataSetAsync<ReportRialiBrowsing>(GetConnection(), sqlcommand, pageNo, sort, filter, "", sqlParam);

            foreach (var item in result)
            {
                // Rounds to the row's own unit precision with Math.Round's default to-even rule.
                // With 2 decimals, 2.3456 becomes 2.35 and 2.345 becomes 2.34.
                item.Remained = Math.Round(item.Remained, item.UnitDecimalCount);
                item.AmountIn = Math.Round(item.AmountIn, item.UnitDecimalCount);
                item.AmountOut = Math.Round(item.AmountOut, item.UnitDecimalCount);
                // Stays null when LastRialDate is null.
                item.LastRialDateLocal = item.LastRialDate?.GetSystemDate();
            }

            return result;
        }


        public static async Task<List<StoreReportHybridBrowsingModel>> GetStoreReportHybridBrowsingAsync(int level, long fromYear, long toYear, string fromDate, string toDate, long storeCode, long productCode, long documentTypeCode, long customerCode, long customerCode2, long groupCode, string serial, bool hasOnlyTurnover, string filter, string sort, int pageNo, int? partCode = null)
        {
            var branchCode = ConstManager.LoginInfo.BranchCode;
            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            // The date strings get 00:00:00 and 23:59:59 so the whole first and last days fall
            // inside the range. An empty date string is converted as-is, but then no condition
            // uses it.
            var sqlParam = new
            {
                Serial = serial,
                GroupCode = groupCode,
                CustomerCode2 = customerCode2,
                CustomerCode = customerCode,
                DocumentTypeCode = documentTypeCode,
                ProductCode = productCode,
                StoreCode = storeCode,
                FromDate = (fromDate.IsNotEmpty() ? fromDate + " 00:00:00" : "").GetSystemDate(),
                ToDate = (toDate.IsNotEmpty() ? toDate + " 23:59:59" : "").GetSystemDate(),
                FromYear = fromYear,
                ToYear = toYear
            };

            // Each condition starts with AND so it can follow a condition already present in the
            // template.
            var sqlwhere = "";

            if (branchCode > 0)
                sqlwhere += $" AND CodeOwnerShobeh = {branchCode}";

            if (fromDate.IsNotEmpty()) sqlwhere += " AND FC_DateM >= @FromDate ";
            if (toDate.IsNotEmpty()) sqlwhere += " AND FC_DateM <= @ToDate";
            // Equal years filter on one year; otherwise an inclusive range. A fromYear above
            // toYear matches nothing.
            if (fromYear == toYear)
                sqlwhere += " AND FC_SalMali = @FromYear";
            else
            {
                sqlwhere += " AND FC_SalMali >= @FromYear";
                sqlwhere += " AND FC_SalMali <= @ToYear";
            }
            if (storeCode > 0) sqlwhere += " AND Rz_Code_Anbar = @StoreCode";
            if (productCode > 0) sqlwhere += " AND Rz_Code_Kala = @ProductCode";
            if (documentTypeCode > 0) sqlwhere += " AND Fc_State = @DocumentTypeCode";
            if (customerCode > 0) sqlwhere += " AND FC_Code_Tarafh = @CustomerCode";
            if (customerCode2 > 0) sqlwhere += " AND FC_Code_Tarafh2 = @CustomerCode2";
            if (groupCode > 0) sqlwhere += " AND KA_Code_grp = @GroupCode";
            if (serial.IsNotEmpty()) sqlwhere += " AND Rz.SerialNo = @Serial";
            // The part code is written into the text rather than passed as a parameter.
            if (partCode.ToLong(-1) > 0) sqlwhere += $" AND Rz.Rz_CodePartProperty = {partCode}";

            // For non-admin users, a store qualifies when IsAllUsercredit is 1 or a link row
            // exists for the current user. The LEFT JOIN keeps unlinked stores so the OR can test
            // both cases.
            if (ConstManager.LoginInfo.IsAdminUser.Not())
                sqlwhere += $@" 
                               AND Rz_Code_Anbar IN (
                                                      SELECT An.code 
                                                      FROM Anbar An 
                                                      LEFT JOIN An_linkUserAnbar Li ON li.CodeAnbar = An.Code AND Li.UserCode = {ConstManager.LoginInfo.UserCode}
                                                      WHERE(ISNULL(An.IsAllUsercredit, 0) = 1 OR Li.CodeAnbar IS NOT NULL)
                                                    )";

            var sqlCommand = SaleQuery.GetStoreReportHybridBrowsingSql(level);
            // Replace substitutes every @@WhereSt in the template. A template without the marker
            // gets none of these filters.
            sqlCommand = sqlCommand.Replace("@@WhereSt", sqlwhere);

            // WHERE 1=1 lets each following outer condition begin with AND.
            sqlCommand += " WHERE 1=1 ";

            // Drops rows with no movement. ISNULL lets a row with a null AmountIn and an AmountOut
            // of 5 pass the sum test. Level 4 also needs one side to be positive.
            if (hasOnlyTurnover)
            {
                if (level == 4)
                    sqlCommand += " AND (AmountIn > 0 OR AmountOut > 0)";

                sqlCommand += " AND ISNULL(AmountIn,0) + ISNULL(AmountOut,0) > 0 ";
            }

            // Level 1 rows are limited to the user's branch. Level 2 rows are limited to products
            // linked to a store of that branch. Other levels get no outer branch condition.
            if (level == 1 && branchCode > 0)
                sqlCommand += $" AND CodeShobeh = {branchCode}";

            else if (level == 2 && branchCode > 0)
                sqlCommand += $" " +
                              $" And Code In ( " +
                              $"               SELECT L.Codekala " +
                              $"               FROM An_linkKalaAnbar L " +
                              $"               INNER JOIN Anbar A ON A.Code = L.CodeAnbar  " +
                              $"               WHERE A.CodeShobeh = {branchCode}" +
                              $"             )";

            var result = await DataAccess.GetTempDataSetAsync<StoreReportHybridBrowsingModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "", sqlParam);

            foreach (var item in result)
            {
                item.CurrencyDecimalCount = baseDecimalCount;
                // A price of -1 from the query is shown as 0.
                item.PriceIn = item.PriceIn == -1 ? 0 : item.PriceIn;
                item.PriceOut = item.PriceOut == -1 ? 0 : item.PriceOut;
                // Values are converted with ToDecimal before rounding to the row's unit precision.
                item.AmountOut = Math.Round(item.AmountOut.ToDecimal(), item.UnitDecimalCount);
                item.AmountIn = Math.Round(item.AmountIn.ToDecimal(), item.UnitDecimalCount);
                item.Remained = Math.Round(item.Remained.ToDecimal(), item.UnitDecimalCount);
            }

            return result;
        }


        /// <summary>
        /// Returns one row per movement line from Full_Factor_RizFactor, limited to document types
        /// whose FT_StateMojodi is not 0. It is paged and sorted like the other reports.
        /// </summary>
        public static async Task<List<ProductTurnoverModel>> GetStoreTurnoverAsync(long fromYear, long toYear, string fromDate, string toDate, long storeCode, long productCode, long documentTypeCode, long customerCode, long customerCode2, long productGroupCode, long partCode, string serial, int pageNo, string sort, string filter)
        {
            // The grid filter is converted by GetCriteriaFromGrid with Code passed as its last
            // argument. The sort is passed through GetGridSort together with
            // FactorDateLocal,FactorTime.
            filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");
            sort = AppTools.GetGridSort(sort, "FactorDateLocal,FactorTime");

            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            var branchCode = ConstManager.LoginInfo.BranchCode;
            var sqlParam = new
            {
                Serial = serial,
                GroupCode = productGroupCode,
                CustomerCode2 = customerCode2,
                CustomerCode = customerCode,
                DocumentTypeCode = documentTypeCode,
                ProductCode = productCode,
                StoreCode = storeCode,
                FromDate = (fromDate.IsNotEmpty() ? fromDate + " 00:00:00" : "").GetSystemDate(),
                ToDate = (toDate.IsNotEmpty() ? toDate + " 23:59:59" : "").GetSystemDate(),
                FromYear = fromYear,
                ToYear = toYear,
                PartCode = partCode
            };


            // Direction comes from FT_NoeeGardesh: 1 fills the In columns and -1 fills the Out
            // columns. Any other value gives 0 in both. Example: direction -1 with Rz_QtyMain -4
            // gives AmountIn 0, AmountOut 4 and Amount -4. Prices are cast to the base currency
            // precision.
            var sqCommand = $@" 
                SELECT AccDocumnetCode = CodeHsSanad
                      ,ArticleCode = Code
                      ,Summery = Rz_Tozihat
                      ,FactorSerial = FC_Code
                      ,FactorNumber = FC_ID
                      ,FactorDate = Fc_DateM
                      ,FactorTime = FC_InsertTime
                      ,Year = Fc_SalMali
                      ,IsCertain = FC_Gatee
                      ,IsConfirm = Fc_IsSanadUpdated
                      ,UnitName = Ka_Name_unit_base
                      ,UnitCode = RZ_Code_Unit
                      ,UnitDecimalCount = Un_DecimalCount
                      ,ProductName = KA_Name
                      ,ProductId = Ka_Shenaseh
                      ,ProductCode = RZ_Code_kala
                      ,PartCode = Rz_CodePartProperty
                      ,ProductGroupCode = KA_Code_grp
                      ,StoreName = AN_Name
                      ,StoreCode = RZ_Code_Anbar
                      ,DocumentTypeName = FT_Name
                      ,DocumentTypeCode = FC_State
                      ,IsEffectInventory = FT_StateMojodi
                      ,StateInOut = FT_NoeeGardesh
                      ,DocumentTypeParentCode = FT_CodeMoadel
                      ,ShoppingCenterCode = Fc_Code_SL_Centers
                      ,TrackingCode = RZ_Active_No
                      ,TrackingDate = RZ_Active_Date
                      ,CurrencyCode = Rz_CodeArz
                      ,CustomerName = TH_Name
                      ,CustomerCode = FC_Code_Tarafh
                      ,Customer2Code = FC_Code_Tarafh2
                      ,PriceIn = CAST((CASE WHEN FT_NoeeGardesh = 1 THEN Rz_GeymatTamamShodeh ELSE 0 End) AS decimal(19,{baseDecimalCount}))
                      ,PriceOut = CAST((CASE WHEN FT_NoeeGardesh = -1 THEN Rz_GeymatTamamShodeh ELSE 0 End) AS decimal(19,{baseDecimalCount}))
                      ,Price = Rz.Rz_GeymatTamamShodeh
                      ,AmountIn = CASE WHEN FT_NoeeGardesh = 1 THEN Rz_QtyMain ELSE 0 End
                      ,AmountOut = CASE WHEN FT_NoeeGardesh = -1 THEN abs(Rz_QtyMain) ELSE 0 End
                      ,Amount = Rz_QtyMain
                  FROM Full_Factor_RizFactor Rz  
                 WHERE (1=1) 
                   AND FT_StateMojodi <> 0 
            ";

            // The year filter here uses Rz_Salmali, while the hybrid store report uses FC_SalMali.
            if (fromYear == toYear)
                sqCommand += " AND Rz_Salmali = @FromYear";
            else
            {
                sqCommand += " AND Rz_Salmali >= @FromYear";
                sqCommand += " AND Rz_Salmali <= @ToYear";
            }
            if (branchCode > 0)
                sqCommand += $" AND CodeOwnerShobeh = {branchCode}";

            if (fromDate.IsNotEmpty()) sqCommand += " AND FC_DateM >= @FromDate";
            if (toDate.IsNotEmpty()) sqCommand += " AND FC_DateM <= @ToDate";
            if (storeCode > 0) sqCommand += " AND RZ_Code_Anbar = @StoreCode";
            if (productCode > 0) sqCommand += " AND Rz_Code_Kala = @ProductCode";
            if (documentTypeCode > 0) sqCommand += " AND Fc_State = @DocumentTypeCode";
            if (customerCode > 0) sqCommand += " AND FC_Code_Tarafh = @CustomerCode ";
            if (customerCode2 > 0) sqCommand += " AND FC_Code_Tarafh2 = @CustomerCode2 ";
            if (productGroupCode > 0) sqCommand += " AND KA_Code_grp  = @GroupCode";
            // Unlike the hybrid store report, the part code here is passed as @PartCode.
            if (partCode > 0) sqCommand += " AND Rz_CodePartProperty = @PartCode";
            if (serial.IsNotEmpty()) sqCommand += " AND  Rz.SerialNo = @Serial";

            // Same store-permission subquery as the hybrid report: stores open to all users or
            // linked to the current user.
            if (ConstManager.LoginInfo.IsAdminUser.Not())
                sqCommand += $@" 
                                AND Rz_Code_Anbar IN (
                                                       SELECT An.code 
                                                       FROM Anbar An 
                                                       LEFT JOIN An_linkUserAnbar Li ON li.CodeAnbar = An.Code And Li.UserCode = {ConstManager.LoginInfo.UserCode}  
                                                       WHERE (ISNULL(An.IsAllUsercredit,0) = 1 OR Li.CodeAnbar IS NOT NULL)
                                                     )";

            var result = await DataAccess.GetTempDataSetAsync<ProductTurnoverModel>(GetConnection(), sqCommand, pageNo, sort, filter, "", sqlParam);
            foreach (var item in result)
            {
                item.CurrencyDecimalCount = baseDecimalCount;
                // Quantities are rounded to each row's UnitDecimalCount after loading. Prices keep
                // the precision set by the SQL cast.
                item.AmountIn = Math.Round(item.AmountIn, item.UnitDecimalCount);
                item.AmountOut = Math.Round(item.AmountOut, item.UnitDecimalCount);
                item.Amount = Math.Round(item.Amount, item.UnitDecimalCount);
                // Stays null when FactorDate is null.
                item.FactorDateLocal = item.FactorDate?.GetSystemDate();
            }

            return result;
        }


        public static async Task<List<SaleReportHybridBrowsingModel>> GetSaleReportHybridBrowsingAsync(SaleLevels level, long fromYear, long toYear, string fromDate, string toDate, long documentTypeCode, long productCode, long productGroupCode, long customerCode, long marketerCode, long storeCode, long monthCode, long customerCode2, long saleCenterCode, string filter, string sort, int pageNo)
        {
            var branchCode = ConstManager.LoginInfo.BranchCode;
            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            var sqlParam = new
            {
                SALECENTERCODE = saleCenterCode,
                GroupCode = productGroupCode,
                CustomerCode2 = customerCode2,
                CustomerCode = customerCode,
                DocumentTypeCode = documentTypeCode,
                ProductCode = productCode,
                StoreCode = storeCode,
                FromDate = (fromDate.IsNotEmpty() ? fromDate + " 00:00:00" : "").GetSystemDate(),
                ToDate = (toDate.IsNotEmpty() ? toDate + " 23:59:59" : "").GetSystemDate(),
                FromYear = fromYear,
                ToYear = toYear,
                MarketerCode = marketerCode,
                MonthCode = monthCode
            };

            var sqlWhere = "";
            if (fromYear == toYear)
                sqlWhere += " AND Rz_Salmali = @FromYear";
            else
            {
                sqlWhere += " AND Rz_Salmali >= @FromYear";
                sqlWhere += " AND Rz_Salmali <= @ToYear";
            }

            if (branchCode > 0)
                sqlWhere += $" AND CodeOwnerShobeh = {branchCode}";

            if (fromDate.IsNotEmpty()) sqlWhere += " AND FC_DateM >= @FromDate";
            if (toDate.IsNotEmpty()) sqlWhere += " AND FC_DateM <= @ToDate";
            if (documentTypeCode > 0) sqlWhere += " AND Fc_State = @DocumentTypeCode";
            if (productCode > 0) sqlWhere += " AND Rz_Code_Kala = @ProductCode";
            if (productGroupCode > 0) sqlWhere += " AND KA_Code_grp  = @GroupCode";
            if (customerCode > 0) sqlWhere += " AND FC_Code_Tarafh = @CustomerCode";
            if (marketerCode > 0) sqlWhere += " AND FC_BazarYab = @MarketerCode";
            if (storeCode > 0) sqlWhere += " AND RZ_Code_Anbar = @StoreCode";
            // Compares the two characters at positions 6 and 7 of FC_DateF: Left takes 7
            // characters and Right keeps the last 2 of them.
            if (monthCode > 0) sqlWhere += " AND Right(Left(FC_DateF,7),2) = @MonthCode";
            if (customerCode2 > 0) sqlWhere += " AND FC_Code_Tarafh2 = @CustomerCode2";
            if (saleCenterCode > 0) sqlWhere += " AND Fc_Code_SL_Centers = @SaleCenterCode";

            if (ConstManager.LoginInfo.IsAdminUser.Not())
                sqlWhere += $@" 
                               AND Rz_Code_Anbar IN (
                                                      SELECT An.code 
                                                      FROM Anbar An 
                                                      LEFT JOIN An_linkUserAnbar Li ON li.CodeAnbar = An.Code AND Li.UserCode = {ConstManager.LoginInfo.UserCode}  
                                                      WHERE (ISNULL(An.IsAllUsercredit,0) = 1 OR Li.CodeAnbar IS NOT NULL)
                                                    )";

            var sqlCommand = SaleQuery.GetSaleReportHybridBrowsingSql(level);
            sqlCommand = sqlCommand.Replace("@@WhereSt", sqlWhere);

            // The filter text is inserted unchanged before the AND, so it must leave the query at
            // a point where an AND condition can follow. The SanadType level keeps rows with a
            // positive SumPrice; every other level keeps rows with a positive DocumentCount.
            if (level == SaleLevels.SanadType)
                sqlCommand += $" {filter} AND SumPrice > 0 ";
            else
                sqlCommand += $" {filter} AND DocumentCount > 0 ";

            // The filter slot gets a fixed " WHERE 1=1 " because the caller's filter is already
            // part of the command text.
            var result = await DataAccess.GetTempDataSetAsync<SaleReportHybridBrowsingModel>(GetConnection(), sqlCommand, pageNo, sort, " WHERE 1=1 ", "", sqlParam);
            foreach (var item in result)
            {
                // Only the currency precision is set; this report does no rounding in memory.
                item.CurrencyDecimalCount = baseDecimalCount;
            }

            return result;
        }



    }
}
