/*
 * Payroll data access: most write methods validate their input, take SQL text from SalaryQuery or
 * build it inline, run it through DataAccess on a connection from GetConnection, and return a
 * ResultModel whose ReturnValue carries the affected code and whose message lists carry outcomes
 * or errors. Revenue (work-record) rows make a spreadsheet round trip: a sample workbook gets
 * headers built from wage factor names, and an uploaded workbook is matched back to wage factors
 * by those same headers before its rows are saved. Summary forms gather wage receipts and feed
 * several exports: an insurance disk built by an external console executable, monthly tax text
 * files, bank transfer files, and an accounting document posted inside a transaction. Private
 * validators at the end gate many of the insert, update and delete methods, and all of them use
 * the same early-return ResultModel pattern.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalroZo.Models;
using RalroZo.Utils;
using Newtonsoft.Json;
using Utils;
using static RalroZo.Utils.EnumManager;
using System.Reflection;
using Ionic.Zip;
using System.Xml.Linq;
using System.Diagnostics;
using ObvoMex.Utils;
using System.Threading.Tasks;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Transactions;

namespace RalroZo.Dal
{
	/// <summary>
	/// No fields are declared, so the database is the only state the methods share; each method
	/// that touches the database gets its connection through GetConnection.
	/// </summary>
	public class SalaryServices : BaseService
	{
		
			#region Revenue

			/// <summary>
			/// Validation as a new row also checks for an existing row with the same type,
			/// personnel, year-month and workshop; only then does the insert run, and its scalar
			/// result is returned as text in ReturnValue.
			/// </summary>
			public static async Task<ResultModel> InsertRevenueAsync(HD_Revenue model)
			{
				ResultModel returnValue = await RevenueValidationAsync(model, true);

				if (!returnValue.Result)
				{
					return returnValue;
				}

				var sqlCommand = SalaryQuery.InsertRevenueSql();

				object code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, model);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Validation with isNew false skips the duplicate lookup and requires a positive Code
			/// instead. No success message is added on this path.
			/// </summary>
			public static async Task<ResultModel> UpdateRevenueAsync(HD_Revenue model)
			{
				ResultModel returnValue = await RevenueValidationAsync(model, false);

				if (!returnValue.Result)
				{
					return returnValue;
				}

				var sqlCommand = SalaryQuery.UpdateRevenueSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, model);

				return returnValue;
			}

			/// <summary>
			/// Zero or negative codes are rejected before the database is touched. The delete
			/// itself is parameterised on Code, and the code is echoed back in ReturnValue.
			/// </summary>
			public static async Task<ResultModel> DeleteRevenueAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().RevenueCodeNotEnteredCorrectly.Message);
					returnValue.Result = false;
					return returnValue;
				}

				var sqlCommand = $"DELETE FROM HD_Revenue WHERE Code = @Code";

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteRevenueWasSuccessful);
				returnValue.ReturnValue = code.ToString();


				return returnValue;
			}

			/// <summary>
			/// Builds an Excel template that lists every personnel with a non-empty CodeMoadelPer
			/// and has zero-filled columns for the chosen wage factors. The file is saved under
			/// temp_attachment in the web root and its public URL is returned. The header texts
			/// written here are the ones ImportRevenueListAsync matches, so the two methods must
			/// change together.
			/// </summary>
			public static async Task<string> GetRevenueSampleFileAsync(List<long> wageFactors)
			{
				// The file name is the first 20 characters of a new GUID with its hyphens removed,
				// plus .xlsx, so concurrent calls write distinct files.
				var path = Guid.NewGuid().ToString().Replace("-", "").Substring(0, 20) + ".xlsx";
				var fileUrl = Path.Combine(ContextManager.WebRootPath, "temp_attachment", path);

				// Loads every salary factor with an empty filter and sort and pageNo 0, passed
				// straight through to GetSalaryFactorsAsync.
				var allWageFactors = (await GetSalaryFactorsAsync(filter: "", sort: "", pageNo: 0)).ToList();

				// Keeps only the factors the caller asked for that have IsMinute, IsHour or IsDec
				// set; a requested factor with none of these flags gets no column.
				allWageFactors = allWageFactors.Where(x => (x.IsMinute || x.IsHour || (x.IsDec == true)) && wageFactors.Contains(x.Code)).ToList();

				var columnStr = "";

				// Each kept factor adds one zero column per unit flag, named LatinName plus DD,
				// HH, MM, or nothing for an amount. Example: LatinName Bonus with IsHour and
				// IsAmount set adds "BonusHH = 0,Bonus= 0". The IsNotEmpty check puts a comma only
				// between items, never before the first.
				foreach (var item in allWageFactors)
				{
					if (item.IsDay) columnStr += (columnStr.IsNotEmpty() ? "," : "") + item.LatinName + "DD = 0";

					if (item.IsHour) columnStr += (columnStr.IsNotEmpty() ? "," : "") + item.LatinName + "HH = 0";

					if (item.IsMinute) columnStr += (columnStr.IsNotEmpty() ? "," : "") + item.LatinName + "MM = 0";

					if (item.IsAmount) columnStr += (columnStr.IsNotEmpty() ? "," : "") + item.LatinName + "= 0";
				}

				// The personnel code and equivalent code come first in the SELECT. Every column
				// after position 1 is a generated factor column, and the renaming loop below
				// depends on that order.
				var sqlCommand = $@"
                SELECT PersonnelCode = Code
                      ,EquivalentCode = CodeMoadelPer
                      ,{columnStr}
                FROM Ed_Personel WHERE LEN(CodeMoadelPer)>0";


				var result = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, null);

				// The result is serialised to JSON and read back as a DataTable, so the columns
				// keep the SELECT order that the position-based renaming relies on.
				DataTable dataTable = JsonConvert.DeserializeObject<DataTable>(JsonConvert.SerializeObject(result));

				// Columns 0 and 1 get fixed Persian headers. The importer reads column 0 as the
				// personnel code and skips both columns.
				dataTable.Columns[0].ColumnName = "کد پرسنلی";

				dataTable.Columns[1].ColumnName = "کد معادل";

				// Each generated column is renamed from its LatinName form to the factor's display
				// Name, with a unit suffix for day, hour and minute columns. Each suffix has a
				// leading and trailing space and must match the importer's text exactly. Example:
				// BonusHH becomes the Bonus factor's Name followed by the hour suffix.
				for (int i = 0; i < dataTable.Columns.Count; i++)
				{
					if (i < 2) continue;

					var colName = dataTable.Columns[i].ColumnName;
					// All four lookups compare against colName, which is captured before any
					// rename, so renaming the column in one check does not change what the later
					// checks compare.
					var amountField = allWageFactors.Find(x => x.LatinName == colName);

					if (amountField != null) dataTable.Columns[i].ColumnName = amountField.Name;

					var dayField = allWageFactors.Find(x => x.LatinName + "DD" == colName);

					if (dayField != null) dataTable.Columns[i].ColumnName = dayField.Name + " روز ";

					var hourField = allWageFactors.Find(x => x.LatinName + "HH" == colName);

					if (hourField != null) dataTable.Columns[i].ColumnName = hourField.Name + " ساعت ";

					var minuteField = allWageFactors.Find(x => x.LatinName + "MM" == colName);

					if (minuteField != null) dataTable.Columns[i].ColumnName = minuteField.Name + " دقیقه ";

				}

				// ExportExcel writes to the physical path; the URL returned below points at the
				// same file through the site root.
				TeamTools.ExportExcel(dataTable, fileUrl);


				return ContextManager.GetRootUrl + "temp_attachment/" + path;

			}

			/// <summary>
			/// Turns a base64 Excel upload into unsaved HD_Revenue items, one per personnel and
			/// wage factor. YearMonth, CodeWorkShop and Code are not set here, so callers fill them
			/// in before SaveRevenueListAsync.
			/// </summary>
			public static async Task<List<HD_Revenue>> ImportRevenueListAsync(string base64file)
			{

				// Display names are first name, one space, then family name, with null parts
				// replaced by empty strings.
				var sqlCommand = @"
                SELECT Code
                      ,Name = ISNULL(Name,Space(0))+Space(1)+ISNULL(Famil,Space(0)) 
                  FROM TarafH 
                 WHERE IsPersonel =1 ";

				var allPersonnels = await DataAccess.GetTempDataSetAsync<CodeNameModel>(GetConnection(), sqlCommand, null);

				var allWageFactors = (await GetSalaryFactorsAsync(filter: "", sort: "", pageNo: 0)).ToList();

				// Uses the same flag filter as the sample file but applies it to all factors,
				// because the uploaded headers decide which factors are present.
				allWageFactors = allWageFactors.Where(x => x.IsMinute || x.IsHour || (x.IsDec == true)).ToList();

				var result = new List<HD_Revenue>();

				var dataTable = TeamTools.ImportExcel(base64file.FromBase64());


				// A row is skipped without error when its first cell does not match a known
				// personnel code, so blank or stray rows produce no items.
				for (int i = 0; i < dataTable.Rows.Count; i++)
				{
					var personnelCode = dataTable.Rows[i][0].ToLong();
					var personnel = allPersonnels.Find(x => x.Code == personnelCode);
					if (personnel == null) continue;

					// Columns 0 and 1 are the personnel and equivalent codes from the sample
					// layout, so the scan starts at index 2.
					for (int j = 0; j < dataTable.Columns.Count; j++)
					{
						if (j < 2) continue;

						var colName = dataTable.Columns[j].ColumnName;
						var colValue = dataTable.Rows[i][j].ToLong();

						// A header matches a factor by its display Name alone (an amount column)
						// or by Name plus the day, hour or minute suffix. The suffixes keep the
						// surrounding spaces exactly as GetRevenueSampleFileAsync writes them.
						var wageFactor = allWageFactors.Find(x => x.Name == colName ||
																x.Name + " روز " == colName ||
																x.Name + " ساعت " == colName ||
																x.Name + " دقیقه " == colName);

						if (wageFactor == null) continue;

						// A factor with several unit columns, such as hour and minute, is found
						// once per column. Only the first hit creates an item, because that item
						// reads all unit columns of the factor at once below.
						if (result.Any(x => x.CodeType == wageFactor.Code && x.CodePersonel == personnelCode))
						{
							continue;
						}

						long amount = 0;
						long day = 0;
						long hour = 0;
						long minute = 0;

						// Each unit is read by its header name rather than by the current column
						// index, so one item collects amount, day, hour and minute together. A
						// unit whose column is absent stays 0.
						if (dataTable.Columns[wageFactor.Name] != null) amount = dataTable.Rows[i][wageFactor.Name].ToLong();

						if (dataTable.Columns[wageFactor.Name + " روز "] != null) day = dataTable.Rows[i][wageFactor.Name + " روز "].ToLong();

						if (dataTable.Columns[wageFactor.Name + " ساعت "] != null) hour = dataTable.Rows[i][wageFactor.Name + " ساعت "].ToLong();

						if (dataTable.Columns[wageFactor.Name + " دقیقه "] != null) minute = dataTable.Rows[i][wageFactor.Name + " دقیقه "].ToLong();

						var item = new HD_Revenue
						{
							CodePersonel = personnelCode,
							NamePersonel = personnel.Name,
							DayQty = day,
							HourQty = hour,
							MinuteQty = minute,
							Amount = amount,
							NameType = wageFactor.Name,
							CodeType = wageFactor.Code,
						};
						result.Add(item);
					}
				}

				return result;
			}

			/// <summary>
			/// Saves imported revenue items one at a time. An invalid item adds an error naming its
			/// personnel code and sets Result to false, but the loop carries on, so valid items are
			/// still written and a false result can come back with some rows saved.
			/// </summary>
			public static async Task<ResultModel> SaveRevenueListAsync(List<HD_Revenue> list, bool ignoreLast)
			{
				ResultModel result = new ResultModel();

				foreach (var item in list)
				{
					// With ignore set to true, only the field checks run (year-month, personnel,
					// type, month range). The duplicate query is skipped because existing rows are
					// handled just below.
					ResultModel returnValue = await RevenueValidationAsync(item, true, true);

					if (!returnValue.Result)
					{
						result.Result = false;
						result.ErrorMessage.Add($"ثبت کارکرد برای کارمند با کد {item.CodePersonel} با خطا مواجه گردید :" + returnValue.ErrorMessage.Join("</br>"));
						result.ErrorDescription.AddRange(returnValue.ErrorDescription);
					}
					else
					{
						// Looks up an existing row with the same personnel, year-month and type;
						// the workshop is not part of this match.
						var sqlCommand = $@" 
                        SELECT TOP 1 Code 
                          FROM HD_Revenue 
                         WHERE CodePersonel={item.CodePersonel}
                           AND YearMonth={item.YearMonth}
                           AND CodeType={item.CodeType}
                    ";

						// ToInt(-1) turns the scalar into lastCode; only a positive code counts as
						// an existing row in the check below.
						int lastCode = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, null)).ToInt(-1);

						sqlCommand = "";

						// When a row exists, ignoreLast true keeps the old row and skips the item.
						// ignoreLast false puts a DELETE of that row in front of the insert, so
						// both run as one command and the row is replaced. Example: lastCode 57
						// with ignoreLast false sends the DELETE with @Code 57, then the insert
						// SQL.
						if (lastCode > 0)
						{
							if (ignoreLast)
							{
								continue;
							}
							else
							{
								sqlCommand = @" 
                                DELETE FROM HD_Revenue 
                                      WHERE Code = @Code
                            ";
							}
						}


						sqlCommand += SalaryQuery.InsertRevenueSql();

						// One anonymous object supplies both the DELETE's @Code and the insert
						// values. In the SQL built here, only the prepended DELETE refers to
						// @Code.
						var sqlParam = new
						{
							Code = lastCode,
							item.CodePersonel,
							item.CodeType,
							item.YearMonth,
							item.MinuteQty,
							item.HourQty,
							item.DayQty,
							item.Amount,
							item.CodeWorkShop

						};

						await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

					}

				}

				return result;
			}

			#endregion

			#region InsuranceJob
			/// <summary>
			/// Lists insurance jobs. The grid filter is converted to SQL criteria, and paging,
			/// sorting and filtering are left to GetTempDataSetAsync.
			/// </summary>
			public static async Task<List<InsurJobModel>> GetInsuranceJobsAsync(string filter, string sort, int pageNo)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = $@"
                SELECT * 
                  FROM Hd_InsurJobs
            ";

				var result = await DataAccess.GetTempDataSetAsync<InsurJobModel>(GetConnection(), sqlCommand, pageNo, sort, filter);
				return result;
			}

			/// <summary>
			/// Checks the name and insurance code, then inserts using the model's properties as a
			/// parameter dictionary. The insert's scalar result is returned as the new code.
			/// </summary>
			public static async Task<ResultModel> InsertInsuranceJobAsync(InsurJobModel job)
			{
				ResultModel returnValue = InsuranceJobValidaton(job, true);

				if (!returnValue.Result)
				{
					return returnValue;
				}

				string sqlCommand = SalaryQuery.InsertInsuranceJobSql();

				var sqlParam = AppTools.GetDictionary(job);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertInsuranceJobWasSuccessful);

				returnValue.ReturnValue = code.ToString();


				return returnValue;
			}

			/// <summary>
			/// Requires a positive Code on top of the insert checks. ReturnValue holds the scalar
			/// returned by the update SQL, not the model's Code.
			/// </summary>
			public static async Task<ResultModel> UpdateInsuranceJobAsync(InsurJobModel job)
			{
				ResultModel returnValue = InsuranceJobValidaton(job, false);

				if (!returnValue.Result)
				{
					return returnValue;
				}

				string sqlCommand = SalaryQuery.UpdateInsuranceJobSql();

				var sqlParam = AppTools.GetDictionary(job);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditInsuranceJobWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// A positive code is the only precondition; the code is echoed back after the delete.
			/// </summary>
			public static async Task<ResultModel> DeleteInsuranceJobAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsuranceJobCodeNotEnteredCorrectly.Message);
					returnValue.Result = false;

					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteInsuranceJobSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteInsuranceJobWasSuccessful);
				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}
			#endregion InsuranceJob

			#region ContractType

			/// <summary>
			/// Returns contract types through the shared paging helper after converting the grid
			/// filter.
			/// </summary>
			public static async Task<List<ContractTypeModel>> GetContractTypesAsync(string filter, string sort, int pageNo)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetContractTypesSql();

				var result = await DataAccess.GetTempDataSetAsync<ContractTypeModel>(GetConnection(), sqlCommand, pageNo, sort, filter);
				return result;
			}

			/// <summary>
			/// Only the name is required. The new code is the scalar returned by the insert SQL.
			/// </summary>
			public static async Task<ResultModel> InsertContractTypeAsync(ContractTypeParamModel contractType)
			{
				ResultModel returnValue = new ResultModel();

				if (contractType.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ContractTypeNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				string sqlCommand = SalaryQuery.InsertContractTypeSql();

				var sqlParam = AppTools.GetDictionary(contractType);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertContractTypeWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Requires a positive code and a name. The update reads no scalar, so ReturnValue is
			/// the model's own Code.
			/// </summary>
			public static async Task<ResultModel> UpdateContractTypeAsync(ContractTypeParamModel contractType)
			{
				ResultModel returnValue = new ResultModel();

				if (contractType.Code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ContractTypeCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (contractType.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ContractTypeNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				string sqlCommand = SalaryQuery.UpdateContractTypeSql();

				var sqlParam = AppTools.GetDictionary(contractType);

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditContractTypeWasSuccessful);

				returnValue.ReturnValue = contractType.Code.ToString();

				return returnValue;
			}

			public static async Task<ResultModel> DeleteContractTypeAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ContractTypeCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				// Looks up insurance rates that reference this contract type. Any match blocks the
				// delete, and the formatted error names the contract type code.
				List<InsuranceRateModel> insurRates = await GetInsuranceRatesAsync(null, code);

				if (insurRates.Count > 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(string.Format(ErrorManager.GetInstance().Format_ContractTypeCode_HasInsurRate_DeleteImpossible.Message, code));
					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteContractTypeSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteContractTypeWasSuccessful);
				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}
			#endregion ContractType

			#region Education

			public static async Task<List<EducationModel>> GetEducationsAsync(string filter, string sort, int pageNo)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetEducationSql();

				var result = await DataAccess.GetTempDataSetAsync<EducationModel>(GetConnection(), sqlCommand, pageNo, sort, filter);
				return result;
			}

			/// <summary>
			/// TaxCode is checked before Name, so when both are empty only the TaxCode error is
			/// reported.
			/// </summary>
			public static async Task<ResultModel> InsertEducationAsync(EducationModel education)
			{
				ResultModel returnValue = new ResultModel();

				if (education.TaxCode.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EducationTaxCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (education.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EducationNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				string sqlCommand = SalaryQuery.InsertEducationSql();

				var sqlParam = AppTools.GetDictionary(education);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertEducationWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Same checks as insert, with no Code check. ReturnValue is the scalar returned by the
			/// update SQL.
			/// </summary>
			public static async Task<ResultModel> UpdateEducationAsync(EducationModel education)
			{
				ResultModel returnValue = new ResultModel();

				if (education.TaxCode.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EducationTaxCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (education.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EducationNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				string sqlCommand = SalaryQuery.UpdateEducationSql();

				var sqlParam = AppTools.GetDictionary(education);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditEducationWasSuccessful);

				returnValue.ReturnValue = code.ToString();


				return returnValue;
			}

			public static async Task<ResultModel> DeleteEducationAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EducationCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteEducationSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteEducationWasSuccessful);
				returnValue.ReturnValue = code.ToString();


				return returnValue;
			}

			#endregion Education

			#region Workshop
			public static async Task<List<WorkShopModel>> GetWorkshopsAsync(string filter = null, string sort = null, int pageNo = -1)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetWorkshopsSql();

				var result = await DataAccess.GetTempDataSetAsync<WorkShopModel>(GetConnection(), sqlCommand, pageNo, sort, filter);
				return result;
			}

			/// <summary>
			/// Workshop codes are supplied by the caller, not generated. Insert checks, in order,
			/// that the code is positive and not already in HD_Workshop, then the name, the
			/// responsible person and the three accounting codes, returning at the first failure.
			/// </summary>
			public static async Task<ResultModel> InsertWorkshopAsync(WorkShopModel workShop)
			{
				ResultModel returnValue = new ResultModel();

				if (workShop.Code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				var sqlCommand = $"SELECT COUNT(*) FROM HD_Workshop WHERE Code = @Code";
				// Any count above zero means the code is already taken.
				long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Code = workShop.Code })).ToLong(-1);

				if (count > 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopCodeIsDuplicate.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.ResponsibleCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopResponsibleNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.AccDlCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopAccDlCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.InsureCompanyMoainCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopCodeMoainNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.InsureCompanyTasfsilCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopTafsilCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				sqlCommand = SalaryQuery.InsertWorkshopSql();

				var sqlParam = AppTools.GetDictionary(workShop);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertWorkshopWasSuccessful);
				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Update repeats the insert checks except the duplicate lookup and checks Name last
			/// instead of early. With several bad fields it can therefore report a different first
			/// error than insert does.
			/// </summary>
			public static async Task<ResultModel> UpdateWorkshopAsync(WorkShopModel workShop)
			{
				ResultModel returnValue = new ResultModel();

				if (workShop.Code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.ResponsibleCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopResponsibleNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.AccDlCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopAccDlCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.InsureCompanyMoainCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopCodeMoainNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.InsureCompanyTasfsilCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopTafsilCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				if (workShop.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				var sqlCommand = SalaryQuery.UpdateWorkshopSql();

				var sqlParam = AppTools.GetDictionary(workShop);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditWorkshopWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			public static async Task<ResultModel> DeleteWorkshopAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.Result = false;

					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().WorkshopCodeNotEnteredCorrectly.Message);

					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteWorkshopSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteWorkshopWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}
			#endregion Workshop

			#region CostCenter
			public static async Task<List<CostCenterModel>> GetCostCentersAsync(string filter = null, string sort = null, int pageNo = -1)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetCostCenterSql();

				var result = await DataAccess.GetTempDataSetAsync<CostCenterModel>(GetConnection(), sqlCommand, pageNo, sort, filter);
				return result;
			}

			public static async Task<ResultModel> InsertCostCenterAsync(CostCenterModel costCenter)
			{
				ResultModel returnValue = new ResultModel();

				if (costCenter.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CostCenterNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				string sqlCommand = SalaryQuery.InsertCostCenterSql();

				var sqlParam = AppTools.GetDictionary(costCenter);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertCostCenterWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Only the name is checked. Code is echoed back in ReturnValue as supplied.
			/// </summary>
			public static async Task<ResultModel> UpdateCostCenterAsync(CostCenterModel costCenter)
			{
				ResultModel returnValue = new ResultModel();

				if (costCenter.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CostCenterNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				string sqlCommand = SalaryQuery.UpdateCostCenterSql();

				var sqlParam = AppTools.GetDictionary(costCenter);

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditCostCenterWasSuccessful);

				returnValue.ReturnValue = costCenter.Code.ToString();

				return returnValue;
			}

			public static async Task<ResultModel> DeleteCostCenterAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CostCenterCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteCostCenterSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteCostCenterWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}
			#endregion CostCenter

			#region Personnel

			/// <summary>
			/// By default, sorts by CorrespondenceCode descending and starts at page 1.
			/// </summary>
			public static async Task<List<PersonnelModel>> GetPersonnelsAsync(string filter, string sort = "CorrespondenceCode DESC", int pageNo = 1)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetPersonnelsSql();

				var result = await DataAccess.GetTempDataSetAsync<PersonnelModel>(GetConnection(), sqlCommand, pageNo, sort, filter);
				return result;
			}

			public static async Task<ResultModel> CheckPersonnelIsValidAsync(PersonnelParamModel personnel, bool isEdit = false)
			{
				ResultModel returnValue = new ResultModel();

				if (personnel.CorrespondenceCode <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CorrespondenceCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				long count;

				string sqlCommand;

				// PersonnelNumber is compared with the CodeMoadelPer column here, and
				// EquivalentCode with DocumentNo below. The model names and column names differ,
				// so keep these pairings when either side changes.
				if (personnel.PersonnelNumber.ToLong(-1) > 0)
				{
					sqlCommand = $@"
                    SELECT COUNT(*) 
                      FROM Ed_Personel 
                     WHERE CodeMoadelPer = @PersonnelNumber
                       {(isEdit ? "AND Code <> @CorrespondenceCode" : "")}
                ";
					count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { personnel.CorrespondenceCode, personnel.PersonnelNumber })).ToLong(-1);

					if (count > 0)
					{
						returnValue.ErrorMessage.Add(ErrorManager.GetInstance().PersonnelNumberIsDuplicate.Message);

						returnValue.Result = false;

						return returnValue;
					}
				}

				if (personnel.EquivalentCode.ToLong(-1) > 0)
				{
					sqlCommand = $@"
                    SELECT COUNT(*) 
                      FROM Ed_Personel 
                     WHERE DocumentNo = @EquivalentCode
                       {(isEdit ? "AND Code <> @CorrespondenceCode" : "")}
                ";
					count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { personnel.CorrespondenceCode, personnel.EquivalentCode })).ToLong(-1);

					if (count > 0)
					{
						returnValue.ErrorMessage.Add(ErrorManager.GetInstance().EquivalentCodeIsDuplicate.Message);
						returnValue.Result = false;
						return returnValue;
					}
				}

				if (personnel.InsureNo.ToLong(-1) > 0)
				{
					sqlCommand = $@"
                    SELECT COUNT(*) 
                      FROM Ed_Personel 
                     WHERE InsureNo = @InsureNo
                       {(isEdit ? "AND Code <> @CorrespondenceCode" : "")}
                ";
					count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { personnel.CorrespondenceCode, personnel.InsureNo })).ToLong(-1);

					if (count > 0)
					{
						returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsureNoIsDuplicate.Message);
						returnValue.Result = false;
						return returnValue;
					}
				}

				return returnValue;
			}

			/// <summary>
			/// The insert runs only if validation passed. Otherwise the validator's ResultModel is
			/// returned unchanged, carrying its single error.
			/// </summary>
			public static async Task<ResultModel> InsertPersonnelAsync(PersonnelParamModel personnel)
			{
				ResultModel returnValue = await CheckPersonnelIsValidAsync(personnel, false);

				if (returnValue.Result)
				{
					var sqlCommand = SalaryQuery.InsertPersonnelSql();

					var sqlParam = AppTools.GetDictionary(personnel);

					var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);
					returnValue.FinalMessage.Add(TextManager.GetInstance().InsertPersonnelWasSuccessful);

					returnValue.ReturnValue = code.ToString();
				}
				return returnValue;
			}

			/// <summary>
			/// ReturnValue is the CorrespondenceCode, which is also the Code excluded in the
			/// edit-mode uniqueness checks.
			/// </summary>
			public static async Task<ResultModel> UpdatePersonnelAsync(PersonnelParamModel personnel)
			{
				ResultModel returnValue = await CheckPersonnelIsValidAsync(personnel, true);

				if (returnValue.Result)
				{
					var sqlCommand = SalaryQuery.UpdatePersonnelSql();

					var sqlParam = AppTools.GetDictionary(personnel);

					await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

					returnValue.FinalMessage.Add(TextManager.GetInstance().EditPersonnelWasSuccessful);

					returnValue.ReturnValue = personnel.CorrespondenceCode.ToString();
				}

				return returnValue;
			}

			public static async Task<ResultModel> DeletePersonnelAsync(long personnelCode)
			{
				ResultModel returnValue = new ResultModel();

				if (personnelCode <= 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CorrespondenceCodeNotEnteredCorrectly.Message);
					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeletePersonnelSql();

				var sqlParam = new { Code = personnelCode };

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeletePersonnelWasSuccessful);

				returnValue.ReturnValue = personnelCode.ToString();

				return returnValue;
			}

			#endregion Personnel

			#region SalaryFactors
			/// <summary>
			/// Reads wage factors with their account name through a left join, so factors without a
			/// matching CodeMoain still appear, with a null MoainName. type selects a State
			/// condition and code selects a single factor. filter reaches the paging helper as
			/// given, without GetCriteriaFromGrid, which is why InsertSummaryFormAccDocumentAsync
			/// can pass a raw WHERE clause here.
			/// </summary>
			public static async Task<List<HD_RevenueTypes>> GetSalaryFactorsAsync(SalaryFactorType? type = null,
																					long? code = null,
																					bool? isAmount = false,
																					string filter = null,
																					string sort = null,
																					int pageNo = -1)
			{
				// A null type gives state 0, which adds no State condition. State 2 also restricts
				// by IsAmount. Example: a type converting to 2 with isAmount false adds "And
				// R.State = @State AND IsAmount = @IsAmount".
				int state = type == null ? 0 : type.ToInt(-1);

				string sqlCommand = $@" 
            SELECT R.* 
                  ,MoainName = Mo.Name
              FROM HD_RevenueTypes R
              LEFT JOIN Tblmoain Mo ON Mo.Code = R.CodeMoain
             WHERE 1=1
            {(state > 0 ? "And R.State = @State" + (state == 2 ? " AND IsAmount = @IsAmount" : "") : "")}
            {(code > 0 ? "And R.Code = @Code" : "")}";


				// State and Code are sent as text through ToStringEmpty. A null code makes "code >
				// 0" false, so no Code condition is added and that parameter is not referenced.
				var sqlParam = new { State = type.ToInt(-1).ToStringEmpty(), IsAmount = isAmount, Code = code.ToStringEmpty() };

				var result = await DataAccess.GetTempDataSetAsync<HD_RevenueTypes>(GetConnection(), sqlCommand, pageNo, sort, filter, null, sqlParam);

				return result;
			}

			/// <summary>
			/// No validation: the factor row is updated directly from the model's properties.
			/// </summary>
			public static async Task<ResultModel> UpdateSalaryFactorAsync(HD_RevenueTypes types)
			{
				ResultModel returnValue = new ResultModel();

				var sqlCommand = SalaryQuery.UpdateSalaryFactorSql();

				var sqlParam = AppTools.GetDictionary(types);

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditSalaryFactorWasSuccessful);

				returnValue.ReturnValue = types.Code.ToString();
				return returnValue;
			}

			#endregion SalaryFactors

			#region TaxRates



			public static async Task<List<TaxRateModel>> GetTaxRatesAsync(string filter = null, string sort = null, int pageNo = -1)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetTaxRatesSql();

				var result = await DataAccess.GetTempDataSetAsync<TaxRateModel>(GetConnection(), sqlCommand, pageNo, sort, filter);

				return result;
			}

			/// <summary>
			/// A null or non-positive code leaves out the WHERE clause, so the details of every tax
			/// rate are returned.
			/// </summary>
			public static async Task<List<TaxRateDetail>> GetTaxRatesDetailAsync(long? code)
			{
				var sqlCommand = $@" 
                SELECT * 
                FROM Hd_TaxRatesDetail
                {(code.ToLong(-1) > 0 ? "WHERE CodeTaxRate = @CodeTaxRate" : "")}";


				var result = await DataAccess.GetTempDataSetAsync<TaxRateDetail>(GetConnection(), sqlCommand, new { CodeTaxRate = code.ToLong(-1) });

				return result;
			}



			/// <summary>
			/// Start and end year-months must each be six numeric characters, such as 140201. A bad
			/// value adds both its year and month messages together. Start is checked before end,
			/// so each call reports only one side.
			/// </summary>
			public static ResultModel CheckTaxRateIsValid(TaxRateModel taxRate)
			{
				var returnValue = new ResultModel();

				if (taxRate.StartYearMonth.IsEmpty() || taxRate.StartYearMonth.IsNumeric().Not() || taxRate.StartYearMonth.ToStringEmpty().Length != 6)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TaxStartYearNotEnteredCorrectly.Message);

					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TaxStartMonthNotEnteredCorrectly.Message);

					returnValue.Result = false;
					return returnValue;
				}
				else if (taxRate.EndYearMonth.IsEmpty() || taxRate.EndYearMonth.IsNumeric().Not() || taxRate.EndYearMonth.ToStringEmpty().Length != 6)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TaxEndYearNotEnteredCorrectly.Message);

					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TaxEndMonthNotEnteredCorrectly.Message);

					returnValue.Result = false;
					return returnValue;
				}

				return returnValue;
			}

			/// <summary>
			/// Inserts a tax rate header and its details as one transactional command. The header
			/// code comes from GeneralServices.GetMaxCodeAsync, not from the database insert.
			/// Detail codes are numbered consecutively from the value returned for the detail
			/// table. Example: a returned value of 50 and three details give codes 50, 51 and 52,
			/// each carrying the header code.
			/// </summary>
			public static async Task<ResultModel> InsertTaxRateAsync(TaxRateModel taxRate, List<TaxRateDetail> details)
			{
				ResultModel returnValue = CheckTaxRateIsValid(taxRate);

				if (!returnValue.Result) return returnValue;

				taxRate.RegDate = DateExtensions.GetSystemDate(DateTime.Now);

				taxRate.Code = await GeneralServices.GetMaxCodeAsync("Hd_TaxRates", "Code");

				string sqlCommand = SalaryQuery.InsertTaxRateSql();

				var maxDetailCode = await GeneralServices.GetMaxCodeAsync("Hd_TaxRatesDetail", "Code");

				foreach (var item in details)
				{
					item.Code = maxDetailCode;
					item.CodeTaxRate = taxRate.Code;
					// Each detail's SQL is generated from the item itself and appended, so only
					// the header's values travel as parameters.
					sqlCommand += SalaryQuery.InsertTaxRateDetailSql(item);

					maxDetailCode++;
				}

				var sqlParam = AppTools.GetDictionary(taxRate);

				// Header and detail inserts are one command string, run through the transactional
				// executor.
				await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertTaxRateWasSuccessful);
				returnValue.ReturnValue = taxRate.Code.ToStringEmpty();

				return returnValue;
			}

			/// <summary>
			/// Rewrites the header, deletes the rate's existing details, then inserts the given
			/// list again with fresh codes, all in one transactional command. The delete must come
			/// before the inserts in the string, or it would also remove the new rows.
			/// </summary>
			public static async Task<ResultModel> UpdateTaxRateAsync(TaxRateModel taxRate, List<TaxRateDetail> details)
			{
				ResultModel returnValue = CheckTaxRateIsValid(taxRate);

				if (!returnValue.Result) return returnValue;

				// The code is checked after the date checks, so a bad date is reported even when
				// the code is also missing.
				if (taxRate.Code.ToLong(-1) <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TaxCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				string sqlCommand = SalaryQuery.UpdateTaxRateSql();

				sqlCommand += SalaryQuery.DeleteTaxRateDetailSql();

				var maxCode = await GeneralServices.GetMaxCodeAsync("Hd_TaxRatesDetail", "Code");

				foreach (var item in details)
				{
					item.Code = maxCode;
					item.CodeTaxRate = taxRate.Code;
					sqlCommand += SalaryQuery.InsertTaxRateDetailSql(item);
					maxCode++;
				}

				var sqlParam = AppTools.GetDictionary(taxRate);

				await DataAccess.ExecuteCommandWithTranAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditTaxRateWasSuccessful);

				returnValue.ReturnValue = taxRate.Code.ToStringEmpty();

				return returnValue;
			}

			public static async Task<ResultModel> DeleteTaxRateAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().TaxCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteTaxRateDetailSql();

				sqlCommand += SalaryQuery.DeleteTaxRateSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteTaxRateWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}
			#endregion TaxRates

			#region InsurRates

			/// <summary>
			/// Either code may be null. GetInsuranceRatesSql receives both and builds the matching
			/// conditions; DeleteContractTypeAsync uses the contractTypeCode form to find
			/// references.
			/// </summary>
			public static async Task<List<InsuranceRateModel>> GetInsuranceRatesAsync(long? insurRateCode = null, long? contractTypeCode = null, string filter = null, string sort = null, int pageNo = -1)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				string sqlCommand = SalaryQuery.GetInsuranceRatesSql(insurRateCode, contractTypeCode);

				var sqlParam = new { CodeContractTypes = contractTypeCode, InsurRateCode = insurRateCode };

				var result = await DataAccess.GetTempDataSetAsync<InsuranceRateModel>(GetConnection(), sqlCommand, pageNo, sort, filter, null, sqlParam);

				return result;
			}

			/// <summary>
			/// RegDate is set before the model is turned into parameters, so the current system
			/// date goes into the insert.
			/// </summary>
			public static async Task<ResultModel> InsertInsurRateAsync(InsuranceRateModel insurRate)
			{
				ResultModel returnValue = await InsuranceRatesValidationAsync(insurRate);
				if (!returnValue.Result) return returnValue;

				string sqlCommand = SalaryQuery.InsertInsurRateSql();

				insurRate.RegDate = DateExtensions.GetSystemDate(DateTime.Now);

				var sqlParam = AppTools.GetDictionary(insurRate);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);
				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertInsurRateWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Same validation as insert; the overlap check excludes the rate's own Code, so an
			/// unchanged period does not clash with itself.
			/// </summary>
			public static async Task<ResultModel> UpdateInsurRateAsync(InsuranceRateModel insurRate)
			{
				ResultModel returnValue = await InsuranceRatesValidationAsync(insurRate);
				if (!returnValue.Result) return returnValue;

				string sqlCommand = SalaryQuery.UpdateInsurRateSql();

				var sqlParam = AppTools.GetDictionary(insurRate);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);
				returnValue.FinalMessage.Add(TextManager.GetInstance().EditInsurRateWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			public static async Task<ResultModel> DeleteInsurRateAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsurRateCodeNotEnteredCorrectly.Message);
					returnValue.Result = false;
					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteInsurRateSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });
				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteInsurRateWasSuccessful);
				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			#endregion InsurRates

			#region OrganizationPosition

			public static async Task<List<OrganizationalPosition>> GetOrganizationPositionsAsync(string filter, string sort, int pageNo)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetOrganizationPositionSql();

				var result = await DataAccess.GetTempDataSetAsync<OrganizationalPosition>(GetConnection(), sqlCommand, pageNo, sort, filter);

				return result;
			}

			public static async Task<ResultModel> InsertOrganizationPositionAsync(OrganizationalPosition position)
			{
				ResultModel returnValue = new ResultModel();

				if (position.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OrganizationPositionNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}


				string sqlCommand = SalaryQuery.InsertOrganizationPositionSql();

				var sqlParam = AppTools.GetDictionary(position);

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertOrganizationPositionWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Only the name is checked; the model's Code is echoed back.
			/// </summary>
			public static async Task<ResultModel> UpdateOrganizationPositionAsync(OrganizationalPosition position)
			{
				ResultModel returnValue = new ResultModel();

				if (position.Name.IsEmpty())
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OrganizationPositionNameNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}


				string sqlCommand = SalaryQuery.UpdateOrganizationPositionSql();

				var sqlParam = AppTools.GetDictionary(position);

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().EditOrganizationPositionWasSuccessful);

				returnValue.ReturnValue = position.Code.ToString();

				return returnValue;
			}

			public static async Task<ResultModel> DeleteOrganizationPositionAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().OrganizationPositionCodeNotEnteredCorrectly.Message);
					returnValue.Result = false;
					return returnValue;
				}

				var sqlCommand = SalaryQuery.DeleteOrganizationPositionSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteOrganizationPositionWasSuccessful);
				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}
			#endregion

			#region Revenue
			/// <summary>
			/// Lists rows from the V_HD_Revenue view. Workshop, type, year and month filters are
			/// optional, and a non-positive value switches its filter off. YearMonth is a number
			/// such as 140205, so a year alone is matched against characters 1-4 of its text and a
			/// month alone against characters 5-6.
			/// </summary>
			public static async Task<List<HD_Revenue>> GetRevenueListAsync(long workshopCode, long typeCode, long year, long month, string filter, string sort, int pageNo)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				// Example: year 1402 and month 5 give @YearMonth "140205" and use the exact-match
				// clause. Year 1402 with month 0 uses the substring clause with @Year 1402.
				var sqlParam = new { YearMonth = year.ToString() + month.ToString().PadLeft(2, '0'), Year = year, Month = month, WorkshopCode = workshopCode, TypeCode = typeCode };

				var sqlCommand = $@" 
                SELECT R.*
                      ,NamePersonel=R.Name 
                  FROM V_HD_Revenue R 
                 WHERE 1=1 
                {(workshopCode > 0 ? " and CodeWorkShop= @WorkshopCode" : "")}
                {(typeCode > 0 ? " and CodeType= @TypeCode" : "")}
                {(year > 0 && month <= 0 ? "AND SubString(cast(YearMonth as nvarchar),1,4) = @Year" : "")}
                {(year <= 0 && month > 0 ? "AND SubString(cast(YearMonth as nvarchar),5,2) = @Month" : "")}
                {(year > 0 && month > 0 ? "AND YearMonth = @YearMonth" : "")}
            ";

				var result = await DataAccess.GetTempDataSetAsync<HD_Revenue>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

				return result;
			}


			#endregion Revenue

			#region WageRuling

			/// <summary>
			/// Returns distinct detail accounts in Tbltafzili reached from the given CodeMoain
			/// through TblMoainShenavar, joining on its CodeShenavar column.
			/// </summary>
			public static async Task<List<CodeNameModel>> GetTasfzilCompanyInsureAsync(long codeMoain)
			{
				var sqlCommand = $@"
                                SELECT DISTINCT Tf.Code,Tf.Name 
                                FROM TblMoainShenavar Li
                                INNER JOIN Tbltafzili Tf ON Tf.codemoain = Li.CodeShenavar
                                INNER JOIN Tblmoain Mo ON Mo.Code = Li.CodeMoain
                                WHERE Li.CodeMoain = @CodeMoain";

				var result = await DataAccess.GetTempDataSetAsync<CodeNameModel>(GetConnection(), sqlCommand, new { CodeMoain = codeMoain });
				return result;
			}

			public static async Task<List<WageRulingDetailModel>> GetWageRulingListAsync(long personnelCode)
			{
				var sqlCommand = SalaryQuery.GetWageRulingListSql();

				var result = await DataAccess.GetTempDataSetAsync<WageRulingDetailModel>(GetConnection(), sqlCommand, new { PersonnelCode = personnelCode });

				return result;
			}

			/// <summary>
			/// No validation runs before this insert.
			/// </summary>
			public static async Task<ResultModel> InsertWageRulingAsync(WageRulingParamModel ruling)
			{
				ResultModel returnValue = new ResultModel();

				var sqlCommand = SalaryQuery.InsertWageRulingSql();

				var sqlParam = AppTools.GetDictionary(ruling);

				// RegDateLocal is added after the model's properties are turned into the
				// dictionary, so the insert gets the current system date.
				sqlParam.Add("RegDateLocal", DateExtensions.GetSystemDate(DateTime.Now));

				var code = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam);

				returnValue.FinalMessage.Add(TextManager.GetInstance().InsertRulingWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// The update runs without validation, and the ruling's own Code is echoed back.
			/// </summary>
			public static async Task<ResultModel> UpdateWageRulingAsync(WageRulingParamModel ruling)
			{
				ResultModel returnValue = new ResultModel();

				var sqlCommand = SalaryQuery.UpdateWageRulingSql();

				var sqlParam = AppTools.GetDictionary(ruling);

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);



				returnValue.FinalMessage.Add(TextManager.GetInstance().EditRulingWasSuccessful);

				returnValue.ReturnValue = ruling.Code.ToString();

				return returnValue;
			}

			/// <summary>
			/// A ruling that already has wage receipts in Hd_WageRecipt cannot be deleted. The
			/// count check runs before the delete and returns CantEditDeleteRuling when any receipt
			/// is found.
			/// </summary>
			public static async Task<ResultModel> DeleteWageRulingAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				if (code <= 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().RulingCodeNotEnteredCorrectly.Message);

					returnValue.Result = false;

					return returnValue;
				}

				var sqlCommand = $@"SELECT COUNT(*) FROM Hd_WageRecipt WHERE RulingCode = @RulingCode";
				long receiptCount = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { RulingCode = code })).ToLong(-1);

				if (receiptCount > 0)
				{
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CantEditDeleteRuling.Message);
					returnValue.Result = false;
					return returnValue;
				}

				sqlCommand = SalaryQuery.DeleteWageRulingSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { Code = code });

				returnValue.FinalMessage.Add(TextManager.GetInstance().DeleteRulingWasSuccessful);

				returnValue.ReturnValue = code.ToString();

				return returnValue;
			}

			/// <summary>
			/// Both codes always go into the parameters. A positive ruling code loads that ruling;
			/// otherwise a personnel-based query is used. The first row is returned, or null when
			/// there are none.
			/// </summary>
			public static async Task<WageRulingModel> GetWageRulingAsync(long? personelCode, long? wageRulingCode)
			{
				var sqlParam = new Dictionary<string, object>();
				sqlParam.Add("WageRulingCode", wageRulingCode);
				sqlParam.Add("PersonelCode", personelCode);

				string sqlCommand;

				if (wageRulingCode > 0)
					sqlCommand = SalaryQuery.GetWageRulingSql();
				else
					sqlCommand = SalaryQuery.GetWageRulingPersonnelInfoSql();

				var result = (await DataAccess.GetTempDataSetAsync<WageRulingModel>(GetConnection(), sqlCommand, sqlParam)).FirstOrDefault();

				return result;
			}

			/// <summary>
			/// The query text depends on wageRulingCode; the first row is returned, or null when
			/// there are none.
			/// </summary>
			public static async Task<WageRulingAmount> GetWageRulingLastAmountAsync(long? personelCode, long? wageRulingCode)
			{
				var sqlParam = new Dictionary<string, object>();
				sqlParam.Add("WageRulingCode", wageRulingCode);
				sqlParam.Add("PersonelCode", personelCode);

				string sqlCommand = SalaryQuery.GetWageRulingLastAmountSql(wageRulingCode);

				var result = (await DataAccess.GetTempDataSetAsync<WageRulingAmount>(GetConnection(), sqlCommand, sqlParam)).FirstOrDefault();

				return result;
			}


			/// <summary>
			/// filter is inserted verbatim after FROM, so callers pass a whole clause such as a
			/// WHERE, or an empty string for all rows. The Level field is read from Ko_State.
			/// </summary>
			public static async Task<List<TafsiliGroupModel>> GetVTblMoainsAsync(string filter)
			{
				var sqlCommand = $@"
                                 SELECT Code,
                                        Name,
                                        Level = Ko_State 
                                 FROM VTblMoain
                                 {filter}";

				var result = await DataAccess.GetTempDataSetAsync<TafsiliGroupModel>(GetConnection(), sqlCommand, null);

				return result;
			}


			#endregion WageRuling

			#region Receipt
			/// <summary>
			/// Receipt creation is done entirely by InsertWageReceiptSql. Round comes from the
			/// logged-in session's base currency decimal count. The returned ResultModel carries no
			/// messages.
			/// </summary>
			public static async Task<ResultModel> InsertWageReceiptAsync(long rulingCode, int yearMonth, long workshopCode, int receiptTypeCode)
			{
				ResultModel returnValue = new ResultModel();

				var sqlCommand = SalaryQuery.InsertWageReceiptSql();

				var sqlParam = new { RulingCode = rulingCode, YearMonth = yearMonth, WorkshopCode = workshopCode, ReceiptTypeCode = receiptTypeCode, Round = ConstManager.LoginInfo.BaseCurrencyDecimalCount };

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

				return returnValue;
			}

			public static async Task<ResultModel> DeleteWageReceiptAsync(long code)
			{
				ResultModel returnValue = new ResultModel();

				var sqlCommand = SalaryQuery.DeleteWageReceiptSql();

				var sqlParam = new { Code = code };

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);

				return returnValue;
			}

			/// <summary>
			/// yearMonth is built only when both year and month are given (for example 1402 and 3
			/// give 140203); otherwise it stays 0. The raw year and month are passed too, for
			/// whichever conditions GetWageReceiptListSql added.
			/// </summary>
			public static async Task<List<WageReceiptModel>> GetWageReceiptListAsync(long? costCenterCode, long? workshopCode, int? year, int? month,
																						string sort, string filter, int pageNo)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				string sqlCommand = SalaryQuery.GetWageReceiptListSql(costCenterCode, workshopCode, year, month);

				var yearMonth = 0;

				if (year != null && month != null) yearMonth = (year.ToString() + month.ToString().PadLeft(2, '0')).ToInt(-1);

				var sqlParam = new { YearMonth = yearMonth, CostCenterCode = costCenterCode, WorkshopCode = workshopCode, year, month };

				var result = await DataAccess.GetTempDataSetAsync<WageReceiptModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

				foreach (var item in result)
				{
					// DailyAmount is BaseAmount divided by 30 and rounded to whole units. Example:
					// 4,500,000 gives 150,000, and 1,000,000 gives 33,333.33, which rounds to
					// 33,333.
					item.DailyAmount = (Math.Round((item.BaseAmount.ToDecimal(-1) / 30), 0)).ToLong();
				}

				return result;

			}
			#endregion Receipt

			#region Summery

			/// <summary>
			/// Builds the year-month the same way as the receipt list. The composed value also
			/// shapes the SQL text produced by GetPersonnelByWageRulingListSql.
			/// </summary>
			public static async Task<List<WageRulingModel>> GetPersonnelByWageRulingListAsync(long? costCenterCode, long? workshopCode, int? year, int? month,
																								string sort, string filter, int pageNo)
			{
				var yearMonth = 0;

				if (year != null && month != null) yearMonth = (year.ToString() + month.ToString().PadLeft(2, '0')).ToInt(-1);

				var sqlCommand = SalaryQuery.GetPersonnelByWageRulingListSql(yearMonth, costCenterCode, workshopCode);

				var sqlParam = new { YearMonth = yearMonth, CostCenterCode = costCenterCode, WorkshopCode = workshopCode };

				var result = await DataAccess.GetTempDataSetAsync<WageRulingModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

				return result;
			}

			/// <summary>
			/// Validates, then inserts the summary form and its receipt lines as one transactional
			/// command. Detail i gets its own parameters ReceiptCode{i}, WorkshopCode{i},
			/// PersonnelName{i} and TotalAmount{i}. InsertSummaryFormSql receives the detail count
			/// so its SQL refers to the same indexes; for example, two details produce indexes 0
			/// and 1.
			/// </summary>
			public static async Task<ResultModel> InsertSummaryFormAsync(SummaryFormParamModel summary)
			{
				ResultModel returnValue = await SummaryFormValidationAsync(summary.Code, OperationMode.Insert, summary);

				if (!returnValue.Result) return returnValue;

				// YearMonth joins the year with a two-digit month: year 1402 and month 7 give
				// 140207.
				var paramModel = new
				{
					Name = summary.Name,
					Description = summary.Description,
					Type = summary.Type,
					YearMonth = (summary.Year.ToString() + summary.Month.ToString().PadLeft(2, '0')).ToInt(-1),
				};

				var sqlParam = AppTools.GetDictionary(paramModel);

				for (int i = 0; i < summary.Details.Count; i++)
				{
					sqlParam.Add("ReceiptCode" + i, summary.Details[i].ReceiptCode);
					sqlParam.Add("WorkshopCode" + i, summary.Details[i].WorkshopCode);
					sqlParam.Add("PersonnelName" + i, summary.Details[i].PersonnelName);
					sqlParam.Add("TotalAmount" + i, summary.Details[i].TotalAmount);
				}

				var sqlCommand = SalaryQuery.InsertSummaryFormSql(summary.Details.Count);

				// The scalar returned inside the transaction becomes ReturnValue, as text.
				var result = (await DataAccess.GetSqlResultWithTranAsync(GetConnection(), sqlCommand, sqlParam)).ToString();

				returnValue.ReturnValue = result;

				return returnValue;
			}

			/// <summary>
			/// Builds the same indexed parameters as insert, plus Code, and passes the detail count
			/// to UpdateSummaryFormSql. Validation refuses forms that are already linked to an
			/// accounting document.
			/// </summary>
			public static async Task<ResultModel> UpdateSummaryFormAsync(SummaryFormParamModel summary)
			{
				ResultModel returnValue = await SummaryFormValidationAsync(summary.Code, OperationMode.Update, summary);

				if (!returnValue.Result) return returnValue;

				var paramModel = new
				{
					Code = summary.Code,
					Name = summary.Name,
					Description = summary.Description,
					Type = summary.Type,
					YearMonth = (summary.Year.ToString() + summary.Month.ToString().PadLeft(2, '0')).ToInt(-1),
				};

				var sqlParam = AppTools.GetDictionary(paramModel);

				for (int i = 0; i < summary.Details.Count; i++)
				{
					sqlParam.Add("ReceiptCode" + i, summary.Details[i].ReceiptCode);
					sqlParam.Add("WorkshopCode" + i, summary.Details[i].WorkshopCode);
					sqlParam.Add("PersonnelName" + i, summary.Details[i].PersonnelName);
					sqlParam.Add("TotalAmount" + i, summary.Details[i].TotalAmount);
				}

				var sqlCommand = SalaryQuery.UpdateSummaryFormSql(summary.Details.Count);

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, sqlParam);



				return returnValue;
			}

			/// <summary>
			/// For delete, validation checks only the code and the accounting-document link.
			/// </summary>
			public static async Task<ResultModel> DeleteSummaryFormAsync(long summaryFormCode)
			{
				ResultModel returnValue = await SummaryFormValidationAsync(summaryFormCode, OperationMode.Delete);

				if (!returnValue.Result) return returnValue;

				var sqlCommand = SalaryQuery.DeleteSummaryFormSql();

				await DataAccess.ExecuteCommandAsync(GetConnection(), sqlCommand, new { SummaryFormCode = summaryFormCode });

				return returnValue;
			}

			/// <summary>
			/// Loads the header as the first row, then attaches its receipt lines as Details.
			/// </summary>
			public static async Task<SummaryFormParamModel> GetSummaryFormDetailsAsync(long summaryFormCode)
			{
				var sqlCommand = SalaryQuery.GetSummaryFormSql();

				var result = (await DataAccess.GetTempDataSetAsync<SummaryFormParamModel>(GetConnection(), sqlCommand, new { Code = summaryFormCode })).FirstOrDefault();

				sqlCommand = SalaryQuery.GetSummaryFormDetailsSql();

				var receiptList = await DataAccess.GetTempDataSetAsync<SummaryFormDetailParamModel>(GetConnection(), sqlCommand, new { Code = summaryFormCode });

				result.Details = receiptList;
				return result;
			}

			public static async Task<List<SummaryFormModel>> GetSummaryFormListAsync(string filter, string sort, int pageNo)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetSummaryFormListSql();

				var result = await DataAccess.GetTempDataSetAsync<SummaryFormModel>(GetConnection(), sqlCommand, pageNo, sort, filter);

				return result;
			}

			/// <summary>
			/// Reads a zipped insurance disk sent as base64. It extracts the zip into a new
			/// GUID-named folder under the attachment folder, runs the console reader executable
			/// with mode "1" and that folder, and deserialises its standard output as JSON. The
			/// header record becomes labelled key/value rows; the worker rows pass through
			/// unchanged.
			/// </summary>
			public static FileInsuranceModel2 GetInsuranceFile(string file)
			{
				ResultModel returnValue = new ResultModel();

				var fileBytes = file.FromBase64();
				var zipFile = Guid.NewGuid().ToString();
				var extractPath = ConstManager.AttachmentFolderPhysicallyAddress + "\\" + zipFile;

				try
				{
					using (var input = new MemoryStream(fileBytes))
					{
						using (var zip = Ionic.Zip.ZipFile.Read(input))
						{
							var extractRoot = Path.GetFullPath(extractPath) + Path.DirectorySeparatorChar;
							// Each entry's resolved path must start with the extraction root plus
							// a separator; otherwise InvalidDataException is thrown before
							// ExtractAll runs. The catch below turns this, like any other read
							// failure, into the file-read error message.
							if (zip.Entries.Any(e => !Path.GetFullPath(Path.Combine(extractPath, e.FileName)).StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase)))
								throw new InvalidDataException();
							zip.ExtractAll(extractPath);
						}
					}
				}
				catch (Exception)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(Translate.GetValue("خطا در خواندن فایل. لطفا فایل را به صورت زیپ ارسال نمایید"));
					return new FileInsuranceModel2 { Result = returnValue };
				}

				// Each argument is wrapped in double quotes, with the arguments separated by a
				// space, so a path containing spaces reaches the executable as one argument.
				// Example: 1 and C:\a b become "1" "C:\a b".
				var args = new[]
				{
					"1",
					extractPath
				};

				Process consoleProcess = new Process();
				consoleProcess.StartInfo.UseShellExecute = false;
				consoleProcess.StartInfo.RedirectStandardOutput = true;
				consoleProcess.StartInfo.FileName = Path.Combine(ContextManager.ContentRootPath, "Console", "ConsoleDbfReader.exe");
				consoleProcess.StartInfo.Arguments = @"""" + args.Join(@""" """) + @"""";
				consoleProcess.Start();
				// ReadToEnd returns only once the process closes its output, so everything the
				// reader printed is captured before parsing.
				string dbfData = consoleProcess.StandardOutput.ReadToEnd();

				// The reader's output must be JSON in the FileInsuranceModel shape; its Dskkar
				// part feeds the key/value conversion.
				var result = JsonConvert.DeserializeObject<FileInsuranceModel>(dbfData);

				var karKeyValue = ConvertDskKeyValueModel(result.Dskkar);


				FileInsuranceModel2 list = new FileInsuranceModel2
				{
					Result = returnValue,
					Dskkar = karKeyValue,
					Dskwor = result.Dskwor
				};

				return list;
			}

			/// <summary>
			/// Builds an insurance disk for a summary form. It loads the header and worker rows and
			/// overwrites the list type, number, description and payment month with the caller's
			/// values. Both record sets are written as JSON text files into a GUID-named folder
			/// under the Console directory, and the console reader runs in mode "0" with that
			/// folder name. The two DBF files are then zipped into temp_attachment, the working
			/// folder is removed, and ReturnValue is the download URL.
			/// </summary>
			public static async Task<ResultModel> CreateInsuranceFile(long summaryFormCode, string listType, string listNo, string ListDesc, string monpym)
			{
				ResultModel returnValue = new ResultModel();

				var info = await GetInsuranceInfoAsync(summaryFormCode);

				info.Dskkar.DSK_KIND = listType;
				info.Dskkar.DSK_LISTNO = listNo;
				info.Dskkar.DSK_DISC = ListDesc;
				info.Dskkar.MON_PYM = monpym;

				// Every worker row gets the same list number as the header.
				foreach (var item in info.Dskwor)
				{
					item.DSW_LISTNO = listNo;
				}

				var guid = Guid.NewGuid();

				string path = Path.Combine(ContextManager.ContentRootPath, "Console", guid.ToString());

				Directory.CreateDirectory(path);

				System.IO.File.WriteAllText(Path.Combine(path, "DSKKAR.txt"), JsonConvert.SerializeObject(info.Dskkar));
				System.IO.File.WriteAllText(Path.Combine(path, "DSKWOR.txt"), JsonConvert.SerializeObject(info.Dskwor));

				var args = new[]
				{
					"0",
					guid.ToString()
				};

				Process consoleProcess = new Process();
				consoleProcess.StartInfo.UseShellExecute = false;
				consoleProcess.StartInfo.RedirectStandardOutput = true;
				consoleProcess.StartInfo.FileName = Path.Combine(ContextManager.ContentRootPath, "Console", "ConsoleDbfReader.exe");
				consoleProcess.StartInfo.Arguments = @"""" + args.Join(@""" """) + @"""";
				consoleProcess.Start();
				string dbfData = consoleProcess.StandardOutput.ReadToEnd();

				// Output of at most one character after trimming counts as success. Anything
				// longer is returned as the error message, and the working folder is not cleaned
				// up on that path.
				if (dbfData.Trim().Length > 1)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(dbfData);
					return returnValue;
				}
				var filePathList = new List<string>()
				{
					Path.Combine(path, "DSKKAR00.dbf"),
					Path.Combine(path, "DSKWOR00.dbf")
				};

				var zipFile = TeamTools.ZipFile(filePathList);

				var zipPath = Path.Combine(ContextManager.WebRootPath, "temp_attachment", $"DiskInsurment{guid}.zip");

				File.WriteAllBytes(zipPath, zipFile);

				// Files are deleted first, so the non-recursive Directory.Delete below only
				// succeeds if the folder holds no subfolders.
				System.IO.DirectoryInfo di = new DirectoryInfo(path);

				foreach (FileInfo file in di.GetFiles())
				{
					file.Delete();
				}

				System.IO.Directory.Delete(path);

				returnValue.ReturnValue = ContextManager.GetRootUrl + "temp_attachment" + "/" + $"DiskInsurment{guid}.zip";

				return returnValue;
			}

			/// <summary>
			/// Returns the data CreateInsuranceFile would export, for display: the header as
			/// labelled key/value rows, plus the raw header and worker rows.
			/// </summary>
			public static async Task<FileInsuranceModel2> GetInsuranceDiskInfoAsync(long summaryFormCode)
			{
				var info = await GetInsuranceInfoAsync(summaryFormCode);

				var dskkarKeyValue = ConvertDskKeyValueModel(info.Dskkar);

				var result = new FileInsuranceModel2
				{
					Dskkar = dskkarKeyValue,
					Dskwor = info.Dskwor,
					Dskkar2 = info.Dskkar
				};

				return result;
			}

			/// <summary>
			/// Turns each public property of the DSKKAR header into a row holding the property
			/// name, its value as text, and a label. Labels are read from the entry assembly's XML
			/// documentation file in the application base directory; XDocument.Load throws if that
			/// file is missing.
			/// </summary>
			static List<DSKKARKeyValue> ConvertDskKeyValueModel(DSKKAR model)
			{
				var dskkar = model.GetType().GetProperties().ToList();

				List<DSKKARKeyValue> keyValue = new List<DSKKARKeyValue>();

				var asmName = Assembly.GetEntryAssembly()?.GetName().Name;
				var fileNameXml = asmName + ".xml";
				var pathXml = Path.Combine(AppContext.BaseDirectory, fileNameXml);

				XDocument doc = XDocument.Load(pathXml);

				var descendants = doc.Document.Root.DescendantNodes().OfType<XElement>();

				foreach (var item in dskkar)
				{
					// A property named id, in any letter case, is left out of the rows.
					if (item.Name.ToLower() == "id") continue;

					var property = model.GetType().GetProperty(item.Name);

					string nspaceName = property.DeclaringType != null ? property.DeclaringType.FullName.ToStringEmpty() : "";

					// The label is the trimmed text of the first element whose name attribute ends
					// with the property name, or empty when none matches.
					var farsi = descendants.FirstOrDefault(x => x.Attribute("name").IsNotEmpty() && x.Attribute("name").Value.EndsWith(item.Name));

					keyValue.Add(new DSKKARKeyValue
					{
						KeyEn = item.Name,
						Value = property.GetValue(model).ToStringEmpty(),
						KeyFa = farsi != null ? farsi.Value.Trim() : ""
					});
				}

				return keyValue;
			}

			/// <summary>
			/// Loads the worker rows and the single header row for a summary form and cuts their
			/// year fields to the last two digits.
			/// </summary>
			public static async Task<FileInsuranceModel> GetInsuranceInfoAsync(long summaryFormCode)
			{
				var sqlParam = new { SummaryFormCode = summaryFormCode };

				var sqlCommand = SalaryQuery.GetDskWorSql();

				var resultWor = await DataAccess.GetTempDataSetAsync<Dskwor>(GetConnection(), sqlCommand, sqlParam);

				foreach (var item in resultWor)
				{
					// Example: 1402 becomes "02" through Right(2), which converts to 2.
					item.DSW_YY = item.DSW_YY.ToString().Right(2).ToInt(-1);
				}

				sqlCommand = SalaryQuery.GetDskKarSql();

				var resultKar = (await DataAccess.GetTempDataSetAsync<DSKKAR>(GetConnection(), sqlCommand, sqlParam)).FirstOrDefault();

				resultKar.DSK_YY = resultKar.DSK_YY.ToString().Right(2).ToInt(-1);

				var result = new FileInsuranceModel
				{
					Dskkar = resultKar,
					Dskwor = resultWor
				};

				return result;
			}

			/// <summary>
			/// Writes three comma-separated text files for a monthly tax disk into a folder named
			/// after YearMonth under the tax disk path. WK holds one payment line, WH one line per
			/// tax-list row, and WP one line per personnel-list row. The three files are zipped
			/// into TTMS{YearMonth}.zip in the same folder.
			/// </summary>
			public static async Task<ResultModel> CreateSummaryFormTaxDiskAsync(SummaryFormTaxDiskParamModel model)
			{
				ResultModel returnValue = new ResultModel();

				//wk
				List<string> wkList = new List<string>();
				// YearMonth is split after its fourth character, so "140205" gives "1402,05". The
				// remaining fields follow in the fixed order the file layout expects.
				var wkFormat = model.YearMonth.Substring(0, 4) + "," + model.YearMonth.Substring(4, (model.YearMonth.Length - 4)) + "," + model.CurrentYearTaxDebt + "," + model.LastMonthTaxDebt + "," + model.RegDate + "," + model.PayType + "," + model.ChequeSerial + "," + model.ChequeDate + "," + model.BankCode + "," + model.BranchName + "," + model.AccountNo + "," + model.Amount;
				wkList.Add(wkFormat);

				var summaryTaxList = await GetSummaryFormTaxListAsync(model.SummaryFormCode);

				List<string> taxList = new List<string>();

				// Constant written into every WH line.
				string locationOfService = "1";
				foreach (var item in summaryTaxList)
				{
					// StartWorker is read as eight characters, yyyyMMdd; "14020115" becomes
					// "1402/01/15" before GetSystemDate converts it. countMonth is the month
					// number after adding QtyDayWork days, minus the start month, and is null when
					// the conversion gives null.
					DateTime? startWorkerEn = (item.StartWorker.Substring(0, 4) + "/" + item.StartWorker.Substring(4, 2) + "/" + item.StartWorker.Substring(6, 2)).GetSystemDate();

					int? countMonth = startWorkerEn?.AddDays(item.QtyDayWork).GetMonth() - startWorkerEn?.GetMonth();

					// Runs of commas are empty fields. Their count fixes every value's position in
					// the line, so adding or removing one comma shifts all later fields.
					var format = item.NationalCode + "," + item.PaymentType + "," + countMonth + ",," + item.CurrencyType1 + "," + item.CurrencyExchangeAmount + ","
						+ item.StartWorker + "," + item.EndWorker + "," + item.PersonnelState + "," + locationOfService + "," + item.TotalAmount + ",,"
						+ item.TotalPrice + ",,,,,,,,," + item.ExtWorkAmount + ",," + item.RewardAmount + ",,,,,,,,," + item.TotalDecPrice + "," + item.TaxAmount;

					taxList.Add(format);
				}
				var summaryPersonnelList = await GetSummaryFormPersonnelListAsync(model.SummaryFormCode);
				List<string> personnelList = new List<string>();
				// Constants shared by every WP line.
				string insuranceType = "2";
				string insuranceName = "";
				string stateLocalWork = "1";
				string dateEndWorker = "";
				string emailAddress = "";
				foreach (var item in summaryPersonnelList)
				{
					var format = item.Nationality + "," + item.DataType + "," + item.NationalCode + "," + item.Name + "," + item.Name + "," + item.Country + ",," + item.EducationCode + "," + item.PositionName + "," + insuranceType + "," + insuranceName + "," +
						item.PostalCode + "," + item.Address + "," + item.StartDateLocal + "," + item.ContractTypeName + "," + item.CostCenterCityName + "," + stateLocalWork + "," + item.ContractTypeCode + "," + dateEndWorker + "," + item.PersonnelStateCode + "," + item.MobileNo + "," + emailAddress;

					personnelList.Add(format);
				}

				// The folder is created if missing. WriteAllLines replaces existing files that
				// have the same names.
				var path = Path.Combine(ConstManager.TaxDiskFilePhysicallyAddress, model.YearMonth);
				if (!Directory.Exists(path)) Directory.CreateDirectory(path);

				System.IO.File.WriteAllLines(Path.Combine(path, $"WH{model.YearMonth}.txt"), taxList.ToArray());
				System.IO.File.WriteAllLines(Path.Combine(path, $"WK{model.YearMonth}.txt"), wkList.ToArray());
				System.IO.File.WriteAllLines(Path.Combine(path, $"WP{model.YearMonth}.txt"), personnelList.ToArray());

				var filePathList = new List<string>()
				{
					Path.Combine(path, $"WH{model.YearMonth}.txt"),
					Path.Combine(path, $"WK{model.YearMonth}.txt"),
					Path.Combine(path, $"WP{model.YearMonth}.txt")
				};

				var zipFile = TeamTools.ZipFile(filePathList);

				var zipPath = Path.Combine(path, $"TTMS{model.YearMonth}.zip");

				await File.WriteAllBytesAsync(zipPath, zipFile);

				// The URL is built from the lock serial and YearMonth, not from the physical path
				// used above.
				returnValue.ReturnValue = ContextManager.GetRootUrl + "temp_attachment/TTMS/" + ConstManager.LoginInfo.LockSerial + "/" + model.YearMonth + "/" + $"TTMS{model.YearMonth}.zip";

				return returnValue;
			}

			public static async Task<List<SummaryFormTaxModel>> GetSummaryFormTaxListAsync(long summaryFormCode, string filter = null, string sort = null, int pageNo = -1)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetSummaryFormTaxListSql();

				var sqlParam = new { SummaryFormCode = summaryFormCode };

				var result = await DataAccess.GetTempDataSetAsync<SummaryFormTaxModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

				return result;
			}

			public static async Task<List<SummaryFormPersonnelModel>> GetSummaryFormPersonnelListAsync(long summaryFormCode, string filter = null, string sort = null, int pageNo = -1)
			{
				filter = AppTools.GetCriteriaFromGrid(filter);

				var sqlCommand = SalaryQuery.GetSummaryFormPersonnelListSql();

				var sqlParam = new { SummaryFormCode = summaryFormCode };

				var result = await DataAccess.GetTempDataSetAsync<SummaryFormPersonnelModel>(GetConnection(), sqlCommand, pageNo, sort, filter, "*", sqlParam);

				return result;
			}


			/// <summary>
			/// Loads the payment rows for a summary form. If any row has no account number, Result
			/// is set to false with an error and FormatList stays empty; otherwise the rows are
			/// rendered in the chosen bank's layout. The rows are returned in both cases, so
			/// callers can still count and total them.
			/// </summary>
			public static async Task<BandDisketModel> GetSummaryFormBankListAsync(long summaryFormCode, long bankCode, string date, string accountNo)
			{
				var sqlCommand = SalaryQuery.GetSummaryFormBankDiskSql();

				var sqlParam = new { SummaryFormCode = summaryFormCode };

				var list = await DataAccess.GetTempDataSetAsync<SummaryFromBankModel>(GetConnection(), sqlCommand, sqlParam);

				List<string> formatList = new List<string>();

				ResultModel result = new ResultModel();

				if (list.Any(x => x.AccountNo.IsEmpty()))
				{
					result.Result = false;
					result.ErrorMessage.Add(ErrorManager.GetInstance().BankDisketNotPersonnelAccount.Message);
				}
				else formatList = ConvertToBankFormat(list, bankCode, date, accountNo);

				return new BandDisketModel { Result = result, List = list, FormatList = formatList };

			}

			/// <summary>
			/// Writes FormtBank.txt into the bank disk folder only when the list is valid, and
			/// returns the download URL, record count, total amount and validation result.
			/// </summary>
			public static async Task<SummaryFormBankDiskResult> CreateSummaryFormBankDiskAsync(long summaryFormCode, long bankCode, string date, string accountNo)
			{
				var path = ConstManager.BankDiskFilePhysicallyAddress;
				var bankDisket = await GetSummaryFormBankListAsync(summaryFormCode, bankCode, date, accountNo);

				if (bankDisket.Result.Result) File.WriteAllLines(Path.Combine(path, $"FormtBank.txt"), bankDisket.FormatList.ToArray());

				return new SummaryFormBankDiskResult
				{
					Path = ContextManager.GetRootUrl + "temp_attachment/Bank/" + ConstManager.LoginInfo.LockSerial + "/FormtBank.txt",
					RecordCount = bankDisket.List.Count,
					TotalAmount = bankDisket.List.Sum(x => x.TotalAmount),
					Result = bankDisket.Result
				};
			}

			public static async Task<BandDisketModel> GetSummaryFormBankDiskAsync(long summaryFormCode, long bankCode, string date, string accountNo)
			{
				var bankDisket = await GetSummaryFormBankListAsync(summaryFormCode, bankCode, date, accountNo);

				return bankDisket;
			}

			/// <summary>
			/// Renders one header line and one line per payment row in one of three layouts chosen
			/// by bankCode. An unrecognised code still yields the same number of lines, all empty.
			/// </summary>
			static List<string> ConvertToBankFormat(List<SummaryFromBankModel> model, long bankCode, string date, string accountNo)
			{
				// Keeps the last eight characters and drops the slashes, so "1402/05/10" becomes
				// "020510".
				date = date.Right(8).Replace("/", "");

				List<string> formatList = new List<string>();

				var recordCount = model.Count.ToString();
				// Count and total are zero-padded to each field's width. PadLeft never shortens,
				// so a value longer than the width makes the line wider.
				var totalAmount = model.Sum(c => c.TotalAmount).ToString();


				// Header layouts: the first is a marker letter, the date, the total in 12 digits,
				// the count in 5 and the source account, separated by spaces; the second is the
				// count in 10 digits followed by the total in 15; the third is the account, the
				// count in 5 and the total in 20, separated by commas. Example: 3 rows give the
				// count field "00003" in the first layout.
				var fileFormat = bankCode switch
				{
					(long)BankCode.Mellat => "O " + date + " " + totalAmount.PadLeft(12, '0') + " " + recordCount.PadLeft(5, '0') + " 0 " + accountNo + " 0",//بانک ملت
					(long)BankCode.Pasargad => recordCount.PadLeft(10, '0') + totalAmount.PadLeft(15, '0'),//پاسارگاد

					(long)BankCode.ShahreKord => accountNo + "," + recordCount.PadLeft(5, '0') + "," + totalAmount.PadLeft(20, '0'),//شهر کرد		
					_ => "",
				};

				formatList.Add(fileFormat);

				// i starts at 1 so the first layout can print a 1-based row number padded to five
				// digits; rows are read at index i - 1.
				for (int i = 1; i <= model.Count; i++)
				{
					// Right(10) and Right(13) after padding make the account exactly that wide; a
					// longer account keeps only its last digits.
					var fileFormat2 = bankCode switch
					{
						(long)BankCode.Mellat => (i).ToString().PadLeft(5, '0') + " " + model[i - 1].AccountNo.PadLeft(16, '0') + " " + model[i - 1].TotalAmount.ToString().PadLeft(12, '0') + " 0",
						(long)BankCode.Pasargad => model[i - 1].AccountNo.PadLeft(10, '0').Right(10) + model[i - 1].TotalAmount.ToString().PadLeft(15, '0'),
						(long)BankCode.ShahreKord => model[i - 1].AccountNo.PadLeft(13, '0').Right(13) + "," + model[i - 1].TotalAmount.ToString().PadLeft(15, '0'),

						_ => "",
					};

					formatList.Add(fileFormat2);
				}


				return formatList;
			}

			/// <summary>
			/// Posts an accounting document for a summary form. It refuses if the form already has
			/// a document or has no receipts. Otherwise it builds articles for each receipt and
			/// qualifying wage factor, then inserts the document and links it to the form inside
			/// one transaction.
			/// </summary>
			public static async Task<ResultModel> InsertSummaryFormAccDocumentAsync(long summaryFormCode)
			{
				ResultModel returnValue = new ResultModel();

				var sqlCommand = $@"
                SELECT CodeAccDoc 
                  FROM Hd_Summery 
                 WHERE Code={summaryFormCode}
            ";

				var accCode = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, null);

				// A positive CodeAccDoc means the form is already posted.
				if (accCode.ToLong() > 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListHasAlreadyAccDoc.Message);
					return returnValue;
				}

				// GetWageReceiptListSql with all nulls gives the unfiltered receipt query. The
				// appended AND limits it to receipts listed in the form's details, which requires
				// the generated SQL to end in a WHERE clause that an AND can extend.
				sqlCommand = SalaryQuery.GetWageReceiptListSql(null, null, null, null);

				sqlCommand += " AND R.Code IN (SELECT CodeRecipt FROM Hd_SummeryDetail WHERE CodeSummery = @Code)";

				var receiptList = await DataAccess.GetTempDataSetAsync<WageReceiptModel>(GetConnection(), sqlCommand, new { Code = summaryFormCode });

				if (receiptList.Count == 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListReceiptNotEntered.Message);
					return returnValue;
				}

				// A raw WHERE clause selecting active factors with State 1 or 2, plus five named
				// totals. It is passed unchanged as GetSalaryFactorsAsync's filter.
				var filter = @"
                WHERE IsActive=1 
                  AND (
                          [State] = 1 
                       OR [State]=2 
                       OR LatinName = 'TotalAmount' 
                       OR LatinName = 'InsureAmountWork' 
                       OR LatinName = 'UnemploymentInsureAmount'
                       OR LatinName = 'InsureAmountPer' 
                       OR LatinName = 'TaxAmount' 
                      )
            ";
				var wageFactorList = await GetSalaryFactorsAsync(filter: filter);

				var hsArticleList = new List<HsArtikle>();

				foreach (var receipt in receiptList)
				{
					foreach (var wageFactor in wageFactorList)
					{
						HsArtikle hsArticle = new HsArtikle();

						// A factor produces an article only if WageReceiptModel has a property
						// named exactly like its LatinName and that property's value is positive.
						var propertyType = receipt.GetType().GetProperty(wageFactor.LatinName);

						if (propertyType == null)
						{
							continue;
						}

						long value = propertyType.GetValue(receipt).ToLong(-1);

						if (value <= 0)
						{
							continue;
						}

						// The personnel insurance share is credited to the receipt's insurance
						// detail account. TotalAmount is credited to the personnel account net of
						// that share and tax; for example, 10,000,000 − (700,000 + 500,000) =
						// 8,800,000. Any other factor is posted against the workshop, cost centre
						// and personnel detail accounts: as a debit, or as a credit when IsDec is
						// true.
						switch (wageFactor.LatinName)
						{
							case "InsureAmountPer":
								hsArticle.Tafsil.Code = receipt.InsureTafsilCode;
								hsArticle.Badahkar = 0;
								hsArticle.Bastankar = value;
								break;

							case "TotalAmount":
								hsArticle.Tafsil.Code = receipt.PersonnelTafsilCode;
								hsArticle.Badahkar = 0;
								hsArticle.Bastankar = value - (receipt.InsureAmountPer + receipt.TaxAmount);
								break;

							default:
								hsArticle.Tafsils.Add(new HsTafsil { Code = receipt.WorkshopTafsilCode });
								hsArticle.Tafsils.Add(new HsTafsil { Code = receipt.CostCenterTafsilCode });
								hsArticle.Tafsils.Add(new HsTafsil { Code = receipt.PersonnelTafsilCode });
								hsArticle.Badahkar = wageFactor.IsDec.ToBool(false).Not() ? value : 0;
								hsArticle.Bastankar = (wageFactor.IsDec == true ? value : 0);
								break;
						}

						// Every article takes its account code from the factor, including the
						// net-pay and insurance articles built above.
						hsArticle.Moain.Code = wageFactor.CodeMoain.ToLong(-1);
						hsArticle.Summery = "بابت " + wageFactor.Name + " " + receipt.PersonnelName + " سال ماه " + receipt.YearMonth;


						hsArticleList.Add(hsArticle);

						// Employer and unemployment insurance also get a second article crediting
						// the full value to the receipt's insurance account and detail account,
						// alongside the debit already built.
						if (wageFactor.LatinName == "InsureAmountWork" || wageFactor.LatinName == "UnemploymentInsureAmount")
						{
							HsArtikle hsArticle2 = new HsArtikle();
							hsArticle2.Moain.Code = receipt.InsureMoainCode;
							hsArticle2.Tafsil.Code = receipt.InsureTafsilCode;
							hsArticle2.Summery = "بابت " + wageFactor.Name + " " + receipt.PersonnelName + " سال ماه " + receipt.YearMonth;
							hsArticle2.Badahkar = 0;
							hsArticle2.Bastankar = value;

							hsArticleList.Add(hsArticle2);
						}
					}
				}



				//سند حسابداری
				HsDocument hsdocumend = new HsDocument
				{
					SalMali = ConstManager.LoginInfo.CurrentYear,

					SystemSanad = "Hogug",
					SaderKonandeh = ConstManager.LoginInfo.UserName,
					CodeSanadType = 1,
					Doc_DateM = DateTime.Now,
					Summery = TextManager.GetInstance().IssuedFromSalarySystem,
					CodeOwnerShobeh = ConstManager.LoginInfo.BranchCode.ToLong(-1) <= 0 ? -1 : ConstManager.LoginInfo.BranchCode.ToLong(-1)
				};

				// Async flow is enabled so the ambient transaction follows the awaits below. The
				// early return after a failed insert disposes the scope without Complete, which
				// rolls back the work done on the connection. The timeout is one hour.
				using (TransactionScope transaction = new TransactionScope(TransactionScopeOption.Required, TimeSpan.FromHours(1), TransactionScopeAsyncFlowOption.Enabled))
				{


					// The connection is opened inside the scope so that it enlists in the ambient
					// transaction.
					using (SqlConnection connection = GetConnection())
					{
						await connection.OpenAsync();

						// Detail levels are set on the articles before they are attached to the
						// document and inserted.
						await AccountingServices.SetSanadDetailSTafsillevelAsync(connection, hsArticleList);

						hsdocumend.Artikle = hsArticleList;

						returnValue = await AccountingServices.InsertDocumentServisecAsync(connection, hsdocumend, "");

						if (!returnValue.Result) return returnValue;

						// The form is linked to the new document code and the current fiscal year
						// on the same connection, so the link commits or rolls back together with
						// the document.
						sqlCommand = @" 
                        UPDATE Hd_Summery 
                           SET CodeAccDoc = @AccCode 
                              ,SalMali = @Year
                         WHERE Code = @SummaryFormCode
                    ";

						var sqlParam = new { SummaryFormCode = summaryFormCode, AccCode = hsdocumend.Code, Year = ConstManager.LoginInfo.CurrentYear };

						await DataAccess.ExecuteCommandAsync(connection, sqlCommand, sqlParam);
						returnValue.ReturnValue = hsdocumend.Code.ToString();
					}

					// Complete runs only after the connection block finishes; an exception before
					// it leaves the transaction uncommitted.
					transaction.Complete();
				}

				return returnValue;
			}

			/// <summary>
			/// Reverses InsertSummaryFormAccDocumentAsync. It reads the linked document code and
			/// year and refuses when there is no document. It then loads that document and asks
			/// AccountingServices to delete it, passing an UPDATE that clears CodeAccDoc and
			/// SalMali on any form pointing at the document.
			/// </summary>
			public static async Task<ResultModel> DeleteSummaryFormAccDocumentAsync(long summaryFormCode)
			{
				ResultModel returnValue = new ResultModel();

				var sqlCommand = $@"
                SELECT AccCode = CodeAccDoc
                      ,Year = SalMali 
                  FROM Hd_Summery 
                 WHERE Code={summaryFormCode}
            ";

				var data = await DataAccess.GetTempDataSetAsync(GetConnection(), sqlCommand, null);

				// Both values come from the first row. ToLong(-1) is applied to each, and only a
				// positive document code passes the check below.
				long year = DataAccess.GetFieldValue(data, "Year", 0).ToLong(-1);
				long accCode = DataAccess.GetFieldValue(data, "AccCode", 0).ToLong(-1);

				if (accCode <= 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListHasNotAccDoc.Message);
					return returnValue;
				}

				using (SqlConnection connection = GetConnection())
				{
					await connection.OpenAsync();

					List<AccDocumentViewModel> accDocumentList = new List<AccDocumentViewModel>();

					var doc = await AccountingServices.LoadDocument2Async(accCode, year, false, true, connection, "");

					accDocumentList.Add(doc);

					// The UPDATE is matched by the document code, not by the form code.
					var beforsql = $@" 
                    UPDATE Hd_Summery 
                       SET CodeAccDoc = null 
                          ,SalMali = null
                     WHERE CodeAccDoc ={accCode}
                ";

					returnValue = await AccountingServices.DeleteDocumentModel2Async(connection, accDocumentList, true, beforsql, "Hogug", false);
				}

				return returnValue;
			}
			#endregion Summery

			public static async Task<List<ObvoMex.Models.ComboItemSharedModel>> GetWageTypeListAsync()
			{
				var sqlCommand = SalaryQuery.GetWageTypeListSql();

				var result = await DataAccess.GetTempDataSetAsync<ObvoMex.Models.ComboItemSharedModel>(GetConnection(), sqlCommand, null);

				return result;
			}

			/// <summary>
			/// Returns five consecutive years ending at the current system year, oldest first, with
			/// each year as both code and name.
			/// </summary>
			public static List<ObvoMex.Models.ComboItemSharedModel> GetYearList()
			{
				// Left(4) takes the year from the system date text; a date starting 1403 gives
				// 1399, so the list runs from 1399 to 1403.
				var year = DateExtensions.GetSystemDate(DateTime.Now).Left(4).ToInt(-1) - 4;

				List<ObvoMex.Models.ComboItemSharedModel> list = new List<ObvoMex.Models.ComboItemSharedModel>();
				for (int i = 0; i < 5; i++)
				{
					list.Add(new ObvoMex.Models.ComboItemSharedModel { Code = (i + year).ToString(), Name = (i + year).ToString()});
				}
				return list;

			}

			/// <summary>
			/// Months 1 to 12, with the number as the code and the month name from
			/// GetPersianMonthName as the display text.
			/// </summary>
			public static List<ObvoMex.Models.ComboItemSharedModel> GetMonthList()
			{
				List<ObvoMex.Models.ComboItemSharedModel> list = new List<ObvoMex.Models.ComboItemSharedModel>();
				for (int i = 1; i <= 12; i++)
				{
					list.Add(new ObvoMex.Models.ComboItemSharedModel { Code = i.ToString(), Name = DateExtensions.GetPersianMonthName(i) });
				}
				return list;
			}




		#region PrivateSection
		#region Revenue

		/// <summary>
		/// Checks a revenue row. YearMonth must be six characters with a month from 01 to 12, and
		/// the personnel and type codes must be positive. With ignore set, checking stops there.
		/// Otherwise a new row must not duplicate type, personnel, year-month and workshop, and an
		/// existing row needs a positive Code.
		/// </summary>
		private static async Task<ResultModel> RevenueValidationAsync(HD_Revenue model, bool isNew, bool ignore = false)
		{
			ResultModel returnValue = new ResultModel();

			if (model.YearMonth.ToString().Length != 6)
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add("سال ماه نا معتبر");
				return returnValue;
			}

			if (model.CodePersonel <= 0)
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add("پرسنل نا معتبر");
				return returnValue;
			}

			if (model.CodeType <= 0)
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add("کارکرد نا معتبر");
				return returnValue;
			}

			// Characters 5-6 are the month, so 140213 gives 13 and is rejected. The length check
			// above keeps Substring(4, 2) in range.
			var month = model.YearMonth.ToString().Substring(4, 2).ToInt(-1);

			if (month <= 0 || month > 12)
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add("ماه نا معتبر");
				return returnValue;
			}

			// SaveRevenueListAsync takes this exit because it handles existing rows itself.
			if (ignore) return returnValue;

			if (isNew)
			{
				var sqlCommand = @"
                    SELECT COUNT(*) 
                      FROM HD_Revenue
                     WHERE CodeType = @CodeType
                       AND CodePersonel = @CodePersonel
                       AND YearMonth = @YearMonth
                       AND CodeWorkShop = @CodeWorkShop
                ";
				// The model supplies @CodeType, @CodePersonel, @YearMonth and @CodeWorkShop
				// directly.
				long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, model)).ToLong(-1);

				if (count > 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add("کارکرد قبلا ثبت شده است");
					return returnValue;
				}
			}
			else
			{
				if (model.Code <= 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add("کد وارد نشده است");
					return returnValue;
				}
			}

			return returnValue;
		}
		#endregion

		#region InsuranceJob
		/// <summary>
		/// Checks the name, then the insurance code, then, for updates only, a positive Code,
		/// returning the first failure.
		/// </summary>
		private static ResultModel InsuranceJobValidaton(InsurJobModel model, bool isNew)
		{
			ResultModel returnValue = new ResultModel();

			if (model.Name.IsEmpty())
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsuranceJobNameNotEnteredCorrectly.Message);

				returnValue.Result = false;
				return returnValue;
			}

			if (model.CodeInsur.IsEmpty())
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsuranceCodeNotEnteredCorrectly.Message);

				returnValue.Result = false;
				return returnValue;
			}

			if (!isNew && model.Code.ToInt(-1) <= 0)
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().CodeNotEnteredCorrectly.Message);

				returnValue.Result = false;
				return returnValue;
			}

			return returnValue;
		}
		#endregion InsuranceJob

		#region InsuranceRates

		/// <summary>
		/// Checks that the start and end year-months are six characters with a month no greater
		/// than 12, then rejects any other rate whose period overlaps this one.
		/// </summary>
		private static async Task<ResultModel> InsuranceRatesValidationAsync(InsuranceRateModel insurRate)
		{
			ResultModel returnValue = new ResultModel();

			if (insurRate.StartYearMonth.ToStringEmpty().Length != 6)
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsurRateStartYearMonthNotEnteredCorrectly.Message);
				returnValue.Result = false;
				return returnValue;
			}

			if (insurRate.EndYearMonth.ToStringEmpty().Length != 6)
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsurRateEndYearMonthNotEnteredCorrectly.Message);
				returnValue.Result = false;
				return returnValue;
			}

			// Right(2) reads the month from the six-character value; for example, 140215 gives 15
			// and is rejected.
			string startMonth = insurRate.StartYearMonth.ToString().Right(2);

			if (startMonth.ToInt(-1) > 12)
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsurRateStartMonthNotEnteredCorrectly.Message);
				returnValue.Result = false;
				return returnValue;
			}

			string endMonth = insurRate.EndYearMonth.ToString().Right(2);

			if (endMonth.ToInt(-1) > 12)
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsurRateEndMonthNotEnteredCorrectly.Message);
				returnValue.Result = false;
				return returnValue;
			}

			// The three clauses catch a new start inside an existing range, a new end inside one,
			// and a new range that encloses one. Example: an existing 140101–140106 and a new
			// 140104–140109 match the first clause. Code <> @Code leaves out the rate itself on
			// update.
			string sqlCommand = @" 
                SELECT COUNT(*) 
                  FROM HD_InsurRates WITH(NOLOCK) 
                 WHERE Code <> @Code
                   AND ( 
                            (@StartYearMonth >= StartYearMonth AND @StartYearMonth <= EndYearMonth) 
                         OR (@EndYearMonth >= StartYearMonth AND @EndYearMonth <= EndYearMonth) 
                         OR (@StartYearMonth <= StartYearMonth AND @EndYearMonth >= EndYearMonth) 
                       )
            ";
			var sqlParam = new
			{
				insurRate.StartYearMonth,
				insurRate.EndYearMonth,
				insurRate.Code,
			};

			long count = (await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, sqlParam)).ToLong(-1);

			if (count > 0)
			{
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().InsurRateDuplicateYearMonth.Message);
				returnValue.Result = false;
				return returnValue;
			}

			return returnValue;
		}

		#endregion InsuranceRates

		#region SummeryForm

		/// <summary>
		/// Shared by insert, update and delete of summary forms. Update and delete require a
		/// positive code and a form that is not linked to an accounting document. Insert and update
		/// then require a name, at least one detail, a positive year and a month from 1 to 12, so
		/// model must be supplied for those modes.
		/// </summary>
		private static async Task<ResultModel> SummaryFormValidationAsync(long code, OperationMode mode, SummaryFormParamModel model = null)
		{
			ResultModel returnValue = new ResultModel();

			if (mode == OperationMode.Update || mode == OperationMode.Delete)
			{
				if (code <= 0)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListCodeNotEntered.Message);
					return returnValue;
				}

				var sqlCommand = $"SELECT CodeAccDoc FROM Hd_Summery WHERE Code=@Code";
				object accDocCode = await DataAccess.GetSqlResultAsync(GetConnection(), sqlCommand, new { Code = code });

				if (accDocCode != null)
				{
					returnValue.Result = false;
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListHasAccDocument.Message);
					return returnValue;
				}
			}

			// Delete needs no model, so it returns before the model-based checks.
			if (mode == OperationMode.Delete) return returnValue;

			if (model.Name.IsEmpty())
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListNameNotEntered.Message);
				return returnValue;
			}


			if (model.Details.Count == 0)
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListReceiptNotEntered.Message);
				return returnValue;
			}

			if (model.Year <= 0)
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListYearNotEntered.Message);
				return returnValue;
			}

			if (model.Month < 1 || model.Month > 12)
			{
				returnValue.Result = false;
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().SummaryListMonthNotEntered.Message);
				return returnValue;
			}

			return returnValue;
		}


		#endregion SummeryForm
		#endregion PrivateSection
	}
}
