/*
 * Unit tests of the SQL text helpers, run in process without the program or the database. They pin
 * the exact where-clause text built from filter items, the checks on columns and operators, the
 * mapping of property names to snake_case columns, and the paged MySQL select of
 * SecurityActorEntity.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Tests;

public class SearchRuleTests
{
    [Fact]
    public void FilterBecomesQuotedAndTerms()
    {
        var where = SearchFilter.ComposeWhereClause(
        [
            new FilterItem { Column = "actor_name", Value = "O'Brien\\" },
            new FilterItem { Column = "actor_local_name", Operator = "LIKE", Value = "%a%" },
            new FilterItem { Column = "actor_eng_name", Value = "" },
        ]);

        // The single quote and the backslash are each doubled, LIKE is lower-cased, a missing
        // operator becomes =, and the item with an empty value adds no term; each term starts with
        // " and ".
        Assert.Equal(" and actor_name = 'O''Brien\\\\' and actor_local_name like '%a%'", where);
    }

    [Theory]
    [InlineData("actor_name; drop table x", "=")]
    [InlineData("actor_name", "= 1 or 1")]
    public void FilterRefusesAnUnknownColumnOrOperator(string column, string op)
    {
        // A column carrying extra SQL text, or an operator with extra words, must throw before it
        // can reach the clause.
        Assert.Throws<ValidatedException>(() =>
            SearchFilter.ComposeWhereClause([new FilterItem { Column = column, Operator = op, Value = "x" }]));
    }

    [Fact]
    public void PropertyNamesBecomeColumnNames()
    {
        Assert.Equal("actor_local_name", "ActorLocalName".StringToDbField());
        Assert.Equal("user_id", "userId".StringToDbField());
        Assert.Null(((string)null).StringToDbField());
    }

    [Fact]
    public void SelectTopFromPagesAndKeepsOrderToKnownColumns()
    {
        var entity = SecurityActorEntity.GetInstance("Pomelo.EntityFrameworkCore.MySql");

        // Page 3 of size 10 skips 2 × 10 = 20 rows, hence num> 20 with LIMIT 10.
        var page3 = entity.GetSelectTopFrom(10, 3, "actor_local_name", "desc", " and actor_name = 'a'");
        // An order column outside the entity's columns and an unknown direction both fall back to
        // actor_name asc.
        var unknownOrder = entity.GetSelectTopFrom(10, 1, "password", "sideways", null);

        Assert.Contains("order by actor_local_name desc", page3);
        Assert.Contains("where 1=1  and actor_name = 'a'", page3);
        Assert.EndsWith("where num> 20 order by num LIMIT 10 ", page3);
        Assert.Contains("order by actor_name asc", unknownOrder);
        // Only the MySQL provider name is accepted; Npgsql throws when the select is built.
        Assert.Throws<NotSupportedException>(() => SecurityActorEntity.GetInstance("Npgsql").GetSelectFrom());
    }
}
