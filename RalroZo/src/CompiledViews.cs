using Microsoft.AspNetCore.Razor.Hosting;

// The views that come compiled (AspNetCore/src/AspNetCore), registered for their paths the way
// compiled Razor views are found.
[assembly: RazorCompiledItem(typeof(AspNetCore.Views_Home_WebVersionAccess), @"mvc.1.0.view", @"/Views/Home/WebVersionAccess.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Views_Setting_OpeningStoreSetting), @"mvc.1.0.view", @"/Views/Setting/OpeningStoreSetting.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Views_Sale_ReportHybridBrowsing), @"mvc.1.0.view", @"/Views/Sale/ReportHybridBrowsing.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Views_Salary_FunctionAutoSave), @"mvc.1.0.view", @"/Views/Salary/FunctionAutoSave.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Views_Salary_FunctionInputFile), @"mvc.1.0.view", @"/Views/Salary/FunctionInputFile.cshtml")]
[assembly: RazorCompiledItem(typeof(AspNetCore.Views_Shared__PartialPOS), @"mvc.1.0.view", @"/Views/Shared/_PartialPOS.cshtml")]
