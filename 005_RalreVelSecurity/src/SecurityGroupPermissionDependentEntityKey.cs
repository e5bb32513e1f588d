/*
 * Forms a value key from GroupName, PermissionName and DependentDetailName; two instances are
 * equal only when all three strings match ordinally, and the hash combines the same three so equal
 * keys land in the same bucket. ToString turns the key into three T-SQL variable assignments.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityGroupPermissionDependentEntityKey
{
  public string GroupName { get; set; } = null!;
  public string PermissionName { get; set; } = null!;
  public string DependentDetailName { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            // A null argument or an object of another type fails this pattern, so Equals(null)
            // returns false instead of throwing.
            if (obj is not SecurityGroupPermissionDependentEntityKey x) return false;

            if (this.GroupName != x.GroupName) return false;
            if (this.PermissionName != x.PermissionName) return false;
            if (this.DependentDetailName != x.DependentDetailName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.GroupName, this.PermissionName, this.DependentDetailName);
        }

        public override string ToString()
        {
            string viewValues = "";

            // An unset field renders as ''.
            viewValues = viewValues + $"declare @__tkey_GroupName_0 varchar(50) select @__tkey_GroupName_0 ='{this.GroupName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_PermissionName_1 varchar(50) select @__tkey_PermissionName_1 ='{this.PermissionName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_DependentDetailName_2 varchar(50) select @__tkey_DependentDetailName_2 ='{this.DependentDetailName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
