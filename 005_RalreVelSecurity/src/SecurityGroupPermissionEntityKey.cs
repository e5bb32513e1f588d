/*
 * Pairs GroupName with PermissionName as a value key for dictionaries and sets: Equals and
 * GetHashCode cover both fields, and ToString writes each as a quoted T-SQL varchar(50) variable.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityGroupPermissionEntityKey
{
  public string GroupName { get; set; } = null!;
  public string PermissionName { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityGroupPermissionEntityKey x) return false;

            // Fields are checked in declaration order and the first mismatch returns false; null
            // equals null, but null and "" differ.
            if (this.GroupName != x.GroupName) return false;
            if (this.PermissionName != x.PermissionName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.GroupName, this.PermissionName);
        }

        public override string ToString()
        {
            string viewValues = "";

            viewValues = viewValues + $"declare @__tkey_GroupName_0 varchar(50) select @__tkey_GroupName_0 ='{this.GroupName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_PermissionName_1 varchar(50) select @__tkey_PermissionName_1 ='{this.PermissionName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
