/*
 * Gives services one helper that reuses a caller's SqlConnection or else gets one from
 * ConnectionManager.
 */
using Microsoft.AspNetCore.Http;
using RalroZo.Controllers;
using System.Data.SqlClient;
using Utils;

namespace RalroZo.Dal
{
    public class BaseService
    {
        public static SqlConnection GetConnection(SqlConnection connection = null)
        {
            return connection ?? Utils.ConnectionManager.GetConnection();
        }
    }
}
