/*
 * Holds a three-part key of GroupName, Lang and Name that compares by value, so two separately
 * built instances with the same strings match in dictionaries and sets; ToString renders the key
 * as T-SQL variable declarations.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  LocaleEntityKey
{
  public string GroupName { get; set; } = null!;
  public string Lang { get; set; } = null!;
  public string Name { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not LocaleEntityKey x) return false;

            if (this.GroupName != x.GroupName) return false;
            if (this.Lang != x.Lang) return false;
            if (this.Name != x.Name) return false;

            return true;
        }

        /// <summary>
        /// Combines the same three fields Equals checks, so equal keys get equal hashes;
        /// HashCode.Combine is seeded per process, so the number must not be stored across runs.
        /// </summary>
        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.GroupName, this.Lang, this.Name);
        }

        public override string ToString()
        {
            string viewValues = "";

            // Embedded quotes are doubled, e.g. Lang en'x becomes 'en''x'; an unset field is null,
            // which interpolates as nothing and renders as ''.
            viewValues = viewValues + $"declare @__tkey_GroupName_0 varchar(50) select @__tkey_GroupName_0 ='{this.GroupName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_Lang_1 varchar(50) select @__tkey_Lang_1 ='{this.Lang?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_Name_2 varchar(50) select @__tkey_Name_2 ='{this.Name?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
