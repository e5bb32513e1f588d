/*
 * Runs one job of each Security request class over HTTP as the seeded admin. Test data is built
 * from random names, so all tests share one database without clashing. Most tests follow one path:
 * insert a header with its child rows, then read it back by key to check fields joined from other
 * tables. Next they update with a replaced or null child list, search with a filter on the new
 * name, and delete. A final read confirms that rows linking to the deleted one are gone. Some
 * tests resolve services or repositories from a DI scope to work in process.
 */
using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;
using RalreVel.Request.Security;
using RalreVel.Security;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Service;

namespace RalreVel.Tests;

/// <summary>
/// One job of each Security service through its request class, signed in as the seeded admin.
/// </summary>
[Collection("Program")]
public class SecurityServiceTests(ProgramFixture program)
{
    /// <summary>
    /// Builds one filter item with no operator, which becomes an equality term in the where clause.
    /// </summary>
    public static FilterItem[] By(string column, string value) => [new FilterItem { Column = column, Value = value }];

    [Fact]
    public void LocaleTextsAreEditedInABatchAndCopiedFromTheSecondaryDatabase()
    {
        var locale = new LocaleRequest(program.Request("admin"));
        var group = ProgramFixture.Name("L");
        // Keys of the zh-cn rows in this test's group, by name.
        LocaleEntityKey Key(string name) => new() { GroupName = group, Lang = "zh-cn", Name = name };
        locale.Insert(new LocaleEntity { GroupName = group, Lang = "zh-cn", Name = "a", Value = "a1" });
        // Update overwrites Value on the existing key, so row a holds a2 afterwards.
        locale.Update(new LocaleEntity { GroupName = group, Lang = "zh-cn", Name = "a", Value = "a2" });
        locale.Insert(new LocaleEntity { GroupName = group, Lang = "zh-cn", Name = "b", Value = "b1" });

        // One call applies inserts, updates and deletes. The Org fields name the old key and the
        // others the new one, so the update moves row a to the name d.
        locale.UpdateLocaleData(new LocaleData
        {
            Inserts = [new LocaleDisplayData { GroupName = group, Lang = "zh-cn", Name = "c", Value = "c1" }],
            Updates = [new LocaleDisplayData { OrgGroupName = group, OrgLang = "zh-cn", OrgName = "a", GroupName = group, Lang = "zh-cn", Name = "d", Value = "d1" }],
            Deletes = [new LocaleDisplayData { OrgGroupName = group, OrgLang = "zh-cn", OrgName = "b" }]
        });
        // a was renamed to d, b was deleted and c was added, so the group holds c1 and d1.
        Assert.Equal(["c1", "d1"], locale.FindAll().Where(x => x.GroupName == group).Select(x => x.Value).Order());
        locale.Delete(Key("c"));
        Assert.Null(locale.FindByKey(Key("c")));

        // The row is written straight into the secondary database through the repository, so it
        // exists only there.
        using (var scope = program.Services.CreateScope())
        {
            var secondary = scope.ServiceProvider.GetRequiredService<IRepository<LocaleEntity>>();
            secondary.ChangeSecondaryDatabase();
            secondary.InsertNow(new LocaleEntity { GroupName = group, Lang = "en", Name = "s", Value = "from secondary" });
        }
        // After Copy the secondary row is found and d, which was only in the main database, is
        // not. The seeded YesNoPolicy text is still present.
        locale.Copy();
        Assert.Equal("from secondary", locale.FindByKey(new LocaleEntityKey { GroupName = group, Lang = "en", Name = "s" }).Value);
        Assert.Null(locale.FindByKey(Key("d")));
        Assert.Equal("是", locale.FindByKey(new LocaleEntityKey { GroupName = "YesNoPolicy", Lang = "zh-cn", Name = "Y" }).Value);
    }

    [Fact]
    public void AnActorIsKeptWithItsGroupsAndUsers()
    {
        var actors = new SecurityActorRequest(program.Request("admin"));
        var actor = ProgramFixture.Name("A");
        var user = ProgramFixture.Name("U");
        // The user is inserted directly so the actor can be linked to it in the same insert call.
        program.Insert(new SecurityUserEntity { UserName = user, UserLocalName = "amy" });

        // One insert writes the actor together with its group and user links. The read back fills
        // GroupLocalName and UserLocalName from the joined group and user.
        actors.Insert(new SecurityActorData
        {
            SecurityActor = new SecurityActorEntity { ActorName = actor, ActorLocalName = "one" },
            SecurityActorGroups = [new SecurityActorGroupViewEntity { GroupName = "SecurityUserBaseGroup" }],
            SecurityUserActors = [new SecurityUserActorViewEntity { UserName = user }]
        });
        var found = actors.FindByKey(actor);
        Assert.Equal(("one", "基本用户组", "amy"), (found.SecurityActor.ActorLocalName, found.SecurityActorGroups.Single().GroupLocalName, found.SecurityUserActors.Single().UserLocalName));

        found.SecurityActor.ActorLocalName = "two";
        // The update swaps the group link for AdministratorGroup. The user list is sent back as
        // read, and it keeps the same user.
        found.SecurityActorGroups = [new SecurityActorGroupViewEntity { GroupName = "AdministratorGroup" }];
        actors.Update(found);
        var result = actors.FindBySearchCriteria(new SecurityActorSearchCriteria { Filter = By("actor_name", actor) });
        Assert.Equal((1L, "two"), (result.Total, result.Datas.Single().ActorLocalName));
        found = actors.FindByKey(actor);
        Assert.Equal(("AdministratorGroup", user), (found.SecurityActorGroups.Single().GroupName, found.SecurityUserActors.Single().UserName));
        // FindAllByNoPermission is expected to list the new actor as well.
        Assert.Contains(actors.FindAllByNoPermission(), x => x.ActorName == actor);

        // Deleting the actor also removes its group and user links, as the reads from the group
        // and the user show. FindByKey then returns data whose SecurityActor is null.
        actors.Deletes([actor]);
        Assert.Null(actors.FindByKey(actor).SecurityActor);
        Assert.DoesNotContain(new SecurityGroupRequest(program.Request("admin")).FindByKey("AdministratorGroup").SecurityActorGroups, x => x.ActorName == actor);
        Assert.Empty(new SecurityUserRequest(program.Request("admin")).FindByKey(user).SecurityUserActors);
    }

    [Fact]
    public void AFunctionIsKeptWithItsTreeAndPermissionAndListedAsAMenu()
    {
        var functions = new SecurityFunctionRequest(program.Request("admin"));
        string parent = ProgramFixture.Name("F"), function = ProgramFixture.Name("F"), son = ProgramFixture.Name("F");
        // Parent and son functions are inserted directly so the new function can be linked on both
        // sides.
        program.Insert(
            new SecurityFunctionEntity { FunctionName = parent, FunctionLocalName = "parent", FunctionIndc = "N" },
            new SecurityFunctionEntity { FunctionName = son, FunctionLocalName = "son", FunctionIndc = "N" });

        // PermissionName on the display data is saved as the function's permission, and the parent
        // link is read back with Orderby 1.
        functions.Insert(new SecurityFunctionData
        {
            SecurityFunction = new SecurityFunctionDisplayData { FunctionName = function, FunctionLocalName = "page", FunctionIndc = "Y", PageUrl = "/page", PageName = function + "Page", PermissionName = "SecurityActor" },
            SecurityFunctionMapParents = [new SecurityFunctionMapViewEntity { ParentFunctionName = parent }],
            SecurityFunctionMapSons = [new SecurityFunctionMapViewEntity { SonFunctionName = son }]
        });
        var found = functions.FindByKey(function);
        Assert.Equal(("SecurityActor", "parent", 1, "son"), (found.SecurityFunction.PermissionName, found.SecurityFunctionMapParents.Single().ParentFunctionLocalName,
            found.SecurityFunctionMapParents.Single().Orderby, found.SecurityFunctionMapSons.Single().SonFunctionLocalName));
        // The page is listed by FindMenus and found by its PageName through FindByFunctionName.
        Assert.Equal("SecurityActor", functions.FindMenus().Single(x => x.FunctionName == function).PermissionName);
        Assert.Equal(function, functions.FindByFunctionName(function + "Page").FunctionName);

        found.SecurityFunction.FunctionLocalName = "renamed";
        found.SecurityFunction.PermissionName = "SecurityGroup";
        // A null son list on update removes the son links. They read back as an empty array, while
        // the parent list sent back as read keeps its link.
        found.SecurityFunctionMapSons = null;
        functions.Update(found);
        var result = functions.FindBySearchCriteria(new SecurityFunctionSearchCriteria { Filter = By("function_name", function) });
        Assert.Equal((1L, "renamed"), (result.Total, result.SecurityFunctionDisplayDatas.Single().FunctionLocalName));
        found = functions.FindByKey(function);
        Assert.Equal(("SecurityGroup", 1, 0), (found.SecurityFunction.PermissionName, found.SecurityFunctionMapParents.Length, found.SecurityFunctionMapSons.Length));

        // After the delete the parent's son list is empty, so the map row went with the function.
        functions.Deletes([function]);
        Assert.Null(functions.FindByFunctionName(function));
        Assert.Empty(functions.FindByKey(parent).SecurityFunctionMapSons);
    }

    [Fact]
    public void GetNoIssuesNumbersFromANewRowOrTheNextIdAndStartsAgainEachDay()
    {
        var numbers = new SecurityGeneratorNumberRequest(program.Request("admin"));
        var system = ProgramFixture.Name("S");
        var today = DateTime.Now.ToString("yyMMdd");
        // This counter was last used yesterday with RefreshPeriod Y and NextId 50, so its count is
        // expected to start again today.
        program.Insert(new SecurityGeneratorNumberEntity { SystemId = system, SubsystemId = "DAY", Prefix = "D", RefreshPeriod = "Y", Format = "yyMMdd000", NextId = 50, LastGeneratorDate = DateTime.Now.AddDays(-1) });
        using (var scope = program.Services.CreateScope())
        {
            var generator = scope.ServiceProvider.GetRequiredService<ISecurityGeneratorNumberService>();
            // No row exists for NO, so the first call creates one and issues 1, then 2. The number
            // is the prefix, today's yyMMdd and a six-digit count.
            Assert.Equal("P" + today + "000001", generator.GetNo(system, "NO", "P"));
            Assert.Equal("P" + today + "000002", generator.GetNo(system, "NO", "P"));
            // Format yyMMdd000 gives the date plus three digits. The count is 001, not 050,
            // because the last date was yesterday.
            Assert.Equal("D" + today + "001", generator.GetNo(system, "DAY", "D"));
        }

        var row = numbers.FindBySearchCriteria(new SecurityGeneratorNumberSearchCriteria { Filter = [.. By("system_id", system), .. By("subsystem_id", "NO")] }).Datas.Single();
        // The created row has RefreshPeriod Y and NextId 3, the number after the two issued.
        Assert.Equal(("Y", 3), (row.RefreshPeriod, row.NextId));
        // With NextId 41 and Format 000000, the next number is the prefix plus 41 padded to six
        // digits, with no date.
        row.NextId = 41;
        row.Format = "000000";
        numbers.Update(row);
        Assert.Equal("000000", numbers.FindByKey(row.GeneratorId).Format);
        using (var scope = program.Services.CreateScope())
            Assert.Equal("P000041", scope.ServiceProvider.GetRequiredService<ISecurityGeneratorNumberService>().GetNo(system, "NO", "P"));

        numbers.Delete(row.GeneratorId);
        Assert.Null(numbers.FindByKey(row.GeneratorId));
    }

    [Fact]
    public void AGroupIsKeptWithItsGrantsDependentGrantsAndActors()
    {
        var groups = new SecurityGroupRequest(program.Request("admin"));
        var group = ProgramFixture.Name("G");

        // One insert writes the group with a grant, a dependent grant on Salary and a link to the
        // base actor.
        groups.Insert(new SecurityGroupData
        {
            SecurityGroup = new SecurityGroupEntity { GroupName = group, GroupLocalName = "one" },
            SecurityGroupPermissionViews = [new SecurityGroupPermissionViewDisplayData { PermissionName = "SecurityActor", IsView = true, IsAmend = true }],
            SecurityGroupPermissionDependentViews = [new SecurityGroupPermissionDependentViewDisplayData { PermissionName = "SecurityActor", DependentDetailName = "Salary", IsView = true }],
            SecurityActorGroups = [new SecurityActorGroupViewEntity { ActorName = "SecurityUserBaseActor" }]
        });
        var found = groups.FindByKey(group);
        var grant = found.SecurityGroupPermissionViews.Single();
        // PermissionDescription is joined from the permission row. Flags not set on insert come
        // back false.
        Assert.Equal(("Manage actors", true, false, true, false), (grant.PermissionDescription, grant.IsView, grant.IsCreate, grant.IsAmend, grant.IsDelete));
        Assert.Equal(("Salary", true, false), (found.SecurityGroupPermissionDependentViews.Single().DependentDetailName, found.SecurityGroupPermissionDependentViews[0].IsView, found.SecurityGroupPermissionDependentViews[0].IsDelete));
        // ActorLocalName is joined from the seeded base actor.
        Assert.Equal("基本用户角色", found.SecurityActorGroups.Single().ActorLocalName);

        found.SecurityGroup.GroupLocalName = "two";
        // The update replaces the grant list. With the dependent list set to null, no dependent
        // grants remain.
        found.SecurityGroupPermissionViews = [new SecurityGroupPermissionViewDisplayData { PermissionName = "SecurityGroup", IsDelete = true }];
        found.SecurityGroupPermissionDependentViews = null;
        groups.Update(found);
        var result = groups.FindBySearchCriteria(new SecurityGroupSearchCriteria { Filter = By("group_name", group) });
        Assert.Equal((1L, "two"), (result.Total, result.Datas.Single().GroupLocalName));
        found = groups.FindByKey(group);
        // The new grant keeps IsDelete, and the dependent list reads back as null, not as an empty
        // array.
        Assert.Equal(("SecurityGroup", true, null), (found.SecurityGroupPermissionViews.Single().PermissionName, found.SecurityGroupPermissionViews[0].IsDelete, found.SecurityGroupPermissionDependentViews));
        Assert.Contains(groups.FindAll(), x => x.GroupName == group);

        // Deleting the group also drops its actor link, as the base actor's group list shows.
        groups.Deletes([group]);
        Assert.Null(groups.FindByKey(group).SecurityGroup);
        Assert.DoesNotContain(new SecurityActorRequest(program.Request("admin")).FindByKey("SecurityUserBaseActor").SecurityActorGroups, x => x.GroupName == group);
    }

    [Fact]
    public void HelpPagesAndFeatureGroupsAreSavedReadAndDeleted()
    {
        var help = new SecurityHelpFunctionRequest(program.Request("admin"));
        string function = ProgramFixture.Name("H"), code = ProgramFixture.Name("C");

        // SaveFunction assigns a six-digit HelpFunctionId. It renumbers the steps in StepNo order,
        // so 9 and 1 become 1 first and 2 second.
        var saved = help.SaveFunction(new SecurityHelpFunctionData
        {
            SecurityHelpFunction = new SecurityHelpFunctionEntity { FunctionName = function, Intro = "intro", EnabledIndc = "Y" },
            SecurityHelpSteps = [new SecurityHelpStepEntity { StepNo = 9, Title = "second" }, new SecurityHelpStepEntity { StepNo = 1, Title = "first" }],
            SecurityHelpFunctionFeatures = [new SecurityHelpFunctionFeatureEntity { GroupCode = code }]
        });
        Assert.Matches("^[0-9]{6}$", saved.SecurityHelpFunction.HelpFunctionId);
        Assert.Equal([(1, "first"), (2, "second")], saved.SecurityHelpSteps.Select(x => (x.StepNo, x.Title)));
        // The function is updated by name; the HelpFunctionId stays, the intro changes, and only
        // the step passed is kept.
        help.Update(new SecurityHelpFunctionData
        {
            SecurityHelpFunction = new SecurityHelpFunctionEntity { FunctionName = function, Intro = "changed", EnabledIndc = "Y" },
            SecurityHelpSteps = [saved.SecurityHelpSteps[1]],
            SecurityHelpFunctionFeatures = saved.SecurityHelpFunctionFeatures
        });
        var found = help.FindByKey(function);
        Assert.Equal((saved.SecurityHelpFunction.HelpFunctionId, "changed", "second", code), (found.SecurityHelpFunction.HelpFunctionId, found.SecurityHelpFunction.Intro, found.SecurityHelpSteps.Single().Title, found.SecurityHelpFunctionFeatures.Single().GroupCode));
        Assert.Equal(1L, help.FindBySearchCriteria(new SecurityHelpFunctionSearchCriteria { Filter = By("function_name", function) }).Total);

        // Saving the same group code twice keeps one group under the last name. Its features are
        // renumbered from 1 whatever SortNo is sent.
        help.SaveFeatureGroup(new SecurityHelpFeatureData { SecurityHelpFeatureGroup = new SecurityHelpFeatureGroupEntity { GroupCode = code, GroupName = "first" } });
        var group = help.SaveFeatureGroup(new SecurityHelpFeatureData
        {
            SecurityHelpFeatureGroup = new SecurityHelpFeatureGroupEntity { GroupCode = code, GroupName = "basics" },
            SecurityHelpFeatures = [new SecurityHelpFeatureEntity { Name = "upload", SortNo = 5 }]
        });
        Assert.Equal(("basics", "upload", 1), (help.FindByGroupCode(code).SecurityHelpFeatureGroup.GroupName, group.SecurityHelpFeatures.Single().Name, group.SecurityHelpFeatures[0].SortNo));
        // Features are found by the group's id taken from the save result.
        Assert.Equal("upload", help.FindFeatureBySearchCriteria(new SecurityHelpFunctionSearchCriteria { Filter = By("help_feature_group_id", group.SecurityHelpFeatureGroup.HelpFeatureGroupId) }).Features.Single().Name);
        // FindAll answers a client without a token and returns functions, features and steps
        // together.
        var all = new SecurityHelpFunctionRequest(program.Request()).FindAll();
        Assert.Contains(all.SecurityHelpFunctions, x => x.FunctionName == function);
        Assert.Contains(all.SecurityHelpFeatures, x => x.HelpFeatureGroupId == group.SecurityHelpFeatureGroup.HelpFeatureGroupId);

        // Delete first by group code, then by function id; the deleted function's steps are gone
        // as well.
        help.DeleteByGroupCode(code);
        Assert.Null(help.FindByGroupCode(code).SecurityHelpFeatureGroup);
        help.Delete(found.SecurityHelpFunction.HelpFunctionId);
        Assert.Null(help.FindByFunctionName(function).SecurityHelpFunction);
        Assert.DoesNotContain(help.FindAll().SecurityHelpSteps, x => x.HelpFunctionId == found.SecurityHelpFunction.HelpFunctionId);
    }

    [Fact]
    public void APermissionIsKeptWithItsDependents()
    {
        var permissions = new SecurityPermissionRequest(program.Request("admin"));
        var name = ProgramFixture.Name("P");

        permissions.Insert(new SecurityPermissionData
        {
            SecurityPermission = new SecurityPermissionEntity { PermissionName = name, Dependent = "Field", Description = "one", DelegateIndc = "N" },
            SecurityPermissionDependents = [new SecurityPermissionDependentEntity { DependentDetailName = "Salary" }, new SecurityPermissionDependentEntity { DependentDetailName = "Bonus" }]
        });
        var found = permissions.FindByKey(name);
        Assert.Equal(["Field", "Field"], found.SecurityPermissionDependents.Select(x => x.Dependent));
        // Two dependents were saved, so the count is 2.
        Assert.Equal(2L, permissions.FindDependentBySearchCriteria(new SecurityPermissionSearchCriteria { Filter = By("permission_name", name) }).Total);

        found.SecurityPermission.Description = "two";
        // The update keeps only the dependents passed in, so Bonus remains and Salary is removed.
        found.SecurityPermissionDependents = [found.SecurityPermissionDependents.Single(x => x.DependentDetailName == "Bonus")];
        permissions.Update(found);
        var result = permissions.FindBySearchCriteria(new SecurityPermissionSearchCriteria { Filter = By("permission_name", name) });
        Assert.Equal((1L, "two"), (result.Total, result.Permissions.Single().Description));
        Assert.Equal("Bonus", permissions.FindDependentsBySearchCriteria(new SecurityPermissionSearchCriteria { Filter = By("permission_name", name) }).Dependents.Single().DependentDetailName);

        // Deleting the permission also removes its dependents, so a search on its name finds none.
        permissions.Deletes([name]);
        Assert.Null(permissions.FindByKey(name).SecurityPermission);
        Assert.Empty(permissions.FindDependentBySearchCriteria(new SecurityPermissionSearchCriteria { Filter = By("permission_name", name) }).Dependents);
    }

    [Fact]
    public void AUserIsCreatedUpdatedAndSoftDeletedAndSignsInWithThePassword()
    {
        var users = new SecurityUserRequest(program.Request("admin"));
        var name = ProgramFixture.Name("U");

        // OrgUserPassword carries the plain password. The new user can sign in with it at once,
        // and the read shows UserIsValidIndc Y.
        users.Insert(new SecurityUserData
        {
            SecurityUser = new SecurityUserDisplayData { UserName = name, UserLocalName = "amy", OrgUserPassword = "secret1" },
            SecurityUserActors = [new SecurityUserActorViewEntity { ActorName = "SecurityUserBaseActor" }]
        });
        var profile = new AuthRequest(program.Request()).Login(new LoginData { UserName = name, UserPassword = "secret1" });
        Assert.Equal("amy", profile.UserLocalName);
        var found = users.FindByKey(name);
        Assert.Equal(("Y", "基本用户角色"), (found.SecurityUser.UserIsValidIndc, found.SecurityUserActors.Single().ActorLocalName));

        found.SecurityUser.UserMobile = "13800000000";
        // A null password on update leaves the old one, as the second login shows. A null actor
        // list removes the user's actors.
        found.SecurityUser.OrgUserPassword = null;
        found.SecurityUserActors = null;
        users.Update(found);
        var result = users.FindBySearchCriteria(new SecurityUserSearchCriteria { Filter = By("user_mobile", "13800000000") });
        Assert.Contains(result.Datas, x => x.UserName == name);
        Assert.Empty(users.FindByKey(name).SecurityUserActors);
        // Looking up by staff id with the user name returns the same user here.
        Assert.Equal(name, users.FindByStaffId(name).UserName);
        Assert.NotNull(new AuthRequest(program.Request()).Login(new LoginData { UserName = name, UserPassword = "secret1" }));

        // Deletes is a soft delete: the user is still listed by FindAll, with UserIsValidIndc N.
        users.Deletes([name]);
        Assert.Equal("N", users.FindAll().Single(x => x.UserName == name).UserIsValidIndc);
    }

    [Fact]
    public void TheSignedInUserGetsTheMenuOfItsGrantsAndRenamesItself()
    {
        string user = ProgramFixture.Name("U"), actor = ProgramFixture.Name("A"), group = ProgramFixture.Name("G"), permission = ProgramFixture.Name("P");
        string root = ProgramFixture.Name("F"), page = ProgramFixture.Name("F"), hidden = ProgramFixture.Name("F");
        // The chain user → actor → group → permission with view grants only page. hidden is tied
        // to SecurityActor, which this user does not hold.
        program.Insert(new SecurityUserEntity { UserName = user, UserLocalName = "amy", UserIsValidIndc = "Y" });
        program.Insert(new SecurityUserActorEntity { UserName = user, ActorName = actor });
        program.Insert(new SecurityActorGroupEntity { ActorName = actor, GroupName = group });
        program.Insert(new SecurityGroupPermissionEntity { GroupName = group, PermissionName = permission, ViewIndc = "Y" });
        program.Insert(new SecurityFunctionEntity { FunctionName = root, FunctionIndc = "N" },
            new SecurityFunctionEntity { FunctionName = page, FunctionIndc = "Y", PageUrl = "/p" },
            new SecurityFunctionEntity { FunctionName = hidden, FunctionIndc = "Y", PageUrl = "/h" });
        program.Insert(new SecurityPermissionFunctionMapEntity { PermissionName = permission, FunctionName = page },
            new SecurityPermissionFunctionMapEntity { PermissionName = "SecurityActor", FunctionName = hidden });
        program.Insert(new SecurityFunctionMapEntity { FunctionNameParent = root, FunctionNameSon = page, Orderby = 1 },
            new SecurityFunctionMapEntity { FunctionNameParent = root, FunctionNameSon = hidden, Orderby = 2 });
        var users = new SecurityUserRequest(program.Request(user));

        // The menu holds the granted page and its parent root, but not hidden. Only the
        // root-to-page map comes back.
        var menu = users.FindMenuByUsername();
        Assert.Equal(new[] { root, page }.Order(), menu.SecurityFunctionDisplayDatas.Select(x => x.FunctionName).Order());
        Assert.Equal(root, menu.SecurityFunctionDisplayDatas.Single(x => x.FunctionName == page).FunctionNameParent);
        Assert.Equal(page, menu.SecurityFunctionMaps.Single().FunctionNameSon);

        // UpdateLocalName renames the signed-in user, which admin then reads back.
        users.UpdateLocalName("bob");
        Assert.Equal("bob", new SecurityUserRequest(program.Request("admin")).FindByKey(user).SecurityUser.UserLocalName);
    }

    [Fact]
    public void PreferencesAreTheSignedInUsersOwn()
    {
        string amy = ProgramFixture.Name("U"), bob = ProgramFixture.Name("U");
        var preferences = new SecurityUserPreferenceRequest(program.Request(amy));
        SecurityUserPreferenceEntityKey Key(string key) => new() { PreferenceKey = key };

        // Insert on an existing key and Update on a missing key both save, so the last value wins:
        // light for theme, 12 for size.
        preferences.Insert(new SecurityUserPreferenceEntity { PreferenceKey = "theme", Preference = "dark" });
        preferences.Insert(new SecurityUserPreferenceEntity { PreferenceKey = "theme", Preference = "light" });
        preferences.Update(new SecurityUserPreferenceEntity { PreferenceKey = "size", Preference = "10" });
        preferences.Update(new SecurityUserPreferenceEntity { PreferenceKey = "size", Preference = "12" });
        // Username is filled from the token, so the second user's theme row is kept apart from the
        // first user's.
        new SecurityUserPreferenceRequest(program.Request(bob)).Insert(new SecurityUserPreferenceEntity { PreferenceKey = "theme", Preference = "blue" });

        Assert.Equal(("light", amy), (preferences.FindByKey(Key("theme")).Preference, preferences.FindByKey(Key("theme")).Username));
        // A search with no filter returns only the caller's own rows, here in key order.
        Assert.Equal([("size", "12"), ("theme", "light")], preferences.FindBySearchCriteria(new SecurityUserPreferenceSearchCriteria()).Select(x => (x.PreferenceKey, x.Preference)));
        Assert.Equal("theme", preferences.FindBySearchCriteria(new SecurityUserPreferenceSearchCriteria { Filter = By("preference", "light") }).Single().PreferenceKey);

        preferences.Delete(Key("theme"));
        Assert.Null(preferences.FindByKey(Key("theme")));
        // Deleting the first user's theme leaves the second user's row with the same key
        // untouched.
        Assert.Equal("blue", new SecurityUserPreferenceRequest(program.Request(bob)).FindByKey(Key("theme")).Preference);
    }
}
