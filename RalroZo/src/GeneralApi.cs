/*
 * Exposes HTTP POST endpoints on a partial API controller. Two await static GeneralServices calls
 * and turn any exception into a RaiseError result, while InitServers builds its list synchronously
 * from the application's connection sections.
 */
using ObvoMex.Interfaces;
using ObvoMex.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Management;
using System.Threading.Tasks;
using Utils;
using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Services;
using RalroZo.Utils;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using ObvoMex.Models;
using static RalroZo.Utils.ErrorManager;
using NoAuthorized = ObvoMex.Utils.NoAuthorized;

namespace RalroZo
{
    public partial class GeneralApi : BaseApi
    {
        private readonly IViewRenderService _viewRenderService;

        public GeneralApi(IViewRenderService viewRenderService)
        {
            _viewRenderService = viewRenderService;
        }

        [ApiExplorerSettings(IgnoreApi = true)]
        [HttpPost]
        public async Task<List<MenuModel>> CreateBpmsMenu()
        {
            try
            {
                var result = await GeneralServices.CreateBpmsMenuAsync();
                return result;
            }
            catch (Exception ex)
            {
                // The message comes from the ErrorManager entry, and only its Description is
                // replaced with the exception text before RaiseError receives it.
                var errorApi = ErrorManager.GetInstance().ErrorPerformingOperation;
                errorApi.Description = ex.Message;
                return RaiseError<List<MenuModel>>(errorApi, null);
            }
        }

        [HttpPost]
        public async Task<string> GetChart()
        {
            try
            {
                var result = await GeneralServices.GetChartMainAsync();
                // The serialized result goes through ConvertArabicToPersian, so callers receive a
                // JSON string rather than a typed object.
                var json = JsonConvert.SerializeObject(result).ConvertArabicToPersian();
                return json;
            }
            catch (Exception ex)
            {
                // Unlike the menu endpoint, a new model is built here so that an error code from
                // GetErrorNumber can be attached.
                var errorApi = new ErrorApiModel
                {
                    Message = ErrorManager.GetInstance().ErrorPerformingOperation.Message,
                    Description = ex.Message,
                    ErrorCode = GetErrorNumber(ex)
                };
                return RaiseError<string>(errorApi, null);
            }
        }

        [NoAuthorized]
        [HttpPost]
        public List<CodeNameStringModel> InitServers()
        {
            var result = new List<CodeNameStringModel>();
            // In cloud mode the list comes back empty and the connection sections are never read.
            if (ConfigurationManager.AppSettings.IsCloud) return result;
            var customerConfigs = StaticManager.ApplicationConfig.ConnectionSections;
            for (var i = 0; i < customerConfigs.Count; i++)
            {
                // Code is the section's position as text, so with three sections the third gets
                // "2".
                var model = new CodeNameStringModel
                {
                    Name = customerConfigs[i].CustomerName,
                    Code = i.ToString()
                };
                result.Add(model);
            }

            return result;
        }
    }
}
