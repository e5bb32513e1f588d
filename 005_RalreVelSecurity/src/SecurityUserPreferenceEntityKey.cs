/*
 * Holds a Username and PreferenceKey as a value key, equal when both strings match ordinally; the
 * hash uses the same pair, and ToString renders them as T-SQL variables.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityUserPreferenceEntityKey
{
  public string Username { get; set; } = null!;
  public string PreferenceKey { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            // Null or an object of any other type returns false here.
            if (obj is not SecurityUserPreferenceEntityKey x) return false;

            if (this.Username != x.Username) return false;
            if (this.PreferenceKey != x.PreferenceKey) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.Username, this.PreferenceKey);
        }

        public override string ToString()
        {
            string viewValues = "";

            // A null Username renders as ='' just like an empty string, though Equals treats null
            // and "" as different.
            viewValues = viewValues + $"declare @__tkey_Username_0 varchar(50) select @__tkey_Username_0 ='{this.Username?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_PreferenceKey_1 varchar(50) select @__tkey_PreferenceKey_1 ='{this.PreferenceKey?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
