/*
 * Holds the two-string composite key of a folder-map delete-log record, compares keys by value and
 * renders them as SQL variable declarations. Equals and GetHashCode read the same two properties,
 * so equal keys land in the same hash bucket.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class DmsFolderMapDeleteLogEntityKey
{
    
    public string FolderNameParent { get; set; }

    
    public string FolderNameSon { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is DmsFolderMapDeleteLogEntityKey t)) return false;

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
        // Quotes are doubled before the value goes between quotes, so a name O'Neil appears as
        // 'O''Neil'. A null part becomes '', because the null-conditional Replace yields null and
        // concatenation treats null as empty.
        result += "declare @__tkey_FolderNameParent_0 varchar(50) select @__tkey_FolderNameParent_0 ='" + this.FolderNameParent?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_FolderNameSon_1 varchar(50) select @__tkey_FolderNameSon_1 ='" + this.FolderNameSon?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
