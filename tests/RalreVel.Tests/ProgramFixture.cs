using ClosedXML.Excel;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Request.Security;
using RalreVel.Security.Data;

namespace RalreVel.Tests;

/// <summary>
/// The program in process, against the MariaDB that .ci/run sets up.
/// </summary>
public class ProgramFixture : WebApplicationFactory<Program>
{
    /// <summary>
    /// A client of the program, signed in as the user when one is given.
    /// </summary>
    public IServiceRequest Request(string? user = null, string? language = null)
    {
        return Bearer(user == null ? null : Token(user), language);
    }

    /// <summary>
    /// A client of the program that sends the access token when one is given.
    /// </summary>
    public IServiceRequest Bearer(string? accessToken, string? language = null)
    {
        var client = Client(accessToken);
        if (language != null)
            client.DefaultRequestHeaders.AcceptLanguage.ParseAdd(language);
        return new ServiceRequest(client);
    }

    /// <summary>
    /// An HTTP client of the program that sends the access token when one is given, for calls
    /// that the request classes cannot make, such as uploads.
    /// </summary>
    public HttpClient Client(string? accessToken)
    {
        var client = CreateClient();
        if (accessToken != null)
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        return client;
    }

    /// <summary>
    /// A token signed with the configured key, as AuthService issues them.
    /// </summary>
    public string Token(string user)
    {
        var key = Encoding.UTF8.GetBytes(Services.GetRequiredService<IConfiguration>()["Jwt:Key"]!);
        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Claims = new Dictionary<string, object> { [JwtRegisteredClaimNames.Name] = user },
            SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(key), SecurityAlgorithms.HmacSha256)
        });
    }

    /// <summary>
    /// Saves rows that a test makes for itself.
    /// </summary>
    public void Insert<T>(params T[] rows) where T : class
    {
        using var scope = Services.CreateScope();
        scope.ServiceProvider.GetRequiredService<IRepository<T>>().InsertNow(rows);
    }

    public static string Name(string prefix) => prefix + Guid.NewGuid().ToString("N")[..12];

    /// <summary>
    /// The cells of the first sheet of a workbook that a print returned.
    /// </summary>
    public static string[] Cells(object print)
    {
        using var workbook = new XLWorkbook(new MemoryStream(Assert.IsType<byte[]>(print)));
        return workbook.Worksheet(1).CellsUsed().Select(x => x.GetString()).ToArray();
    }

    /// <summary>
    /// Registers a user of its own through AuthRequest, who gets the base actor's rights.
    /// </summary>
    public string Register(string prefix)
    {
        var name = Name(prefix);
        new AuthRequest(Request()).Register(new RegisterData { UserName = name, UserPassword = "pw", ConfirmUserPassword = "pw", Agree = "Y" });
        return name;
    }
}

[CollectionDefinition("Program")]
public class ProgramCollection : ICollectionFixture<ProgramFixture>
{
}
