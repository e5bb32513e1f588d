/*
 * Composite key of a book id string and an integer chapter id. Equals compares both fields
 * ordinally and case-sensitively, GetHashCode combines the same two fields so equal keys hash
 * alike, and ToString renders them as two SQL variable declarations.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.AI
{
    [TypeScriptAttribute]
    public class AiChapterEntityKey
    {
        public string BookId { get; set; }
        public int ChapterId { get; set; }

        #region Redis Primary Key

        public override bool Equals(object obj)
        {
            if (System.Object.ReferenceEquals(this, obj)) return true;

            AiChapterEntityKey cast = obj as AiChapterEntityKey;
            if (cast == null) return false;

            if (this.BookId != cast.BookId) return false;
            if (this.ChapterId != cast.ChapterId) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.BookId, this.ChapterId);
        }

        public override string ToString()
        {
            string keyStr = "";
            // Each single quote is doubled so the id stays one quoted literal; a null BookId
            // yields an empty literal ''.
            keyStr += "declare @__tkey_BookId_0 varchar(50) select @__tkey_BookId_0 ='" + this.BookId?.Replace("'", "''") + "'; ";
            keyStr += $"declare @__tkey_ChapterId_1 varchar(50) select @__tkey_ChapterId_1 ='{this.ChapterId}'; ";

            return keyStr;
        }
        #endregion
    }
}
