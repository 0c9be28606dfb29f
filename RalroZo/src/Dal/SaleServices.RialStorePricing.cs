/*
 * Three static services on SaleServices share one way of choosing warehouse article rows: the
 * current fiscal year and branch from ConstManager.LoginInfo, optional product-group and product
 * filters, a date bound, and a subquery over v_MoadelBaFactorTypes that picks the eligible
 * document types. GetStoreDocumentForRialAsync checks that rows up to a date are ready and returns
 * them in processing order. SaveRialStoreAsync runs the same readiness check and then sends one
 * batch of SQL that writes GeymatTamamShodeh for each chosen row. DeleteRialStoreAsync sets those
 * amounts back to NULL from a date onward. Before any write, it checks that no accounting document
 * depends on them.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Data;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

using static Utils.TextExtensions;
using static Utils.DataAccess;
using static Utils.TeamTools;
using static Utils.DateExtensions;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        //ثبت مبالغ ریالی - فرم  


        public async static Task<ResultModel> SaveRialStoreAsync(string toDate, List<long> productGroupCodeList, List<long> productCodeList)
        {
            // Errors and messages build up on this model. Each check that fails returns it at
            // once, before anything is written.
            ResultModel returnValue = new ResultModel();
            // BranchCode is nullable, and C# treats null > 0 as false. So a null or zero branch
            // leaves out the CodeOwnerShobeh condition, and every branch is included.
            long? branchCode = ConstManager.LoginInfo.BranchCode;
            // An empty string here drops the filter. For example, groups [3, 7] give "3,7", which
            // becomes "AND Rz.ParentCode IN (3,7)". A null or empty list adds no condition.
            string productGroupStr = productGroupCodeList != null && productGroupCodeList.Count > 0 ? productGroupCodeList.Join(",") : "";
            string productStr = productCodeList != null && productCodeList.Count > 0 ? productCodeList.Join(",") : "";
            // This fragment holds only FROM and WHERE, so the count query and the list query can
            // share it and add their own tail conditions. It selects rows with no
            // GeymatTamamShodeh or one at or below zero, and no Code_Hs_SanadAn. In the last
            // subquery, the CASE removes type 10 when ft.CodeMoadel is 10 and CodeRizMabna is
            // NULL, which drops that row. Otherwise it compares against -1. Type 15 works the same
            // way with rz.CodeMoadel.
            string sqlSelect = $@"
                               FROM v_RizFactorLight Rz WITH(NOLOCK)   
                               INNER JOIN FactorTypes Ft ON Ft.code = Rz.State
                               WHERE Rz.SalMali = {ConstManager.LoginInfo.CurrentYear}
                               AND Rz.DateM <= @Date 
                               AND ISNULL(Rz.GeymatTamamShodeh,0) <= 0 
                               {(branchCode > 0 ? $"AND Rz.CodeOwnerShobeh = {branchCode}" : "")}
                               {(productGroupStr.IsNotEmpty() ? "AND Rz.ParentCode IN (" + productGroupStr + ")" : "")}
                               {(productStr.IsNotEmpty() ? "AND Rz.Code_kala IN (" + productStr + ")" : "")}
                               {(productStr.IsNotEmpty() ? "AND Rz.Code_kala IN (" + productStr + ")" : "")}
                               AND Rz.Code_Hs_SanadAn Is NULL 
                               AND Ft.StateMojodi <> 0 
                               AND ft.CodeMoadel IN (
                                                      SELECT code 
                                                      FROM v_MoadelBaFactorTypes 
                                                      WHERE HasManualRialAnbar = 0 
                                                      AND StateMojodi = 1 
                                                      AND Code <> (CASE WHEN ft.CodeMoadel=10 AND Rz.CodeRizMabna IS NULL THEN 10 ELSE -1 END) 
                                                      AND CODE <> (CASE WHEN rz.CodeMoadel=15 AND Rz.CodeRizMabna IS NULL THEN 15 ELSE -1 END)  
                                                   )";

            //تعداد سند های قابل کنترل
            var sqlParam = GetDictionary(new { Date = DateExtensions.GetSystemDate(toDate.IsNotEmpty() ? $"{toDate} 23:59:59" : "") });
            // Rows in range whose IsSanadUpdated is 0 or NULL are counted here. If any exist, the
            // whole pricing run is refused.
            var sqlCommand = $@" 
                                SELECT COUNT(*) 
                                {sqlSelect} 
                                AND ISNULL(Rz.IsSanadUpdated,0) = 0";

            // Only a count above zero stops the method. Zero or a negative result lets processing
            // go on.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            // The check comes before any write, so a refused run leaves every row as it was.
            if (count > 0)
            {
                // The count is put into the error text through string.Format.
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_InSelectedRangeNumberOf_DocumentArtikleNotControlled_MakeRialImpossible.Message, count));
                returnValue.Result = false;
                return returnValue;
            }
            //نوع میانگین در کالا
            bool isAvg = (await GeneralServices.GetKeyValueAsync("AnbarReyaliType", "Public", false)) != "1";

            //ییدا کردن موارد
            sqlCommand = $@" 
                SELECT Rz.code, 
                        CodesanadType = Ft.Code,
                        SanadTime = ISNULL(EditTime,InsertTime),
                        Code_kala, 
                        Rz.DateF, 
                        Rz.Code, 
                        rz.Code_Anbar,  
                        Rz.QtyMain, 
                        Rz.GeymatTamamShodeh, 
                        Ft.name, 
                        Ft.NoeeGardesh, 
                        Ft.StateMojodi, 
                        Ft.CodeMoadel
                {sqlSelect}
                AND ISNULL(Rz.IsSanadUpdated,0) = 1
                ORDER BY Rz.DateF + ISNULL(EditTime,InsertTime) ";

            // These are the rows that passed the check (IsSanadUpdated = 1), sorted by DateF
            // followed by EditTime, or InsertTime when EditTime is NULL. The loop below adds one
            // statement per row in this same order.
            var dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, sqlParam);

            // This first statement of the batch prices rows of the other types: their CodeMoadel
            // is NOT IN the eligible-type subquery, and StateMojodi = 1. It has no
            // GeymatTamamShodeh condition, so rows in range that already have an amount are
            // recalculated too. Example: Qty -4, fi 2500, Zarib_Arz 1 gives ABS(-10000) = 10000.
            sqlCommand = $@" 
                            UPDATE Ar 
                               SET GeymatTamamShodeh = ABS(Rz.Qty * Rz.fi * Rz.Zarib_Arz) 
                            FROM RizFactor Ar 
                            INNER JOIN v_RizFactorLight rz ON Ar.Code = Rz.Code 
                            WHERE Rz.SalMali = {ConstManager.LoginInfo.CurrentYear}
                            AND Rz.DateM <= @Date
                            " + (branchCode > 0 ? $"AND Rz.CodeOwnerShobeh = {branchCode}" : "") +
                            @"
                            " + (productGroupStr.IsNotEmpty() ? "AND Rz.ParentCode IN (" + productGroupStr + ")" : "") +
                            @"
                            " + (productStr.IsNotEmpty() ? "AND Ar.Code_kala IN (" + productStr + ")" : "") +
                            @"
                            And Ar.Code_Hs_SanadAn IS NULL 
                            And Rz.StateMojodi = 1 
                            And Rz.CodeMoadel NOT IN ( 
                                                       SELECT code 
                                                       FROM v_MoadelBaFactorTypes 
                                                       WHERE HasManualRialAnbar = 0 
                                                       AND StateMojodi = 1 
                                                       AND Code<> (CASE WHEN rz.CodeMoadel = 10 And Rz.CodeRizMabna IS NULL THEN 10 ELSE -1 END)
                                                       AND CODE<> (CASE WHEN rz.CodeMoadel = 15 And Rz.CodeRizMabna IS NULL THEN 15 ELSE -1 END)  
                                                     )";

            // Statements are only added to sqlCommand inside the loop. Nothing runs until the
            // whole batch is sent in a single call further down.
            for (var i = 0; i < dataset.Count; i++)
            {
                // A row whose CodeMoadel is 11 gets an inline UPDATE keyed on its Code. Every
                // other row is priced by one of two stored procedures.
                if (DataAccess.GetFieldValue(dataset, "CodeMoadel", i).ToLong(-1) == 11)
                {
                    // Both GeymatTamamshodeh and SumMablagh get the same value, chosen by
                    // Tl.CodeType. For 0 it is Ms − ZT + HH. For 1 it is Ms. For 2 it keeps
                    // SumMablagh. Any other value gives 0. Example: Ms 50000, ZT 5000, HH 2000
                    // gives 47000. Ms adds up GeymatTamamShodeh × Zarib_Arz (NULL counts as 1) of
                    // the CodeType 1 rows with the same CodeTolid. It reads their values as they
                    // stand when this statement runs, so it sees amounts written by statements
                    // earlier in the batch.
                    sqlCommand += $@" 
                                     UPDATE Rz 
                                        SET GeymatTamamshodeh = ISNULL(CASE WHEN Tl.CodeType = 0 THEN ISNULL(Ms.GeymatTamamShodeh ,0) - ISNULL(ZT.GeymatTamamShodeh,0) + ISNULL(HH.SumHazineh,0) 
                                                                            WHEN Tl.CodeType = 1 THEN Ms.GeymatTamamShodeh
                                                                            WHEN Tl.CodeType = 2 THEN Isnull(Rz.SumMablagh,0) ELSE 0 END,0),
                                            SumMablagh = ISNULL(CASE WHEN Tl.CodeType = 0 THEN ISNULL(Ms.GeymatTamamShodeh,0) - ISNULL(ZT.GeymatTamamShodeh,0) + ISNULL(HH.SumHazineh,0)  
                                                                     WHEN Tl.CodeType = 1 THEN Ms.GeymatTamamShodeh 
                                                                     WHEN Tl.CodeType = 2 THEN ISNULL(Rz.SumMablagh,0) Else 0 END ,0 )  
                                     FROM RizFactor Rz
                                     INNER JOIN Tl_RizSanadTolid TL ON Rz.Factor_No = Tl.CodeAn_sanad AND Rz.SalMali = Tl.SalmaliSanad 
                                     LEFT JOIN (SELECT Sr.CodeTolid, GeymatTamamShodeh = SUM(Rz.GeymatTamamShodeh * ISNULL(Rz.Zarib_Arz,1))
                                                FROM RizFactor Rz 
                                                INNER JOIN Tl_RizSanadTolid Sr ON Sr.CodeAn_sanad = Rz.Factor_No AND Sr.SalmaliSanad = Rz.SalMali AND sr.CodeType = 1 
                                                GROUP BY Sr.CodeTolid 
                                               )Ms ON Ms.CodeTolid = Tl.CodeTolid 
                                     LEFT JOIN (SELECT CodeSefaresh, SumHazineh = SUM(IncDec*Hk.Qty) 
                                                FROM Tl_SefareshHazineKhadamat Hk 
                                                INNER JOIN Tl_HazinehKhadamatTypes Ht On Ht.Code = Hk.CodeHazineKhadamat 
                                                GROUP BY CodeSefaresh 
                                               )HH ON Hh.CodeSefaresh = Tl.CodeTolid 
                                     LEFT JOIN (SELECT Sr.CodeTolid, GeymatTamamShodeh = SUM(Rz.SumMablagh * ISNULL(Rz.Zarib_Arz,1)) 
                                                FROM RizFactor Rz 
                                                INNER JOIN Tl_RizSanadTolid Sr ON Sr.CodeAn_sanad = Rz.Factor_No AND Sr.SalmaliSanad = Rz.SalMali AND sr.CodeType = 2 
                                                INNER JOIN Tl_SefareshTolid Tl ON tl.Code = sr.CodeTolid 
                                                INNER JOIN TL_KartStd Sd ON Sd.Code = Tl.CodeCardStd 
                                                INNER JOIN Factor Fc ON Fc.Code = Sd.CodesanadZayaat AND Fc.SalMali = Sd.SalMali 
                                                GROUP BY Sr.CodeTolid 
                                               )ZT ON Zt.CodeTolid = Tl.CodeTolid 
                                     WHERE Rz.code = {DataAccess.GetFieldValue(dataset, "Code", i).ToLong(-1)}";
                }
                else
                {
                    // isAvg is read once, before the loop, so every non-11 row in one run uses the
                    // same procedure. Only a stored "AnbarReyaliType" value of "1" selects
                    // An_SetFifoRialArtikl. Any other value selects SP_AN_DoOutputPricingKala,
                    // called with 1 as its second argument.
                    if (isAvg)
                        sqlCommand += $" EXECUTE dbo.SP_AN_DoOutputPricingKala {DataAccess.GetFieldValue(dataset, "Code", i).ToLong(-1)}, 1";
                    else
                        sqlCommand += $" EXECUTE dbo.An_SetFifoRialArtikl {DataAccess.GetFieldValue(dataset, "Code", i).ToLong(-1)}";
                }
            }

            //Log
            var sqlLog = GeneralQuery.InsertLogSql("RizFactor", "GeymatTamamshodeh", null, "Edit", TextManager.GetInstance().MakeRialStoreDocument + " : " + $"{toDate}", "1", sqlParam);

            // The log SQL goes after the pricing statements in the same command text. sqlParam
            // supplies @Date to both.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand + sqlLog, sqlParam);

            // Result is not set on the success path, so it keeps whatever value ResultModel starts
            // with.
            returnValue.FinalMessage.Add(TextManager.GetInstance().MakeRialStoreDocumentWasSuccessful);

            return returnValue;
        }
        //-----------
        public async static Task<ResultModel> DeleteRialStoreAsync(string fromDate, List<long> productGroupCodeList, List<long> productCodeList)
        {
            // Unlike the save path, this method never reads BranchCode, so its checks and its
            // update cover every branch.
            ResultModel returnValue = new ResultModel();
            // Group codes are placed straight into an IN list. Product codes are passed as one
            // comma-joined text to dbo.Fn_ParseText2Table. productCodeList's Count is read without
            // a null check, so the caller must pass a list; an empty list leaves out the product
            // filter.
            string productGroupStr = productGroupCodeList != null && productGroupCodeList.Count > 0 ? productGroupCodeList.Join(",") : "";

            //تعداد سند های قابل کنترل
            var sqlParam = GetDictionary(new { Date = DateExtensions.GetSystemDate(fromDate.IsNotEmpty() ? $"{fromDate} 00:00:00" : "") });
            long year = ConstManager.LoginInfo.CurrentYear;
            // The parameter uses 00:00:00, so "DateM >= @Date" takes in the whole of fromDate's
            // day. This count finds rows in range of the eligible types that already have
            // Code_Hs_SanadAn. Clearing their amounts would leave that document out of step, so
            // any such row blocks the delete.
            string sqlCommand = $@"
                                SELECT count(*) 
                                FROM v_RizFactorLight Rz WITH(NOLOCK)  
                                INNER JOIN FactorTypes Ft ON Ft.code = Rz.State 
                                WHERE Rz.SalMali = {year}
                                AND Ft.StateMojodi <> 0 
                                AND ISNULL(Rz.GeymatTamamShodeh,0) >= 0
                                {(productGroupStr.IsNotEmpty() ? "AND Rz.ParentCode IN (" + productGroupStr + ")" : "")}
                                {(productCodeList.Count > 0 ? $"AND Rz.Code_kala IN (SELECT txt_value FROM dbo.Fn_ParseText2Table('{productCodeList.Join(",")}',','))" : "")}
                                AND Ft.CodeMoadel IN (
                                                       SELECT code 
                                                       FROM v_MoadelBaFactorTypes 
                                                       WHERE HasManualRialAnbar = 0 
                                                       AND StateMojodi = 1 
                                                       AND Code <> (CASE WHEN Ft.CodeMoadel=10 AND Rz.CodeRizMabna IS NULL THEN 10 ELSE -1 END) 
                                                       AND CODE <> (CASE WHEN Rz.CodeMoadel=15 AND Rz.CodeRizMabna IS NULL THEN 15 ELSE -1 END)
                                                     ) 
                                AND Rz.DateM >= @Date 
                                AND Rz.Code_Hs_SanadAn IS NOT NULL ";

            // As in the save path, only a count above zero stops the method.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            if (count > 0)
            {
                // The message is filled in with the number of rows that block the delete.
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_InSelectedRangeNumberOf_DocumentHasAccStoreDocument_DeleteRialImpossible.Message, count));
                returnValue.Result = false;
                return returnValue;
            }

            //بررسی وجود سند حسابداری تولید
            sqlCommand = $@" 
                SELECT COUNT(*) 
                FROM Tl_SefareshTolid
                WHERE SalMali = {year}
                AND Code_Hs_Sanad IS NOT NULL 
                AND RegDateM >= @Date";
            // A second block: Tl_SefareshTolid orders of this year with a Code_Hs_Sanad whose
            // RegDateM is on or after the start date.
            count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            if (count > 0)
            {
                // This error uses a separate message, so the user can tell a production block from
                // a warehouse-document block.
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_InSelectedRangeNumberOf_DocumentHasAccDocument_DeleteRialImpossible.Message, count));
                returnValue.Result = false;
                return returnValue;
            }

            //بروز رسانی مبالغ
            sqlCommand = $@" 
                UPDATE T 
                    SET GeymatTamamShodeh = NULL  
                FROM RizFactor T 
                INNER JOIN v_RizFactorLight Rz With(nolock) ON Rz.Code = T.code
                INNER JOIN FactorTypes Ft ON Ft.code = Rz.State
                WHERE Rz.SalMali = {year}
                AND Ft.StateMojodi <> 0 
                AND ISNULL(Rz.GeymatTamamShodeh,0) >= 0 
                {(productGroupStr.IsNotEmpty() ? "AND Rz.ParentCode IN (" + productGroupStr + ")" : "")}
                {(productCodeList.Count > 0 ? $"AND Rz.Code_kala IN (SELECT txt_value FROM dbo.Fn_ParseText2Table('{productCodeList.Join(",")}',','))" : "")}
                AND (Ft.CodeMoadel IN (
                                        SELECT code 
                                        FROM v_MoadelBaFactorTypes 
                                        WHERE HasManualRialAnbar = 0 
                                        AND StateMojodi = 1 
                                        AND Code <> (CASE WHEN Ft.CodeMoadel=10 AND Rz.CodeRizMabna IS NULL THEN 10 ELSE -1 END) 
                                        AND CODE <> (CASE WHEN Rz.CodeMoadel=15 AND Rz.CodeRizMabna IS NULL THEN 15 ELSE -1 END)
                                        ) OR (Rz.CodeRizMabna>0 and rz.NoeeGardesh>0))
                AND Rz.DateM >= @Date 
                AND Rz.Code_Hs_SanadAn IS NULL ";

            // The clearing UPDATE above sets GeymatTamamShodeh to NULL for rows on or after the
            // date that have no Code_Hs_SanadAn. It also clears rows outside the eligible-type set
            // when CodeRizMabna > 0 and NoeeGardesh > 0. The log entry passes "0" where the save
            // path passes "1".
            var sqlLog = GeneralQuery.InsertLogSql("RizFactor", "GeymatTamamshodeh", null, "Edit", TextManager.GetInstance().DeleteRialStoreDocumentFromDate + " : " + $"{fromDate}", "0", sqlParam);
            // Both checks came first, so this write happens only when neither query found a
            // blocking row.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand + sqlLog, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteRialStoreDocumentWasSuccessful);

            return returnValue;
        }
        //-----------
        public async static Task<RialStoreDataSet> GetStoreDocumentForRialAsync(string toDate, List<long> productGroupCodeList, List<long> productCodeList)
        {
            // Failures are recorded on this model and wrapped in RialStoreDataSet. On those paths
            // Data is never assigned.
            ResultModel result = new ResultModel();
            long year = ConstManager.LoginInfo.CurrentYear;
            // As in SaveRialStoreAsync, a null or non-positive branch leaves out the branch
            // condition.
            long? branchCode = ConstManager.LoginInfo.BranchCode;
            // Appending 23:59:59 lets "DateM <= @Date" include all of toDate's day. Here the
            // anonymous object is passed straight to DataAccess instead of going through
            // GetDictionary.
            var sqlParam = new { Date = DateExtensions.GetSystemDate(toDate.IsNotEmpty() ? $"{toDate} 23:59:59" : "") };

            //شرط انتخاب
            var sqlSelect = $@" 
                FROM v_RizFactorLight RZ WITH (NOLOCK)  
               INNER JOIN FactorTypes FT ON FT.Code = RZ.State 
               WHERE RZ.SalMali = {year}
                 AND RZ.DateM <= @Date 
                 AND ISNULL(RZ.GeymatTamamShodeh,0) <= 0 
                 {(branchCode > 0 ? $"AND RZ.CodeOwnerShobeh = {branchCode}" : "")}
                 {(productGroupCodeList.Count > 0 ? $"AND RZ.ParentCode IN ({productGroupCodeList.Join(",")})" : "")}
                 {(productCodeList.Count > 0 ? $"AND RZ.Code_kala IN (SELECT txt_value FROM dbo.Fn_ParseText2Table('{productCodeList.Join(",")}',','))" : "")}
                 AND RZ.Code_Hs_SanadAn IS NULL 
                 AND FT.StateMojodi <> 0 
                 AND FT.CodeMoadel IN (
                                       SELECT Code 
                                         FROM v_MoadelBaFactorTypes 
                                        WHERE HasManualRialAnbar=0 
                                          AND StateMojodi=1 
                                          AND Code <> (CASE WHEN FT.CodeMoadel=10 AND RZ.CodeRizMabna IS NULL THEN 10 ELSE -1 END) 
                                          AND Code <> (CASE WHEN RZ.CodeMoadel=15 AND Rz.CodeRizMabna is NULL THEN 15 ELSE -1 END) 
                                      ) 
            ";

            //بررسي تعداد
            var sqlCommand = $@" 
                SELECT COUNT(*) 
                       {sqlSelect} 
                   AND ISNULL(Rz.IsSanadUpdated,0) = 0
            ";
            // Rows not yet controlled (IsSanadUpdated 0 or NULL) block the preview just as they
            // block SaveRialStoreAsync. Both use the same error message.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);
            if (count > 0)
            {
                result.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_InSelectedRangeNumberOf_DocumentArtikleNotControlled_MakeRialImpossible.Message, count));
                result.Result = false;

                // Early return: Data is left unset and only Result carries the error.
                return new RialStoreDataSet { Result = result };
            }

            //بررسی سند های فروش و واحدهای جنسی
            sqlCommand = $@" 
                SELECT DISTINCT FactorSerial = Rz.Factor_No 
                      {sqlSelect} 
                   AND ft.NoeeGardesh = 1 
                   AND Rz.Fi = 0 
                   AND Rz.CodeMoadel <> 15
            ";
            // This finds rows of documents with NoeeGardesh = 1 whose Fi is 0, except CodeMoadel
            // 15. DISTINCT gives each Factor_No once, even when a document has several such rows.
            var dt = await DataAccess.GetTempDataSetAsync<long>(GetConnection(), sqlCommand, sqlParam);
            if (dt.Count > 0)
            {
                // The serials are listed in the message, joined with commas. For example,
                // documents 102 and 115 give "102,115".
                result.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_InSelectedRangeForSerialDocumentsOfStorOrSale_EntryAmountNotEntered_RialsImpossible.Message, dt.Join(",")));
                result.Result = false;

                return new RialStoreDataSet { Result = result };
            }

            //پرکردن اطلاعات جدول مجازی
            sqlCommand = $@" 
                SELECT FactorSerial = Rz.Factor_No, 
                       ArticleCode = Rz.code , 
                       DocumentTypeCode = Ft.Code,
                       DocumentTypeParentCode = Ft.CodeMoadel
                  FROM v_RizFactorLight RZ WITH (NOLOCK)  
                 INNER JOIN FactorTypes FT ON FT.Code = RZ.State 
                 WHERE RZ.SalMali = {year}
                   AND RZ.DateM <= @Date 
                   AND ISNULL(RZ.GeymatTamamShodeh,0) <= 0 
                   {(branchCode > 0 ? $"AND RZ.CodeOwnerShobeh = {branchCode}" : "")}
                   {(productGroupCodeList.Count > 0 ? $"AND RZ.ParentCode IN ({productGroupCodeList.Join(",")})" : "")}
                   {(productCodeList.Count > 0 ? $"AND RZ.Code_kala IN (SELECT txt_value FROM dbo.Fn_ParseText2Table('{productCodeList.Join(",")}',','))" : "")}
                   AND RZ.Code_Hs_SanadAn IS NULL 
                   AND FT.StateMojodi <> 0 
                   AND (FT.CodeMoadel IN (
                                          SELECT Code 
                                            FROM v_MoadelBaFactorTypes 
                                           WHERE HasManualRialAnbar=0 
                                             AND StateMojodi=1 
                                             AND Code <> (CASE WHEN FT.CodeMoadel=10 AND RZ.CodeRizMabna IS NULL THEN 10 ELSE -1 END) 
                                             AND Code <> (CASE WHEN RZ.CodeMoadel=15 AND Rz.CodeRizMabna is NULL THEN 15 ELSE -1 END) 
                                         ) OR (Rz.CodeRizMabna>0 and rz.NoeeGardesh>0)) 
                   AND ISNULL(Rz.IsSanadUpdated,0) = 1 
                   AND ISNULL(Rz.IsServices,0) = 0
                 ORDER BY Rz.DateF + ISNULL(EditTime,InsertTime) + ' ' + CAST(Rz.code as varchar(50))
            ";
            // This repeats the shared conditions but widens the type test with "OR (CodeRizMabna >
            // 0 and NoeeGardesh > 0)", requires IsSanadUpdated = 1 and leaves out service rows.
            // The ORDER BY adds ' ' and the article code as text after DateF and the time. Rows
            // with the same date and time are then ordered by that code text.
            var dataset = await DataAccess.GetTempDataSetAsync<StoreRialDatasetModel>(GetConnection(), sqlCommand, sqlParam);

            // Result carries no errors here. Data holds one StoreRialDatasetModel per article, in
            // the order above.
            return new RialStoreDataSet { Result = result, Data = dataset };
        }
    }
}
