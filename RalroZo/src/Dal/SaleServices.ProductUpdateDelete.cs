/*
 * Saves, deletes and reads products and their related rows, and reads price, tax, discount and
 * barcode lists, all through the DataAccess helpers and SQL built by SaleQuery and GeneralQuery.
 * The update path normalises and validates the incoming model first. It then flattens barcodes,
 * stores, second units and part properties into one parameter dictionary with indexed names, and
 * sends a single batched script to ExecuteCommandWithTranAsync. Reads rebuild the model from
 * several separate queries and turn stored sentinel values back into nulls. Both update and read
 * keep a per-product .jpg file in the image folder in step with the thumbnail. Many methods accept
 * IDs shaped like "105-3" and split off the part after the dash.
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
    public partial class SaleServices: BaseService
    {
        #region ProductAreas
        /// <summary>
        /// Returns a ResultModel with Result false and error messages when input is rejected; on
        /// success ReturnValue holds the product code as a string. The order matters: defaults are
        /// applied before validation so the validator sees the final values.
        /// </summary>
        public static async Task<ResultModel> UpdateProductAsync(ProductParamModel product)
        {
            var returnValue = new ResultModel();

            // On mobile registrations the sale and return flags are forced on, whatever the caller
            // sent.
            if (ConstManager.LoginInfo.RegistrationSystem.DeviceType == EnumManager.DeviceType.Mobile)
            {
                product.CanSale = true;
                product.CanReturn = true;
            }

            // A code of zero or below stops the update before validation or any database work.
            if (product.Code <= 0)
            { 
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductCodeNotEntered.Message);
                return returnValue;
            }

            // Services get their defaults from SetServiceDefaultSettingAsync, while other products
            // have the four accounting codes cleared so they are stored as null.
            if (product.IsServices)
                await SetServiceDefaultSettingAsync(product);
            else
            {
                product.MoainCode = null;
                product.TafsilCode = null;
                product.CostCenterCode = null;
                product.ProjectCode = null;
            }

            //اعتبار سنجی
            returnValue = await ValidationProductAsync(product, EnumManager.OperationMode.Update);
            // The validation result replaces returnValue, so on failure it is returned exactly as
            // the validator built it.
            if (!returnValue.Result)
                return returnValue;

            // The decoded bytes decide two later steps: whether UpdateProductSql includes the
            // image, and whether the image file is written or deleted after the save.
            product.PicThumb = product.FileImage.FromBase64();

            //حذف بارکد های تکراری
            product.Barcodes = product.Barcodes.Distinct().ToList();
            //حذف جداول لینک تکراری
            product.Stores = product.Stores.Distinct().ToList();

            //مشخصات کالا
            var sqlParam = product.GetDictionary();
            // The indexed names must line up with the count passed to InsertBarcodeSql, which is
            // why duplicates are removed first; for example, two barcodes give Barcode0 and
            // Barcode1.
            for (int i = 0; i < product.Barcodes.Count; i++)
            {
                sqlParam.Add("Barcode" + i, product.Barcodes[i].Barcode);
            }

            // Store codes follow the same indexed pattern, StoreCode0, StoreCode1 and so on,
            // counted by InsertProductLinkStoreSql.
            for (int i = 0; i < product.Stores.Count; i++)
            {
                sqlParam.Add("StoreCode" + i, product.Stores[i].Code);
            }

            // Each second unit adds a SecondUnitCodeN and RatioN pair, read by
            // InsertProductUnitSql with the same count.
            for (int i = 0; i < product.SecondUnits.Count; i++)
            {
                sqlParam.Add("SecondUnitCode" + i, product.SecondUnits[i].CodeUnit);
                sqlParam.Add("Ratio" + i, product.SecondUnits[i].Ratio);
            }

            // These lists feed the NOT IN @SecondUnitList filter in the delete statements below;
            // the filter is only emitted when the list has items.
            sqlParam.Add("SecondUnitList", product.SecondUnits.Select(x => x.CodeUnit).ToList());
            sqlParam.Add("PropertyNameList", product.ProductPartPropertyName.ProductPartProperty.Select(x => x.Code).ToList());

            // The five property names are read from the dictionary by key and passed once, outside
            // the per-part loop.
            var propertyDic = product.ProductPartPropertyName.GetDictionary();
            sqlParam.Add("NameProperty01", propertyDic["NameProperty01"]);
            sqlParam.Add("NameProperty02", propertyDic["NameProperty02"]);
            sqlParam.Add("NameProperty03", propertyDic["NameProperty03"]);
            sqlParam.Add("NameProperty04", propertyDic["NameProperty04"]);
            sqlParam.Add("NameProperty05", propertyDic["NameProperty05"]);

            // Each part row adds 14 indexed values. The part barcode goes in as BarcodePart so its
            // names cannot collide with the product's own BarcodeN parameters.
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
                sqlParam.Add("BarcodePart" + i, dic["Barcode"]);
            }

            // The log statement is built from the same parameters and appended last, so it is sent
            // in the same batch as the edit.
            var sqlLog = GeneralQuery.InsertLogSql("Kala", "Code", null, "Edit",
                TextManager.GetInstance().EditProduct, "@Code", sqlParam);

            // Removes LinkKala_Unit rows of this product whose unit differs from the unit still
            // stored on the Kala row, because UpdateProductSql has not run yet. It also removes
            // second-unit rows, keeping those still listed. Example: stored unit 1, second units 2
            // and 3, existing links 1, 2 and 4 leave only link 4 deleted. With no second units,
            // the NOT IN filter is dropped, so every non-main link and every second-unit row goes.
            var sqlCommand = @" 
                DELETE Li FROM LinkKala_Unit Li 
                LEFT JOIN Kala Ka ON Ka.Code = Li.CodeKala AND Ka.Unit = Li.CodeUnit 
                WHERE 
                    CodeKala = @Code 
                AND Ka.Code IS NULL 
                " + (product.SecondUnits.Count > 0 ? "AND Li.CodeUnit NOT IN @SecondUnitList " : "") + @" 
                DELETE An_SecondarykalaUnits WHERE CodeKala = @Code
                " + (product.SecondUnits.Count > 0 ? "AND CodeUnit NOT IN @SecondUnitList" : "");

            // The flag tells the update SQL whether a non-empty image came in, so the image column
            // can be handled to match.
            sqlCommand += SaleQuery.UpdateProductSql(product.Id, (product.PicThumb != null && product.PicThumb.Length > 0));
            // Insert statements are appended only for non-empty lists, which keeps them matched to
            // the indexed parameters added above.
            if (product.Barcodes.Count > 0)
                sqlCommand += SaleQuery.InsertBarcodeSql(product.Barcodes.Count);
            if (product.Stores.Count > 0)
                sqlCommand += SaleQuery.InsertProductLinkStoreSql(product.Stores.Count);
            
            // Adds the link for the main unit (@UnitCode) only if it is missing, so a re-save does
            // not duplicate it. Price list, second units and part properties follow, with the log
            // last.
            sqlCommand += @" 
                             IF NOT EXISTS (SELECT Id FROM LinkKala_Unit WHERE CodeKala = @Code AND CodeUnit = @UnitCode)
                                INSERT INTO LinkKala_Unit(CodeKala, CodeUnit) 
                                VALUES(@Code, @UnitCode) 
                             " + SaleQuery.InsertProductPriceListSql() + @" 
                             " + SaleQuery.InsertProductUnitSql(product.SecondUnits.Count) + @"
                             " + SaleQuery.InsertProductPartPropertySql(product.ProductPartPropertyName) + @" 
                             " + sqlLog;

            // The whole script goes in one call to ExecuteCommandWithTranAsync with the shared
            // parameter dictionary.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            // The file step runs only after the database call returns. The file is named from the
            // product Id; without an image, the existing file is removed, and File.Delete does not
            // throw when the file is absent.
            if (product.PicThumb.IsNotEmpty())
                System.IO.File.WriteAllBytes(ConstManager.ProductImageFolderPhysicallyAddress + "\\" + product.Id + ".jpg", product.PicThumb);
            else
                System.IO.File.Delete(ConstManager.ProductImageFolderPhysicallyAddress + "\\" + product.Id + ".jpg");

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Product_EditSuccessfully, product.Name));
            returnValue.ReturnValue = product.Code.ToString();
            return returnValue;
        }

        /// <summary>
        /// The checks run in order: dash suffix, existence, RizFactor references, then An_Tag
        /// references. The first failure returns Result false with a single message. On success
        /// ReturnValue is the numeric code, while the message shows the ID.
        /// </summary>
        public static async Task<ResultModel> DeleteProductAsync(string productId)
        {
            var returnValue = new ResultModel();

            //در صورتی که کد ویژگی همراه با کد کالا پاس داده شده باشد
            if (productId.IsNotEmpty() && productId.Contains("-"))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UnableToDeleteFeature.Message);
                returnValue.Result = false;
                return returnValue;
            }

            //کد کالا
            var productCode = (await GetProductCodeAsync(productId)).ToLong(-1);
            // GetProductCodeAsync falls back to -1 when no row matches, so any non-positive code
            // is reported as a missing product.
            if (productCode <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductNotExist.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Any RizFactor row for this code blocks deletion. NOLOCK lets the count run without
            // waiting on locks held by other transactions.
            var sqlCommand = "SELECT COUNT(*) FROM RizFactor WITH(NOLOCK) WHERE code_kala = @Code";
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Code = productCode })).ToLong(-1);
            if (count > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ProductId_HasDocument_DeleteImpossible.Message, productId));
                returnValue.Result = false;
                return returnValue;
            }

            // Deletion is also refused while the product appears in An_Tag.
            sqlCommand = "SELECT COUNT(*) FROM An_Tag WHERE CodeKala=@Code";
            count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Code = productCode })).ToLong(-1);
            if (count > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().CantDeleteProductInTag.Message, productId));
                returnValue.Result = false;
                return returnValue;
            }

            //لاگ
            var sqlParam = new Dictionary<string, object> { { "Code", productCode } };
            // The log is built from the same single Code parameter and appended to
            // DeleteProductSql so both are sent together in one transactional call.
            var sqlLog = GeneralQuery.InsertLogSql("Kala", "Code", null, "Del",
                TextManager.GetInstance().DeleteProduct, "@Code", sqlParam);

            sqlCommand = SaleQuery.DeleteProductSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_ProductWithId_DeleteSuccessfully, productId));
            returnValue.ReturnValue = productCode.ToString();
            return returnValue;
        }

        /// <summary>
        /// Accepts either a code or an ID, and a non-empty ID wins, overwriting code. Returns null
        /// when neither is usable, when the ID resolves to nothing, or when the main query returns
        /// no row.
        /// </summary>
        public static async Task<ProductModel> GetProductAsync(long? code, string id, bool? getImage)
        {
            var tax = -1; //در صورتی که مالیات لحاظ نشود مقدار این پارامتر باید خالی یا منفی یک باشد

            // A part suffix is dropped, so "105-3" is looked up as "105".
            if (id.IsNotEmpty() && id.Contains("-"))
                id = id.Split('-')[0];

            if (((code ?? -1) <= 0) && id.IsEmpty())
                return null;

            // An unknown ID converts to -1, which the next check turns into a null result.
            if (id.IsNotEmpty())
                code = (await DataAccess.GetSqlResultAsync(GetConnection(), " SELECT Code FROM kala WHERE Shenaseh = @Id", new { Id = id})).ToLong(-1);
            if (code <= 0)
                return null;

            var sqlParam = new{Code = code};
            var sqlCommand = SaleQuery.GetProductSql();

            var dt = await DataAccess.GetTempDataSetAsync<ProductModel>(GetConnection(), sqlCommand, sqlParam);
            // Only the first row of the main query is used.
            var result = dt.FirstOrDefault();
            if (result == null)
                return null;
            // Display names come from the constant lists; a code with no match leaves the name
            // null.
            result.BarcodeTypeName = ConstManager.BarcodeType()
                .Where(x => x.Code == result.BarcodeType).Select(x=> x.Name).FirstOrDefault();
            result.StateSerialName = ConstManager.StateSerial()
                .Where(x => x.Code == result.StateSerial).Select(x => x.Name).FirstOrDefault();
            // Negative stored codes mean unset and are returned as null, mirroring the nulls the
            // update writes for non-services.
            if (result.MoainCode < 0)
                result.MoainCode = null;
            if (result.TafsilCode < 0)
                result.TafsilCode = null;
            if (result.CostCenterCode < 0)
                result.CostCenterCode = null;
            if (result.ProjectCode < 0)
                result.ProjectCode = null;
            // A stored tax type of 3 is shown as type 2 with TaxInPrice set. For example, 3
            // becomes TaxTypeCode 2 and TaxInPrice true, while -1 becomes null.
            if (result.TaxTypeCode == -1)
                result.TaxTypeCode = null;
            if (result.TaxTypeCode == 3)
            {
                result.TaxInPrice = true;
                result.TaxTypeCode = 2;
            }
            // Prices stored as -1 (the tax sentinel above) are returned as null.
            if (result.BuyPrice == tax)
                result.BuyPrice = null;
            if (result.SalePrice == tax)
                result.SalePrice = null;

            // The anonymous sqlParam with Code is reused for all the follow-up queries.
            sqlCommand = @" 
                           SELECT Id,
                                  Barcode = BarCode,
                                  ProductCode = CodeKala 
                           FROM An_BarCodeKala 
                           WHERE CodeKala = @Code";
            result.Barcodes = await DataAccess.GetTempDataSetAsync<BarcodeModel>(GetConnection(), sqlCommand, sqlParam);

            sqlCommand = @" 
                           SELECT Code = CodeAnbar, Name 
                           FROM An_linkKalaAnbar Li
                           INNER JOIN Anbar An ON An.Code = Li.CodeAnbar 
                           WHERE Codekala = @Code";
            result.Stores = await DataAccess.GetTempDataSetAsync<CodeNameModel>(GetConnection(), sqlCommand, sqlParam);

            sqlCommand = @" 
                           SELECT CodeUnit, 
                                  Ratio = Zarib_User,
                                  NameUnit = Name 
                           FROM AN_SecondaryKalaUnits K
                           INNER JOIN Kala_Unit U on U.Code = K.CodeUnit
                           WHERE CodeKala = @Code";
            result.SecondUnits = await DataAccess.GetTempDataSetAsync<ProductSecondUnit>(GetConnection(), sqlCommand, sqlParam);

            sqlCommand = @" SELECT NameProperty01, NameProperty02, NameProperty03, NameProperty04, NameProperty05 FROM An_PartPropertyName WHERE CodeKala = @Code";
            var dataset = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, sqlParam);

            // Property names and part rows are filled only when exactly one An_PartPropertyName
            // row exists. Otherwise ProductPartPropertyName keeps whatever the model starts with.
            if (dataset.Count == 1) // دسترسی به ویژگی ها
            {
                result.ProductPartPropertyName.NameProperty01 = DataAccess.GetFieldValue(dataset, "NameProperty01", 0).ToStringEmpty();
                result.ProductPartPropertyName.NameProperty02 = DataAccess.GetFieldValue(dataset, "NameProperty02", 0).ToStringEmpty();
                result.ProductPartPropertyName.NameProperty03 = DataAccess.GetFieldValue(dataset, "NameProperty03", 0).ToStringEmpty();
                result.ProductPartPropertyName.NameProperty04 = DataAccess.GetFieldValue(dataset, "NameProperty04", 0).ToStringEmpty();
                result.ProductPartPropertyName.NameProperty05 = DataAccess.GetFieldValue(dataset, "NameProperty05", 0).ToStringEmpty();

                // The LEFT JOIN keeps parts that have no Sl_PriceList row; their SalePrice comes
                // back null.
                sqlCommand = @" 
                               SELECT Ka.code,
                                      Name,
                                      Barcode = BarcodePart, 
                                      SalePrice = Pr.Price0, 
                                      Property01, 
                                      Property02, 
                                      Property03, 
                                      Property04, 
                                      Property05,
                                      Color01,
                                      Color02,
                                      Color03,
                                      Color04,
                                      Color05 
                               FROM An_PartProperty Ka
                               LEFT JOIN Sl_PriceList Pr ON Pr.CodeKala = Ka.CodeKala AND Pr.CodePartProperty = Ka.Code 
                               WHERE Ka.CodeKala = @Code";
                result.ProductPartPropertyName.ProductPartProperty = 
                    await DataAccess.GetTempDataSetAsync<ProductPartProperty>(GetConnection(), sqlCommand, sqlParam);
            }

            //ذخیره کردن تصویر به صورت فایل
            if (result.PicThumb != null)
            {
                // The image file is rewritten on every read. The bytes are then moved into
                // FileImage as base64 and PicThumb is cleared, which is the same form
                // UpdateProductAsync decodes with FromBase64.
                System.IO.File.WriteAllBytes(ConstManager.ProductImageFolderPhysicallyAddress + "\\" + result.Id + ".jpg", result.PicThumb);
                result.HasPicThumb = true;
                result.FileImage = Convert.ToBase64String(result.PicThumb);
                result.PicThumb = null;
            }
            else
                result.HasPicThumb = false;

            return result;
        }

        /// <summary>
        /// Returns whatever Fn_AN_GetNewShenaseh gives for the group, converted to a string; a null
        /// group is passed through as the parameter.
        /// </summary>
        public static async Task<string> GetMaxProductIdAsync(long? productGroupCode)
        {
            var sqlCommand = @"
                SELECT dbo.Fn_AN_GetNewShenaseh(@ProductGroupCode)
            ";

            var sqlParam = new { ProductGroupCode = productGroupCode };
            var maxCode = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToString();
            return maxCode;
        }
        #endregion

        #region ProductGroupedProperty
        /// <summary>
        /// Wraps GetProductStoreSql as a derived table so paging, sort and filter apply to it.
        /// IsWeightBarcode is 1 only when BarcodeType is 1, and a null BarcodeType counts as 0.
        /// </summary>
        public static async Task<List<ProductPriceModel>> GetProductPricePropertyAsync(long storeCode, string filter, string sort, int pageNo = -1)
        {
            var sqlParam = new { StoreCode = storeCode };

            var sqlCommand = @" 
                                SELECT T.*, IsWeightBarcode = CASE WHEN ISNULL(T.BarcodeType,0) = 1 THEN 1 ELSE 0 END 
                                FROM (" + SaleQuery.GetProductStoreSql() + @")T";
            var result = await DataAccess.GetTempDataSetAsync<ProductPriceModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "", sqlParam);

            // Builds the composite ID that other methods split. For example, Id "105" with
            // CodePart 3 becomes "105-3", and CodePart 0 leaves "105".
            foreach (var item in result) //since id may be null, I set this value here instead of sql
                item.Id = item.Id + (item.CodePart > 0 ? "-" + item.CodePart.ToString() : "");

            return result;
        }

        public static async Task<List<ProductGroupedByPropertyModel>> GetProductGroupedByPropertyListAsync(
            long productGroupCode = 0, string filter = null, string sort = null, int pageNo = -1)
        {
            // The grid filter is turned into criteria with "Code" as the last argument before it
            // is passed to the paged query.
            filter = filter.GetCriteriaFromGrid(null, null, null, "Code");

            var sqlcommand = SaleQuery.GetProductGroupedByPropertyListSql(productGroupCode);
            var sqlParam = new { ProductGroupCode = productGroupCode };

            var result = await DataAccess.GetTempDataSetAsync<ProductGroupedByPropertyModel>(GetConnection(), sqlcommand,
                pageNo, sort, filter, "*", sqlParam);

            return result;
        }
        #endregion

        #region Barcode
        /// <summary>
        /// Runs GetBarcodeListSql without parameters.
        /// </summary>
        public static async Task<List<BarcodeModel>> GetBarcodeListAsync()
        {
            var sqlCommand = SaleQuery.GetBarcodeListSql();

            var result = await DataAccess.GetTempDataSetAsync<BarcodeModel>(GetConnection(), sqlCommand, null);
            return result;
        }
        #endregion

        #region Price
        /// <summary>
        /// An optional connection is passed to GetConnection, so a caller can run this on its own
        /// connection.
        /// </summary>
        public static async Task<List<ProductTaxModel>> GetProductTaxAsync(DateTime date, long documentTypeCode, SqlConnection connection=null)
        {
            var sqlCommand = SaleQuery.GetProductTaxSql(documentTypeCode, date);

            var result = await DataAccess.GetTempDataSetAsync<ProductTaxModel>(GetConnection(connection), sqlCommand, new { Date = date, DocumentTypeCode=documentTypeCode});

            return result;
        }

        /// <summary>
        /// FromDate and ToDate are copied into local-date fields with GetSystemDate; null dates
        /// stay null through the ?. operator.
        /// </summary>
        public static async Task<List<ProductDiscountModel>> GetProductDiscountAsync(DateTime date, long priceListCode)
        {
            var sqlCommand = SaleQuery.GetProductTakhfifSql(priceListCode);

            var result = await DataAccess.GetTempDataSetAsync<ProductDiscountModel>(GetConnection(), sqlCommand, new { Date = date });

            foreach (var item in result)
            {
                item.FromDateLocal = item.FromDate?.GetSystemDate();
                item.ToDateLocal = item.ToDate?.GetSystemDate();
            }

            return result;
        }

        /// <summary>
        /// Without an ID the product code stays 0 for the SQL builder. An ID that does not resolve
        /// gives -1 instead.
        /// </summary>
        public static async Task<List<ProductUnitPriceModel>> GetProductUnitPriceListAsync(long priceListCode, bool isInput, string productId = null)
        {
            var productCode = 0L;
            if (productId.IsNotEmpty())
                productCode = await GetProductCodeAsync(productId);

            var sqlCommand = SaleQuery.GetProductUnitPriceListSql(priceListCode, isInput, productCode);

            var result = await DataAccess.GetTempDataSetAsync<ProductUnitPriceModel>(GetConnection(), sqlCommand, new { ProductCode = productCode });

            return result;
        }

        /// <summary>
        /// The suffix is stripped only when the dash is past the first character, so "105-3"
        /// becomes "105". The inner join with Kala_Grp means a product without a matching group row
        /// is not found, giving -1.
        /// </summary>
        public static async Task<long> GetProductCodeAsync(string productId, SqlConnection connection = null)
        {
            if (productId.IndexOf("-") > 0)
            {
                var split = productId.Split('-');
                productId = split[0];
            }
            var sqlCommand = @"
                SELECT T1.Code 
                  FROM kala T1
                 INNER JOIN Kala_Grp T2 ON T2.Code = T1.ParentCode
                 WHERE Shenaseh = @ProductId
            ";

            var sqlParam = new { ProductId = productId };
            var result = (await DataAccess.GetSqlResultAsync(GetConnection(connection), sqlCommand, sqlParam)).ToLong(-1);

            return result;
        }

        /// <summary>
        /// Gathers the last and average purchase and sale prices for one unit, all with the same
        /// part code. For "105-3" the part code is 3; a non-numeric suffix gives -1, and an ID
        /// without a dash gives 0.
        /// </summary>
        public static async Task<PriceStat2Model> GetProductPriceStatByPropertyAsync(long? productCode, string productId, long unitCode, List<CodeNameModel> propertyList = null, long? customerCode = null)
        {
            var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
            var result = new PriceStat2Model();

            var partCode = 0L;
            propertyList = propertyList ?? new List<CodeNameModel>();

            if (productId.IndexOf("-") > 0) //ویژگی همراه کد کالا
            {
                partCode = productId.Split('-')[1].ToLong(-1);
                productId = productId.Split('-')[0];
            }
            // The code is looked up from the ID only when the caller did not pass a positive one.
            if (productCode.ToLong(-1) <= 0)
                productCode = await GetProductCodeAsync(productId);

            //آخرین قیمت خرید کالا
            var lastPriceIn = await GetLastPriceAsync(productCode.ToLong(-1), unitCode,
                partCode, EnumManager.StateInOut.In.ToInt(-1), propertyList, customerCode);

            //آخرین قیمت فروش کالا
            var lastPriceOut = await GetLastPriceAsync(productCode.ToLong(-1), unitCode,
                partCode, EnumManager.StateInOut.Out.ToInt(-1), propertyList, customerCode);

            //میانگین خرید کالا
            var avgPriceIn = await GetAvgPriceAsync(productCode.ToLong(-1), unitCode,
                partCode, EnumManager.StateInOut.In.ToInt(-1), propertyList);

            //میانگین فروش کالا
            var avgPriceOut = await GetAvgPriceAsync(productCode.ToLong(-1), unitCode,
                partCode, EnumManager.StateInOut.Out.ToInt(-1), propertyList);

            // A last purchase price of zero is replaced with Kala.BuyPrice for the product.
            if (lastPriceIn.Fi == 0) //اگر قیمت ورود صفر باشد
                lastPriceIn.Fi = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT BuyPrice FROM Kala WHERE Code = @Code", new{Code=productCode})).ToDecimal();

            result.LastPriceIn = lastPriceIn;
            result.LastPriceOut = lastPriceOut;
            // Only the averages are rounded to the base currency's decimal count; for example,
            // 12.3456 with 2 decimals becomes 12.35. Last prices are kept as returned.
            result.AvgPriceIn = Math.Round(avgPriceIn, baseDecimalCount);
            result.AvgPriceOut = Math.Round(avgPriceOut, baseDecimalCount);

            return result;

        }
        #endregion
    }
}
