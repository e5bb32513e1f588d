/*
 * Exercises LocaleRequest over HTTP against the running program. Each test inserts its rows under
 * a fresh group name from ProgramFixture.Name, so filters on that group see only this test's rows.
 * It then reads the rows back through a client made by the fixture. Rows default to zh-cn, and a
 * client sent without Accept-Language is expected to be answered in that language.
 */
using RalreVel.Core.Service;
using RalreVel.Request.Security;
using RalreVel.Security;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Tests;

[Collection("Program")]
public class LocaleTests(ProgramFixture program)
{
    /// <summary>
    /// Value is always the name plus "-text", so assertions can check the text without a second
    /// literal; orderBy sets where the row falls among the select options.
    /// </summary>
    private static LocaleEntity Row(string group, string name, int orderBy, string lang = "zh-cn") =>
        new() { GroupName = group, Lang = lang, Name = name, Value = name + "-text", OrderBy = orderBy };

    [Fact]
    public void FindAllAndFindByKeyReadTheRows()
    {
        var group = ProgramFixture.Name("L");
        program.Insert(Row(group, "a", 1));
        var locale = new LocaleRequest(program.Request());

        Assert.Contains(locale.FindAll(), x => x.GroupName == group && x.Value == "a-text");
        Assert.Equal("a-text", locale.FindByKey(new LocaleEntityKey { GroupName = group, Lang = "zh-cn", Name = "a" }).Value);
        Assert.Null(locale.FindByKey(new LocaleEntityKey { GroupName = group, Lang = "en", Name = "a" }));
    }

    [Fact]
    public void FindSelectOptionTakesBothParametersFromOneBodyInTheCallersLanguage()
    {
        var group = ProgramFixture.Name("L");
        program.Insert(Row(group, "a", 2), Row(group, "b", 1), Row(group, "c", 1, "en"));

        var options = new LocaleRequest(program.Request()).FindSelectOption(group, true);
        // The leading null is the blank entry asked for by the second argument. b (OrderBy 1)
        // comes before a (OrderBy 2), and the en row c is left out for a zh-cn caller.
        Assert.Equal([null, "b", "a"], options.Select(x => x.BindValue));
        Assert.Equal("b-text", options[1].DisplayName);
        // With Accept-Language en and no blank entry, only the en row c comes back.
        Assert.Equal(["c"], new LocaleRequest(program.Request(language: "en")).FindSelectOption(group, false).Select(x => x.BindValue));
    }

    [Fact]
    public void FindBySearchCriteriaFiltersAndPages()
    {
        var group = ProgramFixture.Name("L");
        program.Insert(Row(group, "a", 1), Row(group, "b", 2), Row(group, "c", 3));

        // The filter has no operator, so it is an equality test on group_name, and rows are sorted
        // by Name before paging.
        var result = new LocaleRequest(program.Request()).FindBySearchCriteria(new LocaleSearchCriteria
        {
            Filter = [new FilterItem { Column = "group_name", Value = group }],
            limit = 2,
            page = 2,
            orderby = "Name"
        });

        // Total counts all three matching rows, while page 2 of size 2 holds only the third row,
        // c.
        Assert.Equal(3, result.Total);
        Assert.Equal("c", Assert.Single(result.Datas).Name);
    }
}
