/*
 * Names a UserName, DelegatedByUser and PermissionName as a three-string value key; all three take
 * part in Equals, GetHashCode and ToString, in that order.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityUserDelegatedPermissionEntityKey
{
  public string UserName { get; set; } = null!;
  public string DelegatedByUser { get; set; } = null!;
  public string PermissionName { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityUserDelegatedPermissionEntityKey x) return false;

            // The fields are not interchangeable: UserName is compared only with UserName, so
            // swapping it with DelegatedByUser gives a different key.
            if (this.UserName != x.UserName) return false;
            if (this.DelegatedByUser != x.DelegatedByUser) return false;
            if (this.PermissionName != x.PermissionName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.UserName, this.DelegatedByUser, this.PermissionName);
        }

        public override string ToString()
        {
            string viewValues = "";

            // Concatenation puts three statements in one string, e.g. "declare @__tkey_UserName_0
            // varchar(50) select @__tkey_UserName_0 ='ann'; " followed by the other two.
            viewValues = viewValues + $"declare @__tkey_UserName_0 varchar(50) select @__tkey_UserName_0 ='{this.UserName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_DelegatedByUser_1 varchar(50) select @__tkey_DelegatedByUser_1 ='{this.DelegatedByUser?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_PermissionName_2 varchar(50) select @__tkey_PermissionName_2 ='{this.PermissionName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
