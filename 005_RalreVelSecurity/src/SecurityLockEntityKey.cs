/*
 * Keys a lock record by EntityName, PkeyId and LockedByActor, compared by value so the same three
 * strings from different sources match; ToString gives T-SQL that declares one variable per field.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityLockEntityKey
{
  public string EntityName { get; set; } = null!;
  /// <summary>
  /// PkeyId is a string, so ids must be formatted alike on both sides to compare equal, e.g. "7"
  /// and "07" differ.
  /// </summary>
  public string PkeyId { get; set; } = null!;
  public string LockedByActor { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityLockEntityKey x) return false;

            if (this.EntityName != x.EntityName) return false;
            if (this.PkeyId != x.PkeyId) return false;
            if (this.LockedByActor != x.LockedByActor) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.EntityName, this.PkeyId, this.LockedByActor);
        }

        public override string ToString()
        {
            string viewValues = "";

            viewValues = viewValues + $"declare @__tkey_EntityName_0 varchar(50) select @__tkey_EntityName_0 ='{this.EntityName?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_PkeyId_1 varchar(50) select @__tkey_PkeyId_1 ='{this.PkeyId?.Replace("'", "''")}'; ";
            // Variables are numbered _0 to _2 in field order.
            viewValues = viewValues + $"declare @__tkey_LockedByActor_2 varchar(50) select @__tkey_LockedByActor_2 ='{this.LockedByActor?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
