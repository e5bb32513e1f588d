/*
 * Has the shape of SecurityUserPreferenceEntityKey plus ProfileName: Username, PreferenceKey and
 * ProfileName together form a value key for equality, hashing and T-SQL rendering.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityUserWebPagePreferenceEntityKey
{
  public string Username { get; set; } = null!;
  public string PreferenceKey { get; set; } = null!;
  public string ProfileName { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityUserWebPagePreferenceEntityKey x) return false;

            if (this.Username != x.Username) return false;
            if (this.PreferenceKey != x.PreferenceKey) return false;
            // ProfileName takes part in equality, so the same preference under two profiles gives
            // two distinct keys.
            if (this.ProfileName != x.ProfileName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Combines the three fields in declaration order, so equal keys get equal hashes.
            return System.HashCode.Combine(this.Username, this.PreferenceKey, this.ProfileName);
        }

        public override string ToString()
        {
            string viewValues = "";

            // Each statement ends in "; ", so the three run together in one string.
            viewValues = viewValues + $"declare @__tkey_Username_0 varchar(50) select @__tkey_Username_0 ='{this.Username?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_PreferenceKey_1 varchar(50) select @__tkey_PreferenceKey_1 ='{this.PreferenceKey?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_ProfileName_2 varchar(50) select @__tkey_ProfileName_2 ='{this.ProfileName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
