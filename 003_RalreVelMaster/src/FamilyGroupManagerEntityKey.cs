/*
 * Holds the family name and user name that key a family-group manager record, compares them by
 * value and prints them as SQL declarations. ToString emits FamilyName as variable _0 and UserName
 * as _1, each declared varchar(50).
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class FamilyGroupManagerEntityKey
{
    
    public string FamilyName { get; set; }

    
    public string UserName { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is FamilyGroupManagerEntityKey t)) return false;

        // String != is ordinal and case-sensitive, so Smith and smith count as different keys.
        if (FamilyName != t.FamilyName) return false;

        if (UserName != t.UserName) return false;

        return true;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine(this.FamilyName, this.UserName);
    }

    public override string ToString()
    {
        var result = "";
        result += "declare @__tkey_FamilyName_0 varchar(50) select @__tkey_FamilyName_0 ='" + this.FamilyName?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_UserName_1 varchar(50) select @__tkey_UserName_1 ='" + this.UserName?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
