namespace RalroZo
{
  #region Refrences
  using Microsoft.AspNetCore.Http;
  using Microsoft.AspNetCore.Mvc;
  using System.Data.SqlClient;
  using RalroZo.Models;
  using Utils;
  using RalroZo.Services;
  using ObvoMex.Utils;
  using RalroZo.Dal;
  using Microsoft.AspNetCore.Routing;
  using Newtonsoft.Json;
  using RalroZo.Utils;
  using ObvoMex.Services;

  #endregion

  public partial class GeneralApi : BaseApi
  {
  }
}
