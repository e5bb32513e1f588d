using System.ComponentModel;
using System.Reflection;
using System.Text;
using Fido2NetLib;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Abstractions;
using Microsoft.AspNetCore.Routing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.FileProviders;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalreVel.Core.Application.Builders;
using RalreVel.Core.Application.Options;
using RalreVel.Core.Application.Packs;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.EFCore;
using RalreVel.Core.DependencyInjection.EventBuses;
using RalreVel.Core.DependencyInjection.Form;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;
using RalreVel.Security.Policy;
using RalreVel.Security.Service.Authorization;
using RalreVel.Security.Utility;

// The back end: loads the Security and Master modules, registers their services, policies and
// events, and answers each service interface method at /{Name}/{Method}.
var builder = WebApplication.CreateBuilder(args);
var configuration = builder.Configuration;

// Only concrete classes from these assemblies take part in packs, service registration and
// endpoints.
string[] modules = ["RalreVel.Core", "RalreVel.Security", "RalreVel.Security.Service", "RalreVel.Master", "RalreVel.Master.Service"];
var types = modules.SelectMany(x => Assembly.Load(x).GetTypes()).Where(x => x.IsClass && !x.IsAbstract).ToArray();

// Packs need a parameterless constructor. They add services by Level, then by Order within a
// level.
foreach (var pack in types.Where(x => typeof(RalreVelPack).IsAssignableFrom(x))
             .Select(x => (RalreVelPack)Activator.CreateInstance(x)!).OrderBy(x => x.Level).ThenBy(x => x.Order))
    pack.AddServices(builder.Services, new RalreVelBuilder());

// Each service class under its I…Service interface; the interface's methods are the endpoints.
var endpoints = new List<(Type Interface, Type Class)>();
foreach (var type in types)
{
    // Only interfaces named I…Service outside the assembly of IService become endpoints, so
    // IService itself and its siblings are never exposed.
    foreach (var contract in type.GetInterfaces().Where(x => x.Name.StartsWith('I') && x.Name.EndsWith("Service")
                 && x.Assembly != typeof(IService).Assembly))
    {
        builder.Services.AddScoped(contract, type);
        endpoints.Add((contract, type));
    }
    // The base event interfaces are left out, so the many publishers and subscribers register
    // under their own derived contracts instead of piling onto one type.
    foreach (var contract in type.GetInterfaces().Where(x => x != typeof(IEventPublisher) && x != typeof(IEventSubscriber)
                 && (typeof(IEventPublisher).IsAssignableFrom(x) || typeof(IEventSubscriber).IsAssignableFrom(x))))
        builder.Services.AddScoped(contract, type);
    // Keyed by the class name. SecurityLockService resolves "SecurityMessagePolicy" this way.
    if (typeof(IPolicy).IsAssignableFrom(type))
        builder.Services.AddKeyedScoped(type, type.Name);
    if (typeof(IMasterRegistEntityType<ModelBuilder>).IsAssignableFrom(type))
        builder.Services.AddSingleton(typeof(IMasterRegistEntityType<ModelBuilder>), type);
}

// The server version is fixed here, not detected when connecting.
builder.Services.AddDbContext<MasterDbContext>(x => x.UseMySql(configuration.GetConnectionString("Master"), ServerVersion.Parse("10.11-mariadb")));
builder.Services.AddScoped(typeof(IRepository<>), typeof(Repository<>));
builder.Services.AddScoped<IApplicationService, ApplicationService>();
builder.Services.AddHttpContextAccessor();
// The culture is read per request. The permission info is passed as a delegate, so it is built
// only by what calls it.
builder.Services.AddScoped<IContext>(x => new LoginContext(Culture(x.GetRequiredService<IHttpContextAccessor>().HttpContext),
    () => new PermissionContext(x.GetRequiredService<IApplicationService>()).GetUserPermissionInfo()));
builder.Services.AddMvcCore();
builder.Services.AddMemoryCache();
builder.Services.AddHostedService<ScheduleTaskWorker>();
builder.Services.Configure<WebAuthnOptions>(configuration.GetSection("WebAuthn"));
builder.Services.AddSingleton<IFido2>(new Fido2(new Fido2Configuration
{
    ServerDomain = configuration["WebAuthn:RpId"],
    ServerName = "RalreVel",
    Origins = new HashSet<string> { configuration["WebAuthn:Origin"]! }
}));
// With inbound claim mapping off, claims keep their token names, so the "name" claim is the
// identity name.
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(x =>
{
    x.MapInboundClaims = false;
    x.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        NameClaimType = JwtRegisteredClaimNames.Name,
        IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]!))
    };
});

// The file folders are under the program's own folder unless set to full paths.
foreach (var key in new[] { ServiceSettingsPolicy.PhysicalFileDirectory, ServiceSettingsPolicy.UploadFileDirectory,
             ServiceSettingsPolicy.BackupFileDirectory, ServiceSettingsPolicy.ScaleFileDirectory })
{
    // A relative path resolves against the content root and a full path stays as it is. The result
    // is written back so every later read sees the full path.
    configuration[key] = Path.GetFullPath(configuration[key]!, builder.Environment.ContentRootPath);
    Directory.CreateDirectory(configuration[key]!);
}

var app = builder.Build();
ApplicationServiceContext.Configure(app.Services);
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(configuration[ServiceSettingsPolicy.PhysicalFileDirectory]!),
    RequestPath = configuration[ServiceSettingsPolicy.RequestPath],
    ServeUnknownFileTypes = true
});
app.UseAuthentication();

foreach (var (contract, type) in endpoints)
{
    // ISecurityLockService gives "SecurityLock", so its Lock method answers at /SecurityLock/Lock.
    var name = contract.Name[1..^"Service".Length];
    // Inherited interfaces are included. Each method is mapped to the class's implementation,
    // because the attributes read later sit on the class methods.
    var methods = new[] { contract }.Concat(contract.GetInterfaces()).SelectMany(x =>
    {
        var map = type.GetInterfaceMap(x);
        return map.InterfaceMethods.Select((m, i) => map.TargetMethods[i]);
    });
    // Overloads share one route. The route is GET if any overload carries HttpGet, otherwise POST.
    foreach (var overloads in methods.GroupBy(x => x.Name))
    {
        var targets = overloads.ToArray();
        var verb = targets.Any(x => x.IsDefined(typeof(HttpGetAttribute))) ? HttpMethods.Get : HttpMethods.Post;
        app.MapMethods($"/{name}/{overloads.Key}", [verb], context => Invoke(context, contract, targets));
    }
}

app.Run();

static string Culture(HttpContext? context)
{
    // Only the first language tag counts. Anything not starting with CulturePolicy.EN, including
    // no header or no context, falls back to ZH_CN.
    var language = context?.Request.Headers.AcceptLanguage.ToString().Split(',')[0].Trim().ToLowerInvariant() ?? "";
    return language.StartsWith(CulturePolicy.EN) ? CulturePolicy.EN : CulturePolicy.ZH_CN;
}

static async Task Invoke(HttpContext context, Type contract, MethodInfo[] targets)
{
    JToken? body = null;
    // The body is read only for a JSON content type. An empty or blank body stays null.
    if (context.Request.ContentType?.Contains("json") == true)
    {
        var text = await new StreamReader(context.Request.Body).ReadToEndAsync();
        if (!string.IsNullOrWhiteSpace(text)) body = JToken.Parse(text);
    }
    // Among overloads, the one with the most parameters is taken if it can fill each parameter
    // from a default or a value. If none can, the one with the fewest parameters is taken.
    var method = targets.Length == 1 ? targets[0] : targets.OrderByDescending(x => x.GetParameters().Length)
        .FirstOrDefault(x => x.GetParameters().All(p => p.HasDefaultValue || Value(p, context.Request.Query, body) != null))
        ?? targets.MinBy(x => x.GetParameters().Length)!;

    // Both checks run before any argument is converted or the service is resolved.
    if (!method.IsDefined(typeof(AllowAnonymousAttribute)) && context.User.Identity?.IsAuthenticated != true)
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
        return;
    }
    var permission = method.GetCustomAttribute<PermissionOperateAttribute>();
    if (permission != null && !new LoginContextPermission().Assert(permission.PermissionName, permission.Operate))
    {
        context.Response.StatusCode = StatusCodes.Status403Forbidden;
        return;
    }

    // A parameter without a value gets its declared default, else the value type's zero, else
    // null.
    var args = method.GetParameters().Select(p => Value(p, context.Request.Query, body) is { } value
        ? value.ToObject(p.ParameterType)
        : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
    var service = context.RequestServices.GetRequiredService(contract);
    var database = context.RequestServices.GetRequiredService<MasterDbContext>();
    object? result;
    try
    {
        // Only UnitOfWork methods get a transaction. It commits only after the task is awaited and
        // the changes saved. Any exception skips the commit, and disposing then rolls it back.
        using var transaction = method.IsDefined(typeof(UnitOfWorkAttribute)) ? database.Database.BeginTransaction() : null;
        result = method.Invoke(service, args);
        if (result is Task task)
        {
            await task;
            // Task<T> yields its Result by reflection. A plain Task yields nothing to write.
            result = method.ReturnType.IsGenericType ? method.ReturnType.GetProperty("Result")!.GetValue(task) : null;
        }
        if (transaction != null)
        {
            database.SaveChanges();
            transaction.Commit();
        }
    }
    catch (Exception e) when ((e is TargetInvocationException ? e.InnerException : e) is ValidatedException validated)
    {
        // method.Invoke wraps what the method throws, while an awaited task throws directly, so
        // both shapes are unwrapped. Other exceptions are not caught here.
        context.Response.StatusCode = StatusCodes.Status400BadRequest;
        await context.Response.WriteAsync(validated.Message);
        return;
    }

    // An IActionResult runs itself against an empty action descriptor. Void and Task methods write
    // no body and end with status 200.
    if (result is IActionResult actionResult)
        await actionResult.ExecuteResultAsync(new ActionContext(context, context.GetRouteData(), new ActionDescriptor()));
    else if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
    {
        context.Response.ContentType = "application/json; charset=utf-8";
        await context.Response.WriteAsync(JsonConvert.SerializeObject(result));
    }
}

// A complex parameter is the JSON body; a simple one comes from the query string, or from the
// body's member of the same name.
static JToken? Value(ParameterInfo parameter, IQueryCollection query, JToken? body)
{
    // Nullable types are unwrapped, so int? counts as simple.
    var type = Nullable.GetUnderlyingType(parameter.ParameterType) ?? parameter.ParameterType;
    if (!type.IsPrimitive && !type.IsEnum && type != typeof(string) && type != typeof(decimal) && type != typeof(DateTime))
        return body;
    // The query string wins over the body. The text is converted with the invariant culture and
    // throws if it does not parse.
    if (query.TryGetValue(parameter.Name!, out var text))
        return new JValue(TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text.ToString()));
    // The body member's name is matched case-insensitively.
    return (body as JObject)?.GetValue(parameter.Name!, StringComparison.OrdinalIgnoreCase);
}
