/*
 * Serves as the process entry point: async Main awaits SharedCore.RunAsync, passing Startup as the
 * type argument and a new Startup.MainMethod, so the process runs until that task completes.
 */
using System.Threading.Tasks;

using Microsoft.AspNetCore;
using ObvoMex;

using Microsoft.AspNetCore.SignalR;

using System;
using System.Security.Cryptography;


using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;

 
using Microsoft.Extensions.Options;
 
using System.Net.Security;

using NullClass = System.Linq.Enumerable;
using System.Linq;
using Microsoft.AspNetCore.WebUtilities;
 
using System.Net.Mail;
using Newtonsoft.Json;
using ObvoMex.Interfaces;

namespace RalroZo
{
public class Program
{

public static async Task Main(string[] args)
{
await SharedCore.RunAsync<Startup>(new Startup.MainMethod());
}

}

}//ns
