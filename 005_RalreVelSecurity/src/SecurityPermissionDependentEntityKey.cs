/*
 * Pairs a PermissionName with a DependentDetailName as a value key, matching and hashing on both
 * strings; it is the two-field counterpart of the key that also carries GroupName.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityPermissionDependentEntityKey
{
  public string PermissionName { get; set; } = null!;
  public string DependentDetailName { get; set; } = null!;

        /// <summary>
        /// Reference identity returns early; otherwise both names must be equal under ordinal,
        /// case-sensitive string comparison.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityPermissionDependentEntityKey x) return false;

            if (this.PermissionName != x.PermissionName) return false;
            if (this.DependentDetailName != x.DependentDetailName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.PermissionName, this.DependentDetailName);
        }

        public override string ToString()
        {
            string viewValues = "";

            // Single quotes are the only characters escaped; the value is otherwise inserted as it
            // stands.
            viewValues = viewValues + $"declare @__tkey_PermissionName_0 varchar(50) select @__tkey_PermissionName_0 ='{this.PermissionName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_DependentDetailName_1 varchar(50) select @__tkey_DependentDetailName_1 ='{this.DependentDetailName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
