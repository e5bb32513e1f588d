/*
 * Holds the child, person and tree identifiers that key a family-tree children-map record, with
 * value equality and a SQL rendering. Equals, GetHashCode and ToString all walk the parts in the
 * order ChildrenId, PersonId, TreeId.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class FamilyTreeChildrenMapEntityKey
{
    
    public string ChildrenId { get; set; }

    
    public string PersonId { get; set; }

    
    public string TreeId { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is FamilyTreeChildrenMapEntityKey t)) return false;

        if (ChildrenId != t.ChildrenId) return false;

        if (PersonId != t.PersonId) return false;

        if (TreeId != t.TreeId) return false;

        return true;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine(this.ChildrenId, this.PersonId, this.TreeId);
    }

    public override string ToString()
    {
        var result = "";
        // Each variable name carries its part's position, so ChildrenId is _0, PersonId is _1 and
        // TreeId is _2, whatever column order the model key uses.
        result += "declare @__tkey_ChildrenId_0 varchar(50) select @__tkey_ChildrenId_0 ='" + this.ChildrenId?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_PersonId_1 varchar(50) select @__tkey_PersonId_1 ='" + this.PersonId?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_TreeId_2 varchar(50) select @__tkey_TreeId_2 ='" + this.TreeId?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
