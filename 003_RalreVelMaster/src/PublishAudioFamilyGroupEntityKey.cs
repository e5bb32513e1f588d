/*
 * Holds the family name and publish name that key an audio-publish family-group record, with value
 * equality and a SQL rendering. Equals needs both names to match exactly, and GetHashCode combines
 * the same two.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class PublishAudioFamilyGroupEntityKey
{
    
    public string FamilyName { get; set; }

    
    public string PublishName { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is PublishAudioFamilyGroupEntityKey t)) return false;

        // Comparison stops at the first differing part, so FamilyName is checked before
        // PublishName.
        if (FamilyName != t.FamilyName) return false;

        if (PublishName != t.PublishName) return false;

        return true;
    }

    public override int GetHashCode()
    {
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
