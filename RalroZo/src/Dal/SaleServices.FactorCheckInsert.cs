/*
 * Validates a sales-type AnDocument and writes it to the database through stored procedures.
 * CheckAnrowDocumentAsync fills each detail's product fields and ZaribTabdil from the Kala and
 * AN_SecondaryKalaUnits tables and stops at the first invalid row. For inventory-affecting
 * documents it can then hand off to CheckAnMojodiDocumentAsync, which adds the document's
 * quantities to stock already posted up to the document's date and time and reports any pair that
 * would go below zero. GetInsertSqlFactorAsync inserts the header, then each detail under the
 * returned code. The inserts read Product.Code and StateSerial, which CheckAnrowDocumentAsync
 * fills in from the product Id.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Returns a ResultModel whose ErrorMessage holds at most one row error, because every
        /// failing check breaks the loop. Rows are reported 1-based, so index 0 appears as row 1. A
        /// zero or negative SumPrice passes only when IsAllowZeroPrice.ToBool() is true and
        /// SaveTedadi is off.
        /// </summary>
        public static async Task<ResultModel> CheckAnrowDocumentAsync(SqlConnection connection, AnDocument AnSanad, bool? IsAllowZeroPrice)
        {
            ResultModel returnValue = new ResultModel();

            // Check products
            string sqlProduct = @" 
                SELECT Code
                      ,Name
                      ,StateSerial = State_SerialKala
                      ,Id = Shenaseh
                      ,UnitCode = Unit
                      ,IsServices = ISNULL(IsServices,0) 
                      ,CanSale = ISNULL(CanSale,1)
                      ,CanReturn = ISNULL(CanReturn,1)
                  FROM Kala
            ";
            // All Kala rows are loaded once and matched in memory for every detail. ISNULL makes a
            // null IsServices false and a null CanSale or CanReturn true.
            List<ProductParamModel> productList = await DataAccess.GetTempDataSetAsync<ProductParamModel>(connection, sqlProduct);

            string sqlProductUnit = " SELECT CodeKala,CodeUnit,ZaribTabdil FROM AN_SecondaryKalaUnits";
            // Each secondary-unit row pairs a product code and a unit code with the ZaribTabdil
            // factor used to convert a detail's quantity.
            List<ProductUnitModel> productUnitList = await DataAccess.GetTempDataSetAsync<ProductUnitModel>(connection, sqlProductUnit);

            ProductParamModel product;
            ProductUnitModel productUnit;
            for (int i = 0; i <= AnSanad.Details.Count - 1; i++)
            {
                // Matching uses Shenaseh (the Id), not Code. When nothing matches, product is null
                // and the fields below are reset to 0, an empty string and false.
                product = productList.FirstOrDefault(x => x.Id == AnSanad.Details[i].Product.Id);
                AnSanad.Details[i].Product.Code = (product?.Code ?? 0L);
                AnSanad.Details[i].Product.Name = (product?.Name ?? "");
                AnSanad.Details[i].Product.StateSerial = (product?.StateSerial ?? 0L);
                AnSanad.Details[i].Product.IsServices = (product?.IsServices ?? false);
                // This check must stay ahead of every product member access. A missing product
                // leaves Code at 0, and breaking here is what keeps product non-null for the
                // CanSale, CanReturn and UnitCode checks below.
                if (AnSanad.Details[i].Product.Code <= 0L)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ProductIdNotEnteredCorrectlyOrProductDeleteByAnotherUser.Message, (i+1)));
                    break;
                }
                // CanSale blocks the Sale, Purchase and PreInvoice parent types. CanReturn,
                // checked next, blocks only ReturnSale.
                if((!product.CanSale) && (AnSanad.SanadType.ParentCode == (EnumManager.DocumentTypeParentCode.Sale).ToInt() || AnSanad.SanadType.ParentCode == (EnumManager.DocumentTypeParentCode.Purchase).ToInt() 
                    || AnSanad.SanadType.ParentCode == (EnumManager.DocumentTypeParentCode.PreInvoice).ToInt()))
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ProductCantSale.Message, (i + 1)));
                    break;
                }
                if ((!product.CanReturn) && AnSanad.SanadType.ParentCode == (EnumManager.DocumentTypeParentCode.ReturnSale).ToInt())
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ProductCantReturn.Message, (i + 1)));
                    break;
                }

                if (AnSanad.Details[i].Unit.Code <= 0L)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ProductUnitNotEnteredCorrectly.Message, (i + 1)));
                    break;
                }

                // The match uses the product Code just filled in and the detail's unit. With no
                // match ZaribTabdil becomes 1, for example a detail in the main unit. With a
                // factor of 12, a Qty of 3 later counts as 36 in the stock check.
                productUnit = productUnitList.FirstOrDefault(x => x.CodeKala == AnSanad.Details[i].Product.Code && x.CodeUnit == AnSanad.Details[i].Unit.Code);
                if(productUnit?.CodeUnit > 0L)
                {
                    AnSanad.Details[i].ZaribTabdil = productUnit.ZaribTabdil;
                }
                else
                    AnSanad.Details[i].ZaribTabdil = 1;

                // A unit is accepted if it is the product's main unit or has a secondary-unit row.
                // ZaribTabdil has already been set by the time this rejects a row.
                if (AnSanad.Details[i].Unit.Code != product.UnitCode &&  productUnit == null)
                {
                     returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ProductUnitNotValid.Message, (i + 1)));
                    break;
                }

                // The warehouse belongs to the whole document, so this fails on row 1 when it is
                // unset. A document with no details skips the loop and never reaches this check.
                if (AnSanad.Anbar.Code <= 0L)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_WarehouseCodeInvalid.Message, (i + 1)));
                    break;
                }

                if (AnSanad.Details[i].Qty <= 0)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ValueNotEnteredCorrectly.Message, (i + 1)));
                    break;
                }

                // When SaveTedadi is set, the price and discount rules are skipped entirely.
                if(!AnSanad.SaveTedadi)
                {
                    if (AnSanad.Details[i].SumPrice <= 0 && !IsAllowZeroPrice.ToBool())
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_PriceNotEnteredCorrectly.Message, (i + 1)));
                        break;
                    }

                    // A discount equal to the price passes: SumPrice 100 with Takhfif 100 is
                    // accepted, while Takhfif 101 is rejected.
                    if (AnSanad.Details[i].SumPrice < AnSanad.Details[i].Takhfif)
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_DiscountIsMoreThenProductPrice.Message, (i + 1)));
                        break;
                    }
                }

                // A positive CodeMabnaDetail refers to a base row in v_RizFactorLight. That row
                // must be found exactly once, and its DateM must not be later than this document's
                // Date.
                if (AnSanad.Details[i].CodeMabnaDetail > 0L)
                {
                    string sqlCommand = string.Format(" SELECT DateM,InsertTime FROM v_RizFactorLight WITH(NOLOCK) WHERE Code = {0}", AnSanad.Details[i].CodeMabnaDetail);
                    var dataSet = await DataAccess.GetTempDataSetAsync(connection, sqlCommand);
                    if (dataSet.Count == 1)
                    {
                        if (dataSet.GetFieldValue("DateM", 0).ToDateTime() > AnSanad.Date)
                        {
                            returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_BaseDocumentDateCouldNotLargerThanDocumentDate.Message, (i+1)));
                            break;
                        }
                    }
                    else
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_BaseDocumentExists.Message, (i + 1)));
                        break;
                    }
                }

                // Serial rules apply only to documents that affect inventory. Any nonzero
                // StateSerial requires a serial number, and StateSerial 1 also requires Qty to be
                // exactly 1.
                if (AnSanad.Details[i].ProductSerialNumber.IsEmpty() && AnSanad.Details[i].Product.StateSerial != 0L && AnSanad.SanadType.IsEffectInventory)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_Product_RequiredProductSerial_RegisterImpossible.Message, (i + 1),AnSanad.Details[i].Product.Name));
                    break;
                }

                if (AnSanad.Details[i].Product.StateSerial == 1L && AnSanad.Details[i].Qty != 1 && AnSanad.SanadType.IsEffectInventory )
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_Product_ValueEnteredForSerialProductMustBe1.Message, (i + 1)));
                    break;
                }

                // Only the length of TrackingDate is checked here, not its format. An 11-character
                // value is rejected, while 10 characters or fewer pass.
                if (AnSanad.Details[i].TrackingDate.IsNotEmpty() && AnSanad.Details[i].TrackingDate.Length > 10)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Row_ValueEnteredForTrackingDateNotValid.Message, (i + 1)));
                    break;
                }
            }

            // Result is set to false only on failure. On success, returnValue goes back as
            // constructed or is replaced by the stock check's result.
            if (returnValue.ErrorMessage.Count > 0)
            {
                returnValue.Result = false;
                return returnValue;
            }

            // Stock is checked only when all of these hold: the document affects inventory, has
            // rows, has a StateInOut other than 1 and has a negative Possytem code. Otherwise the
            // row checks alone decide the outcome.
            if (AnSanad.SanadType.IsEffectInventory && AnSanad.Details.Count > 0 && AnSanad.SanadType.StateInOut != 1 && (AnSanad.Possytem.Code < 0L))
            {
                returnValue = await CheckAnMojodiDocumentAsync(connection, AnSanad);
            }

            return returnValue;
        }

        /// <summary>
        /// Compares stock after this document against zero for each warehouse, product and part
        /// property. It returns at once with no errors when the KeyValue entry AnbarAllowNegative
        /// converts to true; the fallback passed to ToBool is false.
        /// </summary>
        public static async Task<ResultModel> CheckAnMojodiDocumentAsync(SqlConnection connection, AnDocument AnSanad)
        {
            ResultModel returnValue = new ResultModel();

            var AnbarAllowNegative = (await DataAccess.GetSqlResultAsync(connection, "SELECT Value_ FROM KeyValue WHERE Key_ = 'AnbarAllowNegative'")).ToBool(false);
            if (AnbarAllowNegative)
            {
                return returnValue;
            }

            string Sql1 = "";

            StringBuilder sql2 = new StringBuilder();

            // InsertTime is split on ':' into hour, minute and second. For example, "14:30:05"
            // gives 14, 30 and 5, and an empty InsertTime gives midnight.
            long hour = AnSanad.InsertTime.IsNotEmpty() ? AnSanad.InsertTime.Split(':')[0].ToLong(-1L) : 0L;
            long minute = AnSanad.InsertTime.IsNotEmpty() ? AnSanad.InsertTime.Split(':')[1].ToLong(-1L) : 0L;
            long second = AnSanad.InsertTime.IsNotEmpty() ? AnSanad.InsertTime.Split(':')[2].ToLong(-1L) : 0L;

            // Sql1 sums QtyMain posted by other documents in the same SalMali, excluding services,
            // grouped by warehouse, product and part property. Factor_No must differ from this
            // document's Code, so an edited document does not count its own earlier rows. A row's
            // time is its DateM day plus its InsertTime, or 23:59:59 when that combination is not
            // a valid date, and only rows at or before @Date are counted.
            Sql1 = string.Format(@" 
                      SELECT Code_Anbar,Code_Kala,Mojudi = SUM(QtyMain),CodePartProperty 
                      FROM V_AN_RizSanad1 WITH(NOLOCK) 
                      WHERE Factor_No <> {0}
                      AND StateMojodi > 0 
                      AND SalMali = {1}
                      AND ISNULL(IsServices,0) = 0 
                      AND DATEADD(day,DATEDIFF(day, 0, DateM),(CASE WHEN ISDATE(CAST(CAST(datem AS date) AS varchar(10)) + ' ' + InsertTime) = 0 THEN '23:59:59' ELSE InsertTime END)) <= @Date 
                      GROUP BY Code_Anbar, Code_Kala, CodePartProperty  ", AnSanad.Code, AnSanad.Salmali
            );
            // sql2 turns the document's rows into literal SELECTs joined by UNION ALL and grouped.
            // Two rows with the same product and part in the warehouse are therefore added
            // together before comparison.
            sql2.Append(" SELECT Code_Anbar,Code_Kala,PartCode, SumQty = SUM(Qty) FROM (   ");
            for (int i = 0; i <= AnSanad.Details.Count - 1; i++)
            {
                if (i > 0)
                    sql2.Append(" UNION ALL ");

                // Qty is signed and converted to the main unit: Qty 3 with StateInOut -1 and
                // ZaribTabdil 12 gives -36.
                sql2.Append(string.Format(@"  
                               SELECT Code_Kala  = {0}
                                     ,Code_Anbar = {1}
                                     ,Qty = {2}
                                     ,PartCode = {3}"
                                    , AnSanad.Details[i].Product.Code
                                    , AnSanad.Anbar.Code
                                    , AnSanad.Details[i].Qty * AnSanad.SanadType.StateInOut * AnSanad.Details[i].ZaribTabdil
                                    , AnSanad.Details[i].CodePartProperty
                    ));
            }
            sql2.Append(")Tmp GROUP BY Code_Anbar, Code_Kala, PartCode ");

            // QtyReMain adds the document's net quantity to prior stock, counting missing prior
            // stock as 0; for example, -36 against 20 on hand gives -16. Part properties match
            // with null treated as -1 on both sides. The part's name is preferred over the Kala
            // name when one exists.
            string sqlCommand = string.Format(@" 
                                SELECT Mj.*
                                      ,QtyReMain = Mj.SumQty + IsNull(Tmp.Mojudi,0) 
                                      ,ka.Shenaseh 
                                      ,Name = ISNULL(Pr.Name,ka.Name) 
                                      ,NameAnbar = An.Name  
                                FROM ({0})Mj 
                                INNER JOIN kala ka ON ka.code = Mj.Code_Kala  
                                INNER JOIN Anbar An ON An.code = Mj.Code_Anbar 
                                LEFT JOIN An_PartProperty Pr ON Pr.Codekala = ka.code AND Pr.Code = Mj.PartCode 
                                LEFT JOIN ({1})Tmp On Tmp.Code_Anbar = Mj.Code_Anbar AND Tmp.Code_Kala = Mj.Code_Kala AND ISNULL(Tmp.CodePartProperty,-1) = ISNULL(Mj.PartCode,-1)
                                WHERE ISNULL(Ka.IsServices,0) = 0 ", sql2, Sql1);

            // @Date is the document's date at midnight plus the parsed InsertTime, which lines up
            // the cutoff with the row times built in Sql1.
            var dataSet = await DataAccess.GetTempDataSetAsync(connection, sqlCommand, new { Date = AnSanad.Date.Date.AddHours(hour).AddMinutes(minute).AddSeconds(second) });
            // With no rows there is nothing to compare, so the check passes with an empty error
            // list.
            if (dataSet == null || dataSet.Count == 0)
            {
                return returnValue;
            }

            for (int i = 0; i <= dataSet.Count - 1; i++)
            {
                if (dataSet.GetFieldValue("QtyReMain", i).ToDecimal(-1) < 0M)
                {
                    long Codekala = dataSet.GetFieldValue("Code_Kala", i).ToLong(-1L);
                    long CodeAnbar = dataSet.GetFieldValue("Code_Anbar", i).ToLong(-1L);
                    // A negative row produces a message when a detail carries that product code
                    // and the document's warehouse equals the row's warehouse. Each such negative
                    // row adds one message naming the product or part, the warehouse and the
                    // document date.
                    var lism = AnSanad.Details.Where(item => item.Product.Code == Codekala && AnSanad.Anbar.Code == CodeAnbar).ToList();
                    if (lism.Count > 0)
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Inventory_Stock_Date_NotEnoughIfYouWantNegativeInventoryActivateNegativeInventoryOption.Message,
                            dataSet.GetFieldValue("Name", i).ToString(), dataSet.GetFieldValue("NameAnbar", i).ToString(), AnSanad.Date.GetSystemDate().ToString()));
                    }                
                }
            }

            if (returnValue.ErrorMessage.Count > 0)
                returnValue.Result = false;

            return returnValue;
        }

        /// <summary>
        /// Inserts the header through Sp_An_InsertSanad_New and stores the returned code in
        /// AnSanad.Code. It then inserts each detail through Sp_An_InsertRizSanad against that
        /// code. Any exception stops the remaining inserts and is reported in the result, including
        /// the SQL error number when it is a SqlException.
        /// </summary>
        public static async Task<ResultModel> GetInsertSqlFactorAsync(SqlConnection connection, AnDocument AnSanad)
        {
            var returnValue = new ResultModel();
            // Used for rows with no currency and to decide when the currency rate is forced to 1.
            long baseCurrencyCode = ConstManager.LoginInfo.BaseCurrencyCode;

            string sqlCommand = "";
            try
            {
                string sqlFactor = @" 
                                 DECLARE @FNo bigint, @CodeRiz bigint, @RegDateM smalldatetime 
                                 SET @FNo = {0}
                                 SET @RegDateM = GETDATE() 
                                 EXEC Sp_An_InsertSanad_New 
                                 @FNo Out,
                                 {1},
                                 @Date,
                                 {2},
                                 @Date,
                                 {3},
                                 {4},
                                 {5},
                                 0,
                                 @Summery,
                                 NULL,
                                 0,
                                 @UserName,
                                 @InsertTimeValue,
                                 @UserCode,
                                 {6},
                                 NULL,
                                 @AddressTahvilKalaValue,
                                 @RegDateM,
                                 @UserCode,
                                 @Salmali,
                                 {7},
                                 @CustomerDesc,
                                 {8},
                                 {9},
                                 {10},
                                 {11},
                                 @EtcTelValue,
                                 {12},
                                 {13},
                                 {14}";

                // A non-positive Code is sent as -1 through the output @FNo, and the value the
                // procedure leaves in @FNo is selected back as Code. SaveTedadi controls both the
                // flag passed as !SaveTedadi and which registration text is stored. A branch code
                // is sent only when the logged-in user has a positive BranchCode.
                sqlCommand = string.Format(sqlFactor,
                                                    AnSanad.Code <= 0L ? -1 : AnSanad.Code,
                                                    AnSanad.Customer.Code.NullIf(),
                                                    AnSanad.Id.NullIf(),
                                                    (!AnSanad.SaveTedadi).ToInt(-1),
                                                    AnSanad.SanadType.Code.NullIf(),
                                                    AnSanad.Vaseteh.Code.NullIf(),
                                                    (AnSanad.SaveTedadi ?
                                                      TextManager.GetInstance().RegisterNumeral
                                                      : TextManager.GetInstance().RegisterWithSettlement
                                                    ).QuotedNullIf(),
                                                    AnSanad.AnbarMoghabel.Code.NullIf(),
                                                    ConstManager.LoginInfo.BranchCode > 0L ? AnSanad.Branch.Code.ToString() : "NULL",
                                                    AnSanad.Customer2.Code.NullIf(),
                                                    AnSanad.SlCenter.Code.NullIf(),
                                                    AnSanad.Possytem.Code.NullIf(),
                                                    AnSanad.WebUserCode.NullIf(),
                                                    AnSanad.SaleSystemCode.ToLong(-1L),
                                                    (AnSanad.CodeAtf.ToLong(-1L) > 0L ? AnSanad.CodeAtf.ToLong(-1L).ToString() : "NULL")
                                                    );

                sqlCommand += "  SELECT Code = @Fno  ";

                // @Date, @Summery, @Salmali and @CustomerDesc are not added here, so they are
                // expected among the entries built from AnSanad. Empty InsertTime,
                // AddressTahvilKala and EtcTel values become null parameters.
                var sqlParam = AppTools.GetDictionary(AnSanad);
                sqlParam.Add("UserName", ConstManager.LoginInfo.UserName);
                sqlParam.Add("UserCode", ConstManager.LoginInfo.UserCode);
                sqlParam["InsertTimeValue"] = AnSanad.InsertTime.IsNotEmpty() ? AnSanad.InsertTime : null;
                sqlParam["AddressTahvilKalaValue"] = AnSanad.AddressTahvilKala.IsNotEmpty() ? AnSanad.AddressTahvilKala : null;
                sqlParam["EtcTelValue"] = AnSanad.EtcTel.IsNotEmpty() ? AnSanad.EtcTel : null;

                // The selected @Fno becomes AnSanad.Code, which every detail insert below and the
                // RegistrationSystem update use. A result that does not give a positive code is
                // reported after the try block.
                AnSanad.Code = (await DataAccess.GetSqlResultAsync(connection, sqlCommand, sqlParam)).ToLong();


                //insert Sp_An_InsertRizSanad
                for (int i = 0; i <= AnSanad.Details.Count - 1; i++)
                {
                    var item = AnSanad.Details[i];

                    // A serial is sent only for inventory-affecting documents whose product has a
                    // positive StateSerial; otherwise an empty serial ends up as a null parameter.
                    string serial = "";
                    if(AnSanad.SanadType.IsEffectInventory)
                        serial = item.Product.StateSerial > 0 ? item.ProductSerialNumber : "";


                    // Quantity is sent as StateInOut times Qty in the detail's own unit, unlike
                    // the stock check, which also applies ZaribTabdil. The tenth value repeats
                    // SumPrice only when StateInOut is 1 and is 0 otherwise. A row with no
                    // currency uses the base currency. The rate is 1 for the base currency and
                    // also when the given rate is zero or negative, so rate 0 on another currency
                    // sends 1.
                    sqlCommand = string.Format(@" 
                                     Exec Sp_An_InsertRizSanad {0}
                                    ,{1}
                                    ,{2}
                                    ,{3}
                                    ,{4}
                                    ,{5}
                                    ,NULL
                                    ,@RowSummery
                                    ,@TrackingCode
                                    ,@TrackingDate
                                    ,NULL
                                    ,{6}
                                    ,{7}
                                    ,{8}
                                    ,{9}
                                    ,{10}
                                    ,{11}
                                    ,NULL
                                    ,@Serial
                                    ,{12}
                                    ,{13}
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,NULL
                                    ,{14}",
                                        AnSanad.Code,
                                        AnSanad.Anbar.Code,
                                        item.Product.Code,
                                        item.Unit.Code,
                                        AnSanad.SanadType.StateInOut * item.Qty,
                                        item.SumPrice,
                                        item.Takhfif,
                                        item.Tax,
                                        item.Toll,
                                        (AnSanad.SanadType.StateInOut == 1 ? item.SumPrice : 0),
                                        AnSanad.Salmali,
                                        item.CodeMabnaDetail.Iff(0L, -1L).NullIf(),
                                        (item.Currency.Code > 0L ? item.Currency.Code : baseCurrencyCode),
                                        item.Currency.Code == baseCurrencyCode ? 1 :
                                            (item.CurrenctRate <= 0 ? 1 : item.CurrenctRate),
                                        item.CodePartProperty.NullIf()
                                    );

                    // Free-text row values are passed as parameters, with empty strings sent as
                    // null.
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, new
                    {
                        RowSummery = item.Summery.IsNotEmpty() ? item.Summery : null,
                        TrackingCode = item.TrackingCode.IsNotEmpty() ? item.TrackingCode : null,
                        TrackingDate = item.TrackingDate.IsNotEmpty() ? item.TrackingDate : null,
                        Serial = serial.IsNotEmpty() ? serial : null
                    });

                }

                // RegistrationSystem is written only when the login info has one. Its DeviceType
                // is stored as text on the Factor row matching this Code and SalMali.
                if (ConstManager.LoginInfo.RegistrationSystem != null)
                {
                    sqlCommand = " UPDATE Factor SET RegistrationSystem = @RegistrationSystem WHERE Code = @Code AND SalMali = @Year";
                    await DataAccess.ExecuteCommandAsync(connection, sqlCommand, new { RegistrationSystem = ConstManager.LoginInfo.RegistrationSystem.DeviceType.ToString(), Code = AnSanad.Code, Year = AnSanad.Salmali });
                }
            }
            catch (Exception ex)
            {
                // Only SQL errors carry a number into ErrorCode; every exception adds the generic
                // operation message and its own text.
                SqlException errType = ex as SqlException;
                if (errType != null)
                {
                    returnValue.ErrorCode.Add(errType.Number);
                }

                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorOperation.Message);
                returnValue.ErrorDescription.Add(ex.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Reached only after a run without exceptions. A non-positive code means the header
            // procedure produced no document, which is reported with the document type's name.
            if(AnSanad.Code <= 0L)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsert.Message + " " + AnSanad.SanadType.Name);
                returnValue.Result = false;
            }

            return returnValue;
        }

       
    }

}
