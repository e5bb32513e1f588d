/*
 * Joins a PermissionName to a FunctionName as a value key, so the same pair built twice is equal
 * and hashes alike; ToString renders both as T-SQL varchar(50) variables.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityPermissionFunctionMapEntityKey
{
  public string PermissionName { get; set; } = null!;
  public string FunctionName { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityPermissionFunctionMapEntityKey x) return false;

            if (this.PermissionName != x.PermissionName) return false;
            if (this.FunctionName != x.FunctionName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            // Uses the same two fields Equals compares, which keeps the Equals and GetHashCode
            // contract; HashCode.Combine is seeded per process, so the number must not be stored
            // or compared across runs.
            return System.HashCode.Combine(this.PermissionName, this.FunctionName);
        }

        public override string ToString()
        {
            string viewValues = "";

            viewValues = viewValues + $"declare @__tkey_PermissionName_0 varchar(50) select @__tkey_PermissionName_0 ='{this.PermissionName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_FunctionName_1 varchar(50) select @__tkey_FunctionName_1 ='{this.FunctionName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
