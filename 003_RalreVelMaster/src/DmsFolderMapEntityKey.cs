/*
 * Holds the parent and child folder names that together key a folder-map record, with value
 * equality and a SQL rendering. Two instances are equal only when both names match exactly,
 * ordinal and case-sensitive, and ToString declares one varchar(50) variable per name, parent
 * first.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class DmsFolderMapEntityKey
{
    
    public string FolderNameParent { get; set; }

    
    public string FolderNameSon { get; set; }


    public override bool Equals(object obj)
    {
        // This is a same-instance shortcut: == is not overloaded here, so it compares references.
        if (this == obj) return true;

        if (!(obj is DmsFolderMapEntityKey t)) return false;

        if (FolderNameParent != t.FolderNameParent) return false;

        if (FolderNameSon != t.FolderNameSon) return false;

        return true;
    }

    public override int GetHashCode()
    {
        return System.HashCode.Combine(this.FolderNameParent, this.FolderNameSon);
    }

    public override string ToString()
    {
        var result = "";
        result += "declare @__tkey_FolderNameParent_0 varchar(50) select @__tkey_FolderNameParent_0 ='" + this.FolderNameParent?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_FolderNameSon_1 varchar(50) select @__tkey_FolderNameSon_1 ='" + this.FolderNameSon?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
