/*
 * Builds the accounting articles (HsArtikle) for an AnDocument and adds them to a list the caller
 * supplies, so several helpers can be called in turn to fill one list. Each helper returns a
 * ResultModel whose Result is set to false, with a message, when a Moain account code it needs is
 * missing. Amounts are converted with each detail's CurrenctRate, and a separate foreign amount is
 * kept when the first detail's currency is not the login base currency. SanadType.StateInOut (1 or
 * -1) decides the debit or credit side, and the account codes come from the SanadType, the Kala
 * table, or LinkHesab keys read through dbo.Fn_Gn_GetKeyValue. Two further helpers read an average
 * price and check a store before it is saved.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        #region Static Methods
        /// <summary>
        /// Adds one article per service product on the document. The query joins RizFactor to Kala,
        /// keeps rows with IsServices = 1 for the same SalMali and Factor_No, and groups them by
        /// product and account codes. Mb sums SumMablagh times Zarib_Arz, with a null factor
        /// counted as 1: rows of 100 at factor 2 and 50 at null give 250. Nothing is queried when
        /// MablaghkhadamatKala is not positive.
        /// </summary>
        private static async Task<ResultModel> AddKhadamatArtiklAsync(SqlConnection connection, AnDocument AnSanad, decimal MablaghkhadamatKala, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            if (MablaghkhadamatKala > 0)
            {
                var sqlcommand = $@" 
                    SELECT Rz.Code_kala
                          ,Ka.Name
                          ,Mb = ISNULL(SUM(SumMablagh * ISNULL(Rz.Zarib_Arz,1)),0)
                          ,Ka.CodeMoein
                          ,Ka.CodeTafsili
                          ,Ka.CodeProject
                          ,Ka.CodeMHazineh  
                      FROM RizFactor Rz WITH(NOLOCK) 
                     INNER JOIN Kala Ka ON Ka.Code = Rz.Code_kala 
                     WHERE Rz.SalMali = @Year
                       AND Rz.Factor_No = @Code
                       AND ISNULL(Ka.IsServices,0) = 1 
                     GROUP BY Rz.Code_kala,Ka.Name,Ka.CodeMoein,Ka.CodeTafsili,Ka.CodeProject,Ka.CodeMHazineh 
                ";
                var datasetKhadamat = await DataAccess.GetTempDataSetAsync(connection, sqlcommand, new { Year = AnSanad.Salmali, Code = AnSanad.Code });
                // Every row is processed even after an error, so each product with a bad Moain
                // adds its own message.
                for (int i = 0; i <= datasetKhadamat.Count - 1; i++)
                {
                    var article = new HsArtikle();
                    // Null or unreadable codes become -1 through ToLong(-1), and -1 fails the
                    // Moain check below.
                    article.Moain.Code = DataAccess.GetFieldValue(datasetKhadamat, "CodeMoein", i).ToLong(-1);
                    article.Tafsil.Code = DataAccess.GetFieldValue(datasetKhadamat, "CodeTafsili", i).ToLong(-1);
                    article.CostCenter.Code = DataAccess.GetFieldValue(datasetKhadamat, "CodeMHazineh", i).ToLong(-1);
                    article.Project.Code = DataAccess.GetFieldValue(datasetKhadamat, "CodeProject", i).ToLong(-1);
                    article.Summery = $"{TextManager.GetInstance().ForServices} {SaleServices.GetArtikldecription(AnSanad)}";
                    // StateInOut 1 puts Mb on the debit side and -1 puts it on the credit side.
                    // Any other value leaves both sides at zero.
                    article.Badahkar = AnSanad.SanadType.StateInOut == 1 ? DataAccess.GetFieldValue(datasetKhadamat, "Mb", i).ToDecimal(-1) : 0;
                    article.Bastankar = AnSanad.SanadType.StateInOut == -1 ? DataAccess.GetFieldValue(datasetKhadamat, "Mb", i).ToDecimal(-1) : 0;
                    article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
                    article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
                    article.Tafsils.Add(AnSanad.Anbar.Tafsil);
                    article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
                    article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
                    // Currency and rate are taken from Details[0], so the document must have at
                    // least one detail.
                    AccountingServices.SetPriceHsArtikl(article, AnSanad.Details[0].Currency.Code, AnSanad.Details[0].CurrenctRate, article.Badahkar, article.Bastankar);
                    // The article is added before the Moain check, so a row with no Moain still
                    // ends up in the list while Result is false.
                    accArticleList.Add(article);
                    if (!(article.Moain.Code > 0))
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ForProduct_ProductServiceMoianAccountNotSetCorrectly_FromServicesSectionSetRelevantAccount.Message, DataAccess.GetFieldValue(datasetKhadamat, "Name", i).ToString()));
                    }
                }

            }
            return returnValue;
        }
        /// <summary>
        /// Adds one article for the non-service part of the document: the rate-converted detail
        /// total minus the service amount that the service helper booked.
        /// </summary>
        private static ResultModel AddBuySaleAnbarArtikls(SqlConnection connection, AnDocument AnSanad, decimal MablaghkhadamatKala, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            var article = new HsArtikle();
            // Example: details of 1000 at rate 1 and 500 at rate 2, with a service amount of 300,
            // give 2000 - 300 = 1700.
            var mablaghBuySale = AnSanad.Details.Sum(x => x.SumPrice * x.CurrenctRate) - MablaghkhadamatKala;
            decimal mablaghBuySaleArz = 0;
            // Precedence divides only the service amount by the first rate, using 1 when that rate
            // is not positive. SumPrice 1500, service 300 and rate 2 give 1500 - 150 = 1350.
            if (AnSanad.Details[0].Currency.Code != ConstManager.LoginInfo.BaseCurrencyCode)
                mablaghBuySaleArz = AnSanad.Details.Sum(x => x.SumPrice) - MablaghkhadamatKala / (AnSanad.Details[0].CurrenctRate > 0 ? AnSanad.Details[0].CurrenctRate : 1);
            // Returns before any account check, so a zero or negative amount never produces an
            // error.
            if (mablaghBuySale <= 0)
                return returnValue;
            // On the debit side, ReturnSale documents use the AccountSale codes and other
            // documents use the AccountStock codes. This branch does not check the Moain code.
            if (AnSanad.SanadType.StateInOut == 1)
            {
                if (AnSanad.SanadType.ParentCode == TextExtensions.ToInt(EnumManager.DocumentTypeParentCode.ReturnSale, -1))
                {
                    article.Moain.Code = AnSanad.SanadType.AccountSale.Moain.Code;
                    article.Tafsil.Code = AnSanad.SanadType.AccountSale.Tafsil.Code;
                }
                else
                {
                    article.Moain.Code = AnSanad.SanadType.AccountStock.Moain.Code;
                    article.Tafsil.Code = AnSanad.SanadType.AccountStock.Tafsil.Code;
                }
                article.Badahkar = mablaghBuySale;
                article.Bastankar = 0;
            }
            if (AnSanad.SanadType.StateInOut == -1)
            {
                // The credit side needs an AccountSale Moain above zero. Without one, no article
                // is added and the message names the document type.
                if (!(AnSanad.SanadType.AccountSale.Moain.Code > 0))
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_SaleProductHeadingOfDocumentType_NotIntroducedCorrectly_ToRegisterDocumentIntroduceItFromRemittancesSection.Message, AnSanad.SanadType.Name));
                    returnValue.Result = false;
                    return returnValue;
                }
                article.Moain.Code = AnSanad.SanadType.AccountSale.Moain.Code;
                article.Tafsil.Code = AnSanad.SanadType.AccountSale.Tafsil.Code;
                article.Badahkar = 0;
                article.Bastankar = mablaghBuySale;
            }
            article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
            article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
            article.Tafsils.Add(AnSanad.Anbar.Tafsil);
            article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
            article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
            article.Summery = $"{TextManager.GetInstance().Behalf} {SaleServices.GetArtikldecription(AnSanad)}";
            article.CodeArz = AnSanad.Details[0].Currency.Code;
            // mablaghBuySaleArz stays 0 for base-currency documents.
            AccountingServices.SetPriceHsArtikl2(article, mablaghBuySaleArz, article.Badahkar, article.Bastankar);
            accArticleList.Add(article);
            return returnValue;
        }

        /// <summary>
        /// Adds one article for the summed Takhfif amounts, converted with each detail's rate. The
        /// summary uses the ForDiscount text.
        /// </summary>
        private static async Task<ResultModel> AddTakhfifArtiklsAsync(SqlConnection connection, AnDocument AnSanad, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            var sumTakhfif = AnSanad.Details.Sum(x => x.Takhfif * x.CurrenctRate);
            decimal sumTakhfifArz = 0;
            if (AnSanad.Details[0].Currency.Code != ConstManager.LoginInfo.BaseCurrencyCode)
                sumTakhfifArz = AnSanad.Details.Sum(x => x.Takhfif);
            if (sumTakhfif <= 0)
                return returnValue;
            long MoainTakhfif = 0;
            // The checks run in order, so ParentCode 10 reads 'Takhfif_Moain' even when StateInOut
            // is positive. If neither branch matches, the code stays 0 and fails the check below.
            if (AnSanad.SanadType.ParentCode == 10 || AnSanad.SanadType.StateInOut < 0)
                MoainTakhfif = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'LinkHesab',N'Takhfif_Moain')")).ToLong(-1);
            else if (AnSanad.SanadType.ParentCode == 13 || AnSanad.SanadType.StateInOut > 0)
                MoainTakhfif = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'LinkHesab',N'Takhfif_Moain_In')")).ToLong(-1);
            if (!(MoainTakhfif > 0))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DiscountAccountNotSetCorrectlySetupDiscountAccountFromSetting.Message);
                return returnValue;
            }
            var article = new HsArtikle();
            article.Moain.Code = MoainTakhfif;
            article.Summery = $"{TextManager.GetInstance().ForDiscount} {SaleServices.GetArtikldecription(AnSanad)}";
            // The sides are the reverse of tax and toll: StateInOut -1 debits this account and 1
            // credits it.
            article.Badahkar = AnSanad.SanadType.StateInOut == -1 ? sumTakhfif : 0;
            article.Bastankar = AnSanad.SanadType.StateInOut == 1 ? sumTakhfif : 0;
            article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
            article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
            article.Tafsils.Add(AnSanad.Anbar.Tafsil);
            article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
            article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
            article.CodeArz = AnSanad.Details[0].Currency.Code;
            AccountingServices.SetPriceHsArtikl2(article, sumTakhfifArz, article.Badahkar, article.Bastankar);
            accArticleList.Add(article);
            return returnValue;
        }
        /// <summary>
        /// Adds one article for the summed Tax amounts. The account key is chosen by the same
        /// ParentCode and StateInOut rules as Takhfif, using 'Maliyat_Moain' or 'Maliyat_Moain_In'.
        /// </summary>
        private static async Task<ResultModel> AddMaliyatAsync(SqlConnection connection, AnDocument AnSanad, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            var sumTax = AnSanad.Details.Sum(x => x.Tax * x.CurrenctRate);
            decimal sumTaxArz = 0;
            if (AnSanad.Details[0].Currency.Code != ConstManager.LoginInfo.BaseCurrencyCode)
                sumTaxArz = AnSanad.Details.Sum(x => x.Tax);
            if (sumTax <= 0)
                return returnValue;
            long MoainTakhTax = 0;
            if (AnSanad.SanadType.ParentCode == 10 || AnSanad.SanadType.StateInOut < 0)
                MoainTakhTax = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'LinkHesab',N'Maliyat_Moain')")).ToLong(-1);
            else if (AnSanad.SanadType.ParentCode == 13 || AnSanad.SanadType.StateInOut > 0)
                MoainTakhTax = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'LinkHesab',N'Maliyat_Moain_In')")).ToLong(-1);
            // Reached only with a positive sumTax, so this is an error only when the LinkHesab key
            // gives no positive code.
            if (sumTax > 0 && !(MoainTakhTax > 0))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SetUnspecifiedValueAddedAccountFromAccountSettingsSection.Message);
                return returnValue;
            }
            var article = new HsArtikle();
            article.Moain.Code = MoainTakhTax;
            article.Summery = $"{TextManager.GetInstance().ForTax} {SaleServices.GetArtikldecription(AnSanad)}";
            // StateInOut 1 debits the tax account and -1 credits it.
            article.Badahkar = AnSanad.SanadType.StateInOut == 1 ? sumTax : 0;
            article.Bastankar = AnSanad.SanadType.StateInOut == -1 ? sumTax : 0;
            article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
            article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
            article.Tafsils.Add(AnSanad.Anbar.Tafsil);
            article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
            article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
            article.CodeArz = AnSanad.Details[0].Currency.Code;
            AccountingServices.SetPriceHsArtikl2(article, sumTaxArz, article.Badahkar, article.Bastankar);
            accArticleList.Add(article);
            return returnValue;
        }

        /// <summary>
        /// Adds one article for the summed Toll amounts, choosing between 'Avarez_Moain' and
        /// 'Avarez_Moain_In' by the same rules as tax.
        /// </summary>
        private static async Task<ResultModel> AddAvarezAsync(SqlConnection connection, AnDocument AnSanad, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            var sumToll = AnSanad.Details.Sum(x => x.Toll * x.CurrenctRate);
            decimal sumTollArz = 0;
            if (AnSanad.Details[0].Currency.Code != ConstManager.LoginInfo.BaseCurrencyCode)
                sumTollArz = AnSanad.Details.Sum(x => x.Toll);
            if (sumToll <= 0)
                return returnValue;
            long MoainTakhToll = 0;
            if (AnSanad.SanadType.ParentCode == 10 || AnSanad.SanadType.StateInOut < 0)
                MoainTakhToll = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'LinkHesab',N'Avarez_Moain')")).ToLong(-1);
            else if (AnSanad.SanadType.ParentCode == 13 || AnSanad.SanadType.StateInOut > 0)
                MoainTakhToll = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'LinkHesab',N'Avarez_Moain_In')")).ToLong(-1);
            if (sumToll > 0 && !(MoainTakhToll > 0))
            {
                returnValue.Result = false;
                // Reports the same message as the tax helper when the Avarez key is not set.
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SetUnspecifiedValueAddedAccountFromAccountSettingsSection.Message);
                return returnValue;
            }
            var article = new HsArtikle();
            article.Moain.Code = MoainTakhToll;
            article.Summery = $"{TextManager.GetInstance().ForToll} {SaleServices.GetArtikldecription(AnSanad)}";
            article.Badahkar = AnSanad.SanadType.StateInOut == 1 ? sumToll : 0;
            article.Bastankar = AnSanad.SanadType.StateInOut == -1 ? sumToll : 0;
            article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
            article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
            article.Tafsils.Add(AnSanad.Anbar.Tafsil);
            article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
            article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
            article.CodeArz = AnSanad.Details[0].Currency.Code;
            AccountingServices.SetPriceHsArtikl2(article, sumTollArz, article.Badahkar, article.Bastankar);
            accArticleList.Add(article);
            return returnValue;
        }

        /// <summary>
        /// Adds a rounding article only for a positive RounValue. It is always on the debit side
        /// and uses the 'Rounding_Moein' key.
        /// </summary>
        private static async Task<ResultModel> AddRoundsanadAsync(SqlConnection connection, AnDocument AnSanad, decimal RounValue, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            if (RounValue <= 0)
                return returnValue;
            long MoainRound = (await DataAccess.GetSqlResultAsync(connection, "SELECT C = dbo.Fn_Gn_GetKeyValue(N'LinkHesab',N'Rounding_Moein')")).ToLong(-1);
            if (RounValue > 0 && !(MoainRound > 0))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SalesTrendMoainAccountNotSetPleaseCorrectItInSettingsSection.Message);
                return returnValue;
            }
            var article = new HsArtikle();
            article.Moain.Code = MoainRound;
            article.Summery = $"{TextManager.GetInstance().ForRound} {SaleServices.GetArtikldecription(AnSanad)}";
            article.Badahkar = RounValue;
            article.Bastankar = 0;
            article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
            article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
            article.Tafsils.Add(AnSanad.Anbar.Tafsil);
            article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
            article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
            // Uses SetPriceHsArtikl with the first detail's currency and rate, like the service
            // articles, instead of a separately computed foreign amount.
            AccountingServices.SetPriceHsArtikl(article, AnSanad.Details[0].Currency.Code, AnSanad.Details[0].CurrenctRate, article.Badahkar, article.Bastankar);
            accArticleList.Add(article);
            return returnValue;
        }

        /// <summary>
        /// Adds the customer balance article on SanadType.CustomerMoain. A positive mandeh is
        /// credited and a negative one is debited by its absolute value, so -500 gives Badahkar 500
        /// and a Debt summary. Zero adds nothing.
        /// </summary>
        private static async Task<ResultModel> AddBedBesArtiklAsync(SqlConnection connection, AnDocument AnSanad, decimal mandeh, decimal mandeArz, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            if (mandeh == 0)
                return returnValue;
            // The customer's tafsil code is used only when it is valid under CustomerMoain at the
            // Tafsil level. Otherwise the article's Tafsil is -1, while the customer still appears
            // in Tafsils.
            var halinkTf = await AccountingServices.IsvalidTafsilInlinkMoainAsync(connection,
                TextExtensions.ToInt(EnumManager.TafsilLevelEnum.Tafsil, -1),
                AnSanad.SanadType.CustomerMoain.Code,
                AnSanad.Customer.TafsilInfo.Code);

            var article = new HsArtikle();
            article.Moain.Code = AnSanad.SanadType.CustomerMoain.Code;
            article.Tafsil.Code = halinkTf ? AnSanad.Customer.TafsilInfo.Code : -1;
            article.Badahkar = mandeh > 0 ? 0 : Math.Abs(mandeh);
            article.Bastankar = mandeh > 0 ? Math.Abs(mandeh) : 0;
            // The summary takes the Debt or Credit text from the side just chosen, and adds the
            // document number only when Id is positive.
            article.Summery = $"{TextManager.GetInstance().Register} {(article.Badahkar > 0 ? TextManager.GetInstance().Debt : TextManager.GetInstance().Credit)} {AnSanad.SanadType.Name}{(AnSanad.Id > 0 ? $" {TextManager.GetInstance().DocumentNumber} {AnSanad.Id}" : "")}";
            article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
            article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
            article.Tafsils.Add(AnSanad.Anbar.Tafsil);
            article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
            article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
            article.CodeArz = AnSanad.Details[0].Currency.Code;
            // mandeArz is passed as an absolute value because the side is already set by mandeh's
            // sign.
            AccountingServices.SetPriceHsArtikl2(article, Math.Abs(mandeArz), article.Badahkar, article.Bastankar);
            accArticleList.Add(article);
            return returnValue;
        }

        /// <summary>
        /// Adds one customer article per payment part, all on CustomerMoain with the same tafsil
        /// rule as the balance article. StateInOut -1 debits each amount and 1 credits it. The link
        /// check runs even when the list is empty.
        /// </summary>
        private static async Task<ResultModel> AddPaymentPartArticleAsync(SqlConnection connection, AnDocument AnSanad, List<PaymentPartDetailModel> paymentPartList, List<HsArtikle> accArticleList)
        {
            var returnValue = new ResultModel();
            var halinkTf = await AccountingServices.IsvalidTafsilInlinkMoainAsync(connection,
                TextExtensions.ToInt(EnumManager.TafsilLevelEnum.Tafsil, -1),
                AnSanad.SanadType.CustomerMoain.Code,
                AnSanad.Customer.TafsilInfo.Code);
            // Numbers only the Part items, starting at 1, so other items between them do not use
            // up a number.
            int i = 1;
            foreach (var item in paymentPartList)
            {
                var article = new HsArtikle()
                {
                    DateTracking = item.TrackingDateLocal,
                    Badahkar = AnSanad.SanadType.StateInOut == -1 ? item.Amount : 0,
                    Bastankar = AnSanad.SanadType.StateInOut == 1 ? item.Amount : 0,
                };
                article.Moain.Code = AnSanad.SanadType.CustomerMoain.Code;
                article.Tafsil.Code = halinkTf ? AnSanad.Customer.TafsilInfo.Code : -1;
                article.Tafsils.Add(AnSanad.Customer.TafsilInfo);
                article.Tafsils.Add(AnSanad.Customer2.TafsilInfo);
                article.Tafsils.Add(AnSanad.Anbar.Tafsil);
                article.Tafsils.Add(AnSanad.SlCenter.Tafsil);
                article.Tafsils.Add(AnSanad.Vaseteh.TafsilInfo);
                article.CodeArz = AnSanad.Details[0].Currency.Code;
                if (item.DebitType == EnumManager.DebitType.Part)
                {
                    // Example: the second Part item for Id 45, Salmali 3 and type code 7 gets
                    // "g2-45-3-7".
                    article.CodeTracking = $"g{i}-" + AnSanad.Id.ToString() + "-" + AnSanad.Salmali.ToString() + "-" + AnSanad.SanadType.Code.ToString();
                    article.Summery = string.Format(TextManager.GetInstance().Format_PaymentPartAccArticleDebitSummary, AnSanad.SanadType.Name, AnSanad.Id, i);
                    i++;
                }
                else
                {
                    // Items that are not Part get no tracking code. Their summary uses the credit
                    // format when StateInOut is 1 and the debit format otherwise.
                    var summery = AnSanad.SanadType.StateInOut == 1 ? TextManager.GetInstance().Format_CreditAccArticleSummary : TextManager.GetInstance().Format_DebitAccArticleSummary;
                    article.Summery = string.Format(summery, AnSanad.SanadType.Name, AnSanad.Id);
                }
                accArticleList.Add(article);
            }
            return returnValue;
        }

        /// <summary>
        /// Produces the shared summary tail: type name, optional document number, then "/" and the
        /// customer name with an optional family name.
        /// </summary>
        private static string GetArtikldecription(AnDocument AnSanad)
        {            
            // With type "X", Id 12, customer "A" and an empty family name, the result is "X
            // <DocumentNumber text> 12 / A". With Id 0 the number part is left out.
            var description = $"{AnSanad.SanadType.Name}{(AnSanad.Id > 0 ? $" {TextManager.GetInstance().DocumentNumber} {AnSanad.Id}" : "")} / {AnSanad.Customer.Name}{(AnSanad.Customer.FamilyName.IsNotEmpty() ? $" {AnSanad.Customer.FamilyName}" : "")}";
            return description;
        }

        /// <summary>
        /// Reads an average price with SQL from SaleQuery.GetAvgPriceSql, chosen by partCode,
        /// stateInOut and the property list. It opens its own connection through GetConnection.
        /// </summary>
        private static async Task<decimal> GetAvgPriceAsync(long productCode, long unitCode, long partCode, int stateInOut, List<CodeNameModel> propertyList)
        {
            var parametersSql = new Dictionary<string, object>();
            foreach (var item in propertyList)
            {
                // Each property becomes a parameter named "Property0" plus its code, which the
                // generated SQL must use. Two properties with the same code make Dictionary.Add
                // throw.
                parametersSql.Add("Property0" + item.Code.ToString(), item.Name);

            }
            parametersSql.Add("UnitCode", unitCode);
            parametersSql.Add("ProductCode", productCode);
            parametersSql.Add("PartCode", partCode);
            string sqlCommand = SaleQuery.GetAvgPriceSql(partCode, stateInOut, propertyList);
            var result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, parametersSql)).ToDecimal();
            return result;
        }

        /// <summary>
        /// Checks a store in order and stops at the first failure with a single message: branch
        /// validation, then a non-empty name, then a positive StoreType, then uniqueness for type
        /// 2.
        /// </summary>
        private static async Task<ResultModel> ValidationStoreAsync(StoreParamModel store)
        {
            // Starts from the branch validation result, so a branch failure is returned unchanged.
            var returnValue = GeneralServices.ValidationBranch();
            if (returnValue.Result.Not())
                return returnValue;
            if (store.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterStoreNameCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if ((int)store.StoreType <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterStoreType.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (store.StoreType.ToInt(-1) == 2) // بررسی اینکه انبار از نوع دفترچه دار بیش از یکی وجود نداشته پاشد
            {
                // Counts type-2 stores other than this one, so re-saving the existing type-2 store
                // passes while adding a second one fails.
                var count = (await DataAccess.GetSqlResultAsync(GetConnection(), " SELECT COUNT(*) FROM Anbar WHERE AnbarType = 2 AND Code <> @Code ", new { Code = store.Code })).ToLong(-1);
                if (count > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SystemMustHaveOnlyOneStoreWarehouse.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }
            // Result is set to true explicitly, whatever the branch validation left there.
            returnValue.Result = true;
            return returnValue;
        }
        #endregion
    }
}
