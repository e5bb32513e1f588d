/*
 * Holds the person, spouse and tree identifiers that key a family-tree spouse-map record, compares
 * them by value and renders them as SQL declarations. Equal keys always produce equal hashes,
 * because both methods read the same three properties.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.Master;

[TypeScript]
public class FamilyTreeSpouseMapEntityKey
{
    
    public string PersonId { get; set; }

    
    public string SpouseId { get; set; }

    
    public string TreeId { get; set; }


    public override bool Equals(object obj)
    {
        if (this == obj) return true;

        if (!(obj is FamilyTreeSpouseMapEntityKey t)) return false;

        if (PersonId != t.PersonId) return false;

        if (SpouseId != t.SpouseId) return false;

        if (TreeId != t.TreeId) return false;

        return true;
    }

    public override int GetHashCode()
    {
        // HashCode is seeded per process, so these hash values differ between runs and only suit
        // in-memory sets and dictionaries.
        return System.HashCode.Combine(this.PersonId, this.SpouseId, this.TreeId);
    }

    public override string ToString()
    {
        var result = "";
        result += "declare @__tkey_PersonId_0 varchar(50) select @__tkey_PersonId_0 ='" + this.PersonId?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_SpouseId_1 varchar(50) select @__tkey_SpouseId_1 ='" + this.SpouseId?.Replace("'", "''") + "'; ";
        result += "declare @__tkey_TreeId_2 varchar(50) select @__tkey_TreeId_2 ='" + this.TreeId?.Replace("'", "''") + "'; ";
        
        return result;
    }
}
