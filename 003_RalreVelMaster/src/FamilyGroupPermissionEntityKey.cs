/*
 * Holds the three-part key of a family-group permission record: family, folder and user names.
 * Equals checks them in that order and stops at the first difference, GetHashCode combines the
 * same three, and ToString declares one varchar(50) variable per part.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class FamilyGroupPermissionEntityKey
{
    
    public string FamilyName { get; set; }

    
    public string FolderName { get; set; }

    
    public string UserName { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is FamilyGroupPermissionEntityKey t)) return false;

        if (FamilyName != t.FamilyName) return false;

        if (FolderName != t.FolderName) return false;

        if (UserName != t.UserName) return false;

        return true;
    }

    public override int GetHashCode()
    {
        // HashCode.Combine maps null to the same hash each time, so two keys with the same null
        // parts still hash alike and compare as equal.
        return System.HashCode.Combine(this.FamilyName, this.FolderName, this.UserName);
    }

    public override string ToString()
    {
        var result = "";
        result += "declare @__tkey_FamilyName_0 varchar(50) select @__tkey_FamilyName_0 ='" + this.FamilyName?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_FolderName_1 varchar(50) select @__tkey_FolderName_1 ='" + this.FolderName?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_UserName_2 varchar(50) select @__tkey_UserName_2 ='" + this.UserName?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
