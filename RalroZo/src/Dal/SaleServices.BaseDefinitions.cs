/*
 * Reads and writes the sales base definitions: units, product groups, shopping centers, document
 * types and price lists. Each write follows the same steps. First comes validation, either the
 * branch check or an entity-specific validator. Then count queries refuse a delete while other
 * tables still reference the row. A parameter dictionary is built, and the write SQL from
 * SaleQuery is joined with the audit-log SQL from GeneralQuery.InsertLogSql. The combined text
 * runs in one transactional call, and a ResultModel comes back with error or success messages.
 * Reads go through GetTempDataSetAsync, which receives the paging, sort and filter arguments.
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
        /// <summary>
        /// Deletes a unit only after four guards pass in order: the branch check, the unit exists,
        /// no product uses it as its main unit, and no LinkKala_Unit row uses it as a sub-unit. The
        /// first failing guard returns with one error and sets Result to false.
        /// </summary>
        public async static Task<ResultModel> DeleteUnitAsync(long unitCode)
        {
            var returnValue = GeneralServices.ValidationBranch();

            if (returnValue.Result.Not())
                return returnValue;

            // One anonymous object parameterizes the existence lookup and both count queries. It
            // is turned into a dictionary only at the write step.
            var sqlParamModel = new {Code = unitCode};

            var data =
                await DataAccess.GetTempDataSetAsync<CodeNameModel>(GetConnection(),
                    "SELECT Code, Name FROM Kala_Unit WHERE Code = @Code", sqlParamModel);

            // An empty list means no Kala_Unit row has this code. Returning here also guarantees
            // that data[0].Name, used in every later message, has a row behind it.
            if (data.Count == 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorNotFoundUnit.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Counts products whose Unit column points at this unit. The unit's name from the
            // lookup goes into the refusal message.
            var count = (await DataAccess.GetSqlResultAsync(GetConnection(), " SELECT Count(*) FROM Kala WHERE Unit = @Code", sqlParamModel)).ToLong(-1);

            if (count > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Unit_UsedAsProductUnit_DeleteImpossible.Message, data[0].Name));
                returnValue.Result = false;
                return returnValue;
            }

            // This second reference check covers sub-unit links, so a unit used only as a
            // secondary unit is still protected.
            count = (await DataAccess.GetSqlResultAsync(GetConnection(), " SELECT Count(*) FROM LinkKala_Unit WHERE CodeUnit = @Code", sqlParamModel)).ToLong(-1);

            if (count > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Unit_UsedAsProductSubUnit_DeleteImpossible.Message, data[0].Name));
                returnValue.Result = false;
                return returnValue;
            }

            // The dictionary is shared by the log builder and the delete command, so the @Code
            // they both refer to resolves to the same value.
            var sqlParam = sqlParamModel.GetDictionary();

            // The log SQL is appended after the delete SQL and runs in the same transactional
            // call, so the log row is written together with the delete.
            var sqlLog = GeneralQuery.InsertLogSql("Kala_Unit", "Code", null, "Del",
                TextManager.GetInstance().DeleteUnit, "@Code", sqlParam);

            var sqlCommand = SaleQuery.DeleteUnitSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Unit_DeleteSuccessfully, data[0].Name));
            // ReturnValue carries the deleted code as text; for example, unit 12 yields "12".
            returnValue.ReturnValue = unitCode.ToString();

            return returnValue;
        }

        /// <summary>
        /// Filter, sort and page number are handed to GetTempDataSetAsync unchanged, together with
        /// the SQL from SaleQuery.
        /// </summary>
        public async static Task<List<UnitModel>> GetUnitListAsync(string filter = null, string sort = null, int pageNo = -1)
        {
            var sqlcommand = SaleQuery.GetUnitListSql();

            var result = await DataAccess.GetTempDataSetAsync<UnitModel>(GetConnection(), sqlcommand, pageNo, sort, filter);

            return result;
        }

        public async static Task<UnitModel> GetUnitAsync(long unitCode)
        {
            var sqlcommand = SaleQuery.GetUnitSql();

            // FirstOrDefault yields null when no unit has the code, and null is returned to the
            // caller as is.
            var result = (await DataAccess.GetTempDataSetAsync<UnitModel>(GetConnection(), sqlcommand, new { Code = unitCode })).FirstOrDefault();

            // A stored DecimalCount of -1 is reported as 0. A unit saved with -1 reaches callers
            // with DecimalCount 0, and any other value passes through.
            if (result != null && result.DecimalCount == -1)
                result.DecimalCount = 0;

            return result;
        }

        /// <summary>
        /// Inserts a product group once validation in Insert mode passes, and returns the new code
        /// that the combined command yields.
        /// </summary>
        public async static Task<ResultModel> InsertProductGroupAsync(ProductGroupParamModel productGroup)
        {
            // A parent code of 0 means "no parent" and becomes null before validation. The
            // validator and the dictionary therefore both see null, not 0.
            if (productGroup.ParentCode == 0)
                productGroup.ParentCode = null;

            var returnValue = await ValidationProductGroupAsync(productGroup, EnumManager.OperationMode.Insert);

            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = productGroup.GetDictionary();

            // The insert log refers to @MaxCode, not @Code. It relies on the insert SQL it is
            // appended to providing that name for the new row's code, so the two must be changed
            // together.
            var sqlLog = GeneralQuery.InsertLogSql("Kala_Grp", "Code", null, "Ins", 
                TextManager.GetInstance().InsertProductGroup , "@MaxCode", sqlParam);

            // The group code reaches the SQL builder as a long. The builder's SQL and the log SQL
            // run as one text.
            var sqlCommand = SaleQuery.InsertProductGroupSql(productGroup.Code.ToLong(-1)) + sqlLog;

            // The scalar from the transactional call becomes the new group's code, and ReturnValue
            // reports it.
            var code = (await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_ProductGroup_InsertSuccessfully, productGroup.Name));
            returnValue.ReturnValue = code.ToString();

            return returnValue;
        }

        public async static Task<ResultModel> UpdateProductGroupAsync(ProductGroupParamModel productGroup)
        {
            if (productGroup.ParentCode == 0)
                productGroup.ParentCode = null;

            var returnValue = await ValidationProductGroupAsync(productGroup, EnumManager.OperationMode.Update);

            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = productGroup.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("Kala_Grp", "Code", null, "Edit", 
                TextManager.GetInstance().EditProductGroup , "@Code", sqlParam);

            var sqlCommand = SaleQuery.UpdateProductGroupSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_ProductGroup_EditSuccessfully, productGroup.Name));

            return returnValue;
        }

        /// <summary>
        /// Deletes a product group only if the branch check passes, no product lists it as
        /// ParentCode, and no other group lists it as ParentCode. Products are checked first, so a
        /// group that has both reports the product message.
        /// </summary>
        public async static Task<ResultModel> DeleteProductGroupAsync(long productGroupCode)
        {
            var returnValue = GeneralServices.ValidationBranch();

            if (returnValue.Result.Not())
                return returnValue;

            // This single dictionary is reused for both counts, the log and the delete.
            var sqlParam = new
            {
                Code = productGroupCode
            }.GetDictionary();

            // sqlCommand first holds this count query and is later reassigned to the delete SQL.
            var sqlCommand = " SELECT COUNT(*) FROM Kala WHERE ParentCode = @Code";

            var result = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            if (result > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ProductGroupCode_HasProduct_DeleteImpossible.Message, productGroupCode));
                returnValue.Result = false;
                return returnValue;
            }

            // The subgroup check keeps the group tree whole, since deleting a parent would leave
            // its children pointing at a missing code.
            result = (await DataAccess.GetSqlResultAsync(GetConnection(), "SELECT COUNT(*) FROM Kala_Grp WHERE ParentCode = @Code", sqlParam)).ToLong(-1);

            if (result > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ProductGroupCode_HasSubGroup_DeleteImpossible.Message, productGroupCode));
                returnValue.Result = false;
                return returnValue;
            }

            // The log is built only after both counts are zero, so refused deletes leave no log
            // entry.
            var sqlLog = GeneralQuery.InsertLogSql("Kala_Grp", "Code", null, "Del", 
                TextManager.GetInstance().DeleteProductGroup, "@Code", sqlParam);

            sqlCommand = SaleQuery.DeleteProductGroupSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_ProductGroupCode_DeleteSuccessfully, productGroupCode));

            return returnValue;
        }

        public async static Task<List<ProductGroupModel>> GetProductGroupListAsync(long? parentCode = null, string filter = null, string sort = null, int pageNo = -1, bool noChild = false)
        {
            var sqlcommand = SaleQuery.GetProductGroupListSql(parentCode, noChild);

            var sqlParam = new {ParentCode = parentCode};

            var result = await DataAccess.GetTempDataSetAsync<ProductGroupModel>(GetConnection(), sqlcommand, pageNo,
                sort, filter, param: sqlParam);

            return result;
        }

        public async static Task<List<ProductLinkedGroupModel>> GetProductLinkedGroupAsync(long code, string filter, string sort, int pageNo)
        {
            // The incoming grid filter is rewritten by AppTools.GetCriteriaFromGrid with "Code" as
            // the last argument before it reaches the query.
            filter = AppTools.GetCriteriaFromGrid(filter, null, null, null, "Code");

            var sqlCommand = SaleQuery.GetProductLinkedGroupSql();

            // The group code is passed as @Code alongside the rewritten filter, and paging and
            // sort are passed through.
            var result = await DataAccess.GetTempDataSetAsync<ProductLinkedGroupModel>(GetConnection(), sqlCommand, pageNo, sort, filter, param: new { Code = code });

            return result;
        }

        /// <summary>
        /// Inserts a shopping center after synchronous validation and returns the code produced by
        /// the combined command.
        /// </summary>
        public async static Task<ResultModel> InsertShoppingCenterAsync(ShoppingCenterParamModel shoppingCenter)
        {
            var returnValue = ValidationShoppingCenter(shoppingCenter);

            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = AppTools.GetDictionary(shoppingCenter);

            // The State entry in the dictionary is replaced with its integer value, so the SQL
            // receives a number for that column.
            sqlParam["State"] = shoppingCenter.State.ToInt(-1);

            // As with product groups, the insert log is keyed on @MaxCode, which has to line up
            // with the insert SQL in front of it.
            var sqlLog = GeneralQuery.InsertLogSql("Sl_Centers", "Code", null, "Ins",
                TextManager.GetInstance().InsertShoppingCenter, "@MaxCode", sqlParam);

            var sqlCommand = SaleQuery.InsertShoppingCenterSql() + sqlLog;

            // The scalar result is not converted to a number here. ReturnValue holds its text form
            // as returned.
            var code = await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_ShoppingCenter_InsertSuccessfully, shoppingCenter.Name));
            returnValue.ReturnValue = code.ToString();

            return returnValue;
        }

        /// <summary>
        /// Updating reuses the insert's validator. The dictionary goes to the update SQL as
        /// GetDictionary built it.
        /// </summary>
        public async static Task<ResultModel> UpdateShoppingCenterAsync(ShoppingCenterParamModel shoppingCenter)
        {
            var returnValue = ValidationShoppingCenter(shoppingCenter);

            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = AppTools.GetDictionary(shoppingCenter);

            var sqlLog = GeneralQuery.InsertLogSql("Sl_Centers", "Code", null, "Edit",
                TextManager.GetInstance().EditShoppingCenter, "@Code", sqlParam);

            var sqlCommand = SaleQuery.UpdateShoppingCenterSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_ShoppingCenter_EditSuccessfully, shoppingCenter.Name));

            return returnValue;
        }

        /// <summary>
        /// Deletion starts from a new ResultModel, not the branch check, so the only guard is
        /// whether any Factor row references the center.
        /// </summary>
        public async static Task<ResultModel> DeleteShoppingCenterAsync(long shoppingCenterCode)
        {
            var returnValue = new ResultModel();

            var sqlParam = AppTools.GetDictionary(new
            {
                Code = shoppingCenterCode
            });

            // WITH(NOLOCK) reads without taking shared locks, so the count can include rows from
            // transactions that have not committed yet.
            var result =
                (await DataAccess.GetSqlResultAsync(GetConnection(),
                    "SELECT COUNT(*) FROM Factor WITH(NOLOCK) WHERE Code_SL_Centers = @Code", sqlParam)).ToLong(-1);

            if (result > 0)
            {
                returnValue.ErrorMessage.Add(
                    string.Format(
                        ErrorManager.GetInstance()
                            .Format_ShoppingCenterCode_HasDocument_DeleteImpossible
                            .Message, shoppingCenterCode));
                returnValue.Result = false;
                return returnValue;
            }

            var sqlLog = GeneralQuery.InsertLogSql("Sl_Centers", "Code", null, "Del", 
                TextManager.GetInstance().DeleteShoppingCenter, "@Code", sqlParam);

            var sqlCommand = SaleQuery.DeleteShoppingCenterSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            // Both the success message and the refusal message name the center by its numeric
            // code, not by its name.
            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_ShoppingCenter_DeleteSuccessfully, shoppingCenterCode));

            return returnValue;
        }

        public async static Task<List<ShoppingCenterModel>> GetShoppingCenterListAsync(string filter, string sort, int pageNo)
        {
            var sqlCommand = SaleQuery.GetShoppingCenterSql(true);

            var result = await DataAccess.GetTempDataSetAsync<ShoppingCenterModel>(GetConnection(), sqlCommand, pageNo,
                sort, filter);

            return result;
        }

        public async static Task<ShoppingCenterModel> GetShoppingCenterAsync(long shoppingCenterCode)
        {
            var sqlcommand = SaleQuery.GetShoppingCenterSql(false);
            var sqlParam = new { Code = shoppingCenterCode };

            var result = (await DataAccess.GetTempDataSetAsync<ShoppingCenterModel>(GetConnection(), sqlcommand, sqlParam)).FirstOrDefault();

            return result;
        }

        public async static Task<ResultModel> InsertDocumentTypeAsync(DocumentTypeParamModel documentType)
        {
            var returnValue = await ValidationDocumentTypeAsync(documentType);

            if (returnValue.Result.Not())
                return returnValue;

            // The code must be set before GetDictionary runs on the next line. Otherwise the
            // dictionary, the log and ReturnValue would not carry the new code.
            documentType.Code = await GeneralServices.GetMaxCodeAsync("FactorTypes", "Code");

            var sqlParam = AppTools.GetDictionary(documentType);

            var sqlLog = GeneralQuery.InsertLogSql("FactorTypes", "Code", null, "Ins", 
                TextManager.GetInstance().InsertDocumentType, "@Code", sqlParam);

            var sqlCommand = SaleQuery.InsertDocumentTypeSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_DocumentType_InsertSuccessfully, documentType.Name));
            returnValue.ReturnValue = documentType.Code.ToString();

            return returnValue;
        }

        /// <summary>
        /// Updates a document type. Types under the TransferOutStore parent are refused outright.
        /// Once any document uses the type, four of its settings are frozen.
        /// </summary>
        public async static Task<ResultModel> UpdateDocumentTypeAsync(DocumentTypeParamModel documentType)
        {
            var returnValue = await ValidationDocumentTypeAsync(documentType);

            if (returnValue.Result.Not())
                return returnValue;

            // This compares the incoming ParentCode, not the stored one, against the
            // TransferOutStore value.
            if (documentType.ParentCode == EnumManager.DocumentTypeParentCode.TransferOutStore.ToInt(-1))
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentType_EditImpossible.Message);

                return returnValue;
            }

            // The count matches Factor.State against the type code, so State is the column that
            // links documents to their type.
            var count =
                (await DataAccess.GetSqlResultAsync(GetConnection(),
                    "SELECT COUNT(*) FROM Factor WHERE State = @Code", new { Code = documentType.Code }))
                    .ToLong(-1);

            // Reads the stored values that the four checks below compare with the incoming model.
            var dataset =
                await DataAccess.GetTempDataSetAsync(GetConnection(),
                    "SELECT NoeeGardesh, SabtSanad, StateMojodi, CodeMoadel FROM FactorTypes WHERE Code = @Code", new { Code = documentType.Code });

            // Each frozen-field check applies only when documents exist. The order is equivalent
            // code, inventory effect, document submission, then entry/exit type, and the first
            // mismatch returns. For example, with 3 documents, a stored CodeMoadel of 2 and an
            // incoming ParentCode of 5, the change is refused. With 0 documents, every field may
            // change.
            if (count > 0 && (dataset.GetFieldValue("CodeMoadel", 0).ToLong(-1) != documentType.ParentCode))
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentType_HasDocument_ChangeEquivalentCodeImpossible.Message, documentType.Name));
                returnValue.Result = false;
                return returnValue;
            }

            if (count > 0 && (dataset.GetFieldValue("StateMojodi", 0).ToBool() != documentType.IsEffectInventory))
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentType_HasDocument_ChangeInventoryEffectiveStateImpossible.Message, documentType.Name));
                returnValue.Result = false;
                return returnValue;
            }

            if (count > 0 && (dataset.GetFieldValue("SabtSanad", 0).ToBool() != documentType.CanSubmitDocument))
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentType_HasDocument_ChangeSubmitDocumentStatusImpossible.Message, documentType.Name));
                returnValue.Result = false;
                return returnValue;
            }

            // The entry/exit type is compared as integers, since StateInOut is converted before
            // the comparison.
            if (count > 0 && (dataset.GetFieldValue("NoeeGardesh", 0).ToInt(-1) != documentType.StateInOut.ToInt(-1)))
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentType_HasDocument_ChangeEntryAndExitTypeStatusImpossible.Message, documentType.Name));
                returnValue.Result = false;
                return returnValue;
            }

            var sqlParam = AppTools.GetDictionary(documentType);

            var sqlLog = GeneralQuery.InsertLogSql("FactorTypes", "Code", null, "Edit",
                TextManager.GetInstance().EditDocumentType, "@Code", sqlParam);

            var sqlCommand = SaleQuery.UpdateDocumentTypeSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_DocumentType_EditSuccessfully, documentType.Name));
            returnValue.ReturnValue = documentType.Code.ToString();

            return returnValue;
        }

        /// <summary>
        /// Deletes a document type after four guards in order: the branch check, its stored parent
        /// is not TransferOutStore, no Factor row uses it, and no Sl_LinkTaxFacorType row links to
        /// it.
        /// </summary>
        public async static Task<ResultModel> DeleteDocumentTypeAsync(long documentTypeCode)
        {
            var returnValue = GeneralServices.ValidationBranch();

            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = new {Code = documentTypeCode}.GetDictionary();

            // Here the stored CodeMoadel is read from the database, whereas the update path
            // compares the incoming ParentCode.
            var result =
                (await DataAccess.GetSqlResultAsync(GetConnection(),
                    "SELECT CodeMoadel FROM FactorTypes WHERE Code = @Code", sqlParam)).ToLong(-1);

            // The refusal reuses the DocumentType_EditImpossible message, which the update path
            // also uses.
            if (result == EnumManager.DocumentTypeParentCode.TransferOutStore.ToInt(-1))
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentType_EditImpossible.Message);
                returnValue.Result = false;
                return returnValue;
            }

            result =
                (await DataAccess.GetSqlResultAsync(GetConnection(),
                    "SELECT COUNT(*) FROM Factor WHERE state = @Code", sqlParam)).ToLong(-1);

            if (result > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentTypeCode_HasDocument_DeleteImpossible.Message, documentTypeCode));
                returnValue.Result = false;
                return returnValue;
            }

            // Value-added-tax links are checked last. A type used by both documents and tax links
            // reports only the document message.
            result =
                (await DataAccess.GetSqlResultAsync(GetConnection(),
                    "SELECT COUNT(*) FROM Sl_LinkTaxFacorType WHERE CodeFactorType = @Code", sqlParam)).ToLong(-1);

            if (result > 0)
            {
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_DocumentTypeCode_UsedInAddedValueDefinition_DeleteImpossible.Message, documentTypeCode));
                returnValue.Result = false;
                return returnValue;
            }

            var sqlLog = GeneralQuery.InsertLogSql("FactorTypes", "Code", null, "Del",
                TextManager.GetInstance().DeleteDocumentType, "@Code", sqlParam);

            var sqlCommand = SaleQuery.DeleteDocumentTypeSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_DocumentTypeCode_DeleteSuccessfully, documentTypeCode));

            return returnValue;
        }

        public async static Task<List<DocumentTypeModel>> GetDocumentTypeListAsync(EnumManager.DocumentTypeState? state = null, string filter = null, string sort = null, int pageNo = -1)
        {
            var sqlcommand = SaleQuery.GetDocumentTypeListSql(state);

            var result = await DataAccess.GetTempDataSetAsync<DocumentTypeModel>(GetConnection(), sqlcommand, pageNo, sort, filter);

            // ParentName is passed through GeneralServices.TranslateData after the query and
            // before the list is returned.
            result = GeneralServices.TranslateData(result, new[] { "ParentName" });

            return result;
        }

        /// <summary>
        /// This lighter list returns only code/name view models and skips the translation step the
        /// full list applies.
        /// </summary>
        public async static Task<List<CodeNameViewModel>> GetDocumentTypeLiteListAsync(EnumManager.DocumentTypeState? state, string filter, string sort, int pageNo)
        {
            var sqlcommand = SaleQuery.GetDocumentTypeLiteListSql(state);

            var result = await DataAccess.GetTempDataSetAsync<CodeNameViewModel>(GetConnection(), sqlcommand, pageNo, sort, filter);

            return result;
        }

        public async static Task<List<DocumentTypeParentModel>> GetDocumentTypeParentListAsync(bool isSaleDocument)
        {
            var sqlCommand = SaleQuery.GetDocumentTypeParentListSql(isSaleDocument);

            var result = await DataAccess.GetTempDataSetAsync<DocumentTypeParentModel>(GetConnection(), sqlCommand);

            // Only the Name column of the parent list is passed to TranslateData.
            result = GeneralServices.TranslateData(result, new[] { "Name" });

            return result;
        }

        /// <summary>
        /// Returns the lowest Code among FactorTypes rows with the given CodeMoadel, defaulting to
        /// the Sale parent. The long is written into the SQL text, so no parameters are passed. An
        /// optional connection is handed to GetConnection.
        /// </summary>
        public async static Task<long> GetTopDocumentTypeAsync(long parentCode = (long)EnumManager.DocumentTypeParentCode.Sale, SqlConnection connection = null)
        {
            var result =
                (await DataAccess.GetSqlResultAsync(GetConnection(connection),
                    $"SELECT TOP 1 Code FROM FactorTypes WHERE CodeMoadel = {parentCode} ORDER BY Code ", null)).ToLong(-1);

            return result;
        }

        /// <summary>
        /// Saves a whole price list in one transactional command. An empty list is rejected before
        /// any SQL is built, with the EnterPriceList error.
        /// </summary>
        public async static Task<ResultModel> SavePriceListAsync(List<PriceParamModel> priceList)
        {
            var returnValue = new ResultModel();

            if (priceList.Count == 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterPriceList.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // The SQL text and its parameters are both built from the same list, so the list must
            // not change between the two calls.
            var sqlCommand = SaleQuery.SavePriceListSql(priceList);

            // The values go as numbered parameters, one set per price in the list.
            await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, SaleQuery.SavePriceListParam(priceList));

            // No log SQL is appended here, unlike the other writes, and ReturnValue stays unset.
            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertPriceListWasSuccessful);

            return returnValue;
        }
    }
}
