/*
 * Identifies an ActorName and GroupName pair by value: Equals and GetHashCode use both fields, and
 * ToString emits one T-SQL declare-and-select statement per field.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityActorGroupEntityKey
{
  public string ActorName { get; set; } = null!;
  public string GroupName { get; set; } = null!;

        /// <summary>
        /// Comparison uses string ==, which is ordinal and case-sensitive, so "Admin" and "admin"
        /// are different keys; two null fields count as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityActorGroupEntityKey x) return false;

            if (this.ActorName != x.ActorName) return false;
            if (this.GroupName != x.GroupName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.ActorName, this.GroupName);
        }

        public override string ToString()
        {
            string viewValues = "";

            viewValues = viewValues + $"declare @__tkey_ActorName_0 varchar(50) select @__tkey_ActorName_0 ='{this.ActorName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_GroupName_1 varchar(50) select @__tkey_GroupName_1 ='{this.GroupName?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
