/*
 * Validates a product before it is saved, and keeps the CRUD methods for barcode label templates.
 * ValidationProductAsync runs its checks in a fixed order: first field checks on the model, then
 * lookups against the product, group, unit, barcode and warehouse tables, and in update mode
 * checks against existing sale and buy documents. It returns at the first failing check with a
 * ResultModel whose Result is false. Most checks add a single message, but the barcode and in-use
 * checks add one message per offending item. The template methods pass the model to SQL built by
 * SaleQuery and wrap the outcome in a ResultModel; only insert and update validate their input
 * first.
 */
using RalroZo.Models;
using RalroZo.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Every check either falls through or returns early, so the order of the checks decides
        /// which single error the caller sees. For example, a product with an empty name and a bad
        /// group reports only the name error.
        /// </summary>
        public static async Task<ResultModel> ValidationProductAsync(ProductParamModel product, EnumManager.OperationMode mode)
        {
            // A single ResultModel is filled and returned along every path; a path that fails sets
            // Result to false and adds at least one message.
            ResultModel returnValue = new();

            // Reused by the barcode, warehouse and update-mode queries; each of those assigns it
            // again before it is used.
            string sqlCommand = "";

            if (product.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductNameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (product.Name.Length > 200)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NumberOfCharactersEnteredForProductNameIsTooMuch.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // The null-conditional makes the comparison false for a null summary, so a missing
            // summary passes and only a non-null one over 400 characters fails.
            if (product.Summery?.Length > 400)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NumberOfCharactersEnteredForProductSummaryIsTooMuch.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (product.Id.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductIdNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Both sides are trimmed, so only inner spaces are rejected. For example, "AB 1"
            // becomes "AB1" on the left but stays "AB 1" on the right and fails, while " AB1 "
            // gives "AB1" on both sides and passes.
            if (product.Id.ToStringEmpty().Trim().Replace(" ", "") != product.Id.ToStringEmpty().Trim())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InFieldIdCanNotUseDistanceCharacter.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (product.Id.Contains("-"))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InFieldIdCanNotUseDashCharacter.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (product.Id.Contains(","))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InFieldIdCanNotUseCommaCharacter.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (product.UnitCode <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SelectMainUnitOfProduct.Message);
                returnValue.Result = false;
                return returnValue;
            }
            if (product.CodeGroup <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SelectGroupOfProduct.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // The tax type code is converted with -1 as the argument; a value that comes back as
            // -1, or any value at or below zero, is reported as no value-added type being
            // selected.
            if (product.TaxTypeCode.ToLong(-1) <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SelectValueAddedType.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Counts other rows in kala that use the same Id (the shenaseh column), leaving out
            // the row whose Code is this product's own. An update therefore does not clash with
            // itself.
            long result = (await global::Utils.DataAccess.GetSqlResultAsync(
                    GetConnection(),
                    "SELECT COUNT(*) FROM kala WHERE Code <> @Code AND shenaseh = @Id",
                    new { product.Code, product.Id })).ToLong(-1);
            if (result > 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductIDCodeIsDuplicate.Message);
                returnValue.Result = false;
                return returnValue;
            }
            // The group must already exist in Kala_Grp; a count of zero or a converted -1 both
            // count as missing.
            result = (await global::Utils.DataAccess.GetSqlResultAsync(
                     GetConnection(),
                     "SELECT COUNT(*) FROM Kala_Grp WHERE Code = @Code",
                     new { Code = product.CodeGroup })).ToLong(-1);
            if (result <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupNotExist.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The same existence check as for the group, here for the main unit in Kala_Unit.
            result = (await global::Utils.DataAccess.GetSqlResultAsync(
                GetConnection(),
                "SELECT COUNT(*) FROM Kala_Unit WHERE Code = @Code ",
                new { Code = product.UnitCode })).ToLong(-1);
            if (result <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductUnitNotExist.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Variants without a barcode are skipped, but entries from product.Barcodes are added
            // except null values, so empty strings there reach the checks below.
            List<string> barcodes = product.ProductPartPropertyName.ProductPartProperty
                               .Where(x => x.Barcode.IsNotEmpty())
                               .Select(x => x.Barcode)
                               .ToList();
            // After this line the list holds the variant barcodes plus the product barcodes, so
            // the three checks below cover both sources together.
            barcodes.AddRange(product.Barcodes.Select(x => x.Barcode).Where(x => x != null));

            if (barcodes.Count > 0)
            {
                // Looks for each candidate barcode both in the product barcode table and in the
                // variant barcode table, in both cases on products other than this one. UNION
                // removes repeats, so a barcode found in both tables is reported once.
                sqlCommand = @" 
                                SELECT Barcode 
                                FROM An_BarCodeKala 
                                WHERE BarCode IN @Barcodes AND Codekala <> @Code 
                                UNION 
                                SELECT BarcodePart 
                                FROM An_PartProperty 
                                WHERE BarcodePart IN @Barcodes AND CodeKala <> @Code";

                var barcodeResult = await global::Utils.DataAccess.GetTempDataSetAsync<string>(
                                        GetConnection(),
                                        sqlCommand,
                                        new { product.Code, Barcodes = barcodes });
                // Each barcode already used elsewhere adds its own formatted message before the
                // method returns, so the caller sees all clashes at once.
                if (barcodeResult.Count > 0)
                {
                    barcodeResult.ForEach(item =>
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Barcode_IsDuplicate.Message, item));
                    });

                    returnValue.Result = false;
                    return returnValue;
                }

                // Catches repeats inside the submitted data itself, which the database query
                // cannot see. For example, ["A","B","A"] gives a group "A" of size 2 and fails.
                if (barcodes.GroupBy(x => x).Count(x => x.Count() > 1) > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BarcodeIsDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }

                // This runs only after the duplicate checks pass, so a barcode with "+" that is
                // also a duplicate reports the duplicate error instead.
                if (barcodes.Any(x => x.Contains("+")))
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().BarcodeNotValidPlusCharacter.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            // Serial-tracked products (StateSerial 1) may not have sub-units, and each sub-unit
            // code may appear only once in the list.
            if (product.SecondUnits.Count > 0)
            {
                if (product.StateSerial == 1)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductsWithSerialTrackingStatusCanNotHaveSubunit.Message);
                    returnValue.Result = false;
                    return returnValue;
                }

                if (product.SecondUnits.GroupBy(x => x.CodeUnit).Count(x => x.Count() > 1) > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SubunitIsDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            // A serial-tracked product needs a main unit that can be loaded, that has no decimal
            // places, and a barcode type other than 1.
            if (product.StateSerial == 1)
            {
                var unit = await GetUnitAsync(product.UnitCode);
                // The unit is loaded again even though its existence was checked above, because
                // DecimalCount is needed here; a null result or a non-positive code is reported as
                // an invalid unit.
                if (unit == null || unit.Code <= 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductUnitIsNotValid.Message);
                    returnValue.Result = false;
                    return returnValue;
                }

                if (unit.DecimalCount > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductsUnitWithSerialTrackingStatusCanNotHaveDecimalCount.Message);
                    returnValue.Result = false;
                    return returnValue;
                }

                if (product.BarcodeType == 1)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductsBarcodeWithSerialTrackingStatusCanNotBeOfWeightType.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            // Only products flagged as services need a MoainCode; for them a value that converts
            // to -1 or to zero or less fails.
            if (product.IsServices && product.MoainCode.ToLong(-1) <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterMoainCode.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Runs after the sub-unit duplicate check, so a list that both repeats a code and
            // contains the main unit reports the duplicate first.
            if (product.SecondUnits.Exists(x => x.CodeUnit == product.UnitCode))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductsSubunitCanNotBeTheSameAsMainUnit.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Warehouses are checked one at a time: a non-positive code fails at once, without a
            // query; otherwise Anbar is queried for that code.
            if (product.Stores.Count > 0)
            {
                foreach (var item in product.Stores)
                {
                    if (item.Code <= 0)
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WarehouseCodeInvalid.Message);
                        returnValue.Result = false;
                        return returnValue;
                    }
                    sqlCommand = string.Format(
                        "SELECT COUNT(*) FROM Anbar WHERE Code = {0}",
                        item.Code);

                    // Only a count of exactly 1 counts as existing, so both zero matches and more
                    // than one match are reported as a missing warehouse.
                    bool isExsistStore = (await global::Utils.DataAccess.GetSqlResultAsync(
                        GetConnection(),
                        sqlCommand))
                        .ToLong(-1) == 1;

                    if (isExsistStore.Not())
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WarehouseNotExist.Message);
                        returnValue.Result = false;
                        return returnValue;
                    }
                }
            }

            // Each sub-unit must exist in Kala_Unit; the loop stops at the first missing one and
            // puts its code into the message.
            foreach (var item in product.SecondUnits)
            {
                result = (await global::Utils.DataAccess.GetSqlResultAsync(
                    GetConnection(),
                    "SELECT COUNT(*) FROM Kala_Unit WHERE Code = @Code ",
                    new { Code = item.CodeUnit })).ToLong(-1);

                if (result <= 0)
                {
                    returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ProductSubUitWithCode_NotExist.Message, item.CodeUnit));
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            // Update-only checks that block changes which would conflict with existing RizFactor
            // document rows or discount-list rows for this product.
            if (mode == EnumManager.OperationMode.Update)
            {
                // Finds sub-units used in document rows that the edited product no longer lists.
                // When the new list is empty, the NOT IN clause is left out, so every used
                // sub-unit is reported, since removing all of them would drop every one.
                sqlCommand = @"
                                SELECT Un.Name FROM RizFactor Rz 
                                INNER JOIN AN_SecondaryKalaUnits Se ON Se.CodeKala = Rz.Code_kala AND Rz.Code_Unit = Se.CodeUnit 
                                INNER JOIN Kala_Unit Un ON Un.Code = Se.CodeUnit 
                                WHERE Code_kala = @Code
                                " + (product.SecondUnits.Count > 0 ? "AND Se.CodeUnit NOT IN @SecondUnitString " : "");

                var secondUnitDataset = await global::Utils.DataAccess.GetTempDataSetAsync<string>(
                                            GetConnection(),
                                            sqlCommand,
                                            new
                                            {
                                                product.Code,
                                                SecondUnitString = product.SecondUnits.Select(x => x.CodeUnit)
                                            });
                // Each used sub-unit name adds its own message, and then the method returns.
                if (secondUnitDataset.Count > 0)
                {
                    secondUnitDataset.ForEach(item =>
                    {
                        returnValue.ErrorMessage.Add(
                            string.Format(ErrorManager.GetInstance().Format_Subunit_UsedInTheSaleBuyDocument_DeleteImpossible.Message, item));
                    });

                    returnValue.Result = false;
                    return returnValue;
                }


                // The same pattern as the sub-unit query, for product variants: it finds variant
                // names used in document rows whose codes are missing from the submitted variants.
                // DISTINCT keeps one name per variant even when many rows use it.
                sqlCommand = @" 
                                SELECT DISTINCT Pr.Name 
                                FROM An_PartProperty Pr 
                                INNER JOIN RizFactor Rz ON Rz.CodePartProperty = Pr.Code 
                                WHERE Pr.Codekala = @Code
                                " + (product.ProductPartPropertyName.ProductPartProperty.Count > 0 ? "AND Pr.Code NOT IN @PartCodeString " : "");

                var propertyDataset = await global::Utils.DataAccess.GetTempDataSetAsync<string>(
                                            GetConnection(),
                                            sqlCommand,
                                            new
                                            {
                                                product.Code,
                                                PartCodeString = product.ProductPartPropertyName.ProductPartProperty.Select(x => x.Code)
                                            });
                if (propertyDataset.Count > 0)
                {
                    propertyDataset.ForEach(item =>
                    {
                        returnValue.ErrorMessage.Add(
                            string.Format(ErrorManager.GetInstance().Format_Product_UsedInTheSaleBuyDocument_DeleteImpossible.Message, item));
                    });
                    returnValue.Result = false;
                    return returnValue;
                }

                // The serial tracking status is compared only when the product already has
                // document rows; a product without rows may change it freely.
                sqlCommand = "SELECT COUNT(*) FROM RizFactor RZ WHERE Code_kala = @Code";
                result = (await global::Utils.DataAccess.GetSqlResultAsync(
                                GetConnection(),
                                sqlCommand,
                                new { Code = product.Code }))
                                .ToLong(-1);
                if (result > 0)
                {
                    // ISNULL maps a null stored status to 0, so a stored null and a submitted 0
                    // count as equal.
                    sqlCommand = "SELECT ISNULL(State_SerialKala,0) FROM kala WHERE Code = @Code";
                    long stateSerial = (await global::Utils.DataAccess.GetSqlResultAsync(
                                GetConnection(),
                                sqlCommand,
                                new { Code = product.Code }))
                                .ToLong(-1);

                    if (product.StateSerial != stateSerial)
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductUsedInTheSaleBuyDocument_ChangeTrackingStatusImpossible.Message);
                        returnValue.Result = false;
                        return returnValue;
                    }
                }

                // Counts document rows whose unit is linked to the product in LinkKala_Unit, where
                // the stored main unit in kala differs from the submitted UnitCode. A positive
                // count means the main unit is being changed while documents still use the
                // product.
                sqlCommand = @" 
                               SELECT COUNT(*) 
                               FROM RizFactor T1
                               INNER JOIN LinkKala_Unit T2 ON T2.CodeUnit = T1.Code_Unit AND T2.CodeKala = T1.Code_kala 
                               INNER JOIN kala T3 ON T3.Code = T1.Code_kala 
                               WHERE T1.Code_Kala = @Code AND T3.Unit <> @UnitCode ";

                result = (await global::Utils.DataAccess.GetSqlResultAsync(
                                        GetConnection(),
                                        sqlCommand,
                                        new { product.Code, product.UnitCode }))
                                        .ToLong(-1);
                if (result > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductUnitUsedInTheSaleBuyDocument_EditOrDeleteImpossible.Message);
                    returnValue.Result = false;
                    return returnValue;
                }

                // Uses the same variant-removal pattern as above, but against Sl_KalaList. A
                // variant that is still referenced there blocks the update with a discount-list
                // message.
                sqlCommand = $@" 
                            SELECT DISTINCT Pr.Name 
                            FROM An_PartProperty Pr 
                            INNER JOIN Sl_KalaList Sl ON Sl.CodePartProperty=Pr.Code 
                            WHERE Pr.Codekala=@Code
                            " + (product.ProductPartPropertyName.ProductPartProperty.Count > 0 ? " AND Pr.Code NOT IN @PartCodeString " : "");

                propertyDataset = await global::Utils.DataAccess.GetTempDataSetAsync<string>(
                                        GetConnection(),
                                        sqlCommand,
                                        new { product.Code, PartCodeString = product.ProductPartPropertyName.ProductPartProperty.Select(x => x.Code) });

                if (propertyDataset.Count > 0)
                {
                    propertyDataset.ForEach(item =>
                    {
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().ProductUsedInDiscountList_EditOrDeleteImpossible.Message, item));
                    });

                    returnValue.Result = false;
                    return returnValue;
                }
            }
            // Reached only when every check passed; the method adds no message and leaves Result
            // as ResultModel's initializer sets it.
            return returnValue;
        }

        /// <summary>
        /// Runs the finance product group query from SaleQuery with no parameters and returns the
        /// rows as code and name pairs.
        /// </summary>
        public static async Task<List<CodeNameModel>> GetFinanceProductGroupListAsync()
        {
            string sqlCommand = SaleQuery.GetFinanceProductGroupListSql();

            var result = await global::Utils.DataAccess.GetTempDataSetAsync<CodeNameModel>(GetConnection(), sqlCommand);
            return result;
        }

        /// <summary>
        /// Inserts a template only when both label dimensions are positive; otherwise it returns
        /// before running any SQL.
        /// </summary>
        public static async Task<ResultModel> InsertBarcodeTemplateAsync(BarcodeTemplateModel model)
        {
            ResultModel returnValue = new();

            if (model.LabelHeight <= 0 || model.LabelWidth <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InvalidHeightWidthTemplateBarcode.Message);
                return returnValue;
            }

            var sqlCommand = SaleQuery.InsertBarcodeTemplateSql();

            // The insert runs through GetSqlResultAsync, so the scalar that the SaleQuery
            // statement returns becomes the new template's code, which is passed back as a string
            // in ReturnValue.
            var code = await global::Utils.DataAccess.GetSqlResultAsync(
                                GetConnection(),
                                sqlCommand,
                                model);

            returnValue.ReturnValue = code.ToString();
            return returnValue;
        }

        /// <summary>
        /// An update needs a positive Code in addition to the same dimension rule as insert; the
        /// code is checked first, so a model failing both rules reports only the code error.
        /// </summary>
        public static async Task<ResultModel> UpdateBarcodeTemplateAsync(BarcodeTemplateModel model)
        {
            ResultModel returnValue = new();

            if (model.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InvalidCodeTemplateBarcode.Message);
                return returnValue;
            }

            if (model.LabelHeight <= 0 || model.LabelWidth <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InvalidHeightWidthTemplateBarcode.Message);
                return returnValue;
            }

            var sqlCommand = SaleQuery.UpdateBarcodeTemplateSql();

            await global::Utils.DataAccess.ExecuteCommandAsync(
                                GetConnection(),
                                sqlCommand,
                                model);

            // The command's result is not read; ReturnValue echoes the code that was submitted.
            returnValue.ReturnValue = model.Code.ToString();
            return returnValue;
        }

        /// <summary>
        /// The optional filter is passed on to GetTempDataSetAsync together with the 0 and null
        /// arguments that come before it.
        /// </summary>
        public static async Task<List<BarcodeTemplateModel>> GetBarcodeTemplateListAsync(string filter = null)
        {
            var sqlCommand = SaleQuery.GetBarcodeTemplateListSql();

            var result = await global::Utils.DataAccess.GetTempDataSetAsync<BarcodeTemplateModel>(
                        GetConnection(),
                        sqlCommand,
                        0, null, filter);

            return result;
        }

        /// <summary>
        /// Runs the delete for the given code without any checks and returns a ResultModel without
        /// messages, whether or not a row matched.
        /// </summary>
        public static async Task<ResultModel> DeleteBarcodeTemplateAsync(long code)
        {
            ResultModel returnValue = new();

            var sqlCommand = SaleQuery.DeleteBarcodeTemplateSql();

            await global::Utils.DataAccess.ExecuteCommandAsync(
                                                GetConnection(),
                                                sqlCommand,
                                                new { Code = code });

            return returnValue;
        }
    }
}
