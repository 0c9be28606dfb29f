using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;
using Newtonsoft.Json.Linq;

namespace Utils
{
   [SuppressMessage("ReSharper", "CommentTypo")]
   public static class DataAccess
   {
      private const int CommandTimeOut = 300;
      private const int GridPageRecordCount = 100;

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را اجرا می کند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<int> ExecuteCommandAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await ExecuteCommandAsync(sqlConnection, sqlCommand, param, true);
      }

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را اجرا می کند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<int> ExecuteCommandAsync(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         if (persianToArabic)
         {
            param = GetObjectValueToArabic(param);
            sqlCommand = sqlCommand.ConvertPersianToArabic();
         }

         if (sqlConnection.State == ConnectionState.Open)
         {
            return await sqlConnection.ExecuteAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
         }

         await using (sqlConnection)
         {
            return await sqlConnection.ExecuteAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<int> ExecuteCommandWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await ExecuteCommandWithTranAsync(sqlConnection, sqlCommand, param, true);
      }

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<int> ExecuteCommandWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         if (persianToArabic)
         {
            param = GetObjectValueToArabic(param);
            sqlCommand = sqlCommand.ConvertPersianToArabic();
         }

         if (sqlConnection.State == ConnectionState.Open)
         {
            return await sqlConnection.ExecuteAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
         }

         await using (sqlConnection)
         {
            await sqlConnection.OpenAsync();
            await using var transaction = await sqlConnection.BeginTransactionAsync();
            var result = await sqlConnection.ExecuteAsync(sqlCommand, param, transaction, commandTimeout: CommandTimeOut);
            await transaction.CommitAsync();
            return result;
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را اجرا می کند و نتیجه بصورت بولی بر می گرداند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<bool> ExecuteCommandForResultAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await ExecuteCommandForResultAsync(sqlConnection, sqlCommand, param, true);
      }

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را اجرا می کند و نتیجه بصورت بولی بر می گرداند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<bool> ExecuteCommandForResultAsync(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         if (persianToArabic)
         {
            param = GetObjectValueToArabic(param);
            sqlCommand = sqlCommand.ConvertPersianToArabic();
         }

         try
         {
            if (sqlConnection.State == ConnectionState.Open)
            {
               await sqlConnection.ExecuteAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
               return true;
            }

            await using (sqlConnection)
            {
               await sqlConnection.ExecuteAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
               return true;
            }
         }
         catch
         {
            return false;
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را با قابلیت تراکنش اجرا می کند و نتیجه بصورت بولی بر می گرداند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<bool> ExecuteCommandForResultWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await ExecuteCommandForResultWithTranAsync(sqlConnection, sqlCommand, param, true);
      }

      /// <summary>
      ///    این متد یک دستور SQL بدون نتیجه را با قابلیت تراکنش اجرا می کند و نتیجه بصورت بولی بر می گرداند
      /// </summary>
      /// <param name="SqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<bool> ExecuteCommandForResultWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, object param,
                                                                          bool persianToArabic)
      {
         if (persianToArabic)
         {
            param = GetObjectValueToArabic(param);
            sqlCommand = sqlCommand.ConvertPersianToArabic();
         }

         try
         {
            if (sqlConnection.State == ConnectionState.Open)
            {
               await sqlConnection.ExecuteAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
               return true;
            }

            await using (sqlConnection)
            {
               await sqlConnection.OpenAsync();
               await using var transaction = await sqlConnection.BeginTransactionAsync();
               await sqlConnection.ExecuteAsync(sqlCommand, param, transaction, commandTimeout: CommandTimeOut);
               await transaction.CommitAsync();
               return true;
            }
         }
         catch
         {
            return false;
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<List<object>> GetTempDataSetAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await GetTempDataSetAsync<object>(sqlConnection, sqlCommand, param: param);
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      public static async Task<List<object>> GetTempDataSetAsync(this SqlConnection      sqlConnection, string sqlCommand, int pageNo, string sort, string filter,
                                                                  string          fields = "*", object               param = null)
      {
         return await GetTempDataSetAsync<object>(sqlConnection, sqlCommand, pageNo, sort, filter, fields, GridPageRecordCount, param);
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      /// <param name="pageRecordCount"></param>
      /// <param name="param"></param>
      /// <returns></returns>
      public static async Task<List<object>> GetTempDataSetAsync(this SqlConnection sqlConnection, string sqlCommand, int    pageNo, string sort, string filter,
                                                                  string fields, int              pageRecordCount, object param = null)
      {
         return await GetTempDataSetAsync<object>(sqlConnection, sqlCommand, pageNo, sort, filter, fields, pageRecordCount, param);
      }

      public static async Task<List<T>> GetTempDataSetAsync<T>(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         return await GetTempDataSetAsync<T>(sqlConnection, sqlCommand, 0, null, null, null, 0, param, persianToArabic);
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<List<T>> GetTempDataSetAsync<T>(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await GetTempDataSetAsync<T>(sqlConnection, sqlCommand, 0, null, null, null, 0, param);
      }

      /// <summary>
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      public static async Task<List<T>> GetTempDataSetAsync<T>(this SqlConnection sqlConnection, string sqlCommand, int pageNo, string sort,
                                                                string          filter,         string fields = "*", object param = null)
      {
         return await GetTempDataSetAsync<T>(sqlConnection, sqlCommand, pageNo, sort, filter, fields, GridPageRecordCount, param);
      }

      /// <summary>
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      /// <param name="pageRecordCount"></param>
      /// <param name="param"></param>
      /// <returns></returns>
      public static async Task<List<T>> GetTempDataSetAsync<T>(this SqlConnection sqlConnection, string sqlCommand, int pageNo, string sort, string filter,
                                                                string          fields, int              pageRecordCount, object param = null,
                                                                bool            persianToArabic = true)
      {
         if (pageNo > 0 && pageRecordCount > 0 && filter.IsNotEmpty() && sqlCommand.Trim().ToLower().StartsWith("select"))
         {
            sqlCommand = " ;With Cte as ( Select *, __RowNo_=row_number() OVER (Order By " + sort.ToStringEmpty().Replace(';', ',').NullIf("GetDate()") +
                         ")               From (Select * From (" + sqlCommand + ")T " + filter + " )T  )  Select " +
                         (fields.IsEmpty() ? "*" : fields) + ", __Rc =(Select Count(*) From Cte ) from Cte  Where __RowNo_>" +
                         ((pageNo - 1) * pageRecordCount).ToString() + "   And __RowNo_<=" + (pageNo * pageRecordCount) +
                         " Order By __RowNo_ ";
         }
         else if (pageNo < -10)
         {
            sqlCommand = " ;With Cte as (Select * from (" + sqlCommand + " )T " + filter + ") Select Top " + (-pageNo) +
                         " *, __Rc =(Select Count(*) From Cte ) from Cte";
         }
         else if ((filter.ToStringEmpty() + sort.ToStringEmpty()).IsNotEmpty() && sqlCommand.Trim().ToLower().StartsWith("select"))
         {
            sqlCommand = " Select Top 99999999999999 * from (Select Top 99999999999999 " + (fields.IsEmpty() ? "*" : fields) +
                         " From (" + sqlCommand + ")T " + filter + (sort.IsNotEmpty() ? " Order By " + sort.Replace(';', ',') : "") +
                         " )T ";
         }

         if (persianToArabic)
         {
            param      = GetObjectValueToArabic(param);
            sqlCommand = sqlCommand.ConvertPersianToArabic();
         }

         if (sqlConnection.State == ConnectionState.Open)
         {
            return ConvertArabicToPersian((await sqlConnection.QueryAsync<T>(sqlCommand, param, commandTimeout: CommandTimeOut)).ToList());
         }

         await using (sqlConnection)
         {
            return ConvertArabicToPersian((await sqlConnection.QueryAsync<T>(sqlCommand, param, commandTimeout: CommandTimeOut)).ToList());
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<List<object>> GetTempDataSetWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await GetTempDataSetWithTranAsync<object>(sqlConnection, sqlCommand, param: param);
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      public static async Task<List<object>> GetTempDataSetWithTranAsync(this SqlConnection      sqlConnection, string sqlCommand, int pageNo, string sort, string filter,
                                                                          string          fields = "*", object               param = null)
      {
         return await GetTempDataSetWithTranAsync<object>(sqlConnection, sqlCommand, pageNo, sort, filter, fields, GridPageRecordCount, param);
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      /// <param name="pageRecordCount"></param>
      /// <param name="param"></param>
      /// <returns></returns>
      public static async Task<List<object>> GetTempDataSetWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, int      pageNo, string sort,
                                                                          string          filter,         string fields, int      pageRecordCount, object param = null)
      {
         return await GetTempDataSetWithTranAsync<object>(sqlConnection, sqlCommand, pageNo, sort, filter, fields, pageRecordCount, param);
      }

      public static async Task<List<T>> GetTempDataSetWithTranAsync<T>(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         return await GetTempDataSetWithTranAsync<T>(sqlConnection, sqlCommand, 0, null, null, null, 0, param, persianToArabic);
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<List<T>> GetTempDataSetWithTranAsync<T>(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await GetTempDataSetWithTranAsync<T>(sqlConnection, sqlCommand, 0, null, null, null, 0, param);
      }

      /// <summary>
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      public static async Task<List<T>> GetTempDataSetWithTranAsync<T>(this SqlConnection sqlConnection, string sqlCommand, int pageNo, string sort,
                                                                        string          filter,         string fields = "*", object param = null)
      {
         return await GetTempDataSetWithTranAsync<T>(sqlConnection, sqlCommand, pageNo, sort, filter, fields, GridPageRecordCount, param);
      }

      /// <summary>
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      /// <param name="pageNo"></param>
      /// <param name="sort"></param>
      /// <param name="filter"></param>
      /// <param name="fields"></param>
      /// <param name="pageRecordCount"></param>
      /// <param name="param"></param>
      /// <returns></returns>
      public static async Task<List<T>> GetTempDataSetWithTranAsync<T>(this SqlConnection sqlConnection, string sqlCommand, int    pageNo, string sort,
                                                                        string          filter,         string fields, int      pageRecordCount,
                                                                        object          param = null,  bool   persianToArabic = true)
      {
         if (pageNo > 0 && pageRecordCount > 0 && filter.IsNotEmpty() && sqlCommand.Trim().ToLower().StartsWith("select"))
         {
            sqlCommand = " ;With Cte as ( Select *, __RowNo_=row_number() OVER (Order By " + sort.ToStringEmpty().Replace(';', ',').NullIf("GetDate()") +
                         ")               From (Select * From (" + sqlCommand + ")T " + filter + " )T  )  Select " +
                         (fields.IsEmpty() ? "*" : fields) + ", __Rc =(Select Count(*) From Cte ) from Cte  Where __RowNo_>" +
                         ((pageNo - 1) * pageRecordCount).ToString() + "   And __RowNo_<=" + (pageNo * pageRecordCount) +
                         " Order By __RowNo_ ";
         }
         else if (pageNo < -10)
         {
            sqlCommand = " ;With Cte as (Select * from (" + sqlCommand + " )T " + filter + ") Select Top " + (-pageNo) +
                         " *, __Rc =(Select Count(*) From Cte ) from Cte";
         }
         else if ((filter.ToStringEmpty() + sort.ToStringEmpty()).IsNotEmpty() && sqlCommand.Trim().ToLower().StartsWith("select"))
         {
            sqlCommand = " Select Top 99999999999999 * from (Select Top 99999999999999 " + (fields.IsEmpty() ? "*" : fields) +
                         " From (" + sqlCommand + ")T " + filter + " )T " + (sort.IsNotEmpty() ? " Order By " + sort.Replace(';', ',') : "");
         }

         if (persianToArabic)
         {
            param      = GetObjectValueToArabic(param);
            sqlCommand = sqlCommand.ConvertPersianToArabic();
         }

         if (sqlConnection.State == ConnectionState.Open)
         {
            return ConvertArabicToPersian((await sqlConnection.QueryAsync<T>(sqlCommand, param, commandTimeout: CommandTimeOut)).ToList());
         }

         await using (sqlConnection)
         {
            await sqlConnection.OpenAsync();
            await using var transaction = await sqlConnection.BeginTransactionAsync();
            var             r           = (await sqlConnection.QueryAsync<T>(sqlCommand, param, transaction, commandTimeout: CommandTimeOut)).ToList();
            var             result      = ConvertArabicToPersian(r);
            await transaction.CommitAsync();
            return result;
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL با مقدار تک را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<object> GetSqlResultAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await GetSqlResultAsync(sqlConnection, sqlCommand, param, true);
      }

      /// <summary>
      ///    این متد یک دستور SQL با مقدار تک را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<object> GetSqlResultAsync(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         var data = (await sqlConnection.GetTempDataSetAsync<object>(sqlCommand, param, persianToArabic)).GetFieldValue();

         return data;
      }

      /// <summary>
      ///    این متد یک دستور SQL با مقدار تک را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<object> GetSqlResultWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await GetSqlResultWithTranAsync(sqlConnection, sqlCommand, param, true);
      }

      /// <summary>
      ///    این متد یک دستور SQL با مقدار تک را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<object> GetTestSqlResultAsync(this SqlConnection sqlConnection, string sqlCommand)
      {
         sqlCommand = sqlCommand.ConvertPersianToArabic();

         await using (sqlConnection)
         {
            await sqlConnection.OpenAsync();
            await using var transaction = await sqlConnection.BeginTransactionAsync();
            var             dataSet     = (await sqlConnection.QueryAsync<object>(sqlCommand, null, transaction, commandTimeout: CommandTimeOut)).ToList();
            ConvertArabicToPersian(dataSet);
            await transaction.RollbackAsync();
            return dataSet.GetFieldValue();
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL با مقدار تک را با قابلیت تراکنش اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<object> GetSqlResultWithTranAsync(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         return (await sqlConnection.GetTempDataSetWithTranAsync<object>(sqlCommand, param, persianToArabic)).GetFieldValue();
      }

      /// <summary>
      ///    این متد یک دستور SQL با نتیجه را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<DataTable> GetTempDataTableAsync(this SqlConnection sqlConnection, string sqlCommand, object param = null)
      {
         return await GetTempDataTableAsync(sqlConnection, sqlCommand, param, true);
      }

      public static async Task<DataTable> GetTempDataTableAsync(this SqlConnection sqlConnection, string sqlCommand, object param, bool persianToArabic)
      {
         if (persianToArabic)
         {
            param      = GetObjectValueToArabic(param);
            sqlCommand = sqlCommand.ConvertPersianToArabic();
         }

         var dataSet = new DataTable();
         if (sqlConnection.State == ConnectionState.Open)
         {
            var reader = await sqlConnection.ExecuteReaderAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
            try
            {
               dataSet.Load(reader);
               return dataSet;
            }
            finally
            {
               await reader.DisposeAsync();
            }
         }

         await using (sqlConnection)
         {
            var reader = await sqlConnection.ExecuteReaderAsync(sqlCommand, param, commandTimeout: CommandTimeOut);
            try
            {
               dataSet.Load(reader);
               return dataSet;
            }
            finally
            {
               await reader.DisposeAsync();
            }
         }
      }

      /// <summary>
      ///    این متد یک دستور SQL با قابلیت چند نتیجه را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommand"></param>
      public static async Task<Dictionary<int, List<object>>> GetMultipleTempDataSetAsync(this SqlConnection sqlConnection, List<string> sqlCommandList, object param = null)
      {
         return await GetMultipleTempDataSetAsync(sqlConnection, sqlCommandList, param, true);
      }

      /// <summary>
      ///    این متد یک دستور SQL با قابلیت چند نتیجه را اجرا می کند
      /// </summary>
      /// <param name="sqlConnection"></param>
      /// <param name="sqlCommandList"></param>
      /// <param name="persianToArabic"></param>
      /// <returns></returns>
      public static async Task<Dictionary<int, List<object>>> GetMultipleTempDataSetAsync(this SqlConnection sqlConnection, List<string> sqlCommandList, object param, bool persianToArabic)
      {
         if (persianToArabic)
         {
            param = GetObjectValueToArabic(param);
            sqlCommandList = sqlCommandList.Select(sqlCommand => sqlCommand.ConvertPersianToArabic()).ToList();
         }

         var dictionary = new Dictionary<int, List<object>>();
         using (var reader = await sqlConnection.QueryMultipleAsync(sqlCommandList.Join(";"), param))
         {
            for (var i = 0; i < sqlCommandList.Count; i++)
            {
               var dataSet = ConvertArabicToPersian((await reader.ReadAsync(true)).ToList());
               dictionary.Add(i, dataSet);
            }

            return dictionary;
         }
      }

      #region Extension methods of DataSet, etc.
      public static object GetFieldValue(this IDictionary<string, object> data, int    fieldIndex) { return data == null ? null : data[data.Keys.ToArray()[fieldIndex]]; }
      public static object GetFieldValue(this IDictionary<string, object> data, string fieldName = "")
      {
         if (data == null) return null;
         if (fieldName.IsEmpty()) fieldName = data.Keys.ToList()[0];
         var i = data.Keys.ToList().FindIndex(x => x.ToLower() == fieldName.ToLower());
         if (i >= 0)
         {
            fieldName = data.Keys.ToList()[i];
            return data[fieldName];
         }

         return null;
      }

      public static int GetFieldCount(this IDictionary<string, object> data) { return data?.Keys.ToArray().Length ?? 0; }

      public static void SetFieldValue(this IDictionary<string, object> data, string fieldName, string value)
      {
         if (data == null) return;
         data[fieldName] = value;
      }

      /// <summary>
      ///    متد تعداد فیلد در نتیجه
      /// </summary>
      /// <param name="data"></param>
      /// <returns></returns>
      public static int GetFieldCount(this IEnumerable<object> data)
      {
         if (data == null)
         {
            return 0;
         }

         var d = data as object[] ?? data.ToArray();
         if (d.Any())
         {
            return ((IDictionary<string, object>)d.ToList()[0]).Keys.ToArray().Length;
         }

         return 0;
      }

      /// <summary>
      ///    متد تایپ فیلد در نتیجه
      /// </summary>
      /// <param name="data"></param>
      /// <param name="fieldName"></param>
      /// <returns></returns>
      public static Type GetFieldType(this IEnumerable<object> data, string fieldName)
      {
         if (data == null)
         {
            return null;
         }

         var                 d = data as object[] ?? data.ToArray();
         List<string>        fieldNames;
         int                 i;
         IDictionary<string, object> obj;
         JObject             first;
         object              tvalue;
         if (d.Any() && d.ToList()[0] is IDictionary<string, object>)
         {
            fieldNames = ((IDictionary<string, object>)d.ToList()[0]).Keys.ToList();
            i          = fieldNames.FindIndex(x => x.ToLower() == fieldName.ToLower());
            if (i >= 0)
            {
               fieldName = fieldNames[i];
               obj       = (IDictionary<string, object>)d.ToList().FirstOrDefault(x => ((IDictionary<string, object>)x)[fieldName] != null);
               if (obj != null) return obj[fieldName].GetType();
            }

            return typeof(string);
         }

         if (d.Any())
         {
            first      = (JObject)d.ToList()[0];
            fieldNames = first.Properties().Select(p => p.Name).ToList();
            i          = fieldNames.FindIndex(x => x.ToLower() == fieldName.ToLower());
            if (i >= 0)
            {
               fieldName = fieldNames[i];
               tvalue    = d.ToList().FirstOrDefault(x => ((JObject)x)[fieldName] != null);
               if (tvalue != null) return ((JObject)tvalue)[fieldName].GetType();
            }

            return typeof(string);
         }

         return null;
      }

      /// <summary>
      ///    متد بدست آوردن مقدار فیلد در نتیجه
      /// </summary>
      /// <param name="data"></param>
      /// <param name="fieldName">نام فیلد</param>
      /// <param name="rowIndex">شماره سطر</param>
      /// <returns></returns>
      public static object GetFieldValue(this IEnumerable<object> data, string fieldName = "", int rowIndex = 0)
      {
         if (data == null)
         {
            return null;
         }

         var d = data as object[] ?? data.ToArray();
         if (d.Any())
         {
            return ((IDictionary<string, object>)d.ToList()[rowIndex]).GetFieldValue(fieldName);
         }

         return null;
      }

      /// <summary>
      ///    متد بدست آوردن مقدار فیلد در نتیجه
      /// </summary>
      /// <param name="data"></param>
      /// <param name="fieldIndex">شماره فیلد</param>
      /// <param name="rowIndex">شماره سطر</param>
      /// <returns></returns>
      public static object GetFieldValue(this IEnumerable<object> data, int fieldIndex, int rowIndex = 0)
      {
         if (data == null)
         {
            return null;
         }

         var d = data as object[] ?? data.ToArray();
         if (d.Any())
         {
            return ((IDictionary<string, object>)d.ToList()[rowIndex]).GetFieldValue(fieldIndex);
         }

         return null;
      }

      /// <summary>
      ///    متد تنظیم مقدار فیلد در نتیجه
      /// </summary>
      /// <param name="data"></param>
      /// <param name="fieldName"></param>
      /// <param name="rowIndex"></param>
      /// <param name="value"></param>
      public static void SetFieldValue(this IEnumerable<object> data, string fieldName, int rowIndex, string value)
      {
         if (data == null) return;
         var d = data as object[] ?? data.ToArray();
         if (d.Any())
         {
            var d2         = (IDictionary<string, object>)d.ToList()[rowIndex];
            var fieldNames = d2.Keys.ToList();
            var i          = fieldNames.FindIndex(x => x.ToLower() == fieldName.ToLower());
            if (i >= 0)
            {
               fieldName    = fieldNames[i];
               d2[fieldName] = value;
            }
         }
      }

      /// <summary>
      ///    متد بدست آوردن نام فیلد برای شماره فیلد درج شده در نتیجه
      /// </summary>
      /// <param name="data"></param>
      /// <param name="fieldIndex"></param>
      /// <returns></returns>
      public static string GetFieldName(this IEnumerable<object> data, int fieldIndex)
      {
         if (data == null)
         {
            return null;
         }

         var d = data as object[] ?? data.ToArray();
         if (d.Any())
         {
            return ((IDictionary<string, object>)d.ToList()[0]).Keys.ToArray()[fieldIndex];
         }

         return null;
      }
      public static bool ContainFieldName(this IEnumerable<object> data, string fieldName, int rowIndex = 0)
      {
         if (data == null)
         {
            return false;
         }

         var d = data as object[] ?? data.ToArray();
         return d.Any() && ((IDictionary<string, object>)d.ToList()[rowIndex]).Keys.ToList().FindIndex(x => x.ToLower() == fieldName.ToLower()) >= 0;
      }

      /// <summary>
      ///    متد بدست آوردن لیست عناوین فیلدها
      /// </summary>
      /// <param name="data"></param>
      /// <returns></returns>
      public static string[] GetFields(this IEnumerable<object> data)
      {
         if (data == null)
         {
            return null;
         }

         var d = data as object[] ?? data.ToArray();
         if (d.Any())
         {
            string[] fieldNames;
            if (d.ToList()[0] is IDictionary<string, object>)
            {
               fieldNames = ((IDictionary<string, object>)d.ToList()[0]).Keys.ToArray();
            }
            else
            {
               fieldNames = ((JObject)d.ToList()[0]).Properties().Select(p => p.Name).ToArray();
            }

            return fieldNames;
         }

         return null;
      }


      /// <summary>
      ///    متد جمع مقادیر تمام سطرها براساس نام فیلد یا شماره فیلد و جدا کردن مقادیر با علامت کاما
      /// </summary>
      /// <param name="dataSet"></param>
      /// <param name="fieldName"></param>
      /// <param name="validIsEmpty"></param>
      public static string GetAllDataOfColumn(this IEnumerable<object> dataSet, string fieldName = "", bool validIsEmpty = false)
      {
         var d      = dataSet as object[] ?? dataSet.ToArray();
         var result = string.Empty;
         if (d.Any())
            for (var i = 0; i < d.Length; i++)
            {
               var tempValue = d.GetFieldValue(fieldName, i).ToStringEmpty();
               if (validIsEmpty)
                  result = result + (i > 0 ? "," : "") + tempValue;
               else
                  result = result + (result.IsNotEmpty() && tempValue.IsNotEmpty() ? "," : "") + tempValue;
            }

         return result;
      }

      private static object GetObjectValueToArabic(object param)
      {
         if (param == null) return null;

         var list = new Dictionary<string, object>();

         if (param is IDictionary<string, object> dict)
         {
            foreach (var pair in dict)
            {
               if (pair.Value is string)
               {
                  list.Add(pair.Key, pair.Value.ToString().ConvertPersianToArabic());
               }
               else
               {
                  list.Add(pair.Key, pair.Value);
               }
            }
         }
         else
         {
            var props = param.GetType().GetProperties();
            foreach (var prop in props)
            {
               if (prop.PropertyType == typeof(string) && prop.GetValue(param) != null)
               {
                  list.Add(prop.Name, prop.GetValue(param).ToString().ConvertPersianToArabic());
               }
               else
               {
                  list.Add(prop.Name, prop.GetValue(param));
               }
            }
         }

         return list;
      }

      private static List<T> ConvertArabicToPersian<T>(List<T> objects)
      {
         if (objects == null || !objects.Any())
            return objects;

         switch (objects)
         {
            case List<string> strList:
            {
               for (var j = 0; j < strList.Count(); j++)
                  strList[j] = strList[j].ConvertArabicToPersian();
               break;
            }
            case { } when objects[0] is IDictionary<string, object>:
               foreach (IDictionary<string, object> obj in objects)
               {
                  foreach (var key in obj.Keys.ToList())
                  {
                     if (obj[key] is string)
                     {
                        var value = obj[key].ToStringEmpty();
                        if (value != string.Empty) obj[key] = value.ConvertArabicToPersian();
                     }
                  }
               }

               break;
            default:
               foreach (var prop in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(x => x.PropertyType == typeof(string) && x.CanRead && x.CanWrite))
               foreach (var item in objects)
               {
                  var value = ((string)prop.GetValue(item)).ConvertArabicToPersian();
                  prop.SetValue(item, value);
               }

               break;
         }

         return objects;
      }
      
      #endregion Extension methods of DataSet, etc.
   }
}
