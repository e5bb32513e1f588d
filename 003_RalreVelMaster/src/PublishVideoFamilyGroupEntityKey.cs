/*
 * Holds the family name and publish name keying a video-publish family-group record, with value
 * equality and a SQL rendering that declares each name as varchar(50).
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class PublishVideoFamilyGroupEntityKey
{
    
    public string FamilyName { get; set; }

    
    public string PublishName { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is PublishVideoFamilyGroupEntityKey t)) return false;

        if (FamilyName != t.FamilyName) return false;

        if (PublishName != t.PublishName) return false;

        return true;
    }

    public override int GetHashCode()
    {
        // Equal keys give equal hashes because the same two properties feed both this method and
        // Equals. Combine is order-sensitive, so swapped names usually hash differently.
        return System.HashCode.Combine(this.FamilyName, this.PublishName);
    }

    public override string ToString()
    {
        var result = "";
        result += "declare @__tkey_FamilyName_0 varchar(50) select @__tkey_FamilyName_0 ='" + this.FamilyName?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_PublishName_1 varchar(50) select @__tkey_PublishName_1 ='" + this.PublishName?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
