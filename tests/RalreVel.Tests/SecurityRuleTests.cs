/*
 * Checks the validation, permission and print rules of the Security request classes against the
 * running program supplied by the shared fixture. Each test creates rows with fresh names from
 * ProgramFixture.Name, directly through the fixture or through a request class, so it does not
 * collide with seeded data or with other tests. Validation failures arrive as ValidatedException
 * with a message, and permission failures arrive as HttpRequestException with status 403. The
 * tests check these as two separate paths, and the print test reads each workbook back as a flat
 * list of cell strings.
 */
using System.Net;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;
using RalreVel.Request.Security;
using RalreVel.Security;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Utility;
using static RalreVel.Tests.SecurityServiceTests;

namespace RalreVel.Tests;

/// <summary>
/// The rules the Security jobs rest on: column lengths, missing and duplicate records, grants, and the Excel prints.
/// </summary>
[Collection("Program")]
public class SecurityRuleTests(ProgramFixture program)
{
    /// <summary>
    /// Runs the call, fails the test unless it throws ValidatedException, and returns that
    /// exception's message so each assertion can compare the exact text.
    /// </summary>
    private static string Refused(Action call) => Assert.Throws<ValidatedException>(call).Message;

    [Fact]
    public void AValueLongerThanItsColumnIsRefusedWithTheColumnLength()
    {
        var admin = program.Request("admin");
        // 51 characters is one more than the 50-character limit that the name columns below
        // report.
        var longName = new string('x', 51);

        Assert.Equal("ActorName长度不能超过【50】字符.", Refused(() => new SecurityActorRequest(admin).Insert(new SecurityActorData { SecurityActor = new SecurityActorEntity { ActorName = longName } })));
        Assert.Equal("FunctionName长度不能超过【50】字符.", Refused(() => new SecurityFunctionRequest(admin).Insert(new SecurityFunctionData { SecurityFunction = new SecurityFunctionDisplayData { FunctionName = longName } })));
        Assert.Equal("GroupName长度不能超过【50】字符.", Refused(() => new SecurityGroupRequest(admin).Insert(new SecurityGroupData { SecurityGroup = new SecurityGroupEntity { GroupName = longName } })));
        // A three-character value against a one-character column shows the limit comes from each
        // column's own length, not a shared maximum.
        Assert.Equal("DelegateIndc长度不能超过【1】字符.", Refused(() => new SecurityPermissionRequest(admin).Insert(new SecurityPermissionData { SecurityPermission = new SecurityPermissionEntity { PermissionName = ProgramFixture.Name("P"), DelegateIndc = "YES" } })));
        // The refused insert must leave nothing behind. FindByKey still returns a data object, but
        // its SecurityActor is null for a name that is not stored.
        Assert.Null(new SecurityActorRequest(admin).FindByKey(longName).SecurityActor);
    }

    [Fact]
    public void AMissingRecordAndADuplicateKeyAreRefused()
    {
        var admin = program.Request("admin");
        var missing = ProgramFixture.Name("X");
        var actors = new SecurityActorRequest(admin);
        var groups = new SecurityGroupRequest(admin);
        var help = new SecurityHelpFunctionRequest(admin);

        // The duplicate checks use records the fixture's database already holds, such as the base
        // actor, base group, SecurityUser permission and admin user.
        Assert.Equal("记录已存在.", Refused(() => actors.Insert(new SecurityActorData { SecurityActor = new SecurityActorEntity { ActorName = "SecurityUserBaseActor" } })));
        Assert.Equal("记录已存在.", Refused(() => groups.Insert(new SecurityGroupData { SecurityGroup = new SecurityGroupEntity { GroupName = "SecurityUserBaseGroup" } })));
        Assert.Equal("记录已存在.", Refused(() => new SecurityPermissionRequest(admin).Insert(new SecurityPermissionData { SecurityPermission = new SecurityPermissionEntity { PermissionName = "SecurityUser" } })));
        Assert.Equal("记录已存在.", Refused(() => new SecurityUserRequest(admin).Insert(new SecurityUserData { SecurityUser = new SecurityUserDisplayData { UserName = "admin" } })));
        // The function is inserted straight through the fixture so that only the service insert
        // below hits the duplicate-key check.
        program.Insert(new SecurityFunctionEntity { FunctionName = missing });
        Assert.Equal("记录已存在.", Refused(() => new SecurityFunctionRequest(admin).Insert(new SecurityFunctionData { SecurityFunction = new SecurityFunctionDisplayData { FunctionName = missing } })));
        // Appending a character gives a name that differs from the function inserted above, so
        // every update and delete below targets a row that does not exist.
        missing += "m";

        Assert.Equal("记录不存在.", Refused(() => actors.Update(new SecurityActorData { SecurityActor = new SecurityActorEntity { ActorName = missing } })));
        Assert.Equal("记录不存在.", Refused(() => actors.Delete(missing)));
        Assert.Equal("记录不存在.", Refused(() => groups.Update(new SecurityGroupData { SecurityGroup = new SecurityGroupEntity { GroupName = missing } })));
        Assert.Equal("记录不存在.", Refused(() => groups.Delete(missing)));
        Assert.Equal("记录不存在.", Refused(() => new SecurityFunctionRequest(admin).Delete(missing)));
        Assert.Equal("记录不存在.", Refused(() => new SecurityPermissionRequest(admin).Update(new SecurityPermissionData { SecurityPermission = new SecurityPermissionEntity { PermissionName = missing } })));
        Assert.Equal("记录不存在.", Refused(() => new SecurityUserRequest(admin).Delete(missing)));
        // Generator numbers are keyed by an integer, and -1 is used as an id that no row has.
        Assert.Equal("记录不存在.", Refused(() => new SecurityGeneratorNumberRequest(admin).Update(new SecurityGeneratorNumberEntity { GeneratorId = -1 })));
        Assert.Equal("记录不存在.", Refused(() => new SecurityGeneratorNumberRequest(admin).Delete(-1)));
        Assert.Equal("记录不存在.", Refused(() => help.Delete(missing)));
        Assert.Equal("记录不存在.", Refused(() => help.DeleteByFunctionName(missing)));
        Assert.Equal("记录不存在.", Refused(() => help.DeleteByGroupCode(missing)));
        // An empty feature payload is refused with its own message before any lookup, not with the
        // missing-record message.
        Assert.Equal("没有要保存的内容.", Refused(() => help.SaveFeatureGroup(new SecurityHelpFeatureData())));
        Assert.Equal("记录不存在.", Refused(() => new LocaleRequest(admin).Update(new LocaleEntity { GroupName = missing, Lang = "en", Name = "a" })));
        // The request runs as a user name that was never stored, so updating the caller's own
        // local name is refused as an unknown user.
        Assert.Equal("用户不存在.", Refused(() => new SecurityUserRequest(program.Request(missing)).UpdateLocalName("bob")));
    }

    [Fact]
    public void EachServiceRefusesAUserWithoutThePermissionButAnswersItsOpenMethods()
    {
        // A fresh name with no actor, group or permission rows, so every guarded method must
        // refuse it.
        var stranger = program.Request(ProgramFixture.Name("U"));
        // Permission refusals surface as HTTP 403 from the transport, not as ValidatedException,
        // so this helper checks the status code instead of a message.
        void Forbidden(Action call) => Assert.Equal(HttpStatusCode.Forbidden, Assert.Throws<HttpRequestException>(call).StatusCode);

        Forbidden(() => new SecurityActorRequest(stranger).FindByKey("AdministratorActor"));
        Forbidden(() => new SecurityFunctionRequest(stranger).FindByKey("x"));
        Forbidden(() => new SecurityGeneratorNumberRequest(stranger).FindByKey(1));
        Forbidden(() => new SecurityGroupRequest(stranger).FindAll());
        Forbidden(() => new SecurityHelpFunctionRequest(stranger).SaveFunction(new SecurityHelpFunctionData()));
        Forbidden(() => new SecurityPermissionRequest(stranger).FindByKey("SecurityUser"));
        Forbidden(() => new SecurityUserRequest(stranger).FindAll());
        Forbidden(() => new LocaleRequest(stranger).Delete(new LocaleEntityKey { GroupName = "YesNoPolicy", Lang = "en", Name = "Y" }));
        Forbidden(() => new LocaleRequest(stranger).Copy());

        // These calls need no grant: a user without permissions still gets the actor list, menus
        // and function-name options.
        Assert.Contains(new SecurityActorRequest(stranger).FindAllByNoPermission(), x => x.ActorName == "AdministratorActor");
        Assert.NotNull(new SecurityFunctionRequest(stranger).FindMenus());
        Assert.NotNull(new SecurityHelpFunctionRequest(stranger).FindFunctionNameOptions());
        // A user with no stored record gets a null menu, not an error.
        Assert.Null(new SecurityUserRequest(stranger).FindMenuByUsername());
    }

    [Fact]
    public void AGrantAllowsOnlyItsFlagsAndAUserSeesOthersOnlyWithCanSeeAllUser()
    {
        // Builds the grant chain user → actor → group → permissions, each link a separate row, so
        // the group's flags reach the user only through all three links.
        string user = ProgramFixture.Name("U"), actor = ProgramFixture.Name("A"), group = ProgramFixture.Name("G");
        program.Insert(new SecurityUserEntity { UserName = user, UserLocalName = "amy", UserIsValidIndc = "Y" });
        program.Insert(new SecurityUserActorEntity { UserName = user, ActorName = actor });
        program.Insert(new SecurityActorGroupEntity { ActorName = actor, GroupName = group });
        // SecurityGroup is view-only, and SecurityUser has every flag set to "N".
        program.Insert(new SecurityGroupPermissionEntity { GroupName = group, PermissionName = "SecurityGroup", ViewIndc = "Y", CreateIndc = "N", AmendIndc = "N", DeleteIndc = "N" },
            new SecurityGroupPermissionEntity { GroupName = group, PermissionName = "SecurityUser", ViewIndc = "N", CreateIndc = "N", AmendIndc = "N", DeleteIndc = "N" });
        var groups = new SecurityGroupRequest(program.Request(user));
        var users = new SecurityUserRequest(program.Request(user));

        // View alone lets the user read any group, but creating and deleting are refused with 403.
        Assert.NotNull(groups.FindByKey("SecurityUserBaseGroup").SecurityGroup);
        var refused = Assert.Throws<HttpRequestException>(() => groups.Insert(new SecurityGroupData { SecurityGroup = new SecurityGroupEntity { GroupName = ProgramFixture.Name("G") } }));
        Assert.Equal(HttpStatusCode.Forbidden, refused.StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, Assert.Throws<HttpRequestException>(() => groups.Delete("SecurityUserBaseGroup")).StatusCode);

        // With every SecurityUser flag at "N" the user can still read their own record. Other
        // users' records come back null, and FindAll lists only the user.
        Assert.Equal("amy", users.FindByKey(user).SecurityUser.UserLocalName);
        Assert.Null(users.FindByKey("admin").SecurityUser);
        Assert.Equal([user], users.FindAll().Select(x => x.UserName));
        // The grant is added after the request objects were built, yet the next call already
        // honours it, so permissions are not fixed when a request object is created.
        program.Insert(new SecurityGroupPermissionEntity { GroupName = group, PermissionName = "CanSeeAllUser", ViewIndc = "Y" });
        // With CanSeeAllUser granted, admin's record becomes visible, including its stored local
        // name.
        Assert.Equal("管理员", users.FindByKey("admin").SecurityUser.UserLocalName);

        // LoginContext is checked on its own, with a lambda supplying the permission info instead
        // of a server call.
        var context = new LoginContext("en", () => new SecurityUserPermissionInfo { Permissions = [new SecurityGroupPermissionViewEntity { PermissionName = "SecurityGroup", ViewIndc = "Y", CreateIndc = "N" }] });
        // View is "Y" and Create is "N", so Assert answers true for View and false for Create on
        // the same permission.
        Assert.Equal((true, false), (context.Assert("SecurityGroup", Operate.View), context.Assert("SecurityGroup", Operate.Create)));
    }

    [Fact]
    public void EachPrintIsAWorkbookOfTheSearchedRows()
    {
        var admin = program.Request("admin");
        // Two separate calls give two distinct names, so `other` can show that the filter excludes
        // rows outside the search.
        string name = ProgramFixture.Name("R"), other = ProgramFixture.Name("R"), user = ProgramFixture.Name("U");
        program.Insert(new SecurityActorEntity { ActorName = name }, new SecurityActorEntity { ActorName = other });
        program.Insert(new SecurityFunctionEntity { FunctionName = name });
        program.Insert(new SecurityGroupEntity { GroupName = name });
        program.Insert(new SecurityPermissionEntity { PermissionName = name });
        program.Insert(new SecurityUserEntity { UserName = name });
        // RefreshPeriod "Y" is the value the print below must show as display text instead of the
        // raw code.
        program.Insert(new SecurityGeneratorNumberEntity { SystemId = name, SubsystemId = "NO", Prefix = "", RefreshPeriod = "Y", Format = "000", NextId = 1, LastGeneratorDate = DateTime.Now });
        // The same preference key is stored for two users, so the preference print can show it
        // returns only the caller's rows.
        new SecurityUserPreferenceRequest(program.Request(user)).Insert(new SecurityUserPreferenceEntity { PreferenceKey = name, Preference = "mine" });
        new SecurityUserPreferenceRequest(admin).Insert(new SecurityUserPreferenceEntity { PreferenceKey = name, Preference = "admin's" });

        // By builds a filter on the named database column. Cells flattens the returned workbook
        // into its cell strings.
        var actors = ProgramFixture.Cells(new SecurityActorRequest(admin).PrintBySearchCriteria(new SecurityActorSearchCriteria { Filter = By("actor_name", name) }));
        Assert.Contains(name, actors);
        Assert.DoesNotContain(other, actors);
        Assert.Contains(name, ProgramFixture.Cells(new SecurityFunctionRequest(admin).PrintBySearchCriteria(new SecurityFunctionSearchCriteria { Filter = By("function_name", name) })));
        Assert.Contains(name, ProgramFixture.Cells(new SecurityGroupRequest(admin).PrintBySearchCriteria(new SecurityGroupSearchCriteria { Filter = By("group_name", name) })));
        Assert.Contains(name, ProgramFixture.Cells(new SecurityPermissionRequest(admin).PrintBySearchCriteria(new SecurityPermissionSearchCriteria { Filter = By("permission_name", name) })));
        Assert.Contains(name, ProgramFixture.Cells(new SecurityUserRequest(admin).PrintBySearchCriteria(new SecurityUserSearchCriteria { Filter = By("user_name", name) })));
        var numbers = ProgramFixture.Cells(new SecurityGeneratorNumberRequest(admin).PrintBySearchCriteria(new SecurityGeneratorNumberSearchCriteria { Filter = By("system_id", name) }));
        // Exactly one cell holds the system id and exactly one holds the display text, with the id
        // coming first.
        Assert.Equal([name, "是"], numbers.Where(x => x == name || x == "是"));
        var preferences = ProgramFixture.Cells(new SecurityUserPreferenceRequest(program.Request(user)).PrintBySearchCriteria(new SecurityUserPreferenceSearchCriteria { Filter = By("preference_key", name) }));
        Assert.Contains("mine", preferences);
        // The row admin stored under the same key must not appear in another user's print.
        Assert.DoesNotContain("admin's", preferences);
    }
}
