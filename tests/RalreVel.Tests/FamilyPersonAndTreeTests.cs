using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Request.Master;
using RalreVel.Request.Security;
using RalreVel.Security.Data;

namespace RalreVel.Tests;

/// <summary>
/// Family persons through FamilyPersonRequest and family trees and their access through FamilyTreeRequest.
/// </summary>
[Collection("Program")]
public class FamilyPersonAndTreeTests(ProgramFixture program)
{
    private string Register()
    {
        var name = ProgramFixture.Name("T");
        new AuthRequest(program.Request()).Register(new RegisterData { UserName = name, UserPassword = "pw", ConfirmUserPassword = "pw", Agree = "Y" });
        return name;
    }

    private static string Person(FamilyPersonRequest persons, string name, string? avatar = null) =>
        persons.Insert(new FamilyPersonData { FamilyPerson = new FamilyPersonDisplayData { GenealogyName = name, Surname = "Li", Gender = "M", AvatarFilename = avatar } }).FamilyPerson.PersonId;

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

        var id = Person(persons, "Ming", avatar);
        var found = persons.FindByKey(id).FamilyPerson;

        Assert.StartsWith("P", id);
        Assert.Equal(("Ming", avatar), (found.GenealogyName, found.AvatarFilename));
        Assert.Equal("http://127.0.0.1:5000/files/backup/FamilyPersonAvatar/png/" + avatar, found.AvatarUrl);
        Assert.Equal([id], persons.FindBySearchCriteria(new FamilyPersonSearchCriteria { Filter = [new FilterItem { Column = "person_id", Value = id }] }).Datas.Select(x => x.PersonId));
        persons.Delete(id);
        Assert.Null(persons.FindByKey(id).FamilyPerson);
    }

    [Fact]
    public void ATreeIsReadFromItsFocusPersonWithSpousesAndChildren()
    {
        var user = Register();
        var persons = new FamilyPersonRequest(program.Request(user));
        var trees = new FamilyTreeRequest(program.Request(user));
        string ancestor = Person(persons, "Grand"), spouse = Person(persons, "Wife"), child = Person(persons, "Son");

        var tree = Tree(trees, ancestor, spouse, child);
        var read = trees.FindByCurrentPerson(tree.FamilyTree.TreeId, ancestor);

        Assert.StartsWith("T", tree.FamilyTree.TreeId);
        Assert.Equal((true, true, "Grand"), (read.IsManager, read.IsCanAmend, read.FamilyTree.AncestorPersonGenealogyName));
        Assert.Equal([spouse], read.CurrentPerson.FamilyTreeSpouseMaps.Select(x => x.SpouseId));
        Assert.Equal([child], read.CurrentPerson.FamilyTreeChildrenMaps.Select(x => x.ChildrenId));
        Assert.Equal(["Grand", "Son", "Wife"], read.CurrentPerson.FamilyTreePersons.Select(x => x.GenealogyName).Order());
        Assert.All(new[] { ancestor, spouse, child }, x => Assert.True(persons.FindByKey(x).FamilyPerson.IsCanAmend));
    }

    [Fact]
    public void ATreeUpdateRenamesItAndReplacesTheFocusPersonsSpousesAndKeepsThePerson()
    {
        var user = Register();
        var persons = new FamilyPersonRequest(program.Request(user));
        var trees = new FamilyTreeRequest(program.Request(user));
        string ancestor = Person(persons, "Grand"), spouse = Person(persons, "Wife"), child = Person(persons, "Son"), second = Person(persons, "Second");
        var tree = Tree(trees, ancestor, spouse, child);
        tree.FamilyTree.OrgTreeName = tree.FamilyTree.TreeName;
        tree.FamilyTree.TreeName = ProgramFixture.Name("Tree");
        tree.CurrentPerson.FamilyTreeSpouseMaps = [new FamilyTreeSpouseMapViewEntity { SpouseId = second, Orderby = 1 }];

        var updated = trees.Update(tree);

        Assert.Equal(tree.FamilyTree.TreeName, updated.FamilyTree.TreeName);
        Assert.Equal("Grand", updated.CurrentPerson.FamilyPerson.GenealogyName);
        Assert.Equal([second], updated.CurrentPerson.FamilyTreeSpouseMaps.Select(x => x.SpouseId));
        Assert.Equal([child], updated.CurrentPerson.FamilyTreeChildrenMaps.Select(x => x.ChildrenId));
        Assert.Equal([tree.FamilyTree.TreeId], trees.FindBySearchCriteria(new FamilyTreeSearchCriteria { Filter = [new FilterItem { Column = "tree_name", Value = tree.FamilyTree.TreeName }] }).Datas.Select(x => x.TreeId));
    }
}
