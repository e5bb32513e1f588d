/*
 * Holds the folder name and user name that together key a folder-favorite record, with value
 * equality and a SQL rendering. GetHashCode combines the same two strings that Equals compares,
 * which keeps equal keys in one hash bucket.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class FamilyFolderFavoriteEntityKey
{
    
    public string FolderName { get; set; }

    
    public string UserName { get; set; }


    public override bool Equals(object obj)
    {
        // This is a reference shortcut only, because the class does not overload ==; the value
        // checks follow.
        if (this == obj) return true;

        if (!(obj is FamilyFolderFavoriteEntityKey t)) return false;

        if (FolderName != t.FolderName) return false;

        if (UserName != t.UserName) return false;

        return true;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine(this.FolderName, this.UserName);
    }

    public override string ToString()
    {
        var result = "";
        result += "declare @__tkey_FolderName_0 varchar(50) select @__tkey_FolderName_0 ='" + this.FolderName?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_UserName_1 varchar(50) select @__tkey_UserName_1 ='" + this.UserName?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
