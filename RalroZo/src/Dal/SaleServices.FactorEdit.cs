/*
 * Edits a sale factor by deleting the saved one and saving the new data again under the same
 * factor code. The edit keeps the factor's existing treasury document and accounting document
 * codes. It first reads the links from the factor to those documents, then deletes the factor
 * (and, for parent type 14, the linked incoming factor). It then rebuilds the treasury document
 * and saves the factor again, plus an inverse document for parent type 14. Finally it merges all
 * articles into one accounting document, writes the link rows in one batch and checks cardex
 * stock. Every step returns the first failing ResultModel at once.
 */
using System.Linq;
using RalroZo.Models;
using RalroZo.Utils;
using System;
using Utils;
using static RalroZo.Utils.EnumManager;
using static RalroZo.Utils.ConstManager;
using System.Data.SqlClient;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
		/// <summary>
		/// Returns a ResultModel whose ReturnValue is the factor code on success; RoundsanadValue
		/// is passed to both factor saves and BeforSqlExec only to the accounting insert.
		/// </summary>
		public static async Task<ResultModel> EditAnSanadServisecAsync(SqlConnection connection, AnDocument Ansanad, List<TrsDocumentArtiklDto> TrsRizSanad, List<PaymentPartDetailModel> paymentPartList, decimal RoundsanadValue = 0, string BeforSqlExec = "")
        {
            // Validation runs in Update mode before any query, so an invalid factor leaves the
            // database untouched.
            ResultModel returnValue = await ValidateFactorAsync(Ansanad, EnumManager.OperationMode.Update , connection);
            if (!returnValue.Result) return returnValue;

            //-----------------------------------------------------------
            string sqlCommand = $"SELECT COUNT(*) FROM factor WITH(NOLOCK) WHERE Code = {Ansanad.Code} AND Salmali = {Ansanad.Salmali}";
            // A failed read converts to -1, which the check below also treats as a missing factor.
            long factorCount = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);
            if (!(factorCount > 0))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().IntendedFactorNotExist.Message);
                returnValue.Result = false;
                return returnValue;
            }
            //-----------------------------------------------------------
            
            sqlCommand = $"SELECT Id_SanadTrs FROM Factor_TasvehTrs WITH(NOLOCK) WHERE Factor_No = {Ansanad.Code} AND Factor_Salmali = {Ansanad.Salmali}";
            // These four reads capture the codes linked to the factor before it is deleted, so the
            // rebuilt documents can reuse them; any missing value becomes -1.
            long codeTrsSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

            sqlCommand = "SELECT CodeAtfSanad FROM Trs_SanadS WHERE code = " + codeTrsSanad.NullIf();
            long codeAtfSanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

            sqlCommand = $"SELECT CodeHsSanad FROM factor WITH(NOLOCK) WHERE code = {Ansanad.Code} AND Salmali = {Ansanad.Salmali}";
            long codeHssanad = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

            sqlCommand = $"SELECT AtfCode FROM TblSanad WITH(NOLOCK) WHERE code = {codeHssanad} AND Salmali = {Ansanad.Salmali}";
            long atfCode = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

            await Ansanad.SanadType.SetChildAsync(connection);
            // For parent code 14 the incoming factor whose rows point back (through CodeRizMabna)
            // at this factor's rows is found and deleted first. A single value is read even though
            // DISTINCT could return several factor numbers.
            if (Ansanad.SanadType.ParentCode == 14)
            {
                sqlCommand = $@" 
                                SELECT Distinct RzIn.Factor_No 
                                FROM RizFactor RzIn With(nolock) 
                                INNER JOIN RizFactor Rzout WITH(NOLOCK) ON Rzin.CodeRizMabna = Rzout.Code 
                                Where Rzout.SalMali = {Ansanad.Salmali}
                                And Rzout.Factor_No = {Ansanad.Code}";
                
                long factorSerial = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

                var returnValueIn = await DoDeleteAnSanadServiceAsync(connection, factorSerial);
                if (!returnValueIn.Result) return returnValueIn;
            }

            // The saved factor is deleted here and saved again below by AnFactorSaveServicesAsync;
            // the validations that follow can still fail after this point.
            returnValue = await DoDeleteAnSanadServiceAsync(connection, Ansanad.Code);
            if (!returnValue.Result) return returnValue;
            //-------------------------------------------------
            await Ansanad.SanadType.SetChildAsync(connection);
            if (!(Ansanad.SanadType.Code > 0))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentTypeNotEnteredCorrectly.Message);
                return returnValue;
            }
            await Ansanad.Customer.SetChildAsync(connection);
            await Ansanad.SlCenter.SetChildAsync(connection);
            await Ansanad.Customer2.SetChildAsync(connection);
            await Ansanad.Vaseteh.SetChildAsync(connection);
            await Ansanad.Anbar.SetChildAsync(connection);
            await Ansanad.AnbarMoghabel.SetChildAsync(connection);

            TrsDocument TrsSanad = new TrsDocument();

            //variables based on Hssanad
            TrsSanad.Salmali = Ansanad.Salmali;
            // Reusing the old treasury and cancellation codes keeps the treasury document numbers
            // the user already knows.
            TrsSanad.Code = codeTrsSanad;
            TrsSanad.CodeAtfSanad = codeAtfSanad;
            TrsSanad.DocDate = Ansanad.Date;
            TrsSanad.TrsDetail = TrsRizSanad;

            // Treasury rows are validated only when quantities are stored, the type is not a
            // pre-invoice, and there is at least one row.
            if (!Ansanad.SaveTedadi && Ansanad.SanadType.ParentCode != (int)DocumentTypeParentCode.PreInvoice && TrsSanad.TrsDetail.Count > 0)
            {
                returnValue = await TrsServices.CheckValidDataTrsDocumentAsync(connection, TrsSanad);
                if (!returnValue.Result) return returnValue;
            }

            //-------------------------------------------------------------------

            HsDocument AnHsdocumend = new HsDocument();

            if (TrsSanad.TrsDetail.Count > 0)
            {
                // The insert fills AnHsdocumend with accounting articles, which are read back just
                // below.
                returnValue = await TrsServices.InsertTrsSanadServices2Async(connection, TrsSanad, AnHsdocumend, "Anbar");
                if (!returnValue.Result) return returnValue;

                returnValue.FinalMessage.Add(String.Format(TextManager.GetInstance().Format_TreasuryDocumentNumber_RegisterSuccessfully, TrsSanad.CodeAtfSanad));

                //The tafsil level should be fixed after the data is entered into the document.

                List<HsArtikle> trsArtikcles = new List<HsArtikle>();
                // This is the same list object as AnHsdocumend.Artikle, so the tafsils added in
                // the loop change those articles in place.
                trsArtikcles = AnHsdocumend.Artikle;

                // Each treasury article gets the tafsils of both customers, the warehouse, the
                // sale center and the Vaseteh. Its ReferenceTbl is set before the tafsil levels
                // are computed.
                foreach (HsArtikle item in trsArtikcles)
                {
                    item.Tafsils.Add(Ansanad.Customer.TafsilInfo);
                    item.Tafsils.Add(Ansanad.Customer2.TafsilInfo);
                    item.Tafsils.Add(Ansanad.Anbar.Tafsil);
                    item.Tafsils.Add(Ansanad.SlCenter.Tafsil);
                    item.Tafsils.Add(Ansanad.Vaseteh.TafsilInfo);

                    //must be entered in tblsanad for checking tafsil unitlevels
                    item.ReferenceTbl = "Trs_Rizsanad";
                }

                await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, trsArtikcles);

                AnHsdocumend.Artikle = trsArtikcles;
            }
             
            List<HsArtikle> FactorArtikl = new List<HsArtikle>();
            // Saves the factor again and collects its accounting articles into FactorArtikl; this
            // call passes false and the payment parts.
            returnValue = await AnFactorSaveServicesAsync(connection, Ansanad, null, RoundsanadValue, FactorArtikl, false, paymentPartList);
            if (!returnValue.Result) return returnValue;

            if (Ansanad.SanadType.ParentCode == 14)//Post an inverse document if the document type is Xrj
            {
                AnDocument anDocumentInverse = new AnDocument();

                // The inverse document's type comes from a key-value lookup in the database and
                // falls back to -1 if the read fails.
                long documentTypeInverseCode = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'AnbarSanadMoadelEnteghalAnbar',N'Public')")).ToLong(-1);

                anDocumentInverse = Ansanad.MappingModel<AnDocument>();
                // Code -1 makes the save create a new factor rather than reuse the edited one.
                anDocumentInverse.Code = -1;
                anDocumentInverse.SanadType.Code = documentTypeInverseCode;
                await anDocumentInverse.SanadType.SetChildAsync(connection);

                // The inverse date is set ten seconds after the original's date.
                anDocumentInverse.Date = anDocumentInverse.Date.AddSeconds(10);

                // Warehouses are swapped: the counter warehouse becomes the main warehouse and the
                // counter warehouse is cleared to -1.
                anDocumentInverse.Anbar.Code = anDocumentInverse.AnbarMoghabel.Code;
                await anDocumentInverse.Anbar.SetChildAsync(connection);

                anDocumentInverse.AnbarMoghabel.Code = -1;

                // Details come from the articles just saved for the edited factor, mapped with the
                // flag set to true.
                List<SaleArticleViewModel> mainArticleList = await GetArticleListAsync(Ansanad.Code, Ansanad.Salmali, connection, false);
                anDocumentInverse.Details = MappingFactorArticleList(mainArticleList, true);

                // FactorArtikl is passed again, and payment parts are not given to this save.
                ResultModel anInverseReturnValue = await AnFactorSaveServicesAsync(connection, anDocumentInverse, null, RoundsanadValue, FactorArtikl);
                if (!anInverseReturnValue.Result) return anInverseReturnValue;
                returnValue.FinalMessage.Add(String.Format(TextManager.GetInstance().Format_Factor_WithNumber_EditSuccessfully, anDocumentInverse.SanadType.Name, anDocumentInverse.Id));
            }

            //---- Saving The risanad tafsil
            FactorArtikl.ForEach(Item => 
            {
                // Each factor article gets a cash or bank tafsil once for every treasury row that
                // has one. For example, two rows that both have a cash tafsil add two entries to
                // each article.
                TrsSanad.TrsDetail.ForEach(ItemTrs =>
                {
                    if (ItemTrs.CashInfo.Code > 0 && ItemTrs.CashInfo.Tafsil.Code > 0) Item.Tafsils.Add(ItemTrs.CashInfo.Tafsil);
                    if (ItemTrs.Bakninfo.Code > 0 && ItemTrs.Bakninfo.Tafsil.Code > 0) Item.Tafsils.Add(ItemTrs.Bakninfo.Tafsil);
                });
                Item.ReferenceTbl = "RizFactor";
            });
            await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, FactorArtikl);

            // The factor articles are appended after the treasury articles, so one accounting
            // document holds both.
            FactorArtikl.ForEach(item => AnHsdocumend.Artikle.Add(item));

            //-------------------------------------------------------------------
            bool hasAccDocument = (await DataAccess.GetSqlResultAsync(connection, $"SELECT HasAccDocument FROM SaleSystem WHERE Code = {Ansanad.SaleSystemCode}")).ToBool(false);
            if (hasAccDocument)
            {
                if (AnHsdocumend.Artikle.Count > 0)
                {
                    // Articles are ordered by Bastankar and then by Moain code before the document
                    // is inserted.
                    AnHsdocumend.Artikle = AnHsdocumend.Artikle.OrderBy(x => x.Bastankar).ThenBy(x => x.Moain.Code).ToList();

                    // The old accounting code and atf code are reused. SalMali comes from the
                    // login's current year, not from the factor.
                    AnHsdocumend.Code = codeHssanad;
                    AnHsdocumend.AtfCode = atfCode;
                    AnHsdocumend.SalMali = ConstManager.LoginInfo.CurrentYear;
                    AnHsdocumend.SystemSanad = "Anbar";
                    AnHsdocumend.SaderKonandeh = ConstManager.LoginInfo.UserName;
                    AnHsdocumend.CodeSanadType = 1;
                    AnHsdocumend.Doc_DateM = Ansanad.Date.Date;
                    AnHsdocumend.Summery = TextManager.GetInstance().IssuedFromBuySellAndWarehouseSystem;
                    // A branch code that is zero, negative or unreadable is stored as -1; for
                    // example "3" gives 3 and "0" gives -1.
                    AnHsdocumend.CodeOwnerShobeh = ConstManager.LoginInfo.BranchCode.ToLong(-1) <= 0 ? -1 : ConstManager.LoginInfo.BranchCode.ToLong(-1);

                    returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, AnHsdocumend, BeforSqlExec);
                    if (!returnValue.Result) return returnValue;
                }
                // The factor is updated to point at the accounting document even when no articles
                // were inserted.
                sqlCommand = $"UPDATE Factor SET CodeHsSanad = {AnHsdocumend.Code.NullIf()} WHERE Code = {Ansanad.Code} AND salMali = {Ansanad.Salmali}";
                if (TrsSanad.Code > 0 && TrsSanad.TrsDetail.Count > 0)
                {
                    sqlCommand += $@"
                                     UPDATE Trs_SanadS SET CodeHs_Sanad = {AnHsdocumend.Code} WHERE code = {TrsSanad.Code}";
                }
            }

            // The factor-to-treasury link row is added only when a treasury code exists and there
            // are treasury rows; it runs in the same batch as the statements above.
            if (TrsSanad.Code > 0 && TrsSanad.TrsDetail.Count > 0)
            {
                sqlCommand +=  $@" 
                                 INSERT INTO Factor_TasvehTrs(Factor_No,Factor_Salmali,Id_SanadTrs) 
                                 VALUES({Ansanad.Code},{Ansanad.Salmali},{TrsSanad.Code})";
            }
 
            try
            {
                // All pending statements are executed in one call; an exception from them is
                // turned into an error result by the catch.
                await DataAccess.ExecuteCommandAsync(connection, sqlCommand);
                if (Ansanad.SanadType.IsEffectInventory)
                {
                    List<SaleArticleProduct> productList = new List<SaleArticleProduct>();
                    // Only non-service products are checked against remaining stock, in the
                    // factor's warehouse and fiscal year.
                    List<SaleDocumentArtiklDto> tempProductList = Ansanad.Details.Where(x => !x.Product.IsServices).ToList();
                    foreach (var item in tempProductList)
                    {
                        productList.Add(new SaleArticleProduct
                        {
                            ProductId = item.Product.Id,
                            UnitCode = item.Unit.Code,
                            ProductName = item.Product.Name,
                            ProductSerialNumber = item.ProductSerialNumber,
                        });
                    }
                    // CheckRemainedInCardexAsync reports problems through returnValue, so its
                    // Result is checked right after the call.
                    await CheckRemainedInCardexAsync(productList, Ansanad.Anbar.Code, Ansanad.Salmali, returnValue, connection);
                    if (!returnValue.Result) return returnValue;
                };
            }
            catch (Exception ex)
            {
                returnValue.Result = false;
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorPerformingOperation.Message);
                return returnValue;
            }

            // Success is decided by the absence of error messages, so an error added along the way
            // without an early return still fails the edit.
            returnValue.Result = returnValue.ErrorMessage.Count == 0;
            if (returnValue.Result) returnValue.FinalMessage.Add(String.Format(TextManager.GetInstance().Format_Factor_WithNumber_EditSuccessfully, Ansanad.SanadType.Name, Ansanad.Id));
            if (returnValue.Result) returnValue.ReturnValue = Ansanad.Code.ToString();
            return returnValue;
        }
    }
}
