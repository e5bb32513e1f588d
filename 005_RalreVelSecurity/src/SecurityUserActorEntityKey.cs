/*
 * Links a UserName to an ActorName as a value key: Equals and GetHashCode rely on both strings,
 * and ToString lists them as T-SQL declarations.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityUserActorEntityKey
{
  public string UserName { get; set; } = null!;
  public string ActorName { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityUserActorEntityKey x) return false;

            // Case matters: "Bob" and "bob" give different keys because string == is ordinal.
            if (this.UserName != x.UserName) return false;
            if (this.ActorName != x.ActorName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.UserName, this.ActorName);
        }

        public override string ToString()
        {
            string viewValues = "";

            // The _0 and _1 suffixes follow the field order.
            viewValues = viewValues + $"declare @__tkey_UserName_0 varchar(50) select @__tkey_UserName_0 ='{this.UserName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_ActorName_1 varchar(50) select @__tkey_ActorName_1 ='{this.ActorName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
