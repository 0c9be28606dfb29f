/*
 * Sale-side data access that reads pre-invoice rows, basis documents and factor lists from SQL,
 * rounds their money fields to each row's currency precision, restores a deleted document from the
 * recycle bin, and inserts products. Reads send SQL text from SaleQuery or inline strings through
 * DataAccess with the current login year and branch from ConstManager.LoginInfo, then fix up each
 * returned row in memory. Product insert first optionally validates, then flattens the product,
 * its barcodes, stores, second units and part properties into one indexed parameter dictionary. It
 * then concatenates several SQL fragments into one batch, runs it in a single transaction call,
 * and writes the thumbnail image to disk afterwards.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Newtonsoft.Json;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Returns the pre-invoice article rows of one factor in the current year, numbered from 1
        /// and flagged IsMabna, with MainPrice recomputed as a tax-inclusive unit price for
        /// products whose ProductTaxInPrice is set.
        /// </summary>
        public static async Task<List<SaleArticleViewModel>> GetPreInvoiceAsync(long factorSerial, string filter)
        {
            // Divisor that turns SumPrice into one percent of itself, so ProductTax plus
            // ProductToll are applied as percentages.
            int decimalPoint = 100;
            string sqlCommand = SaleQuery.GetPreInvoiceListSql(filter);
            var sqlParam = new
            {
                FactorSerial = factorSerial,
                Year = ConstManager.LoginInfo.CurrentYear
            };

            var result = await DataAccess.GetTempDataSetAsync<SaleArticleViewModel>(GetConnection(), sqlCommand, sqlParam);
            // Index is 1-based and follows the order in which the query returned the rows.
            int i = 1;
            foreach (var item in result)
            {
                item.Index = i;
                item.IsMabna = true;
                // Price is rounded to the row's own currency precision, so rows in different
                // currencies can end up with different decimal counts.
                item.Price = Math.Round(item.Price.ToDecimal(), item.CurrencyDecimalCount);
                // Only tax-inclusive products get MainPrice recomputed; other rows keep the
                // MainPrice the query returned.
                if (item.ProductTaxInPrice)
                {
                    var tradePrice = (item.SumPrice / decimalPoint);
                    var taxAndToll = (item.ProductTax + item.ProductToll);
                    var valueAdded = (tradePrice * taxAndToll);
                    // Worked example: SumPrice 1000, ProductTax 9, ProductToll 0, Amount 2 gives
                    // tradePrice 10, valueAdded 90, and MainPrice (90 + 1000) / 2 = 545, rounded
                    // to CurrencyDecimalCount.
                    item.MainPrice = Math.Round((valueAdded + item.SumPrice).ToDecimal() / item.Amount, item.CurrencyDecimalCount);
                }
                i++;
            }
            return result;
        }

        /// <summary>
        /// Lists documents in the current year that can serve as a basis for a new document: not
        /// cancelled, CanBeMabna 1 or null, and with at least one article row. The optional filters
        /// on parent type, type, store, customer and currency are applied only when their code is
        /// greater than zero.
        /// </summary>
        public static async Task<List<SaleDocumentLite>> GetBasisDocumentListAsync(long documentTypeParentCode, long documentTypeCode, long storeCode, long customerCode, long currencyCode, bool? hasRemained, string filter, string sort, int pageNo)
        {
            // The SQL is built as text. The labels from TextManager are embedded in N'' literals
            // for the gate and update-state columns, and each filter clause is added only when its
            // argument passes the check beside it. The outer WHERE (1=1) lets further AND
            // conditions be appended without knowing whether an earlier condition exists.
            string sqlCommand = $@" 
                                SELECT * 
                                FROM (SELECT * 
                                      FROM (SELECT FactorSerial = Fc.FC_Code
                                                  ,FactorNo = Fc.FC_ID
                                                  ,CustomerCode = Fc.FC_Code_TarafH
                                                  ,TotalPrice = Fc.TotalPrice
                                                  ,DecimalCount = Fc.DecimalCount
                                                  ,CurrencyCode = Fc.CodeArz
                                                  ,CurrencyRate = fc.ZaribArz
                                                  ,FactorDate = Fc.Fc_DateM
                                                  ,Year = Fc.SalMali
                                                  ,DocumentTypeCode = Fc.Fc_State
                                                  ,DocumentTypeParentCode = Fc.FT_CodeMoadel
                                                  ,FactorTime = Fc.Fc_InsertTime
                                                  ,Rz.canbemabna
                                                  ,Code_Anbar
                                                  ,CASE WHEN fc_Gatee = 1 THEN N'{TextManager.GetInstance().Definitive}' 
                                                        ELSE N'{TextManager.GetInstance().InDefinite}' END AS name_gatee 
                                                  ,StateUdate = CASE WHEN Fc_IsSanadUpdated = 1 THEN N'{TextManager.GetInstance().ConfirmationOfNumericalControl}' 
                                                                     ELSE N'{TextManager.GetInstance().NotApproved}' END,
                                                   CustomerName = TH_Name + CASE WHEN FC.CustomerDesc<> TH_Name THEN ' - ' + FC.CustomerDesc ELSE SPACE(0) END ,
                                                   NumberingSave = CASE WHEN ISNULL(Fc_CodeHsSanad, 0) <= 0 THEN 1 ELSE 0 END,
                                                   F.CodeAtf 
                                            FROM V_An_SanadPrice Fc
                                            INNER JOIN Factor F ON F.Code = Fc.FC_Code AND F.SalMali = Fc.Fc_SalMali 
                                            LEFT JOIN (SELECT Factor_No, SalMali, Code_Anbar, CanBeMabna, CountR = COUNT(*) 
                                                       FROM RizFactor 
                                                       GROUP BY Factor_No, SalMali, Code_Anbar, CanBeMabna
                                                      )Rz ON Rz.Factor_No = Fc.FC_Code AND Rz.SalMali = Fc.Fc_SalMali 
                                            WHERE Fc_IsEbtal = 0
                                           )T 
                                      INNER JOIN (SELECT DISTINCT Mb_Factor_No = Factor_No, Mb_SalMali = Rz.SalMali 
                                                  FROM RizFactor Rz
                                                  LEFT JOIN (SELECT CodeRizMabna, SalMali, RZ_Qty_out = SUM(RZ_Qty_out), RZ_Qty_In = SUM(RZ_Qty_in)
                                                             FROM Full_RizFactor Rz
                                                             INNER JOIN Factor Fc ON Fc.Code = Rz.Rz_Factor_No AND Rz.Rz_SalMali = Fc.SalMali
                                                             INNER JOIN FactorTypes Ft ON FT.Code = Fc.State  
                                                             LEFT JOIN V_An_KalaUnitsZarib Zr ON zr.CodeKala = Rz.Rz_Code_Kala AND Zr.CodeUnit = Rz.Rz_Code_Unit 
                                                             Group by SalMali, CodeRizMabna 
                                                            )Mb ON Mb.CodeRizMabna = Rz.Code AND Mb.SalMali = Rz.SalMali
                                                 {(!hasRemained.HasValue || !hasRemained.ToBool() ? "" : " Where Abs(Qty)-(isnull(RZ_Qty_in,0)+isnull(RZ_Qty_out,0)) > 0 ")}
                                                 )Rz ON Rz.Mb_Factor_No = T.FactorSerial AND Rz.Mb_SalMali = T.[Year]
                                      WHERE [Year] = {ConstManager.LoginInfo.CurrentYear}
                                      {(documentTypeParentCode > 0 ? $"AND DocumentTypeParentCode = {documentTypeParentCode}" : "")}
                                      {(documentTypeCode > 0 ? $"AND DocumentTypeCode = {documentTypeCode}" : "")}
                                      {(storeCode > 0 ? $"AND Code_Anbar = {storeCode}" : "")}
                                      {(customerCode > 0 ? $"AND CustomerCode = {customerCode}" : "")}
                                      AND ISNULL(CanBeMabna,1) = 1
                                      {(currencyCode > 0 ? $"AND CurrencyCode = {currencyCode}" : "")}
                                     )Tmp1  
                                WHERE (1=1) ";

            // Paging, sort and the caller's filter string are passed to DataAccess alongside the
            // query rather than being embedded in it.
            var result = await DataAccess.GetTempDataSetAsync<SaleDocumentLite>(GetConnection(), sqlCommand, pageNo, sort, filter, "*");

            // FactorDateLocal is derived from FactorDate and stays null when FactorDate is null.
            foreach (var item in result)
                item.FactorDateLocal = item.FactorDate?.GetSystemDate();

            return result;
        }

        /// <summary>
        /// Returns a page of factor headers for the given document mode, types, date range,
        /// customer, store and currency, restricted for non-admin users to the sale types they hold
        /// as system tasks. Every money column is rounded to its row's currency precision.
        /// </summary>
        public static async Task<List<SaleDocumentDetailModel>> GetFactorListAsync(EnumManager.DocumentMode DocumentMode, List<long> documentTypeCodeList, string fromDate, string toDate, long customerCode, long storeCode, long currencyCode, string filter, string sort, int pageNo)
        {
            // Users who pass this access check are treated like admins and see every sale document
            // type.
            bool shopAndroidAccess = await GeneralServices.CheckSystemAccessAsync("422");
            var documentTypeBuySale = ConstManager.SaleDocumentType().ToList();
            // The task lookup runs only for users who are neither admin nor passed the access
            // check. Even then, the type list is narrowed only in Sale mode, so other modes keep
            // the full list.
            if (ConstManager.LoginInfo.IsAdminUser.Not() && shopAndroidAccess.Not())
            {
                var systemTasks = await GeneralServices.GetSystemTaskAsync(ConstManager.LoginInfo.LockSerial, ConstManager.LoginInfo.UserCode.ToLong());
                // A document type survives when its Name appears among the user's system task
                // names.
                if (DocumentMode == EnumManager.DocumentMode.Sale)
                    documentTypeBuySale = documentTypeBuySale.Where(x => systemTasks.Contains(x.Name)).ToList();
            }

            // The filtered type list goes both into the SQL builder and, as UserSaleTypeList
            // codes, into the parameters, so both must come from the same documentTypeBuySale.
            string sqlCommand = SaleQuery.GetFactorListSql(DocumentMode, documentTypeCodeList, fromDate, toDate, customerCode, storeCode, currencyCode, documentTypeBuySale);
            var sqlParam = new
            {
                Year = ConstManager.LoginInfo.CurrentYear,
                BranchCode = ConstManager.LoginInfo.BranchCode,
                CurrencyCode = currencyCode,
                CustomerCode = customerCode,
                StoreCode = storeCode,
                FromDate = fromDate.GetSystemDate(),
                ToDate = toDate.GetSystemDate(),
                DocumentTypeCodeList = documentTypeCodeList,
                StoreClosingTypeCode = (int)EnumManager.DocumentTypeParentCode.StoreClosing,
                StoreOpeningTypeCode = (int)EnumManager.DocumentTypeParentCode.StoreOpening,
                SaleParentList = ConstManager.DocumentTypeParentList().Where(x => x.IsSaleDocument).Select(x => x.Code).ToList(),
                UserSaleTypeList = documentTypeBuySale.Select(x => x.Code).ToList()
            };
            var result = await DataAccess.GetTempDataSetAsync<SaleDocumentDetailModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

            // Each money field is converted with ToDecimal and rounded to CurrencyDecimalCount.
            // For example, 1234.567 with a count of 2 becomes 1234.57.
            foreach (var item in result)
            {
                item.FactorRegDateLocal = item.FactorRegDate.ToDateTime()?.GetSystemDate();
                item.FactorDatePersian = item.FactorDate?.GetSystemDate();
                item.SumDiscountDetail = Math.Round(item.SumDiscountDetail.ToDecimal(), item.CurrencyDecimalCount);
                item.SumPriceIn = Math.Round(item.SumPriceIn.ToDecimal(), item.CurrencyDecimalCount);
                item.SumPriceOut = Math.Round(item.SumPriceOut.ToDecimal(), item.CurrencyDecimalCount);
                item.FixedPrice = Math.Round(item.FixedPrice.ToDecimal(), item.CurrencyDecimalCount);
                item.SumTaxDetail = Math.Round(item.SumTaxDetail.ToDecimal(), item.CurrencyDecimalCount);
                item.SumTollDetail = Math.Round(item.SumTollDetail.ToDecimal(), item.CurrencyDecimalCount);
                item.TotalPrice = Math.Round((item.TotalPrice).ToDecimal(), item.CurrencyDecimalCount);
                item.TotalPriceIn = Math.Round((item.TotalPriceIn).ToDecimal(), item.CurrencyDecimalCount);
                item.TotalPriceOut = Math.Round((item.TotalPriceOut).ToDecimal(), item.CurrencyDecimalCount);
                item.GhT_In = Math.Round((item.GhT_In).ToDecimal(), item.CurrencyDecimalCount);
                item.GhT_Out = Math.Round((item.GhT_Out).ToDecimal(), item.CurrencyDecimalCount);
                item.SumPriceInOut = Math.Round(item.SumPriceInOut.ToDecimal(), item.CurrencyDecimalCount);
                item.SumValueAdded = Math.Round(item.SumValueAdded.ToDecimal(), item.CurrencyDecimalCount);
                // Shop rows are reported as POS regardless of the sale system codes the query
                // returned.
                if (item.IsShop)
                {
                    item.SaleSystemParentCode = (int)EnumManager.SaleSystemParent.POS;
                    item.SaleSystemCode = (int)EnumManager.SaleSystem.POS;
                }

                // A ShoppingCenterCode of zero or less, including a null converted by ToLong,
                // means the name is a key to be translated rather than a stored name.
                if (item.ShoppingCenterCode.ToLong() <= 0)
                    item.ShoppingCenterName = Translate.GetValue(item.ShoppingCenterName);
            }

            return result;
        }

        /// <summary>
        /// Rebuilds a SaleDocumentModel from the recycle bin: the ImageL1 column of the row with
        /// the given code holds the document as UTF-8 encoded JSON.
        /// </summary>
        public static async Task<SaleDocumentModel> GetRecoverDocumentAsync(long code)
        {
            // code is a long, so it is interpolated as a number into the query text.
            string sqlCommand = $" SELECT ImageL1 FROM Gn_Recycle_Bin WHERE code = {code}";
            byte[] byteArr = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand)).ToByteArray();

            string json = System.Text.Encoding.UTF8.GetString(byteArr);
            SaleDocumentModel document = JsonConvert.DeserializeObject<SaleDocumentModel>(json);

            return document;
        }
        /// <summary>
        /// Returns the first row the base-factor-serial query yields for the article code, or null
        /// when it yields none.
        /// </summary>
        public static async Task<FactorSerialModel> GetBaseFactorSerialAsync(long articleCode)
        {
            var sqlParam = new { ArticleCode = articleCode };
            var sqlCommand = SaleQuery.GetBaseFactorSerialSql();
            FactorSerialModel result = (await DataAccess.GetTempDataSetAsync<FactorSerialModel>(GetConnection(), sqlCommand, sqlParam)).FirstOrDefault();

            return result;
        }

        /// <summary>
        /// Inserts the products one after another and returns only the last product's result. A
        /// failed result for an earlier item is overwritten by later ones, and an empty list
        /// returns a fresh ResultModel.
        /// </summary>
        public static async Task<ResultModel> InsertProductListAsync(List<ProductParamModel> productList, bool isValidated)
        {
            var returnValue = new ResultModel();
            for (int i = 0; i < productList.Count; i++)
            {
                returnValue = await InsertProductAsync(productList[i], isValidated);
            }

            return returnValue;
        }

        /// <summary>
        /// Inserts one product with its barcodes, stores, units, price list entry, part properties
        /// and a log row in a single batched SQL command. Unless isValidated is true, defaults are
        /// applied and the product is validated first. Returns the generated code in ReturnValue.
        /// </summary>
        public static async Task<ResultModel> InsertProductAsync(ProductParamModel product, bool isValidated = false)
        {
            var returnValue = new ResultModel();
            // On mobile devices the sale and return flags are forced on before validation, so
            // validation sees them set.
            if (ConstManager.LoginInfo.RegistrationSystem.DeviceType == EnumManager.DeviceType.Mobile)
            {
                product.CanSale = true;
                product.CanReturn = true;
            }

            // Callers that pass isValidated true skip both the default setup and validation, so
            // the product must already be complete.
            if (isValidated.Not())
            {
                if (product.IsServices)
                {
                    await SetServiceDefaultSettingAsync(product);
                }
                else
                {
                    product.MoainCode = null;
                    product.TafsilCode = null;
                    product.CostCenterCode = null;
                    product.ProjectCode = null;
                }

                returnValue = await ValidationProductAsync(product, EnumManager.OperationMode.Insert);
                if (returnValue.Result.Not())
                    return returnValue;
            }

            // The thumbnail bytes come from the base64 FileImage. An empty result skips both the
            // image flag in the SQL and the file write below.
            product.PicThumb = product.FileImage.FromBase64();
            // Duplicates are removed before the indexed parameters are built, so the counts passed
            // to the SQL builders match the parameters added.
            product.Barcodes = product.Barcodes.Distinct().ToList();
            product.Stores = product.Stores.Distinct().ToList();

            // Parameters use an index suffix, such as Barcode0 and Barcode1 or StoreCode0 and
            // StoreCode1. The SQL fragments built from the same counts must refer to these names.
            var sqlParam = product.GetDictionary();
            for (int i = 0; i < product.Barcodes.Count; i++)
                sqlParam.Add("Barcode" + i, product.Barcodes[i].Barcode);

            for (int i = 0; i < product.Stores.Count; i++)
                sqlParam.Add("StoreCode" + i, product.Stores[i].Code);

            // Each second unit contributes a pair, SecondUnitCodeN and RatioN, sharing the same
            // index N.
            for (int i = 0; i < product.SecondUnits.Count; i++)
            {
                sqlParam.Add("SecondUnitCode" + i, product.SecondUnits[i].CodeUnit);
                sqlParam.Add("Ratio" + i, product.SecondUnits[i].Ratio);
            }

            sqlParam.Add("SecondUnitList", product.SecondUnits.Select(x => x.CodeUnit).ToList());
            sqlParam.Add("PropertyNameList", product.ProductPartPropertyName.ProductPartProperty.Select(x => x.Code).ToList());

            // The five property-name headers come from the parent object. Each part property row
            // then adds its own values, colours, name, code, sale price and barcode with its row
            // index appended.
            var propertyDic = product.ProductPartPropertyName.GetDictionary();
            sqlParam.Add("NameProperty01", propertyDic["NameProperty01"]);
            sqlParam.Add("NameProperty02", propertyDic["NameProperty02"]);
            sqlParam.Add("NameProperty03", propertyDic["NameProperty03"]);
            sqlParam.Add("NameProperty04", propertyDic["NameProperty04"]);
            sqlParam.Add("NameProperty05", propertyDic["NameProperty05"]);
            for (int i = 0; i < product.ProductPartPropertyName.ProductPartProperty.Count; i++)
            {
                var dic = product.ProductPartPropertyName.ProductPartProperty[i].GetDictionary();
                sqlParam.Add("Property01" + i, dic["Property01"]);
                sqlParam.Add("Property02" + i, dic["Property02"]);
                sqlParam.Add("Property03" + i, dic["Property03"]);
                sqlParam.Add("Property04" + i, dic["Property04"]);
                sqlParam.Add("Property05" + i, dic["Property05"]);
                sqlParam.Add("Color01" + i, dic["Color01"]);
                sqlParam.Add("Color02" + i, dic["Color02"]);
                sqlParam.Add("Color03" + i, dic["Color03"]);
                sqlParam.Add("Color04" + i, dic["Color04"]);
                sqlParam.Add("Color05" + i, dic["Color05"]);
                sqlParam.Add("Name" + i, dic["Name"]);
                sqlParam.Add("Code" + i, dic["Code"]);
                sqlParam.Add("SalePrice" + i, dic["SalePrice"]);
                // The part barcode is bound as BarcodePartN so it cannot collide with the product
                // barcode parameters named BarcodeN.
                sqlParam.Add("BarcodePart" + i, dic["Barcode"]);
            }

            // The log statement is built from the same parameter dictionary and placed last in the
            // batch, keyed by @Code.
            string sqlLog = GeneralQuery.InsertLogSql("Kala", "Code", null, "Ins", TextManager.GetInstance().InsertProduct, "@Code", sqlParam);
            // The image flag passed here tells the insert SQL whether thumbnail data is present.
            string sqlCommand = SaleQuery.InsertProductSql(product.Code, product.Id, product.PicThumb != null && product.PicThumb.Length != 0);
            if (product.Barcodes.Count > 0)
                sqlCommand += SaleQuery.InsertBarcodeSql(product.Barcodes.Count);
            if (product.Stores.Count > 0)
                sqlCommand += SaleQuery.InsertProductLinkStoreSql(product.Stores.Count);

            // The product-to-main-unit link is inserted only when it does not already exist, so
            // repeating this step does not duplicate it.
            sqlCommand += $@" 
                             IF NOT EXISTS (SELECT Id FROM LinkKala_Unit WHERE CodeKala = @Code AND CodeUnit = @UnitCode)
                                INSERT INTO LinkKala_Unit(CodeKala, CodeUnit) 
                                VALUES (@Code,@UnitCode) 
                             {SaleQuery.InsertProductPriceListSql()}
                             {SaleQuery.InsertProductUnitSql(product.SecondUnits.Count)}
                             {SaleQuery.InsertProductPartPropertySql(product.ProductPartPropertyName)} 
                             {sqlLog}";

            // The image file name is derived from product.Id and is checked before the database
            // call. An unusable name then throws before anything is written.
            string imageFileName = product.Id + ".jpg";
            if (product.PicThumb.IsNotEmpty() && !IsPlainFileName(imageFileName))
                throw new ArgumentException("Invalid product image file name.", nameof(product));

            // The whole batch runs through the transaction variant of the call, and the scalar it
            // returns is taken as the new product code.
            object code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam);
            // The image file is written only after the database call has returned, into the
            // configured product image folder.
            if (product.PicThumb.IsNotEmpty())
                File.WriteAllBytes(ConstManager.ProductImageFolderPhysicallyAddress + "\\" + imageFileName, product.PicThumb);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Product_InsertSuccessfully, product.Name));
            returnValue.ReturnValue = code.ToString();
            return returnValue;
        }

        /// <summary>
        /// Accepts only a bare file name: not empty, no forward or back slash, no invalid file name
        /// characters, and unchanged by Path.GetFileName. For example, 12.jpg passes while
        /// ../12.jpg fails on the slash.
        /// </summary>
        private static bool IsPlainFileName(string fileName)
        {
            return !string.IsNullOrEmpty(fileName)
                && fileName.IndexOfAny(new[] { '/', '\\' }) < 0
                && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && Path.GetFileName(fileName) == fileName;
        }
    }

}
