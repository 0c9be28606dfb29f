using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using ObvoMex.Interfaces;
using ObvoMex.Models;
using ObvoMex.Utils;
using Swashbuckle.AspNetCore.Swagger;
using Swashbuckle.AspNetCore.SwaggerGen;
using Swashbuckle.AspNetCore.SwaggerUI;
using Utils;
using WebMarkupMin.AspNetCoreLatest;

namespace ObvoMex
{
    public partial class Startup
    {
        #region Defs

        /// <summary>
        /// Set by ConfigureServices from the upload policy and read by Configure. It stays null
        /// when config.json has no UploadFilePolicy, and Configure then adds no extra content
        /// types.
        /// </summary>
        private string[] _allowFileExtension;
        private readonly IWebHostEnvironment _webHostEnvironment;
        /// <summary>
        /// The three hooks below are optional. Every use in this class goes through ?. so a null
        /// hook is skipped.
        /// </summary>
        private readonly IBundleFile _bundleFileMethod;
        private readonly IEndpoint _endpointMethod;
        private readonly IAuthenticate _authenticateMethod;

        #endregion

        #region Startup

        /// <summary>
        /// The hooks default to null, so a host can build Startup with only the environment.
        /// </summary>
        public Startup(IWebHostEnvironment environment, IBundleFile bundleFile = null, IEndpoint endpoint = null,
            IAuthenticate authenticate = null)
        {
            _webHostEnvironment = environment;
            _bundleFileMethod = bundleFile;
            _endpointMethod = endpoint;
            _authenticateMethod = authenticate;
        }

        #endregion

        #region ConfigureServices

        /// <summary>
        /// The order inside matters. ContextManager and the environment name are set first, so
        /// later IsDevelopment checks see the config.json value. The shared folders are rebuilt
        /// before the services that bundle them are registered.
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
            // Used as is when config.json is missing. Otherwise it is replaced by the deserialized
            // file.
            var applicationConfig = new ApplicationConfigModel<JObject>();
            var configFilePath = Path.Combine(_webHostEnvironment.ContentRootPath, "config.json");

            if (File.Exists(configFilePath))
            {
                var configJson = File.ReadAllText(configFilePath);
                applicationConfig = JsonConvert.DeserializeObject<ApplicationConfigModel<JObject>>(configJson);
            }

            // These settings are copied into static ContextManager members so code outside
            // dependency injection can read them.
            ContextManager.IsHttps = applicationConfig.Configuration.IsHttps;
            _allowFileExtension = applicationConfig.Configuration.UploadFilePolicy?.AllowFileExtension;
            // Overwrites the host's environment name with the config value, so every IsDevelopment
            // check below follows config.json.
            _webHostEnvironment.EnvironmentName = applicationConfig.Configuration.Environment;
            ContextManager.WebRootPath = _webHostEnvironment.WebRootPath;
            ContextManager.ContentRootPath = _webHostEnvironment.ContentRootPath;
            ContextManager.CaptchaType = applicationConfig.Configuration.CaptchaType;
            ContextManager.PasswordPolicy = applicationConfig.Configuration.PasswordPolicy;
            ContextManager.UploadFilePolicy = applicationConfig.Configuration.UploadFilePolicy;

            var assembly = Assembly.GetExecutingAssembly();
            var assemblyName = assembly.GetName().Name;
            var resources = assembly.GetManifestResourceNames();
            // Trims the assembly folder back to the folder above its "bin" segment. Example:
            // /app/src/bin/Debug/net6.0 splits into "", app, src, bin, ...; "bin" is at index 3,
            // so indices 0–2 are joined back into /app/src. With no "bin" segment the assembly
            // folder is used as is.
            var sharedFolderFilePath = Path.GetDirectoryName(assembly.Location);
            var findIndex = sharedFolderFilePath.Split(Path.DirectorySeparatorChar).ToList().IndexOf("bin");

            if (findIndex > -1)
                sharedFolderFilePath = sharedFolderFilePath.Split(Path.DirectorySeparatorChar)
                    .Where((folder, index) => index < findIndex).Join(Path.DirectorySeparatorChar.ToString());

            // Each of the four shared folders is deleted before extraction, so files no longer
            // embedded do not stay behind and get picked up by the bundle globs. Delete errors are
            // swallowed so a locked folder does not stop startup.
            var folderPath = Path.Combine(sharedFolderFilePath, "wwwroot", "css", "shared");

            if (new DirectoryInfo(folderPath).Exists)
            {
                try
                {
                    new DirectoryInfo(folderPath).Delete(true);
                }
                catch
                {
                    // ignored
                }
            }

            folderPath = Path.Combine(sharedFolderFilePath, "wwwroot", "js", "shared");

            if (new DirectoryInfo(folderPath).Exists)
            {
                try
                {
                    new DirectoryInfo(folderPath).Delete(true);
                }
                catch
                {
                    // ignored
                }
            }

            folderPath = Path.Combine(sharedFolderFilePath, "wwwroot", "font", "shared");

            if (new DirectoryInfo(folderPath).Exists)
            {
                try
                {
                    new DirectoryInfo(folderPath).Delete(true);
                }
                catch
                {
                    // ignored
                }
            }

            folderPath = Path.Combine(sharedFolderFilePath, "wwwroot", "img", "shared");

            if (new DirectoryInfo(folderPath).Exists)
            {
                try
                {
                    new DirectoryInfo(folderPath).Delete(true);
                }
                catch
                {
                    // ignored
                }
            }

            // Writes every embedded resource that passes the filters below to disk under wwwroot.
            foreach (var resource in resources)
            {
                // Strips the assembly-name prefix of the four asset kinds. Example:
                // "<Assembly>.wwwroot.css.site.css" becomes "site.css". A resource with none of
                // these prefixes keeps its full name.
                var fileName = resource.Replace(assemblyName + ".wwwroot.css.", "")
                    .Replace(assemblyName + ".wwwroot.js.", "").Replace(assemblyName + ".wwwroot.font.", "")
                    .Replace(assemblyName + ".wwwroot.img.", "");

                // With multi-language enabled, any file ending in datepicker.js is not written.
                if (!applicationConfig.Configuration.IsMultiLanguage || !fileName.EndsWith("datepicker.js"))
                {
                    // Only one Bootstrap set is written. The new-version flag drops the old
                    // bootstrap.min css/js. Otherwise the version-5 files and their extras are
                    // dropped.
                    if (applicationConfig.Configuration.IsNewBootstrapVersion)
                    {
                        if (fileName == "bootstrap.min.css")
                            continue;

                        if (fileName.EndsWith("bootstrap.min.js"))
                            continue;
                    }
                    else
                    {
                        if (fileName == "bootstrap.min5.css" || fileName == "commonal.extend.css" || fileName == "grid-view.extend.css" ||
                            fileName.EndsWith("bootstrap.min5.js") || fileName.EndsWith("commonal.extend.js") ||
                            fileName.EndsWith("popper.min.js"))
                            continue;
                    }

                    // The extension picks the wwwroot subfolder. "css" and "js" are used directly,
                    // "ttf" maps to font, and image types map to img. Any other extension becomes
                    // a folder of its own name.
                    var fileExtension = Path.GetExtension(fileName).Substring(1);
                    var folder = "shared";

                    switch (fileExtension)
                    {
                        case "ttf":
                            fileExtension = "font";
                            break;
                        case "gif":
                        case "png":
                        case "jpg":
                        case "svg":
                            // Example: "file-format.pdf.png" is written to
                            // wwwroot/img/shared/file-format/pdf.png.
                            if (fileName.StartsWith("file-format."))
                            {
                                folder = "shared/file-format";
                                fileName = fileName.Replace("file-format.", "");
                            }

                            fileExtension = "img";
                            break;
                    }

                    // Example: site.css lands at <root>/wwwroot/css/shared/site.css.
                    var filePath = Path.Combine(sharedFolderFilePath, "wwwroot", fileExtension, folder, fileName);

                    // A failure on one file is ignored and the loop continues with the next
                    // resource.
                    try
                    {
                        new FileInfo(filePath).Directory?.Create();

                        // File.Create truncates any existing file before the resource stream is
                        // copied in.
                        using (var sharedFile = File.Create(filePath))
                        {
                            var cssStream = assembly.GetManifestResourceStream(resource);
                            cssStream?.CopyTo(sharedFile);
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }
            }

            // Registers HTML and XML minification with HTTP compression. The middleware is added
            // in Configure by UseWebMarkupMin.
            services.AddWebMarkupMin().AddHtmlMinification().AddHttpCompression().AddXmlMinification();
            services.AddHttpContextAccessor();
            services.AddMemoryCache();
            // Lifts the model-binding collection cap so very large posted lists still bind.
            // DefaultContractResolver keeps JSON property names exactly as declared, without
            // camel-casing.
            var mvcBuilder = services.AddControllersWithViews(options =>
            {
                options.MaxModelBindingCollectionSize = int.MaxValue;
            }).AddNewtonsoftJson(options => { options.SerializerSettings.ContractResolver = new DefaultContractResolver(); });

            // Razor views are recompiled on change only in development, as decided by config.json.
            if (_webHostEnvironment.IsDevelopment())
                mvcBuilder.AddRazorRuntimeCompilation();

            // The globs match the css/shared and js/shared folders filled above, so extraction
            // must finish before requests reach these bundles.
            services.AddWebOptimizer(pipeline =>
            {
                pipeline.AddCssBundle("/css/master.css", "css/shared/*.css");

                // In development the scripts are only concatenated, for readable output. Otherwise
                // AddJavaScriptBundle also minifies them.
                if (_webHostEnvironment.IsDevelopment())
                    pipeline.AddBundle("/js/master.js", "text/javascript; charset=UTF-8", "js/shared/*.js").Concatenate();
                else
                    pipeline.AddJavaScriptBundle("/js/master.js", "js/shared/*.js");

                // Lets the optional hook add its own bundles to the same pipeline, with the
                // development flag.
                _bundleFileMethod?.WebOptimizer(pipeline, _webHostEnvironment.IsDevelopment());
            });

            // A session expires after 60 minutes without a request.
            services.AddSession(options => { options.IdleTimeout = TimeSpan.FromMinutes(60); });

            // Raises every form and multipart limit to its type's maximum, so large forms and
            // uploads are not rejected by form parsing.
            services.Configure<FormOptions>(options =>
            {
                options.ValueLengthLimit = int.MaxValue;
                options.ValueCountLimit = int.MaxValue;
                options.KeyLengthLimit = int.MaxValue;
                options.MultipartBodyLengthLimit = long.MaxValue;
                options.MultipartHeadersLengthLimit = int.MaxValue;
                options.MultipartBoundaryLengthLimit = int.MaxValue;
                options.MultipartHeadersCountLimit = int.MaxValue;
            });

            // HTTPS redirection is registered, and later used, only when config.json asks for
            // HTTPS. Redirects go to port 443.
            if (ContextManager.IsHttps)
            {
                services.AddHttpsRedirection(options => { options.HttpsPort = 443; });
            }

            // Hub errors carry detailed messages to clients, and incoming hub messages have no
            // practical size cap.
            services.AddSignalR(o =>
            {
                o.EnableDetailedErrors = true;
                o.MaximumReceiveMessageSize = long.MaxValue;
            });

            services.AddSwaggerGen(c =>
            {
                // The document name "v1" must match the path in the SwaggerEndpoint call in
                // Configure.
                c.SwaggerDoc("v1",
                    new OpenApiInfo
                    {
                        Version = "v1",
                        Title = "TalrozaWeb API",
                        Contact = new OpenApiContact
                        {
                            Name = "Talroza",
                            Email = string.Empty,
                            Url = new Uri("https://www.talroza.com")
                        }
                    });

                c.OperationFilter<SwaggerHeaderFilter>();

                // The XML documentation file named after the entry assembly must exist in the base
                // directory. XDocument.Load throws otherwise, which fails when the generator
                // options are built.
                var entryAssemblyName = Assembly.GetEntryAssembly()?.GetName().Name;
                var xmlFileName = entryAssemblyName + ".xml";
                var xmlPathAla = Path.Combine(AppContext.BaseDirectory, xmlFileName);
                var xmlDoc = System.Xml.Linq.XDocument.Load(xmlPathAla);

                c.IncludeXmlComments(xmlPathAla);
                // The same loaded XML document is handed to the enum schema filter.
                c.SchemaFilter<SwaggerDescribeEnum>(xmlDoc);
            });

            // A new ViewRenderService is created for each request scope.
            services.AddScoped<IViewRenderService, ViewRenderService>();
        }

        #endregion

        #region Configure

        /// <summary>
        /// Middleware order matters. The exception handler is first so it catches failures in
        /// everything after it. UseRouting comes before the custom middleware so endpoint metadata
        /// is available there.
        /// </summary>
        public void Configure(IApplicationBuilder app, IHostApplicationLifetime lifeTime)
        {
            // Services are resolved from the root provider and kept in static ContextManager
            // members for code outside dependency injection.
            ContextManager.HttpContextAccessor = app.ApplicationServices.GetService(typeof(IHttpContextAccessor)) as IHttpContextAccessor;
            global::Utils.DateExtensions.HttpContext.Configure(ContextManager.HttpContextAccessor);
            ContextManager.MemoryCache = app.ApplicationServices.GetService(typeof(Microsoft.Extensions.Caching.Memory.IMemoryCache)) as Microsoft.Extensions.Caching.Memory.IMemoryCache;

            // Runs only when ConfigureServices registered the redirection options.
            if (ContextManager.IsHttps)
            {
                app.UseHttpsRedirection();
            }

            // OnShutdown is empty, so the stopping callback currently does nothing.
            lifeTime.ApplicationStopping.Register(OnShutdown);
            app.UseExceptionHandler(ExceptionHandler);
            // Both run before UseStaticFiles. Bundle requests such as /js/master.js are answered
            // by the optimizer, not from disk.
            app.UseWebMarkupMin();
            app.UseWebOptimizer();
            var provider = new FileExtensionContentTypeProvider();

            // Configured extensions are added as octet-stream only when the provider has no
            // mapping, so known types keep theirs. Entries need the leading dot the provider keys
            // use, as in ".bak".
            if (_allowFileExtension is { Length: > 0 })
            {
                foreach (var extension in _allowFileExtension)
                {
                    if (!provider.Mappings.ContainsKey(extension))
                    {
                        provider.Mappings[extension] = "application/octet-stream";
                    }
                }
            }

            if (!provider.Mappings.ContainsKey(".bak"))
            {
                provider.Mappings[".bak"] = "application/octet-stream";
            }

            if (!provider.Mappings.ContainsKey(".apk"))
            {
                provider.Mappings[".apk"] = "application/vnd.android.package-archive";
            }

            app.UseStaticFiles(new StaticFileOptions
            {
                ContentTypeProvider = provider,
                // پیوست های کاربران در temp_attachment (html، svg، xml) بدون اجرای اسکریپت نمایش داده می شوند
                OnPrepareResponse = staticFile =>
                {
                    // Matches on substrings of the content type. Example: image/svg+xml matches
                    // both "svg" and "xml", so it gets the sandbox header.
                    var contentType = staticFile.Context.Response.ContentType ?? "";
                    if (staticFile.Context.Request.Path.StartsWithSegments("/temp_attachment") && (contentType.Contains("html") || contentType.Contains("svg") || contentType.Contains("xml")))
                        staticFile.Context.Response.Headers["Content-Security-Policy"] = "sandbox";
                }
            });
            // Session, cookie policy and authentication run before routing and the custom
            // middleware, so they apply to every request that passes static files.
            app.UseSession();
            app.UseCookiePolicy();
            app.UseAuthentication();

            app.UseSwagger();
            app.UseSwaggerUI(c =>
            {
                // The Swagger UI is served under /doc and reads the v1 document registered in
                // ConfigureServices.
                c.RoutePrefix = "doc";
                c.SwaggerEndpoint("/swagger/v1/swagger.json", "My API V1");
                c.DisplayRequestDuration();
            });

            app.UseRouting();

            // Runs once per request, after routing has picked an endpoint, so the endpoint
            // metadata below can be read.
            app.Use(async (context, next) =>
            {
                // Formatting with en-US fixes the digits and Gregorian calendar of the timestamp,
                // whatever the current culture.
                var culture = new CultureInfo("en-US");
                CookieManager.SetValue("last_request", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", culture));

                var authorize = true;
                // Removes the request-body size cap for every request, to go with the raised form
                // limits.
                context.Features.Get<IHttpMaxRequestBodySizeFeature>().MaxRequestBodySize = null;
                var getEndpoint = context.GetEndpoint();
                // NoAuthorized metadata on the endpoint, with its AutoLogin flag, is passed to the
                // authenticator to decide the request.
                var noAuthorized = getEndpoint?.Metadata.GetMetadata<NoAuthorized>();
                var isNoAuthorized = noAuthorized != null;

                // Without an authenticate hook, every request is allowed.
                if (_authenticateMethod != null)
                {
                    var outAuthorized = await _authenticateMethod.AuthenticateMethodAsync(context, isNoAuthorized, noAuthorized?.AutoLogin ?? false);
                    authorize = outAuthorized;
                }

                // When the authenticator returns false, next() is not called. The pipeline stops
                // here, with whatever response the authenticator set.
                if (authorize)
                {
                    context.Response.Headers.Add("X-Frame-Options", "SAMEORIGIN");

                    await next();

                    // A 404 from later middleware or endpoints becomes a redirect to the Error404
                    // page under the base address.
                    if (context.Response.StatusCode == 404)
                    {
                        context.Response.Redirect(ContextManager.BaseUrlAddress + "/Error404");
                    }
                }
            });

            app.UseEndpoints(endpoints =>
            {
                // The conventional route falls back to Home/Index, with an optional id.
                endpoints.MapControllerRoute("default", "{controller=Home}/{action=Index}/{id?}");

                // The optional hook can map extra endpoints, such as hubs, next to the default
                // route.
                _endpointMethod?.Endpoints(endpoints);
            });
        }

        #endregion

        #region ExceptionHandler

        private static void OnShutdown()
        {
        }

        /// <summary>
        /// Both branches answer with status 400, and both pass the message, description, path and
        /// captured body to WriteExceptionToXmlAsync.
        /// </summary>
        private static void ExceptionHandler(IApplicationBuilder errorApp)
        {
            errorApp.Run(async context =>
            {
                var errorFeature = context.Features.Get<IExceptionHandlerFeature>() as ExceptionHandlerFeature;
                // A missing feature gives an empty message, which still flows through the split
                // below.
                var exception = (errorFeature?.Error.Message ?? "").ConvertArabicToPersian();
                // The message may carry a description after "©". Example: "Save failed©Code 12
                // exists" gives message "Save failed" and description "Code 12 exists". Any text
                // after a second "©" is dropped.
                var exceptions = exception.Split("©");
                var message = exceptions[0];
                var description = "";
                var body = "";

                if (exceptions.Length > 1)
                {
                    description = exception.Split("©")[1];
                }

                // "Body" is read only if earlier code stored it in the request items. Otherwise
                // the parameters text is empty.
                if (context.Items.ContainsKey("Body"))
                {
                    body = context.Items["Body"].ToStringEmpty();
                }

                // JSON is chosen for Swagger UI pages (referer ending index.html), AJAX, Postman,
                // the X-Web-Api header, or a first path segment ending in "api". Example: path
                // "/Api/Save" lowercases and splits to "", "api", "save", so segment 1 is "api".
                if (context.Request.Headers["Referer"].ToStringEmpty().EndsWith("index.html") ||
                    context.Request.Headers["X-Requested-With"] == "XMLHttpRequest" ||
                    context.Request.Headers["Postman-Token"].IsNotEmpty() ||
                    context.Request.Headers["X-Web-Api"] == "true" ||
                    errorFeature?.Path.ToLower().Split("/")[1].ToStringEmpty().EndsWith("api") == true)
                {
                    context.Response.ContentType = "application/json";
                    context.Response.StatusCode = 400;
                    // Example: description "Code 12 exists" with body "{id:5}" gives
                    // errorDescription "Code 12 exists<br />Parameters: {id:5}".
                    var json = JsonConvert.SerializeObject(new
                    {
                        error = message,
                        errorDescription = description +
                                           (description.IsNotEmpty() ? "<br />" : "") +
                                           $"Parameters: {body}"
                    });
                    await context.Response.WriteAsync(json);
                }
                else
                {
                    // A fixed inline SVG illustration shown above the error text on the HTML page.
                    var svg =
                        "<svg xmlns:xlink='http://www.w3.org/1999/xlink' x='0px' y='0px' viewBox='0 0 500 367' style='height: 70%;' xml:space='preserve'><style type='text/css'>.st0{fill:#F0F8F9}.st1{fill:#FFF}.st2{fill:#AAAFAF}.st3{fill:#ABC7D3}.st4{fill:#87A5AF}.st5{fill:none;stroke:#87A5AF;stroke-miterlimit:10}.st6{fill:#B71C1C}</style><g> <rect class='st0' width='499' height='369'/> </g> <g> <g> <g> <path class='st1' d='M200.2,278c-3.7,0-6.8-3-6.8-6.8V110.1c0-3.7,3-6.8,6.8-6.8h70.1c1.6,0,3.2,0.6,4.5,1.7 c0,0,51.6,44.9,51.6,44.9c0,0,0,0,0,0v121.3c0,3.7-3,6.8-6.8,6.8H200.2z'/> <path class='st2' d='M270.3,103.8c1.5,0,3,0.5,4.1,1.5l51.5,44.7v121.1c0,3.5-2.8,6.3-6.3,6.3H200.2c-3.5,0-6.3-2.8-6.3-6.3 V110.1c0-3.5,2.8-6.3,6.3-6.3H270.3 M270.3,102.8h-70.1c-4,0-7.3,3.3-7.3,7.3v161.1c0,4,3.3,7.3,7.3,7.3h119.4 c4,0,7.3-3.3,7.3-7.3V149.7c0,0-0.1-0.1-0.1-0.1c0,0,0,0,0,0c0,0-0.1-0.1-0.1-0.1l0,0l-51.6-44.9 C273.8,103.4,272.1,102.8,270.3,102.8L270.3,102.8z M326.9,149.6C326.9,149.6,326.9,149.6,326.9,149.6 C326.9,149.6,326.9,149.6,326.9,149.6L326.9,149.6z'/> </g> <g> <polygon class='st3' points='274.5,105.1 324.7,149.6 274.3,150.6'/> <path class='st2' d='M275,106.2l48.4,42.9l-48.6,0.9L275,106.2 M274,104l-0.2,47.1l52.2-1L274,104L274,104z'/> </g> </g> <g> <circle class='st4' cx='277.2' cy='181.5' r='4.5'/> <circle class='st4' cx='242.7' cy='182' r='4.5'/> <path class='st4' d='M261,214.5c-11.5,0-21,4.7-21,10.5c0,0.1,0,0.1,0,0.2l1.3,0c1.7-4.9,9.9-8.7,19.7-8.7 c9.7,0,17.8,3.7,19.6,8.5h1.4C282,219.2,272.5,214.5,261,214.5z'/> </g> <path class='st5' d='M208.5,125.2L208.5,125.2c1.4,1.4,3.6,1.4,5,0l0,0c1.5-1.5,1.5-3.9,0-5.4l-2.5-2.5l-2.5,2.5 C207,121.4,207,123.8,208.5,125.2z'/> <path class='st5' d='M217.8,136.5l0.1,0.1c1.6,1.6,4.2,1.6,5.8,0l0.1-0.1c1.7-1.7,1.7-4.5,0-6.2l-2.6-2.6c-0.2-0.2-0.6-0.2-0.8,0 l-2.6,2.6C216,132,216,134.8,217.8,136.5z'/> <rect x='192.5' y='81.5' class='st4' width='2' height='7.5'/> <rect x='178.5' y='83.5' transform='matrix(0.7071 -0.7071 0.7071 0.7071 -10.7465 153.1946)' class='st4' width='2' height='12.2'/> <rect x='175.2' y='102.8' transform='matrix(-1.836970e-16 1 -1 -1.836970e-16 282.2295 -70.2295)' class='st4' width='2' height='6.5'/> </g> <g> <g> <path class='st4' d='M336,195.9c0-6.7,5.4-12.1,12.1-12.1c0.5,0,1,0,1.5,0.1c1.9-1.3,4.3-2.1,6.8-2.1c1,0,1.9,0.1,2.8,0.3 c2.8-3.7,7.2-6.1,12.2-6.1c4.2,0,8,1.7,10.7,4.4c0.6-0.1,1.3-0.1,2-0.1c7.7,0,13.9,6.2,13.9,13.9'/> </g> <g> <path class='st0' d='M336,196.7c0-6.7,5.4-12.1,12.1-12.1c0.5,0,1,0,1.5,0.1c1.9-1.3,4.3-2.1,6.8-2.1c1,0,1.9,0.1,2.8,0.3 c2.8-3.7,7.2-6.1,12.2-6.1c4.2,0,8,1.7,10.7,4.4c0.6-0.1,1.3-0.1,2-0.1c7.7,0,13.9,6.2,13.9,13.9'/> </g> </g> <path class='st4' d='M107,136.5c-0.3,0-0.7,0-1,0c0.2-0.2,0.3-0.3,0.4-0.5C106.7,136.2,106.8,136.4,107,136.5z'/> <g> <path class='st4' d='M38,139.5c0-6.9,12.3-12.5,27.5-12.5c2.3,0,4.6,0.1,6.8,0.4c0.9-2.2,2.2-3.7,4-4.4c2.1-0.8,4.5-0.4,7.1,1 c2.8-2.5,6.5-4,10.6-4c2.6,0,5,0.6,7.2,1.7c1.4-0.2,3-0.2,4.5-0.2c5.5,0.3,10.3,2.2,13.4,5c0.8,0,1.7,0,2.6,0 c10,0.5,17.8,6.5,17.4,13.4'/> <path class='st0' d='M39,140.5c0-6.9,12.3-12.5,27.5-12.5c2.3,0,4.6,0.1,6.8,0.4c0.9-2.2,2.2-3.7,4-4.4c2.1-0.8,4.5-0.4,7.1,1 c2.8-2.5,6.5-4,10.6-4c2.6,0,5,0.6,7.2,1.7c1.4-0.2,3-0.2,4.5-0.2c5.5,0.3,10.3,2.2,13.4,5c0.8,0,1.7,0,2.6,0 c10,0.5,17.8,6.5,17.4,13.4'/> </g> <g> <path class='st4' d='M350.5,85c0-5,6.7-9,15-9c1.4,0,2.7,0.1,4,0.3c1-1.4,2.6-2.3,4.5-2.3c1.3,0,2.5,0.5,3.4,1.2 c2.2-1.1,4.7-1.7,7.3-1.7c0.7,0,1.3,0,2,0.1c2.6-1.8,5.8-2.8,9.1-2.8c0.1,0,0.3,0,0.4,0c0.9-1.7,2.7-2.8,4.8-2.8 c0.5,0,0.9,0.1,1.3,0.2c3.6-3.2,8.4-5.2,13.6-5.2c5.6,0,10.7,2.3,14.4,5.9c0.9-0.1,1.8-0.2,2.7-0.2c10.2,0,18.6,8.3,18.6,18.5h0 c0,0.3,0,0.7,0,1l-74,2.1c0.4-0.3,0.8-0.7,1.1-1L350.5,85z'/> <g> <path class='st0' d='M350,86.2c0-5,6.7-9,15-9c1.4,0,2.7,0.1,4,0.3c1-1.4,2.6-2.3,4.5-2.3c1.3,0,2.5,0.5,3.4,1.2 c2.2-1.1,4.7-1.7,7.3-1.7c0.7,0,1.3,0,2,0.1c2.6-1.8,5.8-2.8,9.1-2.8c0.1,0,0.3,0,0.4,0c0.9-1.7,2.7-2.8,4.8-2.8 c0.5,0,0.9,0.1,1.3,0.2c3.6-3.2,8.4-5.2,13.6-5.2c5.6,0,10.7,2.3,14.4,5.9c0.9-0.1,1.8-0.2,2.7-0.2c10.2,0,18.6,8.3,18.6,18.5h0 c0,0.3,0,0.7,0,1l-74,2.1c0.4-0.3,0.8-0.7,1.1-1L350,86.2z'/> </g> </g> <path class='st4' d='M367.5,304.6H441c0.6,0,1-0.4,1-1v-1.1c0-0.6-0.4-1-1-1h-73.5c-0.6,0-1,0.4-1,1v1.1 C366.5,304.1,366.9,304.6,367.5,304.6z'/> <path class='st4' d='M77.9,304.6h46.8c0.6,0,1-0.4,1-1v-1.1c0-0.6-0.4-1-1-1H77.9c-0.5,0-1,0.4-1,1v1.1 C76.9,304.1,77.3,304.6,77.9,304.6z'/> <path class='st4' d='M59,304.6h13.7c0.6,0,1-0.4,1-1v-1.1c0-0.6-0.4-1-1-1H59c-0.5,0-1,0.4-1,1v1.1C58,304.1,58.5,304.6,59,304.6z' /> <path class='st4' d='M78,331.6h5c0.6,0,1-0.4,1-1v-1.1c0-0.6-0.4-1-1-1h-5c-0.6,0-1,0.4-1,1v1.1C77,331.1,77.4,331.6,78,331.6z'/> <path class='st4' d='M146,334.6h5c0.6,0,1-0.4,1-1v-1.1c0-0.6-0.4-1-1-1h-5c-0.6,0-1,0.4-1,1v1.1C145,334.1,145.4,334.6,146,334.6z' /> <path class='st4' d='M123,283.6h5c0.6,0,1-0.4,1-1v-1.1c0-0.6-0.4-1-1-1h-5c-0.6,0-1,0.4-1,1v1.1C122,283.1,122.4,283.6,123,283.6z' /> <path class='st4' d='M106,316.6h1c0.6,0,1-0.4,1-1v-1.1c0-0.6-0.4-1-1-1h-1c-0.6,0-1,0.4-1,1v1.1C105,316.1,105.4,316.6,106,316.6z' /> <path class='st4' d='M391,321.6h1c0.5,0,1-0.4,1-1v-1.1c0-0.6-0.5-1-1-1h-1c-0.5,0-1,0.4-1,1v1.1C390,321.1,390.5,321.6,391,321.6z' /> <path class='st4' d='M320,325.4h-5c-0.5,0-1,0.4-1,1v1.1c0,0.6,0.5,1,1,1h5c0.5,0,1-0.4,1-1v-1.1C321,325.9,320.5,325.4,320,325.4z' /> <path class='st4' d='M82,262.4h-5c-0.6,0-1,0.4-1,1v1.1c0,0.6,0.4,1,1,1h5c0.6,0,1-0.4,1-1v-1.1C83,262.9,82.6,262.4,82,262.4z'/> <path class='st4' d='M379,283.4h-5c-0.5,0-1,0.4-1,1v1.1c0,0.6,0.5,1,1,1h5c0.5,0,1-0.4,1-1v-1.1C380,283.9,379.5,283.4,379,283.4z' /> <path class='st4' d='M355,325.6h5c0.5,0,1-0.4,1-1v-1.1c0-0.6-0.5-1-1-1h-5c-0.5,0-1,0.4-1,1v1.1C354,325.1,354.5,325.6,355,325.6z' /> <path class='st4' d='M416,327.6h5c0.5,0,1-0.4,1-1v-1.1c0-0.6-0.5-1-1-1h-5c-0.5,0-1,0.4-1,1v1.1C415,327.1,415.5,327.6,416,327.6z' /> <path class='st4' d='M352,260.4h-1c-0.5,0-1,0.4-1,1v1.1c0,0.6,0.5,1,1,1h1c0.5,0,1-0.4,1-1v-1.1C353,260.9,352.5,260.4,352,260.4z' /> <path class='st4' d='M147,265.4h-1c-0.6,0-1,0.4-1,1v1.1c0,0.6,0.4,1,1,1h1c0.6,0,1-0.4,1-1v-1.1C148,265.9,147.6,265.4,147,265.4z' /> <path class='st4' d='M133,304.6h229.3c0.5,0,1-0.4,1-1v-1.1c0-0.6-0.5-1-1-1H133c-0.6,0-1,0.4-1,1v1.1 C132,304.1,132.4,304.6,133,304.6z'/> <g> <circle class='st6' cx='193' cy='242' r='22'/> <rect x='192' y='230' transform='matrix(0.7071 -0.7071 0.7071 0.7071 -114.5914 207.3516)' class='st1' width='2' height='24'/> <rect x='192' y='230' transform='matrix(-0.7071 -0.7071 0.7071 -0.7071 158.3519 549.5915)' class='st1' width='2' height='24'/></g></svg>";

                    context.Response.ContentType = "text/html; charset=utf-8";
                    context.Response.StatusCode = 400;
                    // The script calls window.top.closeLoading, so the page expects its top window
                    // to define it. loadCompletePage is set only when that variable exists.
                    await context.Response.WriteAsync(
                        "<link rel='stylesheet' href='/css/master.css' /><style>body{font-size:14px;}</style><div style='text-align:center;width:100%;height:100%;'><script>window.top.closeLoading(); if (typeof window.top.loadCompletePage !== 'undefined') window.top.loadCompletePage = true; </script>" +
                        svg + "<div>");
                    await context.Response.WriteAsync("<h2>عدم امکان اجرای عملیات</h2>\n");
                    // The full exception text, including any "©" part, is HTML-encoded before it
                    // is written into the page.
                    await context.Response.WriteAsync("<p style=\"color:#000;direction: rtl;\">" + System.Net.WebUtility.HtmlEncode(exception) +
                                                      "</p>\n");
                }

                // Runs after either response is written.
                await WriteExceptionToXmlAsync(message, description, errorFeature.Path, body);
            });
        }

        #endregion
    }
}
