/*
 * Tests behaviour that holds for every call, through real HTTP requests made with fixture clients.
 * It checks the status codes for a missing token and for a missing permission. A
 * ValidatedException thrown by the server must reach the client with its message intact. A batch
 * that fails partway must leave the database as it was. Yes/no options must follow the caller's
 * language.
 */
using System.Net;
using RalreVel.Core.Service;
using RalreVel.Request.Security;
using RalreVel.Security;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;

namespace RalreVel.Tests;

/// <summary>
/// The rules that the program applies to every call: sign-in, permissions, validation messages
/// and the unit of work.
/// </summary>
[Collection("Program")]
public class ProgramTests(ProgramFixture program)
{
    [Fact]
    public void AProtectedCallNeedsATokenAndThePermission()
    {
        // No token gives 401, while a valid token for a user with no rows gives 403, so the two
        // checks tell sign-in apart from permission.
        var anonymous = Assert.Throws<HttpRequestException>(() => new SecurityActorRequest(program.Request()).FindAll());
        Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);

        var stranger = Assert.Throws<HttpRequestException>(() => new SecurityActorRequest(program.Request(ProgramFixture.Name("U"))).FindAll());
        Assert.Equal(HttpStatusCode.Forbidden, stranger.StatusCode);

        // The seeded admin passes both checks and sees the seeded base actor.
        Assert.Contains(new SecurityActorRequest(program.Request("admin")).FindAll(), x => x.ActorName == "SecurityUserBaseActor");
    }

    [Fact]
    public void AValidatedExceptionArrivesAsItsMessage()
    {
        var locale = new LocaleRequest(program.Request("admin"));
        var row = new LocaleEntity { GroupName = ProgramFixture.Name("L"), Lang = "zh-cn", Name = "a", Value = "a" };
        locale.Insert(row);

        // A second insert with the same key is refused. The client raises it as ValidatedException
        // carrying the server's zh-cn text, not as an HttpRequestException.
        Assert.Equal("记录已存在.", Assert.Throws<ValidatedException>(() => locale.Insert(row)).Message);
    }

    [Fact]
    public void AUnitOfWorkIsRolledBackWhenTheCallFails()
    {
        var group = ProgramFixture.Name("L");
        program.Insert(new LocaleEntity { GroupName = group, Lang = "zh-cn", Name = "a", Value = "a" });
        var locale = new LocaleRequest(program.Request("admin"));

        // The delete is saved at once; the update of a row that does not exist then fails.
        Assert.Throws<HttpRequestException>(() => locale.UpdateLocaleData(new LocaleData
        {
            Deletes = [new LocaleDisplayData { OrgGroupName = group, OrgLang = "zh-cn", OrgName = "a" }],
            Updates = [new LocaleDisplayData { OrgGroupName = group, OrgLang = "zh-cn", OrgName = "missing" }]
        }));

        // The row is still there, so the delete made before the failing update was undone with the
        // rest of the call.
        Assert.NotNull(locale.FindByKey(new LocaleEntityKey { GroupName = group, Lang = "zh-cn", Name = "a" }));
    }

    [Fact]
    public void YesNoOptionsAreTheSeededTextsOfTheCallersLanguage()
    {
        // The blank entry comes first, then Y and N; an en client gets the display texts Yes and
        // No.
        Assert.Equal([null, "Y", "N"], new YesNoPolicyRequest(program.Request()).FindSelectOption(true).Select(x => x.BindValue));
        Assert.Equal(["Yes", "No"], new YesNoPolicyRequest(program.Request(language: "en")).FindSelectOption(false).Select(x => x.DisplayName));
    }
}
