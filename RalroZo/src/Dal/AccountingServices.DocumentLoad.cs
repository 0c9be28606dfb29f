/*
 * Reads accounting documents from SQL Server by building SQL text and passing it to DataAccess,
 * for a paged list, a single document, or a document restored from stored JSON. GetSanadListAsync
 * merges rows from Tblsanad and NoteSanad into one grid result, filtered by year, date range, code
 * range and state flags. LoadDocumentAsync and LoadDocument2Async both load one document by code
 * and year, then its attachments and, on request, its detail rows. The first fills HsDocument
 * field by field; the second maps joined columns straight into view models. All of them read
 * ConstManager.LoginInfo for the branch, fiscal dates and base currency decimal count, and match
 * attachments by a "Code;Year" key plus the group name 'Hesab' or 'HesabNote'.
 */
namespace RalroZo.Dal
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Transactions;
    using System.Threading.Tasks;
    using Models;
    using Utils;
    using global::Utils;
    using System.Data.SqlClient;
    using System.Linq;
    using Newtonsoft.Json;

    public partial class AccountingServices : BaseService
    {
        /// <summary>
        /// Builds the document list for one year. For SanadType, StateSanad and SabtState, a value
        /// of 1 selects the true case, any other positive value selects the opposite, and zero or
        /// less adds no filter. AzCode and TaCode bound the code range only when positive. PageNo,
        /// sort and FilterSt go to DataAccess along with the finished SQL.
        /// </summary>
        public static async Task<List<DocumentHeaderViewModel>> GetSanadListAsync(long AzCode, long TaCode, long SalMali, long SanadType, long StateSanad, long SabtState, string AzDate, string TaDate, string FilterSt, string sort, int PageNo, int? documentStateCode = null)
        {
            // DocumentDateLocal is computed after the query, so it is not a SQL column. Sorting on
            // it is rewritten to sort on the date part of DocumentDate. A null sort stays null
            // here.
            sort = sort?.Replace("[DocumentDateLocal]", "CAST([DocumentDate] as date)");
            // AppTools.GetGridSort receives the grid sort together with the default order of
            // newest date first, then highest Code.
            sort = AppTools.GetGridSort(sort, "CAST(DocumentDate as date) DESC,Code DESC");
            // The inner query UNIONs Tblsanad rows (IsNote 0) with NoteSanad rows (IsNote 1). Each
            // side is left-joined to per-document sums from its own detail view for the year, so a
            // document without details gets null sums. DocumentStateCode checks finalized first,
            // so a finalized note row gets 4, not 1. Attachment counts are joined by "Code;Year"
            // and by the group that matches IsNote. The branch condition is added only when
            // LoginInfo.BranchCode is above zero.
            string sqlcommand = @" 
                                SELECT AttcCount,
                                       ExporterSystemName = dbo.Fn_Gn_GetSystemSanadName(SystemSanad), 
                                       tmp1.*, 
                                       DocumentTypeName = St.Name,                                  
                                       DocumentStateCode = CASE WHEN IsFinalized = 1 THEN 4 WHEN IsNote = 1 THEN 1 WHEN IsCertain = 1 THEN 3 ELSE 2 END,
                                       DocumentStateName = CASE WHEN IsFinalized = 1 THEN N'" + TextManager.GetInstance().Finalized + @"'
                                                                WHEN IsNote = 1 THEN N'" + TextManager.GetInstance().Note + @"'
                                                                WHEN IsCertain = 1 THEN N'" + TextManager.GetInstance().Definitive + @"' 
                                                                ELSE N'" + TextManager.GetInstance().Temporary + @"' END 
                                FROM (SELECT Sn.Code,
                                             ReferenceDocumentCode = Ma.CodeSanad, 
                                             Summary = Sn.Doc_name, 
                                             DocumentDate = Sn.Doc_dateM,
                                             RegDate = Sn.Reg_dateM,
                                             IsCertain = Sn.Gatee, 
                                             SecondaryCode = Sn.FariiCode, 
                                             Sn.AtfCode,
                                             ExporterBranchCode = CodeOwnerShobeh,  
                                             ExporterUserName = Sn.SaderKonandeh, 
                                             FinalizedUserName = Sn.TaiidKonandeh, 
                                             Sn.SystemSanad, 
                                             DocumentTypeCode = Sn.CodeSanadType, 
                                             Sn.AutoCode, 
                                             Sn.DailyCode,
                                             IsFinalized = Sn.IsSanadUpdated,
                                             [Year] = Sn.SalMali,
                                             IsNote = CAST(0 AS Bit),
                                             SumDebit = Sbd,
                                             SumCredit = Sbs
                                      FROM TblSanad  Sn                                                  
                                      LEFT JOIN (SELECT Sanad_No,SBD = SUM(Badahkar ), SBS = SUM(Bastankar ) 
                                                 From VTblDetail WHERE SalMali = " + SalMali.NullIf("null") + @"
                                                 GROUP BY Sanad_No                                     
                                                )Tmp1 On Sn.Code = Tmp1.Sanad_No                
                                      LEFT JOIN Hs_sanadMarja Ma ON ma.Code = Sn.CodeSanadMarja	         
                                      UNION                                                             
                                      SELECT Code,
                                             ReferenceDocumentCode = CodeSanadMarja, 
                                             Summary = Doc_name, 
                                             DocumentDate = Doc_datem, 
                                             RegDate = Reg_datem, 
                                             IsCertain = Gatee, 
                                             SecondaryCode = FariiCode,
                                             AtfCode,
                                             ExporterBranchCode = CodeOwnerShobeh, 
                                             ExporterUserName = SaderKonandeh, 
                                             FinalizedUserName = TaiidKonandeh, 
                                             SystemSanad,     
                                             DocumentTypeCode = CodeSanadType, 
                                             AutoCode, 
                                             DailyCode,
                                             IsFinalized = IsSanadUpdated, 
                                             [Year] = SalMali, 
                                             IsNote = CAST(1 AS Bit),
                                             SumDebit = Sbd,
                                             SumCredit = Sbs
                                      FROM NoteSanad 
                                      LEFT JOIN (SELECT Sanad_No, SBD = SUM(Badahkar), SBS = SUM(Bastankar)  
                                                 FROM V_NoteDetail WHERE SalMali = " + SalMali.NullIf("null") + @"
                                                 GROUP BY Sanad_No                                      
                                                )Tmp1 On NoteSanad.Code = Tmp1.Sanad_No                 
                                     )Tmp1                                                             
                                INNER JOIN HS_SanadTypes St ON St.Code = Tmp1.DocumentTypeCode             
                                LEFT JOIN (SELECT AttcCount = COUNT(ID), Sanadkey, GroupName
                    		               FROM Gn_Attachs WHERE GroupName = 'Hesab' OR GroupName = 'HesabNote' 
                                           GROUP BY SanadKey, GroupName 
                                          )At ON At.SanadKey = CAST(Tmp1.Code AS varchar) + ';' + CAST(Tmp1.[Year] AS varchar) 
                                              AND At.GroupName = CASE WHEN IsNote = 0 THEN 'Hesab' ELSE 'HesabNote' END 
                                WHERE [Year] = " + SalMali.NullIf("null") + @"
                                "
                                + (ConstManager.LoginInfo.BranchCode > 0 ? "AND ExporterBranchCode = " + ConstManager.LoginInfo.BranchCode : "");

            // The lower date bound is always added. An empty AzDate falls back to the start of the
            // fiscal year in LoginInfo. A given date is converted from the local format before it
            // is turned into SQL text.
            if (TextExtensions.IsNotEmpty(AzDate))
                sqlcommand = sqlcommand + " AND DocumentDate >= " + DateExtensions.GetSystemDateToSql(DateExtensions.GetSystemDate(AzDate));
            else
                sqlcommand = sqlcommand + " AND DocumentDate >= " + DateExtensions.GetSystemDateToSql(ConstManager.LoginInfo.StartSalMali);
            
            // The upper bound works the same way and falls back to the end of the fiscal year, so
            // the list never runs past the current fiscal range.
            if (TextExtensions.IsNotEmpty(TaDate))
                sqlcommand = sqlcommand + " AND DocumentDate <= " + DateExtensions.GetSystemDateToSql(DateExtensions.GetSystemDate(TaDate));
            else
                sqlcommand = sqlcommand + " AND DocumentDate <= " + DateExtensions.GetSystemDateToSql(ConstManager.LoginInfo.EndSalMali);
            
            // The two code bounds are independent. For example, AzCode 10 with TaCode 0 keeps
            // every code from 10 upward.
            if (AzCode > 0)
                sqlcommand = sqlcommand + " AND Tmp1.Code >= " + AzCode;
            if (TaCode > 0)
                sqlcommand = sqlcommand + " AND Tmp1.Code <= " + TaCode;
            // In SQL, IsCertain <> 1 does not match rows where IsCertain is NULL. Such rows
            // therefore drop out under both the 1 filter and the opposite filter.
            if (SanadType > 0)
                sqlcommand += (SanadType == 1) ? " AND IsCertain = 1 " : " AND IsCertain <> 1 ";
            // For Tblsanad rows, ReferenceDocumentCode comes from the left join on Hs_sanadMarja.
            // It is NULL when no matching row exists there, even if CodeSanadMarja is set. For
            // NoteSanad rows, it is CodeSanadMarja itself.
            if (StateSanad > 0)
                sqlcommand += (StateSanad == 1) ? " AND ReferenceDocumentCode IS NOT NULL " : " AND ReferenceDocumentCode IS NULL ";
            // With SabtState 2, for example, the query keeps rows where IsFinalized <> 1.
            if (SabtState > 0)
                sqlcommand += (SabtState == 1) ? " AND IsFinalized = 1 " : " AND IsFinalized <> 1 ";
            // DocumentStateCode is an alias computed in the SELECT, so it cannot appear in that
            // SELECT's own WHERE. The whole query is wrapped as Tmp2 so the alias can be filtered.
            // A null or non-positive documentStateCode adds nothing.
            if (TextExtensions.ToInt(documentStateCode, -1) > 0)
                sqlcommand = " SELECT * FROM (" + sqlcommand +  " ) Tmp2 WHERE DocumentStateCode = " + documentStateCode;

            // Paging, sorting and the free filter are applied inside DataAccess on top of this
            // SQL.
            List<DocumentHeaderViewModel> result = await DataAccess.GetTempDataSetAsync<DocumentHeaderViewModel>(GetConnection(), sqlcommand, PageNo, sort, FilterSt);
            // Each row gets the base currency decimal count from the login and local-format dates.
            foreach (DocumentHeaderViewModel item in result)
            {
                item.CurrencyDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
                // A DocumentDate or RegDate that does not convert leaves its local-format field
                // null instead of failing.
                DateTime? documentDate = item.DocumentDate.ToDateTime();
                item.DocumentDateLocal = documentDate.HasValue ? DateExtensions.GetSystemDate(documentDate.Value) : null;
                DateTime? regDate = item.RegDate.ToDateTime();
                item.RegDateLocal = regDate.HasValue ? DateExtensions.GetSystemDate(regDate.Value) : null;
            }
            // Only the ExporterSystemName column is passed through GeneralServices.TranslateData.
            result = GeneralServices.TranslateData<DocumentHeaderViewModel>(result, new string[] { "ExporterSystemName" });
            return result;
        }

        /// <summary>
        /// Reads the ImageL1 bytes stored in Gn_Recycle_Bin for the code, decodes them as UTF-8
        /// JSON and deserializes an HsDocument from them with Newtonsoft.Json.
        /// </summary>
        public static async Task<HsDocument> GetRecoverDocumentAsync(long code)
        {
            string sqlCommand = " SELECT ImageL1 FROM Gn_Recycle_Bin WHERE code = " + code;
            byte[] result = (byte[]) await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand);
            // The stored bytes must hold UTF-8 text of a serialized HsDocument for the
            // deserialization below to produce a document.
            string json = System.Text.Encoding.UTF8.GetString(result);
            HsDocument document = JsonConvert.DeserializeObject<HsDocument>(json);
            return document;
        }

        /// <summary>
        /// Loads one document into HsDocument. isnotesanad picks the NoteSanad/NoteDetail tables
        /// over Tblsanad/TblDetail. connection, when given, is passed to GetConnection and to every
        /// child lookup. detailFiltersql is appended right after "Sanad_No = Code" in the detail
        /// query, so it must be empty or start with a SQL continuation such as an AND clause.
        /// </summary>
        public static async Task<HsDocument> LoadDocumentAsync(long Code, long salmali, bool isnotesanad, bool isLoadDetail = false, SqlConnection connection = null, string detailFiltersql = "")
        {
            HsDocument returnValue = new HsDocument();

            string sqlcommand = string.Format(" SELECT * FROM {0} WHERE SalMali = {1} AND Code = {2}", isnotesanad ? "NoteSanad" : "Tblsanad", salmali, Code);
            List<object> dataSet = await DataAccess.GetTempDataSetAsync(GetConnection(connection), sqlcommand);

            // The header is filled only when exactly one row matches. With zero or several rows,
            // the returned object keeps its defaults, but attachments and details are still loaded
            // by Code and salmali.
            if (dataSet.Count == 1)
            {
                // Code and CodeSanadMain are both taken from the same column, as are SalMali and
                // SalMaliMain and the two state codes below. The Main copies therefore start equal
                // to the loaded values.
                returnValue.Code = DataAccess.GetFieldValue(dataSet, "Code", 0).ToLong(-1);
                returnValue.CodeSanadMain = DataAccess.GetFieldValue(dataSet, "Code", 0).ToLong(-1);
                returnValue.AutoCode = DataAccess.GetFieldValue(dataSet, "AutoCode", 0).ToLong(-1);
                // Text columns fall back to an empty string, and numeric columns fall back to -1
                // when missing or unconvertible.
                returnValue.Summery = DataAccess.GetFieldValue(dataSet, "Doc_name", 0).ToStringEmpty();
                returnValue.Gatee = DataAccess.GetFieldValue(dataSet, "Gatee", 0).ToBool(false);
                returnValue.SecondaryCode = DataAccess.GetFieldValue(dataSet, "FariiCode", 0).ToLong(-1);
                returnValue.AtfCode = DataAccess.GetFieldValue(dataSet, "AtfCode", 0).ToLong(-1);
                returnValue.SaderKonandeh = DataAccess.GetFieldValue(dataSet, "SaderKonandeh", 0).ToStringEmpty();
                returnValue.TaiidKonandeh = DataAccess.GetFieldValue(dataSet, "TaiidKonandeh", 0).ToStringEmpty();
                returnValue.SystemSanad = DataAccess.GetFieldValue(dataSet, "SystemSanad", 0).ToStringEmpty();
                returnValue.CodeSanadType = DataAccess.GetFieldValue(dataSet, "CodeSanadType", 0).ToLong(-1);
                // The type name comes from a separate scalar query on HS_SanadTypes, using the
                // CodeSanadType just read.
                returnValue.CodeSanadTypeName = (await DataAccess.GetSqlResultAsync(GetConnection(connection), "SELECT name FROM HS_SanadTypes WHERE code = " + returnValue.CodeSanadType.NullIf("null"))).ToString();
                returnValue.DailyCode = DataAccess.GetFieldValue(dataSet, "DailyCode", 0).ToLong(-1);
                returnValue.IsSanadUpdated = DataAccess.GetFieldValue(dataSet, "IsSanadUpdated", 0).ToBool(false);
                returnValue.SalMali = DataAccess.GetFieldValue(dataSet, "SalMali", 0).ToLong(-1);
                returnValue.SalMaliMain = DataAccess.GetFieldValue(dataSet, "SalMali", 0).ToLong(-1);
                returnValue.CodeSanadMarja = DataAccess.GetFieldValue(dataSet, "CodeSanadMarja", 0).ToLong(-1);
                returnValue.CodeOwnerShobeh = DataAccess.GetFieldValue(dataSet, "CodeOwnerShobeh", 0).ToLong(-1);
                // Both dates use .Value on a nullable result, so Doc_DateM and Reg_DateM must hold
                // convertible dates. A null here throws InvalidOperationException.
                returnValue.Doc_DateM = DataAccess.GetFieldValue(dataSet, "Doc_DateM", 0).ToDateTime().Value;
                returnValue.Reg_DateM = DataAccess.GetFieldValue(dataSet, "Reg_DateM", 0).ToDateTime().Value;
                // Notes are state 1, certain documents 3, and all others 2. The finalized flag
                // does not feed this code, so a finalized document still gets 1, 2 or 3.
                returnValue.CodeSanadState = ((isnotesanad) ? 1 : ((returnValue.Gatee) ? 3 : 2));
                returnValue.CodeSanadStateMain = ((isnotesanad) ? 1 : ((returnValue.Gatee) ? 3 : 2));
            }

            // fileSize divides DATALENGTH by the integer 1024, so it is whole kilobytes rounded
            // down. For example, 2047 bytes gives 1. The key is built as "Code;salmali", the same
            // form the list query uses.
            sqlcommand = "SELECT Id, Caption, filename, fileSize = ROUND(DATALENGTH(AttachData)/1024,0) FROM Gn_Attachs WHERE GroupName = " + (isnotesanad ? "'HesabNote'" : "'Hesab'") + " AND SanadKey = " + (Code + ";" + salmali).QuotedNullIf("null");
            List<object> dataSetAtach = await DataAccess.GetTempDataSetAsync(GetConnection(connection), sqlcommand);
            // Each attachment row becomes one GnAttch, added in the order returned.
            for (int i = 0; i < dataSetAtach.Count; i++)
            {
                GnAttch item = new GnAttch()
                {
                    FileId = DataAccess.GetFieldValue(dataSetAtach, "Id", i).ToLong(-1),
                    FileCaption = DataAccess.GetFieldValue(dataSetAtach, "Caption", i).ToStringEmpty(),
                    FileName = DataAccess.GetFieldValue(dataSetAtach, "filename", i).ToString(),
                    FileSize = DataAccess.GetFieldValue(dataSetAtach, "fileSize", i).ToLong(-1)
                };
                returnValue.AttchFile.Add(item);
            }

            // Detail rows are read only on request, because each row costs four more child
            // lookups.
            if (isLoadDetail)
            {
                // CurrencyRate is (Badahkar+Bastankar) divided by the summed currency amounts,
                // rounded to the base decimal count, and 1 when there is no currency amount. For
                // example, Badahkar 500000, Bastankar 0 and DebitCurrency 100 give 5000. The inner
                // join on HS_Arzha drops rows whose CodeArz has no currency row.
                sqlcommand = string.Format(@"
                                SELECT CurrencyDecimalCount=T2.DecimalCount,CurrencyName=T2.Name,T1.*, CurrencyRate = Round(CASE WHEN ISNULL(CreditCurrency,0) + ISNULL(DebitCurrency,0) > 0 THEN (Badahkar+Bastankar) / (ISNULL(CreditCurrency,0) + ISNULL(DebitCurrency,0))   
                                                                    Else 1 End ,{0}) 
                                From {1} T1
                                INNER JOIN HS_Arzha T2 ON T1.CodeArz = T2.Code
                                WHERE T1.SalMali = {2} 
                                AND Sanad_No = {3}", ConstManager.LoginInfo.BaseCurrencyDecimalCount, (isnotesanad ? "NoteDetail" : "TblDetail"), salmali, (string) (Code + " " + detailFiltersql));
                List<object> dataSetRiz = await DataAccess.GetTempDataSetAsync(GetConnection(connection), sqlcommand);
                for (int i = 0; i < dataSetRiz.Count; i++)
                {
                    HsArtikle detail = new HsArtikle
                    {
                        Code = DataAccess.GetFieldValue(dataSetRiz, "Code", i).ToLong(-1),
                        Sanad_No = DataAccess.GetFieldValue(dataSetRiz, "Sanad_No", i).ToLong(-1),
                        SalMali = DataAccess.GetFieldValue(dataSetRiz, "SalMali", i).ToInt(-1)
                    };
                    // Each of the four linked accounts gets its Code first and then SetChildAsync
                    // on the same connection. The loop awaits these one after another, row by row.
                    detail.Moain.Code = DataAccess.GetFieldValue(dataSetRiz, "Moain_No", i).ToLong(-1);
                    await detail.Moain.SetChildAsync(connection);
                    detail.Tafsil.Code = DataAccess.GetFieldValue(dataSetRiz, "Hasab_No", i).ToLong(-1);
                    await detail.Tafsil.SetChildAsync(connection);
                    detail.CostCenter.Code = DataAccess.GetFieldValue(dataSetRiz, "Mhazineh_NO", i).ToLong(-1);
                    await detail.CostCenter.SetChildAsync(connection);
                    detail.Project.Code = DataAccess.GetFieldValue(dataSetRiz, "Project_No", i).ToLong(-1);
                    await detail.Project.SetChildAsync(connection);
                    // The amount columns fall back to -1 when they cannot be converted.
                    detail.Badahkar = DataAccess.GetFieldValue(dataSetRiz, "Badahkar", i).ToDecimal(-1);
                    detail.Bastankar = DataAccess.GetFieldValue(dataSetRiz, "Bastankar", i).ToDecimal(-1);
                    // The currency amounts stay null for a null or DBNull column instead of -1. A
                    // missing currency amount is therefore distinguishable from a stored value.
                    var debitCurrency = DataAccess.GetFieldValue(dataSetRiz, "DebitCurrency", i);
                    detail.DebitCurrency = (debitCurrency == null || debitCurrency is DBNull) ? (decimal?)null : debitCurrency.ToDecimal(-1);
                    var creditCurrency = DataAccess.GetFieldValue(dataSetRiz, "CreditCurrency", i);
                    detail.CreditCurrency = (creditCurrency == null || creditCurrency is DBNull) ? (decimal?)null : creditCurrency.ToDecimal(-1);
                    detail.CodeTracking = DataAccess.GetFieldValue(dataSetRiz, "ChkNo", i).ToStringEmpty();
                    detail.DateTracking = DataAccess.GetFieldValue(dataSetRiz, "ActiveDate", i).ToStringEmpty();
                    detail.Summery = DataAccess.GetFieldValue(dataSetRiz, "Summery", i).ToStringEmpty();
                    detail.Radif = DataAccess.GetFieldValue(dataSetRiz, "Radif", i).ToInt(-1);
                    detail.SerialCheque = DataAccess.GetFieldValue(dataSetRiz, "SerialCheque", i).ToStringEmpty();
                    detail.CurrencyRate = DataAccess.GetFieldValue(dataSetRiz, "CurrencyRate", i).ToDecimal(-1);
                    detail.CodeArz = DataAccess.GetFieldValue(dataSetRiz, "CodeArz", i).ToLong(-1);
                    detail.CurrencyName = DataAccess.GetFieldValue(dataSetRiz, "CurrencyName", i).ToStringEmpty();
                    detail.CurrencyDecimalCount = DataAccess.GetFieldValue(dataSetRiz, "CurrencyDecimalCount", i).ToInt(-1);
                    returnValue.Artikle.Add(detail);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Loads the same document data as LoadDocumentAsync into AccDocumentViewModel. Column
        /// aliases let DataAccess map rows onto the view models. When no header row matches, Header
        /// is null and neither attachments nor articles are loaded.
        /// </summary>
        public static async Task<AccDocumentViewModel> LoadDocument2Async(long Code, long salmali, bool isnotesanad, bool isLoadDetail = false, SqlConnection connection = null, string detailFiltersql = "")
        {
            AccDocumentViewModel result = new AccDocumentViewModel();
            // The base decimal count is read once so every article below gets the same value.
            int baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;

            // Header Info
            string sqlCommand = string.Format(@"
                SELECT T1.Code
                      ,AutoCode
                      ,DailyCode
                      ,SecondaryCode = FariiCode
                      ,AtfCode = AtfCode
                      ,DocumentDate = Doc_DateM
                      ,RegDate = Reg_DateM
                      ,Year = SalMali
                      ,Summary = Doc_name
                      ,IsCertain = Gatee
                      ,IsFinalized = IsSanadUpdated
                      ,FinalizedUserName = TaiidKonandeh
                      ,ExporterUserName = SaderKonandeh
                      ,ExporterSystemName = SystemSanad
                      ,ExporterBranchCode = CodeOwnerShobeh
                      ,ReferenceDocumentCode = CodeSanadMarja
                      ,DocumentTypeCode = CodeSanadType
                      ,DocumentTypeName = T2.Name
                      ,DocumentStateCode = CASE WHEN IsSanadUpdated = 1 THEN 4 WHEN {0} = 1 THEN 1 WHEN Gatee = 1 THEN 3 ELSE 2 END
                      ,DocumentStateName = CASE 
                                            WHEN IsSanadUpdated = 1 THEN N'{1}'
                                            WHEN {2} = 1 THEN N'{3}'
                                            WHEN Gatee = 1 THEN N'{4}' 
                                            ELSE N'{5}' 
                                           END 
                  FROM {6} T1
                 INNER JOIN HS_SanadTypes T2 ON T1.CodeSanadType = T2.Code
                 WHERE SalMali = {7} 
                   AND T1.Code = {8}
            ", 
            isnotesanad.ToInt(-1), TextManager.GetInstance().Finalized, 
            isnotesanad.ToInt(-1), TextManager.GetInstance().Note, 
            TextManager.GetInstance().Definitive, TextManager.GetInstance().Temporary,
            isnotesanad ? "NoteSanad" : "Tblsanad",
            salmali, Code
            );

            // The header query embeds isnotesanad as a literal 1 or 0 in the CASE expressions, so
            // the state is computed in SQL. Finalized is checked first and gives 4, matching the
            // list query. Only the first row is kept.
            result.Header = (await DataAccess.GetTempDataSetAsync<DocumentHeaderViewModel>(GetConnection(connection), sqlCommand)).FirstOrDefault();
            if (result.Header != null)
            {
                // Only DocumentDateLocal is filled here. A null DocumentDate leaves it null.
                DateTime? documentDate = result.Header.DocumentDate;
                result.Header.DocumentDateLocal = documentDate.HasValue ? DateExtensions.GetSystemDate(documentDate.Value) : null;

                // Attachment List
                sqlCommand = @"
                    SELECT 
                        FileId = Id, 
                        FileCaption = Caption, 
                        FileName = filename, 
                        FileSize = ROUND(DATALENGTH(AttachData)/1024,0) 
                    FROM Gn_Attachs 
                    WHERE GroupName = " + (isnotesanad ? "'HesabNote'" : "'Hesab'") + @" 
                    AND SanadKey = " + (Code + ";" + salmali).QuotedNullIf("null") + @"
                ";
                // The aliases FileId, FileCaption, FileName and FileSize are the GnAttch member
                // names, and DataAccess maps the rows by those names.
                result.Attachments = await DataAccess.GetTempDataSetAsync<GnAttch>(GetConnection(connection), sqlCommand);

                if (isLoadDetail)
                {
                    // Article List
                    sqlCommand = string.Format(@"
                        SELECT
                            T.Code,
                            Sanad_No,
                            SalMali,
                            MoainCode = Moain_No,
                            MoainName = Mo.Name,
                            TafsilCode = Hasab_No,
                            TafsilName = Tf4.Name,
                            TafsilId = Tf4.Id,
                            CostCenterCode = Mhazineh_NO,
                            CostCenterName = Mh.Name,
                            CostCenterId = Mh.Id,
                            ProjectCode = Project_No,
                            ProjectName = Pr.Name,
                            ProjectId = Pr.Id,
                            Debit = Badahkar,
                            Credit = Bastankar,
                            CurrencyDebit = DebitCurrency,
                            CurrencyCredit = CreditCurrency,
                            CurrencyDecimalCount = Cu.DecimalCount,
                            CurrencyName = Cu.Name,
                            CurrencyCode = T.CodeArz,
                            CurrencyRate = ROUND(
                                                CASE 
                                                    WHEN ISNULL(CreditCurrency,0) + ISNULL(DebitCurrency,0) > 0 THEN (Badahkar+Bastankar) / (ISNULL(CreditCurrency,0) + ISNULL(DebitCurrency,0))   
                                                    ELSE 1 
                                                END ,{0}) ,
                            TrackingCode = ChkNo,
                            TrackingDate = ActiveDate,
                            Summary = Summery,
                            [Index] = Radif
                        FROM  {1} T
                        INNER JOIN HS_Arzha Cu ON Cu.Code = T.CodeArz
                        LEFT JOIN Tbltafzili TF4 ON TF4.Code =T.Hasab_No 
                        LEFT JOIN Tbltafzili PR ON PR.Code = T.Project_No  
                        LEFT JOIN Tbltafzili MH ON MH.Code = T.Mhazineh_NO 
                        LEFT JOIN TblMoain MO ON MO.Code = T.Moain_No 
                        WHERE T.SalMali = {2} 
                        AND Sanad_No = {3}
                    ", ConstManager.LoginInfo.BaseCurrencyDecimalCount, (isnotesanad ? "NoteDetail" : "TblDetail"), salmali, (string) (Code + " " + detailFiltersql));
                    // Account, cost center and project names come from left joins: the Tbltafzili
                    // table is joined three times and TblMoain once, so a missing code yields a
                    // null name rather than dropping the row. The currency join is inner, as in
                    // LoadDocumentAsync.
                    result.Articles = await DataAccess.GetTempDataSetAsync<ArticleViewModel>(GetConnection(connection), sqlCommand);
                    // The order matters here. Each currency amount is passed through ToNumber with
                    // its own currency's decimal count, and only afterwards is
                    // CurrencyDecimalCount replaced by the base count. For example, a currency
                    // with 2 decimals has its amounts converted at 2 places, and then the row
                    // reports the base count.
                    foreach(var item in result.Articles)
                    {
                        item.CurrencyCredit = item.CurrencyCredit.ToNumber(item.CurrencyDecimalCount);
                        item.CurrencyDebit = item.CurrencyDebit.ToNumber(item.CurrencyDecimalCount);
                        item.CurrencyDecimalCount = baseDecimalCount;
                    }
                }
            }

            // The result object is always returned. A missing document shows up as a null Header,
            // not as an exception.
            return result;
        }
    }
}
