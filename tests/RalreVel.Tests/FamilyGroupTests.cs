/*
 * Exercises family groups end to end through the running program, with each test signing in its
 * own freshly registered users through the shared ProgramFixture and building groups with
 * NewGroup. What each user may see is checked three ways: FindByKey, the local-name search in
 * Found, and the family drive listing in Drive. Managers approve join requests, grant folder
 * rights and dissolve groups, and the tests check that non-managers are refused at each of these
 * steps. Every user and group name carries a random suffix, so the tests can share one database
 * and fixture in the "Program" collection without clearing rows between them.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Request.Master;

namespace RalreVel.Tests;

/// <summary>
/// Family groups, their managers, shared top folders, folder permissions and favourites through FamilyGroupRequest.
/// </summary>
[Collection("Program")]
public class FamilyGroupTests(ProgramFixture program)
{
    /// <summary>
    /// Each call builds a new client signed in as the given user, so two handles for different
    /// users act on their own against the same server.
    /// </summary>
    private FamilyGroupRequest Groups(string user) => new(program.Request(user));

    /// <summary>
    /// Registers a new user with the base actor's rights, named with the F prefix plus a random
    /// suffix.
    /// </summary>
    private string Register() => program.Register("F");

    /// <summary>
    /// Inserts a group with a unique local name as the signed-in user, with one top folder per name
    /// given. The server assigns the group key and the folder keys, so tests read them from the
    /// returned data and not from the input.
    /// </summary>
    private static FamilyGroupData NewGroup(FamilyGroupRequest groups, bool open, params string[] folders) =>
        groups.Insert(new FamilyGroupData
        {
            FamilyGroup = new FamilyGroupEntity { FamilyLocalName = ProgramFixture.Name("G"), Notice = "n" },
            IsOpen = open, IsAdd = true,
            FamilyGroupFolders = folders.Select(x => new FamilyGroupFolderDisplayData { FolderLocalName = x }).ToArray()
        });

    /// <summary>
    /// Lists the user's family drive entries, filtered on family_name and on file_path by the same
    /// key, and maps each folder's local name to one chosen indicator, such as PermissionIndc or
    /// FavoriteIndc. ToDictionary throws on a repeated local name, so the folders of a group used
    /// here must have distinct names.
    /// </summary>
    private Dictionary<string, string> Drive(string user, string key, Func<FamilyDmsFileViewEntity, string> indicator) =>
        new DmsFileRequest(program.Request(user)).FindFamilyBySearchCriteria(new DmsFileSearchCriteria
        {
            Filter = [new FilterItem { Column = "family_name", Value = key }, new FilterItem { Column = "file_path", Value = key }]
        }).Families.ToDictionary(x => x.FolderLocalName, indicator);

    /// <summary>
    /// Returns the group keys that the user's search finds for a local name. An empty array means
    /// the group is hidden from that user.
    /// </summary>
    private static string[] Found(FamilyGroupRequest groups, string localName) => groups.FindBySearchCriteria(new FamilyGroupSearchCriteria
    {
        Filter = [new FilterItem { Column = "family_local_name", Value = localName }]
    }).Datas.Select(x => x.FamilyName).ToArray();

    [Fact]
    public void AFamilyGroupIsCreatedWithItsManagerAndTopFolders()
    {
        // The admin user creates a closed group (open is false) with two top folders.
        var group = NewGroup(Groups("admin"), false, "Photos", "Papers");

        // Keys made by the server start with FM.
        Assert.StartsWith("FM", group.FamilyGroup.FamilyName);
        // The creator becomes the only manager, and a manager holds share permission on every top
        // folder.
        Assert.True(group.IsManager);
        Assert.Equal("admin", group.FamilyGroupManagers.Single().UserName);
        // Order() sorts the names, so the check does not depend on the order in which the server
        // returns folders.
        Assert.Equal(["Papers", "Photos"], group.FamilyGroupFolders.Select(x => x.FolderLocalName).Order());
        Assert.All(group.FamilyGroupFolders, x => Assert.True(x.IsSharePermission));
    }

    [Fact]
    public void AStrangerSeesNoPrivateGroupUntilAManagerApprovesThenRemovesHim()
    {
        // The owner makes a closed group; name is a second registered user, who starts as a
        // stranger to it.
        var owner = Groups(Register());
        var name = Register();
        var member = Groups(name);
        var group = NewGroup(owner, false, "Photos", "Papers");
        var key = group.FamilyGroup.FamilyName;
        var local = group.FamilyGroup.FamilyLocalName;

        // A stranger gets empty results rather than errors: FindByKey returns data with a null
        // group, the search finds nothing, and the drive folder list lacks the key, while the
        // owner's search does find it.
        Assert.Null(member.FindByKey(key).FamilyGroup);
        Assert.Empty(Found(member, local));
        Assert.DoesNotContain(new DmsFileRequest(program.Request(name)).FindFamilyDmsFolders(), x => x.BindValue == key);
        Assert.Equal([key], Found(owner, local));

        // Joining is a request. The first one succeeds, a second one is refused while the first is
        // pending, and the requester still cannot see the group.
        member.InsertFamilyGroupManager(new FamilyGroupManagerEntity { FamilyName = key, Notice = "let me in" });
        Assert.Equal("您已申请加入,耐心等待审核。", Assert.Throws<ValidatedException>(() => member.InsertFamilyGroupManager(new FamilyGroupManagerEntity { FamilyName = key })).Message);
        Assert.Null(member.FindByKey(key).FamilyGroup);
        // Only the manager sees pending requesters, in FamilyGroupRequests. A non-manager cannot
        // approve anyone by setting ValidIndc to Y.
        Assert.Equal([name], owner.FindByKey(key).FamilyGroupRequests.Select(x => x.UserName));
        Assert.Equal("您不是管理员", Assert.Throws<ValidatedException>(() => member.UpdateFamilyGroupManager(new FamilyGroupManagerEntity { FamilyName = key, UserName = name, ValidIndc = "Y" })).Message);

        // Approval makes the requester a plain member. He can now read the group, with no
        // permissions list and no share permission on any folder, and he finds it by search and in
        // the drive list. He still cannot update the group.
        owner.UpdateFamilyGroupManager(new FamilyGroupManagerEntity { FamilyName = key, UserName = name, ValidIndc = "Y" });
        var seen = member.FindByKey(key);
        Assert.Equal((false, local), (seen.IsManager, seen.FamilyGroup.FamilyLocalName));
        Assert.Null(seen.FamilyGroupPermissions);
        Assert.All(seen.FamilyGroupFolders, x => Assert.False(x.IsSharePermission));
        Assert.Equal([key], Found(member, local));
        Assert.Contains(new DmsFileRequest(program.Request(name)).FindFamilyDmsFolders(), x => x.BindValue == key);
        Assert.Equal("您不是管理员", Assert.Throws<ValidatedException>(() => member.Update(seen)).Message);

        // The server-assigned key of Photos is taken from the owner's insert result.
        var photos = group.FamilyGroupFolders.Single(x => x.FolderLocalName == "Photos").FolderName;
        // Granting folder rights needs a manager. FindFamilyUserBySearchCriteria lists the members
        // not yet granted the folder, so the member appears before the grant and the list is empty
        // after it.
        Assert.Equal("您不是管理员", Assert.Throws<ValidatedException>(() => member.InsertFamilyGroupPermission([new FamilyGroupPermissionEntity { FamilyName = key, FolderName = photos, UserName = name }])).Message);
        var ungranted = owner.FindFamilyUserBySearchCriteria(new FamilyGroupManagerUserSearchCriteria { FamilyName = key, FolderName = photos });
        Assert.Equal([name], ungranted.Users.Select(x => x.UserName));
        owner.InsertFamilyGroupPermission([new FamilyGroupPermissionEntity { FamilyName = key, FolderName = photos, UserName = name }]);
        Assert.Empty(owner.FindFamilyUserBySearchCriteria(new FamilyGroupManagerUserSearchCriteria { FamilyName = key, FolderName = photos }).Users);
        // After the grant, only Photos carries share permission for the member, and the drive
        // shows PermissionIndc Y for Photos and N for Papers.
        Assert.Equal(["Photos"], member.FindByKey(key).FamilyGroupFolders.Where(x => x.IsSharePermission).Select(x => x.FolderLocalName));
        Assert.Equal(new() { ["Photos"] = "Y", ["Papers"] = "N" }, Drive(name, key, x => x.PermissionIndc));

        // Removing the member hides the group from him again and leaves the creator as the only
        // manager row.
        owner.DeleteFamilyGroupManager(new FamilyGroupManagerEntity { FamilyName = key, UserName = name });
        Assert.Null(member.FindByKey(key).FamilyGroup);
        Assert.Equal([group.FamilyGroupManagers.Single().UserName], owner.FindByKey(key).FamilyGroupManagers.Select(x => x.UserName));
    }

    [Fact]
    public void AnUpdateRenamesTheGroupAndAddsAndDropsItsTopFolders()
    {
        var groups = Groups(Register());
        // Both groups are open and belong to one user. The second group has no folders and is used
        // below to force a name clash.
        var group = NewGroup(groups, true, "Photos", "Papers");
        var other = NewGroup(groups, true);
        group.FamilyGroup.FamilyLocalName = ProgramFixture.Name("H");
        // The folder list is replaced: Photos is kept with its key, Papers is left out, and Music
        // is added without a key. The update is expected to keep, add and drop folders to match
        // this list.
        group.FamilyGroupFolders = [.. group.FamilyGroupFolders.Where(x => x.FolderLocalName == "Photos"), new FamilyGroupFolderDisplayData { FolderLocalName = "Music" }];

        var updated = groups.Update(group);

        Assert.Equal(group.FamilyGroup.FamilyLocalName, updated.FamilyGroup.FamilyLocalName);
        Assert.Equal(["Music", "Photos"], updated.FamilyGroupFolders.Select(x => x.FolderLocalName).Order());
        Assert.True(updated.IsManager);
        // Giving the second group the first group's new name, or inserting a copy of the first
        // group, is refused as a duplicate name. This shows that the rename reached the stored
        // row.
        other.FamilyGroup.FamilyLocalName = group.FamilyGroup.FamilyLocalName;
        Assert.Equal("群组名称已存在.", Assert.Throws<ValidatedException>(() => groups.Update(other)).Message);
        Assert.Equal("群组名称已存在.", Assert.Throws<ValidatedException>(() => groups.Insert(new FamilyGroupData { FamilyGroup = updated.FamilyGroup })).Message);
    }

    [Fact]
    public void AStrangerSeesAnOpenGroupAndOnlyAManagerDissolvesItKeepingTheRow()
    {
        var owner = Groups(Register());
        var stranger = Groups(Register());
        // An open group, so a stranger can read it.
        var group = NewGroup(owner, true).FamilyGroup;
        var key = group.FamilyName;
        // The stranger reads the group by key, but without manager status and with
        // FamilyGroupManagers left null.
        var seen = stranger.FindByKey(key);
        Assert.Equal((key, false), (seen.FamilyGroup.FamilyName, seen.IsManager));
        Assert.Null(seen.FamilyGroupManagers);

        // Dissolving a group needs a manager.
        Assert.Equal("您不是管理员,不能解散", Assert.Throws<ValidatedException>(() => stranger.Delete(key)).Message);
        owner.Delete(key);

        // After Delete the group no longer reads back. Inserting its old entity again is still
        // refused as a duplicate name, so the row stays in the table and only stops being visible.
        Assert.Null(owner.FindByKey(key).FamilyGroup);
        Assert.Equal("群组名称已存在.", Assert.Throws<ValidatedException>(() => owner.Insert(new FamilyGroupData { FamilyGroup = group })).Message);
        // A key with no row gives the not-found message rather than the manager refusal.
        Assert.Equal("记录不存在.", Assert.Throws<ValidatedException>(() => owner.Delete("FM-none")).Message);
    }

    [Fact]
    public void AFavouriteFolderIsAddedListedAndRemoved()
    {
        var user = Register();
        var groups = Groups(user);
        var folders = NewGroup(groups, false, "Photos", "Papers").FamilyGroupFolders;

        // Favourites are keyed by folder key and belong to the signed-in user.
        groups.InsertFamilyFolderFavorite(folders[0].FolderName);
        groups.InsertFamilyFolderFavorite(folders[1].FolderName);
        // Criteria with no filter list all of the user's favourites, and both folders appear.
        var found = groups.FamilyFolderFavoriteBySearchCriteria(new FamilyGroupManagerUserSearchCriteria()).Favorites;
        Assert.Equal(folders.Select(x => x.FolderName).Order(), found.Select(x => x.FolderName).Order());

        // Removing one favourite leaves the folder in the user's family drive list, which still
        // shows both folders. Drive then reports FavoriteIndc N for the removed folder and Y for
        // the other.
        groups.DeleteFamilyFolderFavorite(folders[0].FolderName);
        Assert.Equal(folders.Select(x => x.FolderLocalName).Order(), new DmsFileRequest(program.Request(user)).FindFamilyBySearchCriteria(new DmsFileSearchCriteria()).Families.Select(x => x.FolderLocalName).Order());
        Assert.Equal(new() { [folders[0].FolderLocalName] = "N", [folders[1].FolderLocalName] = "Y" }, Drive(user, folders[0].FamilyName, x => x.FavoriteIndc));
        Assert.Equal([folders[1].FolderName], groups.FamilyFolderFavoriteBySearchCriteria(new FamilyGroupManagerUserSearchCriteria()).Favorites.Select(x => x.FolderName));
        // The bulk delete takes entities that name both the folder and the user, and clears the
        // last favourite.
        groups.DeleteFamilyFolderFavorites([new FamilyFolderFavoriteEntity { FolderName = folders[1].FolderName, UserName = user }]);
        Assert.Empty(groups.FamilyFolderFavoriteBySearchCriteria(new FamilyGroupManagerUserSearchCriteria()).Favorites);
    }
}
