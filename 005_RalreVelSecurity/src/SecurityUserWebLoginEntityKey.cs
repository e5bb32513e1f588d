/*
 * Keys a web login by SessionId together with Username, compared by value on both, hashed on both
 * and printed as two T-SQL declarations.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityUserWebLoginEntityKey
{
  public string SessionId { get; set; } = null!;
  public string Username { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityUserWebLoginEntityKey x) return false;

            // SessionId is checked first; a matching session under another Username is still a
            // different key.
            if (this.SessionId != x.SessionId) return false;
            if (this.Username != x.Username) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.SessionId, this.Username);
        }

        public override string ToString()
        {
            string viewValues = "";

            // Embedded single quotes are doubled before the value is wrapped in quotes.
            viewValues = viewValues + $"declare @__tkey_SessionId_0 varchar(50) select @__tkey_SessionId_0 ='{this.SessionId?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_Username_1 varchar(50) select @__tkey_Username_1 ='{this.Username?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
