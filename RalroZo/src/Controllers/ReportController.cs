/*
 * Builds the report parameter page by loading the parameters of the report named by GrpName,
 * ordered by OrderView, and setting their defaults. On a normal visit, each query value with a
 * parameter's name overrides that parameter's default. When PreviousPage is present, defaults come
 * instead from the user's saved combo choices, stored as JSON under a per-user key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json;
using WebOptimizer;
using ObvoMex;
using ObvoMex.Models;
using ObvoMex.Utils;
using Utils;

using RalroZo.Dal;
using RalroZo.Models;
using RalroZo.Utils;
using static RalroZo.Models.ViewModels;
using System.Data;


namespace RalroZo.Controllers
{
    public class ReportController : BaseController
    {
        public async Task<IActionResult> Default()
        {
            var result = new ReportViewModel();
            string reportName = GetQuery("GrpName");
            var parameterList = (await GeneralServices.GetReportParamListAsync(reportName, true)).OrderBy(x => x.OrderView).ToList();
            string comboValues = "";
            // Empty query values leave the stored default as it is.
            if (GetQuery("PreviousPage").IsEmpty())
            {
                foreach (var item in parameterList)
                {
                    if (GetQuery(item.Name).IsNotEmpty())
                        item.DefValue = GetQuery(item.Name);
                }
            }
            else
            {
                // The raw JSON also goes to the view as ComboValues. Only parameters with a
                // ListSql, or a Combo or ComboText control, take a saved value, and a code with no
                // saved entry sets DefValue to null.
                comboValues = await GeneralServices.GetKeyValueAsync("ReportComboValue" + ConstManager.LoginInfo.UserCode, "Public");
                if (comboValues.IsNotEmpty())
                {
                    var model = JsonConvert.DeserializeObject<List<ReportUserComboValuesModel>>(comboValues);
                    var reportItem = model.Find(x => x.ReportName == reportName)?.Values;
                    if (reportItem != null)
                    {
                        foreach (var item in parameterList)
                        {
                            if (item.ListSql.IsNotEmpty() || item.CtrlType == "Combo" || item.CtrlType == "ComboText")
                                item.DefValue = reportItem.Find(x => x.Code == item.Code)?.Value;
                        }
                    }
                }
            }
            result.Parameters = parameterList;
            result.ComboValues = comboValues;
            ViewBag.UserCode = ConstManager.LoginInfo.UserCode;
            return View(result);
        }
    }
}
