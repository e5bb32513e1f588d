/*
 * Exercises family persons and family trees through the running program, with each test
 * registering its own users so that their rows never clash. Person inserts a person and returns
 * the key the server made for it. Tree builds a private tree rooted at an ancestor, with one
 * spouse and one child of that spouse. FindByCurrentPerson reads a tree from a chosen focus person
 * together with that person's spouse and child maps, and its IsManager and IsCanAmend flags, like
 * IsCanAmend on a person, show what the caller may change. Other users gain amend rights on a
 * branch only by requesting them and having a tree manager approve.
 */
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Request.Master;

namespace RalreVel.Tests;

/// <summary>
/// Family persons through FamilyPersonRequest and family trees and their access through FamilyTreeRequest.
/// </summary>
[Collection("Program")]
public class FamilyPersonAndTreeTests(ProgramFixture program)
{
    /// <summary>
    /// Registers a new user, named with the T prefix plus a random suffix.
    /// </summary>
    private string Register() => program.Register("T");

    /// <summary>
    /// Inserts a person with a fixed surname and gender and an optional avatar file name, and
    /// returns the new PersonId. The avatar is only a name here; no file is uploaded.
    /// </summary>
    private static string Person(FamilyPersonRequest persons, string name, string? avatar = null) =>
        persons.Insert(new FamilyPersonData { FamilyPerson = new FamilyPersonDisplayData { GenealogyName = name, Surname = "Li", Gender = "M", AvatarFilename = avatar } }).FamilyPerson.PersonId;

    /// <summary>
    /// The maps in CurrentPerson belong to the ancestor, who is the focus when the tree is read
    /// from the ancestor. Orderby 1 puts each map first, the child map names the spouse as its
    /// other parent, and PublicIndc N keeps the tree private.
    /// </summary>
    private static FamilyTreeData Tree(FamilyTreeRequest trees, string ancestor, string spouse, string child) =>
        trees.Insert(new FamilyTreeData
        {
            FamilyTree = new FamilyTreeDisplayData { TreeName = ProgramFixture.Name("Tree"), AncestorPersonId = ancestor, PublicIndc = "N" },
            CurrentPerson = new FamilyPersonData
            {
                FamilyTreeSpouseMaps = [new FamilyTreeSpouseMapViewEntity { SpouseId = spouse, Orderby = 1 }],
                FamilyTreeChildrenMaps = [new FamilyTreeChildrenMapViewEntity { ChildrenId = child, SpouseId = spouse, Orderby = 1 }]
            }
        });

    [Fact]
    public void AFamilyPersonIsInsertedWithItsAvatarUrlFoundAndDeleted()
    {
        var persons = new FamilyPersonRequest(program.Request(Register()));
        var avatar = ProgramFixture.Name("A") + ".png";

        // The person is inserted with a png avatar name; the returned key starts with P.
        var id = Person(persons, "Ming", avatar);
        var found = persons.FindByKey(id).FamilyPerson;

        Assert.StartsWith("P", id);
        Assert.Equal(("Ming", avatar), (found.GenealogyName, found.AvatarFilename));
        // The avatar URL joins the server base address, the FamilyPersonAvatar folder, the
        // extension without its dot, and the file name. For example, x.png gives
        // FamilyPersonAvatar/png/x.png.
        Assert.Equal("http://127.0.0.1:5000/files/backup/FamilyPersonAvatar/png/" + avatar, found.AvatarUrl);
        Assert.Equal([id], persons.FindBySearchCriteria(new FamilyPersonSearchCriteria { Filter = [new FilterItem { Column = "person_id", Value = id }] }).Datas.Select(x => x.PersonId));
        Assert.Contains(persons.FindAll(), x => x.PersonId == id);
        // Inserting the read-back person again, key included, is refused as an existing record.
        Assert.Equal("记录已存在.", Assert.Throws<ValidatedException>(() => persons.Insert(new FamilyPersonData { FamilyPerson = found })).Message);
        persons.Delete(id);
        Assert.Null(persons.FindByKey(id).FamilyPerson);
    }

    [Fact]
    public void ATreeIsReadFromItsFocusPersonWithSpousesAndChildren()
    {
        var user = Register();
        var persons = new FamilyPersonRequest(program.Request(user));
        var trees = new FamilyTreeRequest(program.Request(user));
        // The ancestor has a jpg avatar, which is used below to check the URL on the focus person.
        string ancestor = Person(persons, "Grand", "grand.jpg"), spouse = Person(persons, "Wife"), child = Person(persons, "Son");

        var tree = Tree(trees, ancestor, spouse, child);
        // Read from the ancestor, the creator is a manager and may amend.
        // AncestorPersonGenealogyName turns the ancestor's id into a name.
        var read = trees.FindByCurrentPerson(tree.FamilyTree.TreeId, ancestor);

        Assert.StartsWith("T", tree.FamilyTree.TreeId);
        Assert.Equal((true, true, "Grand"), (read.IsManager, read.IsCanAmend, read.FamilyTree.AncestorPersonGenealogyName));
        // The jpg extension selects the jpg folder in the URL.
        Assert.EndsWith("/FamilyPersonAvatar/jpg/grand.jpg", read.CurrentPerson.FamilyPerson.AvatarUrl);
        Assert.Equal([spouse], read.CurrentPerson.FamilyTreeSpouseMaps.Select(x => x.SpouseId));
        Assert.Equal([child], read.CurrentPerson.FamilyTreeChildrenMaps.Select(x => x.ChildrenId));
        // FamilyTreePersons holds the focus person and the persons in the focus person's maps: the
        // ancestor, the spouse and the child.
        Assert.Equal(["Grand", "Son", "Wife"], read.CurrentPerson.FamilyTreePersons.Select(x => x.GenealogyName).Order());
        // After being placed in a tree that the user owns, each of these persons can be amended by
        // him.
        Assert.All(new[] { ancestor, spouse, child }, x => Assert.True(persons.FindByKey(x).FamilyPerson.IsCanAmend));
        // FindAllByTreeId returns the same three persons without naming a focus person.
        Assert.Equal(["Grand", "Son", "Wife"], trees.FindAllByTreeId(tree.FamilyTree.TreeId).CurrentPerson.FamilyTreePersons.Select(x => x.GenealogyName).Order());
        var lone = Person(persons, "Lone");
        // A tree with no maps still returns the ancestor as CurrentPerson and the creator as
        // manager.
        var bare = trees.Insert(new FamilyTreeData { FamilyTree = new FamilyTreeDisplayData { TreeName = ProgramFixture.Name("Tree"), AncestorPersonId = lone, PublicIndc = "N" } });
        Assert.Equal(("Lone", true), (bare.CurrentPerson.FamilyPerson.GenealogyName, bare.IsManager));
    }

    [Fact]
    public void ATreeUpdateRenamesItAndReplacesTheFocusPersonsSpousesAndKeepsThePerson()
    {
        var user = Register();
        var persons = new FamilyPersonRequest(program.Request(user));
        var trees = new FamilyTreeRequest(program.Request(user));
        string ancestor = Person(persons, "Grand"), spouse = Person(persons, "Wife"), child = Person(persons, "Son"), second = Person(persons, "Second");
        var tree = Tree(trees, ancestor, spouse, child);
        // The update takes the old name in OrgTreeName and the new name in TreeName.
        tree.FamilyTree.OrgTreeName = tree.FamilyTree.TreeName;
        tree.FamilyTree.TreeName = ProgramFixture.Name("Tree");
        // Only the spouse map is replaced. The child map stays in the data as it was inserted.
        tree.CurrentPerson.FamilyTreeSpouseMaps = [new FamilyTreeSpouseMapViewEntity { SpouseId = second, Orderby = 1 }];

        var updated = trees.Update(tree);

        Assert.Equal(tree.FamilyTree.TreeName, updated.FamilyTree.TreeName);
        Assert.Equal("Grand", updated.CurrentPerson.FamilyPerson.GenealogyName);
        // The spouse map now names the second spouse, while the child map, whose SpouseId still
        // names the first spouse, is kept.
        Assert.Equal([second], updated.CurrentPerson.FamilyTreeSpouseMaps.Select(x => x.SpouseId));
        Assert.Equal([child], updated.CurrentPerson.FamilyTreeChildrenMaps.Select(x => x.ChildrenId));
        tree.FamilyTree.OrgTreeName = tree.FamilyTree.TreeName;
        // OrgTreeName is first set to the current name. A CurrentPerson that holds only a spouse
        // map, with no FamilyPerson, is then enough to swap the spouse back.
        tree.CurrentPerson = new FamilyPersonData { FamilyTreeSpouseMaps = [new FamilyTreeSpouseMapViewEntity { SpouseId = spouse, Orderby = 1 }] };
        Assert.Equal([spouse], trees.Update(tree).CurrentPerson.FamilyTreeSpouseMaps.Select(x => x.SpouseId));
        // A search by the new name finds the tree.
        Assert.Equal([tree.FamilyTree.TreeId], trees.FindBySearchCriteria(new FamilyTreeSearchCriteria { Filter = [new FilterItem { Column = "tree_name", Value = tree.FamilyTree.TreeName }] }).Datas.Select(x => x.TreeId));
    }

    [Fact]
    public void AStrangerSeesATreeReadOnlyUntilItsManagerApprovesHisRequestForABranch()
    {
        var owner = Register();
        var persons = new FamilyPersonRequest(program.Request(owner));
        var trees = new FamilyTreeRequest(program.Request(owner));
        string ancestor = Person(persons, "Grand"), spouse = Person(persons, "Wife"), child = Person(persons, "Son");
        // The owner builds the tree; stranger and rejected are two other users with no rights on
        // it.
        var treeId = Tree(trees, ancestor, spouse, child).FamilyTree.TreeId;
        string stranger = Register(), rejected = Register();
        var strangerTrees = new FamilyTreeRequest(program.Request(stranger));
        var strangerPersons = new FamilyPersonRequest(program.Request(stranger));

        // A stranger can read the private tree from the child, but he is not a manager, may not
        // amend, and sees no permission rows.
        var seen = strangerTrees.FindByCurrentPerson(treeId, child);
        Assert.Equal((false, false, "Son"), (seen.IsManager, seen.IsCanAmend, seen.CurrentPerson.FamilyPerson.GenealogyName));
        Assert.Empty(seen.FamilyTreePermissions);
        var son = strangerPersons.FindByKey(child);
        Assert.False(son.FamilyPerson.IsCanAmend);
        son.FamilyPerson.Alias = "Xiao";
        // Updating or deleting the child, and inserting a person that names the tree's TreeId, are
        // each refused with the same message.
        Assert.Equal("您没有修改权限.", Assert.Throws<ValidatedException>(() => strangerPersons.Update(son)).Message);
        Assert.Equal("您没有修改权限.", Assert.Throws<ValidatedException>(() => strangerPersons.Delete(child)).Message);
        Assert.Equal("您没有修改权限.", Assert.Throws<ValidatedException>(() => strangerPersons.Insert(new FamilyPersonData { FamilyPerson = new FamilyPersonDisplayData { GenealogyName = "Cousin", Surname = "Li", Gender = "M", TreeId = treeId } })).Message);

        // Both users request rights on the child's branch. Each requester sees only his own
        // pending row, with ValidIndc N, while the manager sees those two rows plus his own.
        strangerTrees.RequestFamilyTreePermission(treeId, child);
        new FamilyTreeRequest(program.Request(rejected)).RequestFamilyTreePermission(treeId, child);
        Assert.Equal([(stranger, "N")], strangerTrees.FindByKey(treeId).FamilyTreePermissions.Select(x => (x.UserName, x.ValidIndc)));
        Assert.Equal(new[] { owner, rejected, stranger }.Order(), trees.FindByKey(treeId).FamilyTreePermissions.Select(x => x.UserName).Order());

        // Approving and rejecting both need a manager. After the owner approves the stranger and
        // rejects the other user, only the owner's row and the stranger's row remain.
        Assert.Equal("您不是管理员", Assert.Throws<ValidatedException>(() => strangerTrees.ApproveFamilyTreePermission(treeId, child, stranger, "Y")).Message);
        Assert.Equal("您不是管理员", Assert.Throws<ValidatedException>(() => strangerTrees.RejectFamilyTreePermission(treeId, child, rejected)).Message);
        trees.ApproveFamilyTreePermission(treeId, child, stranger, "N");
        trees.RejectFamilyTreePermission(treeId, child, rejected);

        Assert.Equal(new[] { owner, stranger }.Order(), trees.FindByKey(treeId).FamilyTreePermissions.Select(x => x.UserName).Order());
        // The approved stranger can now amend from the child, and his earlier alias edit saves.
        // The spouse still cannot be amended by him, and the rejected user cannot delete the tree.
        Assert.True(strangerTrees.FindByCurrentPerson(treeId, child).IsCanAmend);
        Assert.Equal("Xiao", strangerPersons.Update(son).FamilyPerson.Alias);
        Assert.False(strangerPersons.FindByKey(spouse).FamilyPerson.IsCanAmend);
        Assert.Equal("您没有删除权限.", Assert.Throws<ValidatedException>(() => new FamilyTreeRequest(program.Request(rejected)).Delete(treeId)).Message);
    }

    [Fact]
    public void DeletingATreeRemovesItAndItsAncestorAndADuplicateTreeIsRefused()
    {
        var user = Register();
        var persons = new FamilyPersonRequest(program.Request(user));
        var trees = new FamilyTreeRequest(program.Request(user));
        string ancestor = Person(persons, "Grand"), spouse = Person(persons, "Wife"), child = Person(persons, "Son");
        var tree = Tree(trees, ancestor, spouse, child);
        // Inserting the same tree again is refused as a duplicate name.
        Assert.Equal("家族名称已存在.", Assert.Throws<ValidatedException>(() => trees.Insert(tree)).Message);

        // Deletes removes the tree and its ancestor person, while the spouse remains as a person
        // row.
        trees.Deletes([tree.FamilyTree.TreeId]);

        Assert.Null(trees.FindByKey(tree.FamilyTree.TreeId).FamilyTree);
        Assert.Null(persons.FindByKey(ancestor).FamilyPerson);
        Assert.NotNull(persons.FindByKey(spouse).FamilyPerson);
    }
}
