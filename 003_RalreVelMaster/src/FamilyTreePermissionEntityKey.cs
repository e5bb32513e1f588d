/*
 * Holds the person, tree and user values that key a family-tree permission record, with value
 * equality and a SQL rendering. Equals, GetHashCode and ToString take the three parts in the same
 * order as the model key: PersonId, TreeId, UserName.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class FamilyTreePermissionEntityKey
{
    
    public string PersonId { get; set; }

    
    public string TreeId { get; set; }

    
    public string UserName { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is FamilyTreePermissionEntityKey t)) return false;

        if (PersonId != t.PersonId) return false;

        if (TreeId != t.TreeId) return false;

        if (UserName != t.UserName) return false;

        return true;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine(this.PersonId, this.TreeId, this.UserName);
    }

    public override string ToString()
    {
        var result = "";
        // For a PersonId of A'B, the line ends with ='A''B'; and a trailing space, so the three
        // statements run together in one string.
        result += "declare @__tkey_PersonId_0 varchar(50) select @__tkey_PersonId_0 ='" + this.PersonId?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_TreeId_1 varchar(50) select @__tkey_TreeId_1 ='" + this.TreeId?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_UserName_2 varchar(50) select @__tkey_UserName_2 ='" + this.UserName?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
