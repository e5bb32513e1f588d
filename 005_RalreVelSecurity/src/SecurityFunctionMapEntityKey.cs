/*
 * Holds a parent and son function name as a value key, comparing FunctionNameParent only with
 * FunctionNameParent, so swapping the two names gives a different key.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityFunctionMapEntityKey
{
  public string FunctionNameParent { get; set; } = null!;
  public string FunctionNameSon { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityFunctionMapEntityKey x) return false;

            if (this.FunctionNameParent != x.FunctionNameParent) return false;
            if (this.FunctionNameSon != x.FunctionNameSon) return false;

            return true;
        }

        /// <summary>
        /// Hashes the fields in the same order Equals checks them, so swapped Parent and Son values
        /// generally hash differently as well.
        /// </summary>
        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.FunctionNameParent, this.FunctionNameSon);
        }

        public override string ToString()
        {
            string viewValues = "";

            // The result is plain text and nothing runs it here; each statement ends in "; ", so
            // the string ends with a trailing space.
            viewValues = viewValues + $"declare @__tkey_FunctionNameParent_0 varchar(50) select @__tkey_FunctionNameParent_0 ='{this.FunctionNameParent?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_FunctionNameSon_1 varchar(50) select @__tkey_FunctionNameSon_1 ='{this.FunctionNameSon?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
