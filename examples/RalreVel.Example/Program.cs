using System.Net.Http.Headers;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Request.Security;
using RalreVel.Security.Data;

// Signs in to a running back end through the client library and prints what two services return.
// Usage: dotnet run --project examples/RalreVel.Example [url] [user] [password]
var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5000";
var userName = args.Length > 1 ? args[1] : "admin";
var password = args.Length > 2 ? args[2] : "admin123";

using var client = new HttpClient { BaseAddress = new Uri(url) };
var serviceRequest = new ServiceRequest(client);

var profile = new AuthRequest(serviceRequest).Login(new LoginData { UserName = userName, UserPassword = password });
client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", profile.Token!.AccessToken);
Console.WriteLine($"Signed in as {profile.Username} ({profile.UserEngName}), groups: {string.Join(", ", profile.PermissionInfo.UserGroups)}");

Console.WriteLine("Users:");
foreach (var user in new SecurityUserRequest(serviceRequest).FindAll())
    Console.WriteLine($"  {user.UserName}  {user.UserLocalName}  {user.UserEngName}");

Console.WriteLine("Yes/No options:");
foreach (var option in new YesNoPolicyRequest(serviceRequest).FindSelectOption(false))
    Console.WriteLine($"  {option.BindValue} = {option.DisplayName}");
