namespace RalroZo
{
  #region Refrences
  using Microsoft.AspNetCore.Http;
  using Microsoft.AspNetCore.Mvc;
  using System.Data.SqlClient;
  using RalroZo.Models;
  using global::Utils;
  using RalroZo.Services;
  using ObvoMex.Utils;
  using RalroZo.Dal;
  using Microsoft.AspNetCore.Routing;
  using Newtonsoft.Json;
  using RalroZo.Utils;

  #endregion

  public partial class GeneralApi : BaseApi
  {
  }
}
