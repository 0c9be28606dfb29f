/*
 * Validates, inserts and edits accounting documents. CheckValidDataAsync checks header fields and
 * then the database before anything is written. AddDocumentAsync writes the header, then the
 * articles in batches, then runs the balance checks, attachment saving and a log entry in a fixed
 * order. ChangedDocumentServicesAsync edits a document by validating the original, reading its
 * issuer, calling DeleteDocumentModel2Async and then InsertDocumentServisecAsync. All methods
 * share and change the HsDocument passed in, mainly Code, SalMali and SaderKonandeh.
 * CodeSanadState 1 selects the NoteSanad table instead of TblSanad and skips the credit checks.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Threading.Tasks;
using RalroZo.Models;
using RalroZo.Utils;
using Utils;

namespace RalroZo.Dal
{
	public partial class AccountingServices : BaseService
	{
		/// <summary>
		/// Returns a ResultModel that has Result true and the new document code in ReturnValue only
		/// when every stage succeeds. Any failure stops the later stages and adds both the
		/// exception text and a generic insert-error message.
		/// </summary>
		private static async Task<ResultModel> AddDocumentAsync(HsDocument document, SqlConnection connection,
			string BeforSqlExec)
		{
			// Starts as false, so each early return in the catch blocks reports failure without
			// having to set it.
			var returnValue = new ResultModel {Result = false};

			// The incoming Code is sent as a parameter, but the scalar returned by the header
			// command replaces it below.
			Dictionary<string, object> documentParam = AppTools.GetDictionary(new
			{
				Code = document.Code, Summery = document.Summery
				, Year = document.SalMali, DocumentDate = document.Doc_DateM, RegDate = document.Reg_DateM
			});
			var sqlCommand = new StringBuilder();
			// BeforSqlExec runs in the same batch as the header insert and ahead of it, so
			// whatever it holds executes together with that statement.
			sqlCommand.Append(BeforSqlExec);
			sqlCommand.Append(AccountingQuery.InsertDocumentHeaderSql(document));
			try
			{
				// The scalar returned by the header statement becomes document.Code, which every
				// article row and every later check and log entry uses.
				var documentCode = (await connection.GetSqlResultAsync(sqlCommand.ToString(), documentParam)).ToLong();
				document.Code = documentCode;
			}
			catch (Exception ex)
			{
				// Returns before any article is built, so a failed header leaves no article
				// statements to run.
				returnValue.ErrorDescription.Add(ex.Message);
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertAccountingDocument.Message);
				return returnValue;
			}

			var acticleParam = new Dictionary<string, object>();
			// State 1 documents are passed to the article SQL builder with this flag, which
			// mirrors the NoteSanad/TblSanad split used elsewhere.
			bool isNot = document.CodeSanadState == 1;
			// The builder is reused for the article batches, so the header text must be cleared
			// first.
			sqlCommand.Clear();
			for (int i = 0; i < document.Artikle.Count; i++)
			{
				sqlCommand.Append(AccountingQuery.InsertDocumentArticleSql(isNot, i));
				// TryAdd is used because these shared parameters are re-added on every pass. After
				// a batch clears the dictionary, they are restored for the next batch.
				acticleParam.TryAdd("DocumentCode", document.Code);
				acticleParam.TryAdd("Year", document.SalMali);
				// Every article parameter is suffixed with its index i, matching the index given
				// to InsertDocumentArticleSql, so names stay unique inside one batch. For example,
				// article 3 uses Summary3 and Debit3.
				acticleParam.Add("Summary" + i, document.Artikle[i].Summery);
				acticleParam.Add("TrackingDate" + i, document.Artikle[i].DateTracking);
				acticleParam.Add("TrackingCode" + i, document.Artikle[i].CodeTracking);
				// Account, tafsil, cost center and project codes of zero or less are sent as null
				// instead of as a number.
				acticleParam.Add("MoainCode" + i, document.Artikle[i].Moain.Code <= 0 ? null : document.Artikle[i].Moain.Code);
				acticleParam.Add("TafsilCode" + i, document.Artikle[i].Tafsil.Code <= 0 ? null : document.Artikle[i].Tafsil.Code);
				acticleParam.Add("CostCenterCode" + i, document.Artikle[i].CostCenter.Code <= 0 ? null : document.Artikle[i].CostCenter.Code);
				acticleParam.Add("ProjectCode" + i, document.Artikle[i].Project.Code <= 0 ? null : document.Artikle[i].Project.Code);
				acticleParam.Add("Debit" + i, document.Artikle[i].Badahkar);
				acticleParam.Add("Credit" + i, document.Artikle[i].Bastankar);
				acticleParam.Add("ReferenceTbl" + i, document.Artikle[i].ReferenceTbl);
				acticleParam.Add("ReferenceKey" + i, document.Artikle[i].ReferenceKey);
				acticleParam.Add("CurrencyCode" + i, document.Artikle[i].CodeArz);
				acticleParam.Add("DebitCurrency" + i, document.Artikle[i].DebitCurrency);
				acticleParam.Add("CreditCurrency" + i, document.Artikle[i].CreditCurrency);

				// A batch is sent when i is a nonzero multiple of 140 or is the last article. With
				// 300 articles, batches run at i=140 (141 rows), i=280 (140 rows) and i=299 (19
				// rows). A single article is sent at i=0, and an empty article list sends nothing.
				if ((i == 0 || i % 140 != 0) && i != document.Artikle.Count - 1) continue;
				try
				{
					// Clearing both the text and the parameters after a successful run starts the
					// next batch empty, so the index-suffixed names cannot collide.
					await connection.GetSqlResultAsync(sqlCommand.ToString(), acticleParam);
					sqlCommand.Clear();
					acticleParam.Clear();
				}
				catch (Exception ex)
				{
					// Returns at the first failing batch, so later batches and all checks are
					// skipped. Batches already sent are not touched here.
					returnValue.ErrorDescription.Add(ex.Message);
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertAccountingDocument.Message);
					return returnValue;
				}
			}

			// The checks run only after the articles exist, because their queries read this
			// document's rows by document.Code. Each stage runs only when the previous one left
			// Result true.
			try
			{
				returnValue = await CheckCreditMoainSanadAsync(connection, document);
				if (returnValue.Result)
				{
					returnValue = await CheckCredittafsilsanadAsync(connection, document);
					if (returnValue.Result)
					{
						// SaveAtchSanadsAsync returns only a bool, so it replaces Result while the
						// messages from the earlier checks are kept.
						returnValue.Result = await SaveAtchSanadsAsync(connection, document);
						if (returnValue.Result)
						{
							var sqlParam = new Dictionary<string, object>();
							// The log targets NoteSanad for state 1 and TblSanad otherwise, keyed
							// by "SalMali;Code". For example, year 10 and code 15 give the value
							// "10;15", quoted.
							var sqlLog = GeneralQuery.InsertLogSql(
								document.CodeSanadState == 1 ? "NoteSanad" : "TblSanad", "SalMali;Code", ""
								, "Ins", TextManager.GetInstance().InsertNewAccountingDocument
								, (document.SalMali + ";" + document.Code).QuotedNullIf()
								, sqlParam, null);
							await connection.ExecuteCommandAsync(sqlLog, sqlParam);
							returnValue.Result = true;
							returnValue.ReturnValue = document.Code.ToString();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions from any check, the attachment save or the log are appended to
				// whatever result the chain had reached when the exception was thrown.
				returnValue.ErrorDescription.Add(ex.Message);
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().ErrorInsertAccountingDocument.Message);
			}

			return returnValue;
		}

		/// <summary>
		/// Edits the document identified by SalMaliMain, CodeSanadMain and CodeSanadStateMain. It
		/// validates the original, keeps its issuer, passes it to DeleteDocumentModel2Async and
		/// then inserts the new content through InsertDocumentServisecAsync.
		/// </summary>
		private static async Task<ResultModel> ChangedDocumentServicesAsync(HsDocument document,
			SqlConnection connection, string BeforSqlExec, string requesterSystem)
		{
			// Errors accumulate, so every check below runs before the single pass/fail decision at
			// the end.
			var returnValue = new ResultModel();
			if (document.SalMaliMain <= 0)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FiscalYearEnteredInvalid.Message);

			if (document.CodeSanadMain <= 0)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumetCodeEnteredInvalid.Message);

			if (document.CodeSanadStateMain <= 0)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumetStateEnteredInvalid.Message);

			// Only states 2 and 3 are checked for a definitive original in TblSanad (Gatee = 1).
			// Any match adds an error formatted with document.Code.
			switch (document.CodeSanadStateMain)
			{
				case 2:
				case 3:
				{
					var sqlCommand = $@" 
                                SELECT COUNT(*) FROM TblSanad WITH(NOLOCK)  
                                WHERE SalMali = {document.SalMaliMain}
                                AND code = {document.CodeSanadMain}
                                AND ISNULL(Gatee,0) = 1";
					var count = (await connection.GetSqlResultAsync(sqlCommand)).ToLong(-1);

					if (count > 0)
						returnValue.ErrorMessage.Add(string.Format(
							ErrorManager.GetInstance().Format_DocumentNumber_IsDefinitive_EditImpossible.Message,
							document.Code));
					break;
				}
			}

			// A DateTime.MinValue date counts as unset. The upper bound is the last second of
			// EndSalMali, so a date at 18:00 on the final day passes, while 00:00:00 on the next
			// day fails.
			if (document.Doc_DateM == DateTime.MinValue)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateInvalid.Message);
			else if (document.Doc_DateM < ConstManager.LoginInfo.StartSalMali || document.Doc_DateM >
				ConstManager.LoginInfo.EndSalMali.Value.AddHours(23).AddMinutes(59).AddSeconds(59))
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateNotInFiscalYear.Message);

			// For non-note originals, any finalized document (IsSanadUpdated = 1) in the same
			// fiscal year dated after this document blocks the edit. When BranchCode is positive,
			// only that branch's documents are counted.
			if (document.CodeSanadStateMain != 1)
			{
				const string sqlCommnad = @" 
                                SELECT COUNT(*) FROM Tblsanad WITH(NOLOCK) 
                                WHERE IsSanadUpdated = 1 
                                AND SalMali = {0}
                                AND Doc_datem > @DocDate
                                {1}";
				var sqlCommand = string.Format(sqlCommnad, document.SalMaliMain,
					ConstManager.LoginInfo.BranchCode > 0 ? "AND CodeOwnerShobeh = " + ConstManager.LoginInfo.BranchCode : "");
				var count = (await connection.GetSqlResultAsync(sqlCommand, new
					{
						DocDate = document.Doc_DateM
					}
				)).ToLong(-1);

				if (count > 0)
					returnValue.ErrorMessage.Add(string.Format(
						ErrorManager.GetInstance().Format_NumberOf_DocumentFinalizedAfterDate_EditImpossible.Message, count,
						document.Doc_DateM.GetSystemDate()));
			}

			// Result is true only when no check added a message, and the method stops here on any
			// error.
			returnValue.Result = returnValue.ErrorMessage.Count == 0;

			if (returnValue.Result.Not()) return returnValue;

			// The issuer is read from the original row in NoteSanad or Tblsanad before
			// DeleteDocumentModel2Async is called, and is carried on the document into the insert.
			const string sqlCommand1 = @" 
                            SELECT SaderKonandeh FROM {0} 
                            WHERE SalMali = {1} AND Code = {2}";
			var sqlCommand2 = string.Format(sqlCommand1, document.CodeSanadStateMain == 1 ? "NoteSanad" : "Tblsanad"
				, document.SalMaliMain, document.CodeSanadMain);
			var usernameExporter = (await connection.GetSqlResultAsync(sqlCommand2)).ToStringEmpty();
			document.SaderKonandeh = usernameExporter;


			var documentCodes = new List<string>();
			var documents = new List<HsDocument>();
			documentCodes.Add(document.Code.ToString());
			documents.Add(document);
			// The header names the original document through the Main fields and goes to
			// DeleteDocumentModel2Async as a one-item list.
			var documentModel = new AccDocumentViewModel();
			{
				documentModel.Header = new DocumentHeaderViewModel
				{
					Year = document.SalMaliMain,
					Code = document.CodeSanadMain,
					DocumentStateCode = document.CodeSanadStateMain,
					DocumentTypeCode = document.CodeSanadType, 
					ExporterSystemName = document.SystemSanad
				};
			}
			List<AccDocumentViewModel> documentListModel = new List<AccDocumentViewModel>();
			documentListModel.Add(documentModel);

			returnValue = await DeleteDocumentModel2Async(connection, documentListModel, false, BeforSqlExec, requesterSystem, false);

			if (returnValue.Result.Not()) return returnValue;

			// When no new code was given, the original code is reused. The fiscal year is always
			// forced to the original's.
			if (document.Code <= 0)
				document.Code = document.CodeSanadMain;
			document.SalMali = document.SalMaliMain;

			// A state change can move the document to the other table. If the chosen code already
			// exists there, Code is set to -1 before the insert.
			if (document.CodeSanadState != document.CodeSanadStateMain)
			{
				const string str = @" SELECT COUNT(*) FROM ";
				var str1 = document.CodeSanadState == 1 ? "NoteSanad" : "TblSanad";
				var sqlCommand = str + str1 + @" WHERE SalMali = " + document.SalMali.NullIf() + @" AND Code = " + document.Code;
				if ((await connection.GetSqlResultAsync(sqlCommand)).ToLong(-1) > 0)
					document.Code = -1;
			}

			returnValue = await InsertDocumentServisecAsync(connection, document, "");

			if (returnValue.Result)
			{
				// On success, earlier final messages are replaced by a single edit message that
				// uses the final document.Code.
				returnValue.FinalMessage.Clear();
				returnValue.FinalMessage.Add(string.Format(TextManager.GetInstance()
					.Format_DocumentNumber_EditSuccessfully, document.Code));
			}

			return returnValue;
		}

		/// <summary>
		/// Returns the fresh ResultModel untouched for notes (state 1). Otherwise it reports up to
		/// 20 of this document's rows whose Moain account balance, up to the document date in its
		/// fiscal year, contradicts the account's balance type.
		/// </summary>
		private static async Task<ResultModel> CheckCreditMoainSanadAsync(SqlConnection connection, HsDocument document)
		{
			var resultModel = new ResultModel();
			if (document.CodeSanadState == 1) return resultModel;

			// The inner query groups balances by Moain, tafsil, project and cost center, treating
			// nulls as -1 so that null groups still join. It keeps groups where type 1 has debit
			// minus credit below zero, or type 2 has credit minus debit below zero.
			var sqlcommand = @" 
                SELECT TOP 20 AR.Moain_No,
                       MO.StateMandehHesab,
                       AR.Hasab_No, 
                       Radif,  
                       mandeh=T.mandeh, 
                       Namemoain=MO.Name  
                                FROM TblDetail AR WITH(NOLOCK)  
                                INNER JOIN TblSanad SN ON SN.Code=AR.Sanad_No AND SN.SalMali=AR.SalMali 
                                INNER JOIN Tblmoain MO ON MO.Code=AR.Moain_No 
                                INNER JOIN (SELECT Moain_No,
                                                   StateMandehHesab,
                                                   Hasab_No,
                                                   Project_No, 
                                                   Mhazineh_NO, 
                                                   Mandeh = SUM(ISNULL(Badahkar,0)) - SUM(ISNULL(Bastankar,0)) 
                                            FROM TblDetail AR WITH(NOLOCK)  
                                            INNER JOIN TblSanad SN ON SN.Code = AR.Sanad_No AND AR.SalMali = SN.SalMali 
                                            INNER JOIN Tblmoain MO ON MO.Code = AR.Moain_No 
                                            WHERE SN.SalMali = @Year
                                            AND SN.Doc_DateM <= @DocDate
                                            GROUP BY Moain_No,StateMandehHesab, Hasab_No, Project_No, Mhazineh_NO 
                                            HAVING (StateMandehHesab = 1 AND SUM(Badahkar-Bastankar) < 0) OR (StateMandehHesab = 2 AND SUM(Bastankar-Badahkar) < 0) 
                                           )T ON T.Moain_No=AR.Moain_No AND ISNULL(T.Hasab_No,-1) = ISNULL(AR.Hasab_No,-1) 
                                                                        AND ISNULL(T.Project_No,-1) = ISNULL(AR.Project_No,-1) 
                                                 	                    AND ISNULL(T.Mhazineh_NO,-1) = ISNULL(AR.Mhazineh_NO,-1) 
                                WHERE SN.Code = " + document.Code.NullIf() + @"
                                AND SN.SalMali = @Year
                                AND MO.StateMandehHesab IN(1,2) 
                                AND ISNULL(T.mandeh,0) <> 0 ";


			var dataSet = await connection.GetTempDataSetAsync(sqlcommand, new
				{
					DocDate = document.Doc_DateM
					, Year = document.SalMali
				}
			);
			// The row checks repeat the SQL filter with mandeh = debit minus credit. For example,
			// a type 1 account with 100 debit and 150 credit gives -50 and an error for its row.
			// Each error also stores the row number in ErrorCode.
			for (int i = 0; i < dataSet.Count; i++)
			{
				var mandeh = dataSet.GetFieldValue("mandeh", i).ToDecimal(-1);
				var stateMandehHesab = dataSet.GetFieldValue("StateMandehHesab", i).ToLong(-1);
				var radif = dataSet.GetFieldValue("Radif", i).ToInt(-1);
				var namemoain = dataSet.GetFieldValue("Namemoain", i).ToString();
				switch (stateMandehHesab)
				{
					case 1 when mandeh < 0:
					{
						{
							resultModel.Result = false;
							resultModel.ErrorCode.Add(radif);
							resultModel.ErrorMessage.Add(string.Format(
								ErrorManager.GetInstance().Format_Row_MoinAccount_DebtorDuringPeriod_InsertImpossible
									.Message, radif, namemoain));
							break;
						}
					}
					case 2 when mandeh > 0:
					{
						{
							resultModel.Result = false;
							resultModel.ErrorCode.Add(radif);
							resultModel.ErrorMessage.Add(string.Format(
								ErrorManager.GetInstance().Format_Row_MoinAccount_CreditorDuringPeriod_InsertImpossible
									.Message, radif, namemoain));
							break;
						}
					}
				}
			}

			return resultModel;
		}

		/// <summary>
		/// Skipped for notes. Otherwise it finds tafsil accounts used in this document that have a
		/// credit limit (EtebarBD+EtebarBs &gt; 0), and whose balance up to the document date
		/// exceeds one of those limits.
		/// </summary>
		private static async Task<ResultModel> CheckCredittafsilsanadAsync(SqlConnection connection,
			HsDocument document)
		{
			var resultModel = new ResultModel();
			if (document.CodeSanadState == 1) return resultModel;
			// For example, a debit ceiling of 1000 with balance 1200 matches, and a credit ceiling
			// of 500 with balance -600 matches. A ceiling of zero is ignored.
			var sqlcommand = @" 
                SELECT Tf.Code
                      ,Tf.Name 
                      ,Tf.ID
                      ,Tf.EtebarBD
                      ,Tf.EtebarBs
                      ,T2.mandeh 
                  FROM Tbltafzili Tf 
                 INNER JOIN (
                             SELECT Tf.Code
                                   ,Mandeh = (SUM(Dt.Badahkar)- SUM(Dt.Bastankar)) 
                               FROM TblDetail Dt 
                              INNER JOIN TblSanad Sn ON Sn.Code = Dt.Sanad_No AND Sn.SalMali = Dt.SalMali 
                              INNER JOIN (SELECT DISTINCT Dt.Hasab_No
                                                ,Etebar = EtebarBD+EtebarBs 
                                            FROM TBLDETAIL Dt WITH(NOLOCK)   
                                           INNER JOIN Tbltafzili Tf ON Tf.Code = Dt.Hasab_No AND EtebarBD+EtebarBs > 0 
                                           WHERE Sanad_No = " + document.Code.NullIf() + @"
                                             AND SalMali = @Year
                                         )T ON T.Hasab_No = Dt.Hasab_No 
                              INNER JOIN Tbltafzili Tf ON Tf.Code = Dt.Hasab_No 
                              WHERE Dt.SalMali = @Year
                                AND Sn.Doc_DateM <= @DocDate
                              GROUP BY Tf.Code  
                            )T2 ON T2.Code=Tf.Code 
                 WHERE (T2.Mandeh > EtebarBD AND EtebarBD > 0) 
                    OR (T2.Mandeh < (EtebarBs*-1) AND EtebarBs > 0) 
            ";

			var dataSet = await connection.GetTempDataSetAsync(sqlcommand, new
				{
					DocDate = document.Doc_DateM
					, Year = document.SalMali
				}
			);
			var baseDecimalCount = ConstManager.LoginInfo.BaseCurrencyDecimalCount;
			// Passes only when no account is over its limit. Each returned row gives one message
			// with Id, Name and the balance, rounded to the base currency's decimals. Each ceiling
			// is appended only when it is positive.
			resultModel.Result = dataSet.Count == 0;
			for (int i = 0; i < dataSet.Count; i++)
			{
				resultModel.ErrorMessage.Add(string.Format(ErrorManager.GetInstance()
					                                           .Format_TafsilNumber_WithName_ByRegisteringDocumentBalanceCalculatedMoreThanCreditLimit_BalanceOfDocument
					                                           .Message, dataSet.GetFieldValue("Id", i)
					                                           , dataSet.GetFieldValue("Name", i),
					                                           dataSet.GetFieldValue("mandeh", i).ToStringEmpty().ToNumber(baseDecimalCount)) +
				                                           (dataSet.GetFieldValue("EtebarBD", i).ToDecimal(-1) > 0
					                                            ? " " + TextManager.GetInstance().DebtCreditCeiling + ": " +
					                                              dataSet.GetFieldValue("EtebarBD", i).ToStringEmpty().ToNumber(baseDecimalCount)
					                                            : "") +
				                                           (dataSet.GetFieldValue("EtebarBs", i).ToDecimal(-1) > 0
					                                            ? " " + TextManager.GetInstance().CreditCreditCeiling + ": " +
					                                              dataSet.GetFieldValue("EtebarBs", i).ToStringEmpty().ToNumber(baseDecimalCount)
					                                            : ""));
			}

			return resultModel;
		}

		/// <summary>
		/// Runs header field checks in memory first and returns before any query when they fail. It
		/// then checks the database for a duplicate code, for finalized later documents and for the
		/// articles.
		/// </summary>
		private static async Task<ResultModel> CheckValidDataAsync(SqlConnection connection, HsDocument document)
		{
			ResultModel returnValue = new ResultModel();

			if (document.SystemSanad.IsEmpty())
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentSystemInvalid.Message);

			// Only states 1, 2 and 3 are accepted. State 1 is the note state, which later checks
			// treat differently.
			if (document.CodeSanadState != 1 && document.CodeSanadState != 2 && document.CodeSanadState != 3)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentStatusInvalid.Message);

			if (document.SalMali <= 0)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().FiscalYearInvalid.Message);

			// The document's fiscal year must equal the logged-in current year, not just be
			// positive.
			if (document.SalMali != ConstManager.LoginInfo.CurrentYear)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentFiscalYearInconsistentWithSystemFiscalYear
					.Message);

			if (document.Doc_DateM == DateTime.MinValue)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateInvalid.Message);
			else if (document.Doc_DateM < ConstManager.LoginInfo.StartSalMali || document.Doc_DateM >
				ConstManager.LoginInfo.EndSalMali.Value.AddHours(23).AddMinutes(59).AddSeconds(59))
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentDateNotInFiscalYear.Message);

			if (document.Reg_DateM == DateTime.MinValue)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentRegistrationDateInvalid.Message);

			// States 2 and 3 must balance, while notes may not. For example, a debit total of 500
			// against a credit total of 450 fails.
			if ((document.CodeSanadState == 2 || document.CodeSanadState == 3) &&
			    document.SumDebit - document.SumCredit != 0)
				returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentIsNotLevel.Message);

			// Returning here keeps invalid values such as a non-positive year or an unset date out
			// of the queries below.
			if (returnValue.ErrorMessage.Count > 0)
			{
				returnValue.Result = false;
				return returnValue;
			}

			string sqlCommand;
			long resultSql;
			// The duplicate check runs only when a code was supplied. It excludes CodeSanadMain,
			// so editing document 15 while keeping code 15 is not flagged.
			if (document.Code > 0)
			{
				sqlCommand = @" 
                    SELECT COUNT(*) 
                      FROM " + (document.CodeSanadState == 1 ? "NoteSanad" : "TblSanad") + @" WITH(NOLOCK) 
                     WHERE Code = " + document.Code.NullIf() + @" 
                       AND SalMali = " + document.SalMali.ToLong(-1).NullIf() + @" 
                       AND Code <> " + document.CodeSanadMain.ToLong(-1).NullIf() + @"
                ";
				resultSql = (await connection.GetSqlResultAsync(sqlCommand)).ToLong(-1);
				if (resultSql > 0)
					returnValue.ErrorMessage.Add(ErrorManager.GetInstance().DocumentNumberIsDuplicate.Message);
			}

			// Uses the same finalized-later-document rule as the edit path, with the insert
			// message.
			if (document.CodeSanadState != 1)
			{
				const string result = @" 
                    SELECT COUNT(*) 
                      FROM Tblsanad WITH(NOLOCK) 
                     WHERE IsSanadUpdated = 1 
                       AND Salmali= {0}
                       AND Doc_datem > @DocDate 
                       {1}
                ";
				sqlCommand = string.Format(result, document.SalMali, ConstManager.LoginInfo.BranchCode > 0
					                           ? "AND codeownershobeh = " + ConstManager.LoginInfo.BranchCode
					                           : " ");
				resultSql = (await connection.GetSqlResultAsync(sqlCommand, new
				{
					DocDate = document.Doc_DateM
				})).ToLong(-1);
				if (resultSql > 0)
					returnValue.ErrorMessage.Add(string.Format(
						ErrorManager.GetInstance().Format_NumberOf_DocumentFinalizedAfterDate_InsertImpossible.Message,
						resultSql));
			}

			// Non-note articles are validated by CheckValidDataArtikleAsync. For notes, each
			// tafsil, cost center and project with a positive Id or Code only gets SetChildAsync,
			// and no article errors are collected.
			var ErroArtkle = new ResultModel();
			if (document.CodeSanadState != 1)
				ErroArtkle = await CheckValidDataArtikleAsync(connection, document.Artikle);
			else
			{
				for (int i = 0; i < document.Artikle.Count; i++)
				{
					if (document.Artikle[i].Tafsil.Id > 0 || document.Artikle[i].Tafsil.Code > 0)
						await document.Artikle[i].Tafsil.SetChildAsync(connection);
					if (document.Artikle[i].CostCenter.Id > 0 || document.Artikle[i].CostCenter.Code > 0)
						await document.Artikle[i].CostCenter.SetChildAsync(connection);
					if (document.Artikle[i].Project.Id > 0 || document.Artikle[i].Project.Code > 0)
						await document.Artikle[i].Project.SetChildAsync(connection);
				}
			}

			// Article errors are merged after the database checks, and Result reflects all
			// messages together.
			returnValue.ErrorCode.AddRange(ErroArtkle.ErrorCode);
			returnValue.ErrorMessage.AddRange(ErroArtkle.ErrorMessage);
			returnValue.Result = returnValue.ErrorMessage.Count == 0;

			return returnValue;
		}
	}
}
