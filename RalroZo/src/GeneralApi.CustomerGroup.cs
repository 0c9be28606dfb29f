/*
 * Serves POST actions for polls, help content, spreadsheet export, XML import, customer groups and
 * customers. Most actions pass their parameters to GeneralServices, or to a remote web API through
 * Tools.ExecuteWebApiAsync, and return the result, sometimes reshaping it first. Where an action
 * catches exceptions, it builds an ErrorApiModel and passes it to RaiseError: the message comes
 * from ErrorManager, the description is the exception text, and the code comes from
 * GetErrorNumber. The customer-group insert, update and delete actions also raise an error when
 * the service returns a false Result. ExportExcel writes a file under the web root and returns its
 * URL.
 */
using RalroZo.Dal;
using static RalroZo.Dal.GeneralServices;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObvoMex.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Utils;
using System.Xml.Linq;
using System.Linq.Expressions;
using Quartz.Util;

namespace RalroZo
{
  public partial class GeneralApi : BaseApi
  {
    #region Poll

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<JsonResultModel> GetQuestionList([FromBody] QuestionListParamModel model)
    {
      // The list is always wrapped with status 200. There is no try block here, so a service
      // exception leaves the action unhandled.
      var result = await GeneralServices.GetQuestionListAsync(model.CodeType);
      return new JsonResultModel()
      {
        status = 200,
        result = result,
      };
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<ResultModel> SavePoll([FromBody] SavePollParamModel model)
    {
      try
      {
        // The user name is null when ConstManager.LoginInfo is null. If the save does not throw,
        // the reply is a default ResultModel.
        var result = await GeneralServices.SavePollAsync(
          model.Answer,
          model.CodeType,
          model.Description,
          ConstManager.LoginInfo?.UserName);

        return new ResultModel();
      }
      catch (Exception ex)
      {
        return RaiseError<ResultModel>(new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        });
      }
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task UpdatePoll()
    {
      // Without an internet connection the whole sync is skipped, so nothing is fetched, stored or
      // sent.
      var isConnect = TeamTools.IsInternetConnected();

      if (isConnect)
      {
        // Poll definitions for this lock serial are stored only when a PollType came back. They go
        // to the server index of the current connection section.
        var pollData = await GetPollDataAsync(LoginInfo.LockSerial);

        if (pollData.PollType != null)
          await GeneralServices.InsertPollDataAsync(pollData, LoginInfo.ConnectionSection.ServerIndex);

        // The current user's local answers are looked up by name and by UserCode converted to
        // long.
        var pollAnswerData = await GeneralServices.GetPollAnswerDataAsync(
          LoginInfo.UserName,
          LoginInfo.UserCode.ToLong());

        if (pollAnswerData.PollAnswer != null)
        {
          // The answer is marked as sent only after InsertPollAnswerAsync reports success. If the
          // send fails, the answer stays unmarked.
          var isSent = await InsertPollAnswerAsync(LoginInfo.LockSerial, pollAnswerData);

          if (isSent)
            await GeneralServices.UpdatePollAnswerSendAsync(
              pollAnswerData.PollAnswer.CodeType,
              LoginInfo.UserName);
        }
      }
    }

    #endregion

    #region HelpSystem

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<List<AndroidForm>> GetAndroidFormList()
    {
      // The remote call takes no parameters, so the body is an empty object.
      var result = await Tools.ExecuteWebApiAsync<List<AndroidForm>>(
        ApiManager.Talroza.GetAndroidFormList,
        new { });

      return result;
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<List<HelpSystemModel>> GetHelpSystemList([FromBody] HelpSystemParamModel model)
    {
      // ToInt is given -1 as the fallback for both codes.
      var result = await Tools.ExecuteWebApiAsync<List<HelpSystemModel>>(
        ApiManager.Talroza.GetHelpSystemList,
        new
        {
          HelpType = model.HelpType.ToInt(-1),
          PlatformType = model.PlatformType.ToInt(-1)
        });

      // Each CodeItemList is trimmed with RemoveRight(1) before the list is returned.
      foreach (var item in result)
        item.CodeItemList = item.CodeItemList.RemoveRight(1);

      return result;
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<List<HelpDocumentModel>> GetHelpDocumentList([FromBody] HelpDocumentParamModel model)
    {
      // With no HelpType, every value of EnumManager.HelpType is sent, so documents of all help
      // types come back. Otherwise only the one converted type is sent. The cast to int[] needs
      // the enum's underlying type to be int.
      var helpType = model.HelpType == null ?
        ((int[])Enum.GetValues(typeof(EnumManager.HelpType))).ToList() :
        new List<int> { model.HelpType.ToInt(-1) };

      var result = await Tools.ExecuteWebApiAsync<List<HelpDocumentModel>>(
        ApiManager.Talroza.GetHelpDocumentList,
        new
        {
          PlatformType = model.PlatformType.ToInt(-1),
          HelpType = helpType,
          CodeList = model.CodeList
        });

      // Each link is built from HelpType, SubjectCode, CodeItem and a friendly-URL form of Name,
      // joined with slashes. For example, values 2, 5 and 13 become the segments "2/web/5/13/"
      // followed by the converted name.
      foreach (var item in result)
        item.Link = "https://www.support-site.example/support/" + item.HelpType + "/web/" + item.SubjectCode + "/" + item.CodeItem + "/" + AppTools.ToFriendlyUrl(item.Name);

      return result;
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<List<ValtelixHelpModel>> GetValtelixHelpList([FromBody] FormUrlParamModel model)
    {
      var result = await Tools.ExecuteWebApiAsync<List<ValtelixHelpModel>>(
        ApiManager.Talroza.GetValtelixHelpList,
        new
        {
          FormUrl = model.FormUrl,
          PlatformType = model.PlatformType.ToInt(-1),
        });

      return result;
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<bool> InsertValtelixHelp([FromBody] ValtelixHelpParamModel model)
    {
      // Insert and delete send the same form URL, platform and document code list. Only the remote
      // endpoint differs.
      var result = await Tools.ExecuteWebApiAsync<bool>(
        ApiManager.Talroza.InsertValtelixHelp,
        new
        {
          FormUrl = model.FormUrl,
          PlatformType = model.PlatformType.ToInt(-1),
          DocumentCodeList = model.DocumentCodeList
        });

      return result;
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public async Task<bool> DeleteValtelixHelp([FromBody] ValtelixHelpParamModel model)
    {
      var result = await Tools.ExecuteWebApiAsync<bool>(
        ApiManager.Talroza.DeleteValtelixHelp,
        new
        {
          FormUrl = model.FormUrl,
          PlatformType = model.PlatformType.ToInt(-1),
          DocumentCodeList = model.DocumentCodeList
        });

      return result;
    }
    #endregion

    #region ExelFile

    [HttpPost]
    public string ExportExcel([FromBody] ExportExcelParamModel model)
    {
      DataTable dt = new DataTable();

      // Column names are lower-cased so they can be matched against JSON property names regardless
      // of case. Captions keep their case because they become the headers. The lists pair by
      // position: the i-th caption names the i-th column.
      var fieldArray = model.Columns.ToLower().Split(',').ToList();
      var titleList = model.Captions.Split(',').ToList();
      // A column left out takes its caption with it, so the captions stay paired with the columns.
      void RemoveColumn(int index)
      {
        fieldArray.RemoveAt(index);

        if (index < titleList.Count)
          titleList.RemoveAt(index);
      }

      // The file name is the first 20 hex characters of a dash-free GUID. This makes it unlikely
      // that two exports write to the same file.
      var name = System.Guid.NewGuid().ToString().Replace("-", "").Substring(0, 20) + ".xlsx";
      var tempFilePath = System.IO.Path.Combine(ObvoMex.Utils.ContextManager.WebRootPath, "temp_attachment", name);

      if (model.Json.IsNotEmpty())
      {
        JArray array = JsonConvert.DeserializeObject<JArray>(model.Json);

        var propertyList = DataAccess.GetFields(array);

        foreach (var fieldName in propertyList)
        {
          var type = DataAccess.GetFieldType(array, fieldName);

          // Object and array values cannot become flat cells. Such a property is stripped from
          // every row and its column is dropped along with its caption. The (JObject) cast
          // requires every array element to be a JSON object.
          if (type == typeof(object) || type == typeof(JArray) || type == typeof(Array) || type == typeof(JObject))
          {
            array.Select(jo => (JObject)jo)
              .ToList().ForEach(x =>
                x.Properties().ToList().ForEach(p =>
                {
                  if (p.Name == fieldName)
                    p.Remove();
                }));

            var fieldIndex = fieldArray.IndexOf(fieldName.ToLower());

            if (fieldIndex >= 0)
              RemoveColumn(fieldIndex);
          }
        }

        // The loop runs backwards so that RemoveAt does not shift indexes still to be visited.
        // Because the columns are also filtered against fieldArray further down, __uid, _status
        // and rowkey are never exported.
        for (int k = fieldArray.Count - 1; k >= 0; k--)
        {
          var fieldName = fieldArray[k].ToLower();

          if (fieldName == "__uid" || fieldName == "_status" || fieldName == "rowkey")
            RemoveColumn(k);
        }

        // The stripped array is serialized again so the DataTable deserializer sees the rows
        // without the removed properties.
        model.Json = JsonConvert.SerializeObject(array);

        dt = JsonConvert.DeserializeObject<DataTable>(model.Json);

        // Columns that were not requested are removed. The names are collected with ToList first,
        // so dt.Columns is not changed while it is being enumerated.
        foreach (var column in
          (from DataColumn column in dt.Columns
          where fieldArray.NotContains(column.ColumnName.ToLower())
          select column.ColumnName.ToLower()).ToList())
          dt.Columns.Remove(column);

        // Columns are put in the requested order and renamed to their captions. Example: Columns
        // "b,a" and Captions "Beta,Alpha" move b to ordinal 0 as "Beta" and a to ordinal 1 as
        // "Alpha". A requested column missing from the data, or fewer captions than columns,
        // throws here.
        for (int i = 0; i < fieldArray.Count; i++)
        {
          dt.Columns[fieldArray[i]].SetOrdinal(i);
          dt.Columns[fieldArray[i]].ColumnName = titleList[i];
        }
      }
      else
      {
        // Without JSON data, the export holds only the caption headers and no rows.
        foreach (var fieldName in titleList)
          dt.Columns.Add(fieldName);
      }

      TeamTools.ExportExcel(dt, tempFilePath);

      var webOrigin = ObvoMex.Utils.ContextManager.GetRootUrl;
      // The returned URL points to the file that TeamTools.ExportExcel just wrote under
      // temp_attachment.
      var filePath = ObvoMex.Utils.ContextManager.GetRootUrl + "temp_attachment/" + name;

      return filePath;
    }

    [ApiExplorerSettings(IgnoreApi = true)]
    [HttpPost]
    public string ImportXml([FromBody] ImportXmlModel Model)
    {
      // The Base64 payload is decoded and read as UTF-8 text.
      StreamReader stream = new StreamReader(new MemoryStream(Model.Base64.FromBase64()), Encoding.UTF8);

      var context = stream.ReadToEnd();

      DataTable dt = new DataTable();

      // Empty content skips parsing and returns an empty table serialized to JSON.
      if (context != string.Empty)
      {
        var nameList = Model.Columns.Split(',');
        var titleList = Model.Captions.Split(',');

        // Table columns are named by the captions, while nameList holds the matching XML element
        // names. Pairing is by position, so the inner loop needs at least as many captions as
        // columns.
        for (int i = 0; i < titleList.Length; i++)
          dt.Columns.Add(titleList[i]);

        try
        {
          // The text is wrapped in one root element with a declaration, so a fragment of sibling
          // row elements parses as a single document. NUL characters are removed first because XML
          // does not allow them.
          context = "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" + context + "</root>";
          context = context.Replace("\0", "");
          var document = XDocument.Parse(context);

          // Descendants finds row elements at any depth, not only directly under the root.
          var rows = document.Descendants("row").ToList();

          for (int i = 0; i < rows.Count; i++)
          {
            var row = dt.NewRow();

            for (int j = 0; j < nameList.Length; j++)
              row[titleList[j]] = rows[i].Element(nameList[j])?.Value.Replace("@", " ");

            dt.Rows.Add(row);
          }
        }
        catch (Exception ex)
        {
          // Any parse or mapping failure ends the import with an error instead of a partial table.
          return RaiseError<string>(new ErrorApiModel()
          {
            Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
            Description = ex.Message,
            ErrorCode = GetErrorNumber(ex)
          });
        }
      }

      var json = JsonConvert.SerializeObject(dt);

      return json;
    }

    #endregion

    #region Correspondent       

    [HttpPost]
    public async Task<List<CustomerGroupModel>> GetCustomerGroupList([FromBody] FilterParamModel model)
    {
      var result = await GetCustomerGroupListAsync(model.Filter, model.Sort, model.PageNo);
      return result;
    }

    [HttpPost]
    public async Task<CustomerGroupModel> GetCustomerGroup([FromBody] CodeParamModel model)
    {
      try
      {
        // The code is converted to long before it goes into the where clause, so a non-numeric
        // code throws and reaches the catch. Only page 1 is read and the first match is taken,
        // which is null when nothing matches.
        var result = 
          (await GetCustomerGroupListAsync("where Code=" + Convert.ToInt64(model.Code), "", 1))?.FirstOrDefault();
        return result;
      }
      catch (Exception ex)
      {
        var errorApi = new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        };
        return RaiseError<CustomerGroupModel>(errorApi);
      }
    }

    [HttpPost]
    public async Task<ResultModel> InsertCustomerGroup([FromBody] CustomerGroupModel model)
    {
      ResultModel result;

      try
      {
        result = await GeneralServices.InsertCustomerGroupAsync(model);

        // A true Result is returned as is. A false Result skips the catch and reaches the error
        // below, whose message is the service's ErrorMessage list joined with "<br />". For
        // example, two messages become "a<br />b".
        if (result.Result)
          return result;
      }
      catch (Exception ex)
      {
        var errorApi = new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorInsertTarafHesab.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        };

        return RaiseError<ResultModel>(errorApi);
      }

      var errorResult = new ErrorApiModel()
      {
        Message = result.ErrorMessage.Join("<br />")
      };

      return RaiseError<ResultModel>(errorResult);
    }

    [HttpPost]
    public async Task<ResultModel> UpdateCustomerGroup([FromBody] CustomerGroupModel model)
    {
      ResultModel result;

      try
      {
        result = await GeneralServices.UpdateCustomerGroupAsync(model);

        // Works like insert, but a thrown exception uses the ErrorEditPeopleGroup message.
        if (result.Result)
          return result;
      }
      catch (Exception ex)
      {
        var errorApi = new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorEditPeopleGroup.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        };

        return RaiseError<ResultModel>(errorApi);
      }

      var errorResult = new ErrorApiModel()
      {
        Message = result.ErrorMessage.Join("<br />")
      };

      return RaiseError<ResultModel>(errorResult);
    }

    [HttpPost]
    public async Task<ResultModel> DeleteCustomerGroup([FromBody] CodeParamModel model)
    {
      ResultModel result;

      try
      {
        // Deletion goes through DeleteCorrespondentGroupAsync. A false Result raises the joined
        // messages, as insert does.
        result = await GeneralServices.DeleteCorrespondentGroupAsync(model.Code);

        if (result.Result)
          return result;
      }
      catch (Exception ex)
      {
        var errorApi = new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorDeletePeopleGroup.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        };

        return RaiseError<ResultModel>(errorApi);
      }

      var errorResult = new ErrorApiModel()
      {
        Message = result.ErrorMessage.Join("<br />")
      };

      return RaiseError<ResultModel>(errorResult);
    }

    [HttpPost]
    public async Task<List<CustomerParamModel>> GetCustomerList([FromBody] CustomerTypeModel model)
    {
      try
      {
        // The trailing arguments are passed by name, which lets selection, type and search follow
        // the paging values.
        var customerParamModels = await GeneralServices.GetCustomerListAsync(model.Filter, model.Sort,
            model.PageNo, selectedCode: model.SelectedCode, type: model.Type, search: model.Search);

        return customerParamModels;
      }
      catch (Exception ex)
      {
        var errorApi = new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        };
        return RaiseError<List<CustomerParamModel>>(errorApi);
      }
    }

    [HttpPost]
    public async Task<List<PriceHeader>> GetCustomerPriceList([FromBody] CustomerPriceParamModel model)
    {
      try
      {
        var result = await GeneralServices.GetCustomerPriceListAsync(model.CustomerCode, model.Search, model.Filter, model.Sort, model.PageNo, model.SelectedCode);
        return result;
      }
      catch (Exception ex)
      {
        var errorApi = new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        };
        return RaiseError<List<PriceHeader>>(errorApi);
      }
    }

    [HttpPost]
    public async Task<CustomerParamModel> GetCustomer([FromBody] CodeParamModel model)
    {
      try
      {
        // Only Code is set before SetChildAsync is awaited. TafsilInfo and CustomerGroup are read
        // only after that call completes.
        var correspondent = new CorrespondentDto
        {
          Code = model.Code
        };

        await correspondent.SetChildAsync();

        var customerModel = correspondent.MappingModel<CustomerParamModel>();
        customerModel.TafsilCode = correspondent.TafsilInfo.Code;
        customerModel.MobileNo = correspondent.MobileNo;
        customerModel.Tel = correspondent.Tel;
        customerModel.Email = correspondent.Email;
        customerModel.PostalCode = correspondent.PostalCode;
        customerModel.Address = correspondent.Address;
        customerModel.Name = correspondent.Name;
        customerModel.NationalCode = correspondent.NationalCode;
        customerModel.CityName = correspondent.CityName;
        customerModel.ProvinceName = correspondent.ProvinceName;
        customerModel.TafsilId = correspondent.TafsilInfo.Id;
        customerModel.TafsilName = correspondent.TafsilInfo.Name;
        customerModel.TafsilGroupCode = correspondent.TafsilInfo.CodeTafsilGroup;
        customerModel.TafsilGroupName = correspondent.TafsilInfo.NameTafsilGroup;
        customerModel.CurrencyCode = correspondent.TafsilInfo.CodeArz;
        customerModel.MaxDebit = correspondent.TafsilInfo.MaxDebit;
        customerModel.CustomerGroupCode = correspondent.CustomerGroup.Code;
        customerModel.CustomerGroupName = correspondent.CustomerGroup.Name;
        // Real customers get the _True text and all others get the Legal text.
        customerModel.CustomerTypeName = correspondent.IsRealCustomer ? TextManager.GetInstance()._True : TextManager.GetInstance().Legal;

        if (correspondent.PicThumb != null)
        {
          // The thumbnail is saved as "<code>.jpg" in the person image folder, replacing any
          // earlier file with that name.
          await System.IO.File.WriteAllBytesAsync(ConstManager.PersonImageFolderPhysicallyAddress + "\\" + correspondent.Code + ".jpg",
            correspondent.PicThumb);

          customerModel.HasPicThumb = true;

          // FileImage carries the mapped model's PicThumb as Base64. PicThumb is then cleared so
          // the raw bytes are not returned a second time.
          customerModel.FileImage = Convert.ToBase64String(customerModel.PicThumb);

          customerModel.PicThumb = null;
        }
        else
          customerModel.HasPicThumb = false;

        return customerModel;        
      }
      catch (Exception ex)
      {
        var errorApi = new ErrorApiModel()
        {
          Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
          Description = ex.Message,
          ErrorCode = GetErrorNumber(ex)
        };
        return RaiseError<CustomerParamModel>(errorApi);
      }
    }

    #endregion
  }
}
