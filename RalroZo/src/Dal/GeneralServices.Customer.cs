using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Transactions;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
    public static partial class GeneralServices
    {
        #region CustomerGroup

        /// <summary>
        /// بدست آوردن لیست گروه های طرف حساب
        /// </summary>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        public static async Task<List<CustomerGroupModel>> GetCustomerGroupListAsync(string filter = "", string sort = "", int pageNo = -1)
        {
            filter = AppTools.GetCriteriaFromGrid(filter);
            sort = AppTools.GetGridSort(sort, "Code");
            string sqlCommand = GeneralQuery.GetCustomerGroupListSql();

            var result = await DataAccess.GetTempDataSetAsync<CustomerGroupModel>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter);

            return result;
        }

        /// <summary>
        /// درج گروه طرف حساب جدید
        /// </summary>
        /// <param name="customerGroup">گروه طرف حساب؛ کد صفر یا منفی یعنی کد بعدی</param>
        /// <returns>کد گروه جدید در ReturnValue</returns>
        public static async Task<ResultModel> InsertCustomerGroupAsync(CustomerGroupModel customerGroup)
        {
            var returnValue = await ValidationCustomerGroupAsync(customerGroup, EnumManager.OperationMode.Insert);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = customerGroup.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("Th_TarafHGroups", "Code", null, "Ins",
                TextManager.GetInstance().InsertCustomerGroup + ": " + customerGroup.Name, "@MaxCode", sqlParam);

            var sqlCommand = GeneralQuery.InsertCustomerGroupSql() + sqlLog;

            var code = (await DataAccess.GetSqlResultWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

            returnValue.FinalMessage.Add(TextManager.GetInstance().InsertCustomerGroupOperationWasSuccessful);
            returnValue.ReturnValue = code.ToString();

            return returnValue;
        }

        /// <summary>
        /// ویرایش گروه طرف حساب
        /// </summary>
        /// <param name="customerGroup">گروه طرف حساب</param>
        public static async Task<ResultModel> UpdateCustomerGroupAsync(CustomerGroupModel customerGroup)
        {
            var returnValue = await ValidationCustomerGroupAsync(customerGroup, EnumManager.OperationMode.Update);
            if (returnValue.Result.Not())
                return returnValue;

            var sqlParam = customerGroup.GetDictionary();

            var sqlLog = GeneralQuery.InsertLogSql("Th_TarafHGroups", "Code", null, "Edit",
                TextManager.GetInstance().EditCustomerGroup + ": " + customerGroup.Name, "@Code", sqlParam);

            var sqlCommand = GeneralQuery.UpdateCustomerGroupSql() + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().EditCustomerGroupOperationWasSuccessful);
            returnValue.ReturnValue = customerGroup.Code.ToString();

            return returnValue;
        }

        /// <summary>
        /// حذف گروه طرف حساب
        /// </summary>
        /// <param name="customerGroupCode">کد گروه طرف حساب</param>
        public static async Task<ResultModel> DeleteCorrespondentGroupAsync(long customerGroupCode)
        {
            var returnValue = new ResultModel();

            if (customerGroupCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CustomerGroupCodeNotEntered.Message);
                return returnValue;
            }

            var sqlParam = new { Code = customerGroupCode }.GetDictionary();

            // A group that any customer still belongs to stays.
            var count = (await DataAccess.GetSqlResultAsync(BaseService.GetConnection(),
                " SELECT COUNT(*) FROM TarafH WHERE CodeGrp = @Code ", sqlParam)).ToLong(-1);
            if (count > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CustomerGroupHasAlreadyUse_DeleteImpossible.Message);
                return returnValue;
            }

            var sqlLog = GeneralQuery.InsertLogSql("Th_TarafHGroups", "Code", null, "Del",
                TextManager.GetInstance().DeleteCustomerGroup, "@Code", sqlParam);

            var sqlCommand = " DELETE Th_TarafHGroups WHERE Code = @Code " + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteCustomerGroupOperationWasSuccessful);
            returnValue.ReturnValue = customerGroupCode.ToString();

            return returnValue;
        }

        /// <summary>
        /// بررسی اطلاعات گروه طرف حساب پیش از ثبت
        /// </summary>
        private static async Task<ResultModel> ValidationCustomerGroupAsync(CustomerGroupModel customerGroup, EnumManager.OperationMode mode)
        {
            var returnValue = new ResultModel();

            if (mode == EnumManager.OperationMode.Update && customerGroup.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CustomerGroupCodeNotEntered.Message);
                return returnValue;
            }

            if (customerGroup.Name.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnterCustomerGroupName.Message);
                return returnValue;
            }

            string sqlCommand = @" 
                SELECT NameCount = (SELECT COUNT(*) FROM Th_TarafHGroups WHERE Name = @Name AND Code <> @Code)
                      ,CodeCount = (SELECT COUNT(*) FROM Th_TarafHGroups WHERE Code = @Code)
            ";
            var data = await DataAccess.GetTempDataSetAsync(BaseService.GetConnection(), sqlCommand,
                new { customerGroup.Name, customerGroup.Code });

            if (DataAccess.GetFieldValue(data, "NameCount").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredCustomerGroupNameIsDuplicateAndAlreadyRegisteredInSystem.Message);
                return returnValue;
            }

            // A code given on insert must be free; without one the insert takes the next code.
            if (mode == EnumManager.OperationMode.Insert && customerGroup.Code > 0 && DataAccess.GetFieldValue(data, "CodeCount").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredCustomerGroupCodeIsDuplicate.Message);
                return returnValue;
            }

            return returnValue;
        }

        #endregion

        #region Customer

        /// <summary>
        /// بدست آوردن لیست طرف حساب ها
        /// </summary>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        /// <param name="selectedCode">کد انتخاب شده</param>
        /// <param name="search">جستجو روی کد و نام</param>
        /// <param name="type">نوع طرف حساب؛ None همه</param>
        public static async Task<List<CustomerParamModel>> GetCustomerListAsync(string filter, string sort, int pageNo, string selectedCode = null,
                                                                               string search = null, EnumManager.CustomerType type = EnumManager.CustomerType.None)
        {
            sort = AppTools.GetGridSort(sort, "Code", selectedCode);
            filter = AppTools.GetCriteriaFromGrid(filter, search, null, null, "Code");

            filter += type switch
            {
                EnumManager.CustomerType.Customer => " AND IsCustomer = 1",
                EnumManager.CustomerType.Supplier => " AND IsSupplier = 1",
                EnumManager.CustomerType.Personnel => " AND IsPersonnel = 1",
                EnumManager.CustomerType.Marketer => " AND IsMarketer = 1",
                _ => ""
            };

            // The selected row is kept in a combo even when it is not of the type asked for.
            if (selectedCode.IsNotEmpty())
                filter += " OR Code = @SelectedCode";

            string sqlCommand = GeneralQuery.GetCustomerListSql();

            var result = await DataAccess.GetTempDataSetAsync<CustomerParamModel>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter,
                param: new { SelectedCode = selectedCode });

            return result;
        }

        /// <summary>
        /// بدست آوردن مشخصات طرف حساب
        /// </summary>
        /// <param name="customerCode">کد طرف حساب</param>
        public static async Task<CustomerParamModel> GetCustomerAsync(long customerCode)
        {
            string sqlCommand = GeneralQuery.GetCustomerSql();

            var result = (await DataAccess.GetTempDataSetAsync<CustomerParamModel>(BaseService.GetConnection(), sqlCommand,
                new { Code = customerCode })).FirstOrDefault();

            if (result != null)
            {
                result.HasPicThumb = result.PicThumb != null && result.PicThumb.Length > 0;
                result.FileImage = result.HasPicThumb ? Convert.ToBase64String(result.PicThumb) : null;
                result.CustomerTypeName = result.IsRealCustomer ? TextManager.GetInstance()._True : TextManager.GetInstance().Legal;
            }

            return result;
        }

        /// <summary>
        /// بدست آوردن کد حساب تفصیلی طرف حساب
        /// </summary>
        /// <param name="customerCode">کد طرف حساب</param>
        /// <returns>کد تفصیلی؛ بدون تفصیلی -1</returns>
        public static async Task<long> GetCustomerTafsilCodeAsync(long customerCode)
        {
            string sqlCommand = " SELECT Hesab_No FROM TarafH WHERE Code = @Code ";

            long result = (await DataAccess.GetSqlResultAsync(BaseService.GetConnection(), sqlCommand, new { Code = customerCode })).ToLong(-1);

            return result;
        }

        /// <summary>
        /// بدست آوردن اقلام فاکتورهای طرف حساب
        /// </summary>
        /// <param name="fromDate">از تاریخ؛ بدون تاریخ ابتدای سال مالی</param>
        /// <param name="toDate">تا تاریخ؛ بدون تاریخ انتهای سال مالی</param>
        /// <param name="tafsilCode">کد تفصیلی طرف حساب</param>
        public static async Task<List<SaleArticleLiteModel>> GetCustomerTurnoverFactorAsync(string fromDate, string toDate, long tafsilCode)
        {
            string sqlCommand = GeneralQuery.GetCustomerTurnoverFactorSql();

            var result = await DataAccess.GetTempDataSetAsync<SaleArticleLiteModel>(BaseService.GetConnection(), sqlCommand,
                GetCustomerTurnoverParam(fromDate, toDate, tafsilCode));

            return result;
        }

        /// <summary>
        /// بدست آوردن گردش های دریافت و پرداخت طرف حساب
        /// </summary>
        /// <param name="fromDate">از تاریخ؛ بدون تاریخ ابتدای سال مالی</param>
        /// <param name="toDate">تا تاریخ؛ بدون تاریخ انتهای سال مالی</param>
        /// <param name="tafsilCode">کد تفصیلی طرف حساب</param>
        public static async Task<List<TrsArticleLiteModel>> GetCustomerTurnoverTrsAsync(string fromDate, string toDate, long tafsilCode)
        {
            string sqlCommand = GeneralQuery.GetCustomerTurnoverTrsSql();

            var result = await DataAccess.GetTempDataSetAsync<TrsArticleLiteModel>(BaseService.GetConnection(), sqlCommand,
                GetCustomerTurnoverParam(fromDate, toDate, tafsilCode));

            foreach (var item in result)
                item.TrackingDateLocal = item.TrackingDate?.GetSystemDate();

            return result;
        }

        /// <summary>
        /// Empty dates stand for the bounds of the current fiscal year, as in the article turnover.
        /// </summary>
        private static object GetCustomerTurnoverParam(string fromDate, string toDate, long tafsilCode)
        {
            var loginInfo = ConstManager.LoginInfo;
            return new
            {
                Year = loginInfo.CurrentYear,
                TafsilCode = tafsilCode,
                FromDate = fromDate.IsEmpty() ? loginInfo.StartSalMali : fromDate.GetSystemDate(),
                ToDate = toDate.IsEmpty() ? loginInfo.EndSalMali : toDate.GetSystemDate()
            };
        }

        /// <summary>
        /// بررسی تکراری بودن نام، کد ملی و شماره موبایل طرف حساب
        /// </summary>
        /// <param name="name">نام</param>
        /// <param name="nationalCode">کد ملی</param>
        /// <param name="mobileNo">شماره موبایل</param>
        /// <param name="customerCode">کد طرف حساب جاری (در ویرایش)؛ این طرف حساب بررسی نمی شود</param>
        /// <returns>Result نادرست با عنوان فیلدهای تکراری در ErrorMessage</returns>
        public static async Task<ResultModel> CheckingDuplicateCustomerAsync(string name, string nationalCode, string mobileNo, long customerCode)
        {
            var returnValue = new ResultModel();

            string sqlCommand = @" 
                SELECT NameCount = CASE WHEN @Name IS NULL THEN 0 ELSE (SELECT COUNT(*) FROM TarafH WHERE Name = @Name AND Code <> @Code) END
                      ,NationalCodeCount = CASE WHEN @NationalCode IS NULL THEN 0 ELSE (SELECT COUNT(*) FROM TarafH WHERE CodeMelli = @NationalCode AND Code <> @Code) END
                      ,MobileCount = CASE WHEN @MobileNo IS NULL THEN 0 ELSE (SELECT COUNT(*) FROM TarafH WHERE MobileNo = @MobileNo AND Code <> @Code) END
            ";

            // Blank fields are not compared.
            var data = await DataAccess.GetTempDataSetAsync(BaseService.GetConnection(), sqlCommand, new
            {
                Name = name.IsEmpty() ? null : name.Trim(),
                NationalCode = nationalCode.IsEmpty() ? null : nationalCode.Trim(),
                MobileNo = mobileNo.IsEmpty() ? null : mobileNo.Trim(),
                Code = customerCode
            });

            if (DataAccess.GetFieldValue(data, "NameCount").ToLong() > 0)
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredCustomerNameIsDuplicate.Message);

            if (DataAccess.GetFieldValue(data, "NationalCodeCount").ToLong() > 0)
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredNationalCodeIsDuplicate.Message);

            if (DataAccess.GetFieldValue(data, "MobileCount").ToLong() > 0)
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredMobileIsDuplicate.Message);

            returnValue.Result = returnValue.ErrorMessage.Count == 0;

            return returnValue;
        }

        /// <summary>
        /// درج طرف حساب های جدید
        /// </summary>
        /// <param name="customerList">طرف حساب ها؛ بدون کد تفصیلی، حساب تفصیلی در گروه تفصیل طرف حساب ایجاد می شود</param>
        /// <returns>کد آخرین طرف حساب در ReturnValue</returns>
        public static async Task<ResultModel> InsertCustomerAsync(List<CorrespondentDto> customerList)
        {
            var returnValue = new ResultModel();

            // Every row is checked before anything is written, so an import fails as a whole.
            foreach (var customer in customerList)
            {
                var validation = await ValidationCustomerAsync(customer, EnumManager.OperationMode.Insert);
                if (validation.Result.Not())
                    return validation;
            }

            using (var transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            using (var connection = BaseService.GetConnection())
            {
                await connection.OpenAsync();

                foreach (var customer in customerList)
                {
                    string fullName = GetCustomerFullName(customer);

                    if (customer.TafsilInfo.Code <= 0)
                    {
                        var resultTafsil = await InsertCustomerTafsilAsync(customer, connection);
                        if (resultTafsil.Result.Not())
                            return resultTafsil;
                    }

                    // InsertCustomerSql declares @Code itself and ends with SELECT @Code; the log
                    // entry runs in the same batch and keys on it.
                    var sqlLog = GeneralQuery.InsertLogSql("TarafH", "Code", null, "Ins",
                        string.Format(TextManager.GetInstance().Format_Customer_InsertSuccessfully, fullName), "@Code");

                    var sqlCommand = GeneralQuery.InsertCustomerSql(customer) + sqlLog;

                    customer.Code = (await DataAccess.GetSqlResultAsync(connection, sqlCommand)).ToLong(-1);

                    returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_Customer_InsertSuccessfully, fullName));
                    returnValue.ReturnValue = customer.Code.ToString();
                }

                transaction.Complete();
            }

            return returnValue;
        }

        /// <summary>
        /// ویرایش طرف حساب
        /// </summary>
        /// <param name="customer">طرف حساب</param>
        public static async Task<ResultModel> UpdateCustomerAsync(CorrespondentDto customer)
        {
            var returnValue = await ValidationCustomerAsync(customer, EnumManager.OperationMode.Update);
            if (returnValue.Result.Not())
                return returnValue;

            using (var transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
            using (var connection = BaseService.GetConnection())
            {
                await connection.OpenAsync();

                ResultModel resultTafsil;
                if (customer.TafsilInfo.Code <= 0)
                {
                    resultTafsil = await InsertCustomerTafsilAsync(customer, connection);
                }
                else
                {
                    // The customer's tafsil account carries its name, credit ceiling and currency.
                    // With accounting turnover, its name and currency are fixed.
                    var tafsil = new HsTafsil { Code = customer.TafsilInfo.Code };
                    await tafsil.SetChildAsync(connection);

                    string fullName = GetCustomerFullName(customer);
                    long currencyCode = customer.TafsilInfo.CodeArz <= 0 ? ConstManager.LoginInfo.BaseCurrencyCode : customer.TafsilInfo.CodeArz;

                    var turnoverCount = (await DataAccess.GetSqlResultAsync(connection,
                        " SELECT COUNT(*) FROM TblDetail WHERE Hasab_No = @TafsilCode ", new { TafsilCode = tafsil.Code })).ToLong(-1);

                    if (turnoverCount > 0 && tafsil.Name != fullName)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Name_HasAccoutingTurnover_EditNameImpossible.Message, tafsil.Id));
                        return returnValue;
                    }

                    if (turnoverCount > 0 && tafsil.CodeArz != currencyCode)
                    {
                        returnValue.Result = false;
                        returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_Id_HasAccoutingTurnover_EditCurrencyImpossible.Message, tafsil.Id));
                        return returnValue;
                    }

                    tafsil.MainId = tafsil.Id;
                    tafsil.Name = fullName;
                    tafsil.MaxDebit = customer.TafsilInfo.MaxDebit;
                    tafsil.CodeArz = currencyCode;

                    resultTafsil = await AccountingServices.UpdateTafsilServiceAsync(tafsil, connection);
                }

                if (resultTafsil.Result.Not())
                    return resultTafsil;

                var sqlParam = customer.GetDictionary();
                sqlParam.Add("TafsilGroupCode", customer.TafsilInfo.CodeTafsilGroup);
                sqlParam.Add("TafsilCode", customer.TafsilInfo.Code);
                sqlParam.Add("CustomerGroupCode", customer.CustomerGroup.Code);

                var sqlLog = GeneralQuery.InsertLogSql("TarafH", "Code", null, "Edit",
                    string.Format(TextManager.GetInstance().Format_CustomerWithCode_Edit, customer.Code), "@Code", sqlParam);

                var sqlCommand = GeneralQuery.UpdateCustomerSql() + sqlLog;

                await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);

                transaction.Complete();
            }

            returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance().Format_CustomerWithCode_Edit, customer.Code));
            returnValue.ReturnValue = customer.Code.ToString();

            return returnValue;
        }

        /// <summary>
        /// حذف طرف حساب
        /// </summary>
        /// <param name="customerCode">کد طرف حساب</param>
        public static async Task<ResultModel> DeleteCustomerAsync(long customerCode)
        {
            var returnValue = new ResultModel();

            if (customerCode <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CustomerCodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            string sqlCommand = @" 
                SELECT TafsilCode = (SELECT Hesab_No FROM TarafH WHERE Code = @CustomerCode)
                      ,FactorCount = (SELECT COUNT(*) FROM Factor WHERE Code_Tarafh = @CustomerCode)
                      ,MarketerCount = (SELECT COUNT(*) FROM Factor WHERE BazarYab = @CustomerCode)
                      ,ChequeCount = (SELECT COUNT(*) FROM CHAK WHERE Code_TarafH = @CustomerCode)
                      ,TreasuryCount = (SELECT COUNT(*) FROM Trs_Rizsanad WHERE CodeTarafHesab = @CustomerCode)
                      ,FunderCount = (SELECT COUNT(*) FROM KHZ_Tankhahdar WHERE Code_TarafH = @CustomerCode)
                      ,DefaultCustomer = dbo.Fn_Gn_GetKeyValue(N'DefaultCustomer', N'Public')
                      ,UserCount = (SELECT COUNT(*) FROM LUsers WHERE CodeTarafH = @CustomerCode)
            ";
            var data = await DataAccess.GetTempDataSetAsync(BaseService.GetConnection(), sqlCommand, new { CustomerCode = customerCode });

            // A customer still used anywhere stays; the first use found is reported.
            string errorMessage = null;
            if (DataAccess.GetFieldValue(data, "FactorCount").ToLong() > 0)
                errorMessage = ErrorManager.GetInstance().CustomerCodeUsedInInvoices_DeleteImpossible.Message;
            else if (DataAccess.GetFieldValue(data, "MarketerCount").ToLong() > 0)
                errorMessage = ErrorManager.GetInstance().CantDeleteCustomerForMarketer.Message;
            else if (DataAccess.GetFieldValue(data, "ChequeCount").ToLong() > 0)
                errorMessage = ErrorManager.GetInstance().CustomerCodeUsedInIssuedChecks_DeleteImpossible.Message;
            else if (DataAccess.GetFieldValue(data, "TreasuryCount").ToLong() > 0)
                errorMessage = ErrorManager.GetInstance().CustomerItCirculatesInReceivePaymentSystem_DeleteImpossible.Message;
            else if (DataAccess.GetFieldValue(data, "FunderCount").ToLong() > 0)
                errorMessage = ErrorManager.GetInstance().CustomerUsedInFunderSystem_DeleteImpossible.Message;
            else if (DataAccess.GetFieldValue(data, "DefaultCustomer").ToLong(-1) == customerCode)
                errorMessage = ErrorManager.GetInstance().CustomerSetAsDefaultClient_DeleteImpossible.Message;
            else if (DataAccess.GetFieldValue(data, "UserCount").ToLong() > 0)
                errorMessage = ErrorManager.GetInstance().CustomerUsedInUserDefinition_DeleteImpossible.Message;

            if (errorMessage != null)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(errorMessage);
                return returnValue;
            }

            // The customer's tafsil account goes with it unless it has accounting turnover.
            long tafsilCode = DataAccess.GetFieldValue(data, "TafsilCode").ToLong(-1);
            var sqlParam = new { CustomerCode = customerCode, TafsilCode = tafsilCode }.GetDictionary();

            bool hasTafsilTurnover = tafsilCode > 0 && (await DataAccess.GetSqlResultAsync(BaseService.GetConnection(),
                " SELECT COUNT(*) FROM TblDetail WHERE Hasab_No = @TafsilCode ", sqlParam)).ToLong(-1) != 0;

            var sqlLog = GeneralQuery.InsertLogSql("TarafH", "Code", null, "Del",
                TextManager.GetInstance().DeleteCustomer, "@CustomerCode", sqlParam);

            sqlCommand = GeneralQuery.DeleteCustomerSql(tafsilCode, hasTafsilTurnover) + sqlLog;

            await DataAccess.ExecuteCommandWithTranAsync(BaseService.GetConnection(), sqlCommand, sqlParam);

            returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteCustomerWasSuccessful);
            returnValue.ReturnValue = customerCode.ToString();

            return returnValue;
        }

        /// <summary>
        /// بررسی اطلاعات طرف حساب پیش از ثبت
        /// </summary>
        private static async Task<ResultModel> ValidationCustomerAsync(CorrespondentDto customer, EnumManager.OperationMode mode)
        {
            var returnValue = new ResultModel();

            if (mode == EnumManager.OperationMode.Update && customer.Code <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CustomerCodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            if (customer.Name.IsEmpty())
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PleaseEnterCustomerNameCorrectly.Message);
                return returnValue;
            }

            // Without a tafsil account one is made in the customer's tafsil group, so one of the
            // two is needed.
            if (customer.TafsilInfo.Code <= 0 && customer.TafsilInfo.CodeTafsilGroup <= 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TafsilGroupCodeNotEnteredCorrectly.Message);
                return returnValue;
            }

            string sqlCommand = @" 
                SELECT GroupCount = (SELECT COUNT(*) FROM Th_TarafHGroups WHERE Code = @CustomerGroupCode)
                      ,CustomerCount = (SELECT COUNT(*) FROM TarafH WHERE Code = @Code)
            ";
            var data = await DataAccess.GetTempDataSetAsync(BaseService.GetConnection(), sqlCommand,
                new { CustomerGroupCode = customer.CustomerGroup.Code, customer.Code });

            if (customer.CustomerGroup.Code > 0 && DataAccess.GetFieldValue(data, "GroupCount").ToLong() == 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EnteredCustomerCodeNotExistInCustomerGroupList.Message);
                return returnValue;
            }

            // A code given on insert must be free; without one the insert takes the next code.
            if (mode == EnumManager.OperationMode.Insert && customer.Code > 0 && DataAccess.GetFieldValue(data, "CustomerCount").ToLong() > 0)
            {
                returnValue.Result = false;
                returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_CustomerCode_AlreadyRegisteredToCustomerList.Message, customer.Code));
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// ایجاد حساب تفصیلی طرف حساب در گروه تفصیل آن
        /// </summary>
        private static async Task<ResultModel> InsertCustomerTafsilAsync(CorrespondentDto customer, SqlConnection connection)
        {
            // The next id of the group is taken on the open connection, so customers imported together
            // get one id after the other.
            long tafsilId = (await DataAccess.GetSqlResultAsync(connection, " SELECT Code = dbo.newfield('TblTafzili', 0, @TafsilGroupCode) ",
                new { TafsilGroupCode = customer.TafsilInfo.CodeTafsilGroup })).ToLong(-1);

            var tafsil = new HsTafsil
            {
                Id = tafsilId,
                Name = GetCustomerFullName(customer),
                CodeTafsilGroup = customer.TafsilInfo.CodeTafsilGroup,
                CodeArz = customer.TafsilInfo.CodeArz,
                MaxDebit = customer.TafsilInfo.MaxDebit
            };

            var result = await AccountingServices.InsertTafsilServiceAsync(tafsil, connection);
            if (result.Result)
                customer.TafsilInfo.Code = tafsil.Code;

            return result;
        }

        /// <summary>
        /// Name followed by the family name, as InsertCustomerSql stores it in TarafH.Name.
        /// </summary>
        private static string GetCustomerFullName(CorrespondentDto customer)
        {
            return customer.Name + (customer.FamilyName.IsNotEmpty() ? " " + customer.FamilyName : "");
        }

        #endregion

        #region PriceList

        /// <summary>
        /// بدست آوردن عنوان لیست های قیمت (0 قیمت اصلی، 1 تا 6 لیست های قیمت طرف حساب)
        /// </summary>
        /// <param name="customerCode">کد طرف حساب؛ بزرگتر از صفر فقط لیست های قیمت این طرف حساب</param>
        /// <param name="search">جستجو</param>
        /// <param name="filter">فیلتر</param>
        /// <param name="sort">مرتب سازی</param>
        /// <param name="pageNo">شماره صفحه</param>
        /// <param name="selectedCode">کد انتخاب شده</param>
        /// <returns>بدون طرف حساب هفت ردیف به ترتیب کد، که کد هر ردیف همان اندیس آن است</returns>
        public static async Task<List<PriceHeader>> GetCustomerPriceListAsync(long customerCode = -1, string search = "", string filter = "",
                                                                             string sort = "", int pageNo = -1, string selectedCode = "")
        {
            // The captions and the required flags are configuration keys PriceListName{n} and
            // PriceListRequire{n}; an empty caption shows the default name of the list.
            var sqlParam = new Dictionary<string, object>();
            var sbValues = new StringBuilder();
            for (int i = 0; i <= 6; i++)
            {
                sbValues.Append((i > 0 ? "," : "") + $"({i}, @DefaultName{i})");
                sqlParam.Add("DefaultName" + i, i == 0 ? TextManager.GetInstance().SalePrice : TextManager.GetInstance().PriceList + " " + i);
            }

            string sqlCommand = $@" 
                SELECT Code = T.Code
                      ,Name = ISNULL(NULLIF(dbo.Fn_Gn_GetKeyValue(N'PriceListName' + CAST(T.Code AS nvarchar(2)), N'Public'), ''), T.DefaultName)
                      ,IsRequire = CAST(CASE WHEN dbo.Fn_Gn_GetKeyValue(N'PriceListRequire' + CAST(T.Code AS nvarchar(2)), N'Public') = N'1' THEN 1 ELSE 0 END AS bit)
                  FROM (VALUES {sbValues}) T(Code, DefaultName)
            ";

            if (customerCode > 0)
            {
                // "0,1,3": the main price and the lists the customer has.
                string priceLists = (await DataAccess.GetSqlResultAsync(BaseService.GetConnection(), GeneralQuery.GetCustomerPriceListsSql(customerCode))).ToStringEmpty();
                var codeList = priceLists.Split(',').Where(x => x.IsNumeric()).Select(x => x.ToInt()).ToList();
                if (codeList.Count == 0)
                    codeList.Add(0);

                sqlCommand += " WHERE T.Code IN @CodeList ";
                sqlParam.Add("CodeList", codeList);
            }

            filter = AppTools.GetCriteriaFromGrid(filter, search, selectedCode, null, "Code");
            sort = AppTools.GetGridSort(sort, "Code", selectedCode);

            var result = await DataAccess.GetTempDataSetAsync<PriceHeader>(BaseService.GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

            return result;
        }

        #endregion
    }
}
