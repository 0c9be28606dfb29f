/*
 * Validates sale-related definition records (units, product groups, shopping centers, document
 * types, taxes, store handling) and builds the SQL that copies a sale or store document into the
 * recycle bin. Each validator fills a ResultModel: on the first failed rule it adds one message
 * from ErrorManager, sets Result to false and returns, so a caller never gets more than one
 * message. The async validators first call GeneralServices.ValidationBranch and pass its result
 * back unchanged if it fails, then run COUNT queries through DataAccess.GetSqlResultAsync on a
 * connection from GetConnection. RecycleDocument does not touch the database; it fills the
 * caller's parameter dictionary and returns SQL text that only works when run with that same
 * dictionary.
 */
using RalroZo.Models;
using RalroZo.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Utils;

namespace RalroZo.Dal
{
    public partial class SaleServices : BaseService
    {
        /// <summary>
        /// Checks the arguments only, with no database lookup: a store code of zero or below fails
        /// before the product list is looked at. productCodes must not be null, since its Count is
        /// read directly. On success the new ResultModel is returned as constructed, without Result
        /// being set here.
        /// </summary>
        private static ResultModel ValidationProductsValidInStore(long storeCode, List<long> productCodes)
        {
            var result = new ResultModel();

            if (storeCode <= 0)
            {
                result.ErrorMessage.Add(ErrorManager.GetInstance().StoreNotSelected.Message);
                result.Result = false;
                return result;
            }

            if (productCodes.Count == 0)
            {
                result.ErrorMessage.Add(ErrorManager.GetInstance().ProductNotSelected.Message);
                result.Result = false;
                return result;
            }

            return result;
        }

        private static async Task<ResultModel> ValidationUnitAsync(UnitParamModel unit)
        {
            // The branch check comes first, and its ResultModel is reused, so any later message is
            // added to the object it returned.
            var returnValue = GeneralServices.ValidationBranch();
            if (returnValue.Result.Not())
                return returnValue;

            if (unit.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UnitNameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Code <> @Code leaves the unit's own row out of the count, so saving a unit under its
            // current name passes. Example: unit Code 5 named "Box" while row Code 7 is also "Box"
            // gives a count of 1, which is rejected as a duplicate.
            string sqlCommand = @"
                SELECT COUNT(*) 
                  FROM Kala_Unit 
                 WHERE Name = @Name 
                   AND Code <> @Code 
            ";
            long unitCount = (await DataAccess
                .GetSqlResultAsync(
                    GetConnection(),
                    sqlCommand,
                    new { unit.Name, unit.Code })).ToLong();
            if (unitCount > 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().UnitNameIsDuplicate.Message);
                returnValue.Result = false;
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Runs the shared checks (name, then Id) in both modes, plus a code-existence check for
        /// Update and code, parent and depth checks for Insert. Result is set to true only when
        /// every check passes.
        /// </summary>
        private static async Task<ResultModel> ValidationProductGroupAsync(ProductGroupParamModel productGroup, EnumManager.OperationMode mode)
        {
            var returnValue = GeneralServices.ValidationBranch();
            if (returnValue.Result.Not())
                return returnValue;

            if (productGroup.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupNameNotEnteredCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Names are compared after trimming on both sides and only among groups with the same
            // parent. A ParentCode of zero or below means a root group, so the filter becomes IS
            // NULL, because = would never match a NULL. Example: "Tools " matches a stored "
            // Tools" under the same parent.
            long result = (await DataAccess.GetSqlResultAsync(
                GetConnection(),
                "SELECT COUNT(*) FROM kala_Grp WHERE LTRIM(RTRIM(name)) = @Name AND Code <> @Code AND ParentCode " + (productGroup.ParentCode.ToLong() <= 0 ? "IS NULL" : "= @ParentCode"),
                new { productGroup.Code, Name = productGroup.Name.Trim(), productGroup.ParentCode })).ToLong();
            if (result > 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupNameIsDuplicateAlreadyRegisteredInSystem.Message);
                returnValue.Result = false;
                return returnValue;
            }

            // Counts rows with exactly this Code. The count is reused by the Update branch (must
            // exist) and the Insert branch (must not exist).
            result = (await DataAccess.GetSqlResultAsync(
                GetConnection(),
                "SELECT COUNT(*) FROM kala_Grp WHERE Code = @Code",
                new { productGroup.Code })).ToLong();

            if (mode == EnumManager.OperationMode.Update)
            {
                if (result <= 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupCodeNotValid.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            string sqlCommand;
            if (mode == EnumManager.OperationMode.Insert)
            {
                // An Insert with a code of zero or below skips the duplicate-code check. Only a
                // positive code that already exists is rejected.
                if (productGroup.Code > 0 && result > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupCodeIsDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }

                // The parent checks run only when a parent is given. They require, in this order,
                // that the parent exists with a non-null Id, holds no products, and is not too
                // deep.
                if (productGroup.ParentCode.ToLong() > 0)
                {
                    sqlCommand = $@"
                        SELECT COUNT(*) 
                          FROM Kala_Grp 
                         WHERE Code = {productGroup.ParentCode}
                           AND Id IS NOT NULL
                    ";

                    long count = (await DataAccess
                        .GetSqlResultAsync(GetConnection(), sqlCommand, null))
                        .ToLong();

                    if (count <= 0)
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupNotFound.Message);
                        returnValue.Result = false;
                        return returnValue;
                    }

                    // A group that already holds products in Kala cannot also receive a child
                    // group.
                    sqlCommand = $@"
                        SELECT COUNT(*) 
                          FROM Kala 
                         WHERE ParentCode = {productGroup.ParentCode}
                    ";

                    count = (await DataAccess
                        .GetSqlResultAsync(GetConnection(), sqlCommand, null))
                        .ToLong();

                    if (count > 0)
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupHasProduct.Message);
                        returnValue.Result = false;
                        return returnValue;
                    }

                    // Looks up the great-grandparent of the new group. A value above zero means
                    // the chosen parent is already on the third level, so the new group would sit
                    // on a fourth level, which is rejected.
                    sqlCommand = $@"
                        SELECT T2.ParentCode 
                          FROM Kala_Grp T1
                          LEFT JOIN Kala_Grp T2 ON T2.Code = T1.ParentCode
                         WHERE T1.Code = {productGroup.ParentCode} 
                           AND T1.ParentCode IS NOT NULL
                    ";

                    long parentCode = (await DataAccess
                        .GetSqlResultAsync(GetConnection(), sqlCommand, null))
                        .ToLong();
                    // Worked case: parent 30 under 20 under root 10 returns 10, so the insert is
                    // rejected. Parent 20 under root 10 returns the NULL ParentCode of 10, which
                    // is allowed. A root parent matches no row because of T1.ParentCode IS NOT
                    // NULL.
                    if (parentCode > 0)
                    {
                        returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupMoreLevel.Message);
                        returnValue.Result = false;
                        return returnValue;
                    }
                }
            }

            // The Id must be unique among siblings under the same parent, excluding the group's
            // own Code. An empty Id skips the check.
            if (productGroup.Id.IsNotEmpty())
            {
                sqlCommand = @"
                    SELECT COUNT(*) 
                      FROM Kala_Grp 
                     WHERE Code <> @Code
                       AND Id = @Id
                       AND ParentCode " + (productGroup.ParentCode.ToLong() <= 0 ? "IS NULL" : " = @ParentCode") + @"
                ";

                var sqlParam = new
                {
                    productGroup.Code,
                    productGroup.Id,
                    productGroup.ParentCode
                };

                long count = (await DataAccess.GetSqlResultAsync(
                    GetConnection(), sqlCommand, sqlParam))
                    .ToLong();
                if (count > 0)
                {
                    returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ProductGroupIdDuplicate.Message);
                    returnValue.Result = false;
                    return returnValue;
                }
            }

            returnValue.Result = true;
            return returnValue;
        }

        /// <summary>
        /// The only rule is a non-empty name. There is no branch check and no database lookup,
        /// unlike the async validators.
        /// </summary>
        private static ResultModel ValidationShoppingCenter(ShoppingCenterParamModel shoppingCenter)
        {
            var result = new ResultModel();

            if (shoppingCenter.Name.IsEmpty())
            {
                result.ErrorMessage.Add(ErrorManager.GetInstance().ShoppingCenterCodeNotEnteredCorrectly.Message);
                result.Result = false;
                return result;
            }

            result.Result = true;
            return result;
        }

        /// <summary>
        /// Rules in order: branch, name present, name at most 30 characters, optional summary at
        /// most 100 characters, then a parent code that exists in the v_MoadelBaFactorTypes view.
        /// Example: a 31-character name fails before any query runs.
        /// </summary>
        private static async Task<ResultModel> ValidationDocumentTypeAsync(DocumentTypeParamModel documentType)
        {
            var returnValue = GeneralServices.ValidationBranch();
            if (returnValue.Result.Not())
                return returnValue;

            if (documentType.Name.IsEmpty())
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentTypeNameNotEntered.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (documentType.Name.Length > 30)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NumberOfLettersEnteredForDocumentTypeNameExceeded.Message);
                returnValue.Result = false;
                return returnValue;
            }

            if (documentType.Summery.IsNotEmpty() && documentType.Summery.Length > 100)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().NumberOfLettersEnteredForDocumentTypeSummeryExceeded.Message);
                returnValue.Result = false;
                return returnValue;
            }

            string sqlCommand = @"SELECT COUNT(*) FROM v_MoadelBaFactorTypes WHERE Code = @ParentCode";
            var sqlParam = new
            {
                documentType.ParentCode
            };

            long result = (await DataAccess
                .GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam))
                .ToLong();
            // A count of zero means ParentCode matches no Code in the view, including when no
            // parent was chosen.
            if (result <= 0)
            {
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EquivalentDocumentTypeCodeNotSelectedCorrectly.Message);
                returnValue.Result = false;
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// Needs a name on tax.Tax and at least one detail row. The loop stops at the first row
        /// with no FromDateLocal, so later rows are not examined.
        /// </summary>
        private static ResultModel ValidationTax(TaxViewModel tax)
        {
            var result = new ResultModel();

            if (tax.Tax.Name.IsEmpty())
            {
                result.Result = false;
                result.ErrorMessage.Add(ErrorManager.GetInstance().ValueAddedNotEnteredCorrectly.Message);
                return result;
            }

            if (tax.TaxDetailList.Count == 0)
            {
                result.Result = false;
                result.ErrorMessage.Add(ErrorManager.GetInstance().ThereIsNoValidRowToRegister.Message);
                return result;
            }

            foreach (var item in tax.TaxDetailList)
            {
                if (item.FromDateLocal.IsEmpty())
                {
                    result.Result = false;
                    result.ErrorMessage.Add(ErrorManager.GetInstance().ValidityDateNotEnteredCorrectly.Message);
                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks name, store, handling user, start date and product list in that order. Only the
        /// first failure is reported.
        /// </summary>
        private static ResultModel ValidationStoreHandling(StoreHandlingParamModel model)
        {
            var returnValue = new ResultModel();

            if (model.Name.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EmptyStoreHandlingName.Message);
                return returnValue;
            }

            if (model.StoreCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterStoreNameCorrectly.Message);
                return returnValue;
            }

            if (model.HandlingUserCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EmptyStoreHandlingUserCode.Message);
                return returnValue;
            }

            if (model.StartDateLocal.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EmptyStoreHandlingStartDate.Message);
                return returnValue;
            }

            // A null product list is treated like an empty one through the null-conditional
            // operator, so both are rejected.
            if ((model.ProductList?.Count ?? 0) == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EmptyStoreHandlingProductList.Message);
                return returnValue;
            }

            return returnValue;

        }

        private static string RecycleDocument(SaleDocumentModel document, List<TrsDocumentArticleModel> trsArticle, long documentTypeParentCode, Dictionary<string, object> parameters = null)
        {
            if (parameters == null)
                throw new System.Exception("Log parameters is not defined");

            string documentJson = JsonConvert.SerializeObject(document);
            byte[] docuemntBuffer = System.Text.Encoding.UTF8.GetBytes(documentJson);

            string trsJson = JsonConvert.SerializeObject(trsArticle);
            byte[] trsBuffer = System.Text.Encoding.UTF8.GetBytes(trsJson);

            var list = ConstManager.DocumentTypeParentList().Where(x => x.IsSaleDocument).Select(x => x.Code).ToList();
            // A documentTypeParentCode found among the codes flagged IsSaleDocument files the
            // entry as "SaleFactor". Every other code, including unknown ones, gets "StoreFactor".
            string recGroupName = (list.Contains(documentTypeParentCode) ? "SaleFactor" : "StoreFactor");

            // Dictionary.Add throws if a key is already present, so the dictionary passed in must
            // not already contain any of these five keys.
            parameters.Add("RecGroupName", recGroupName);
            // The key is the factor serial and year joined by a semicolon. For example, serial 15
            // and year 7 give "15;7".
            parameters.Add("RecKeyValue", document.Header.FactorSerial.ToString() + ';' + document.Header.Year.ToString());
            parameters.Add("RecDocDate", document.Header.FactorDate);
            parameters.Add("RecDocumentImage", docuemntBuffer);
            parameters.Add("RecTrsImage", trsBuffer);

            // The new Code is one above the current maximum, or 1 when the table is empty because
            // ISNULL turns the missing maximum into 0. RecycleDateM takes the database server's
            // clock. The user name and branch code are written into the text, not passed as
            // parameters.
            string sqlCommand = $@" 
                INSERT INTO Gn_Recycle_Bin
                           (Code
                           ,GroupName
                           ,RecycleDateM
                           ,KeyValues
                           ,UserName
                           ,DocumentDate
                           ,Codeshobeh
                           ,ImageL1
                           ,ImageL2) 
                     VALUES
                           ((SELECT ISNULL(MAX(Code),0)+1 FROM GN_RECYCLE_BIN)
                          ,@RecGroupName
                          ,GETDATE()
                          ,@RecKeyValue
                          ,{ConstManager.LoginInfo.UserName.QuotedNullIf("null")}
                          ,@RecDocDate
                          ,{ConstManager.LoginInfo.BranchCode.NullIf("null")}
                          ,@RecDocumentImage
                          ,@RecTrsImage)
            ";

            return sqlCommand;
        }
    }
}
