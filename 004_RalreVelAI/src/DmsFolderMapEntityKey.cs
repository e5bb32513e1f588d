/*
 * Composite key pairing a parent folder name with a child folder name. Equals compares both
 * strings ordinally, and GetHashCode combines the same two fields so equal keys hash alike.
 * ToString renders each name as a declared SQL variable.
 */
using RalreVel.Core.Authorization;

namespace RalreVel.AI
{
    [TypeScriptAttribute]
    public class DmsFolderMapEntityKey
    {
        public string FolderNameParent { get; set; }
        public string FolderNameSon { get; set; }

        #region Redis Primary Key

        public override bool Equals(object obj)
        {
            if (System.Object.ReferenceEquals(this, obj)) return true;

            DmsFolderMapEntityKey cast = obj as DmsFolderMapEntityKey;
            if (cast == null) return false;

            if (this.FolderNameParent != cast.FolderNameParent) return false;
            if (this.FolderNameSon != cast.FolderNameSon) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.FolderNameParent, this.FolderNameSon);
        }

        public override string ToString()
        {
            string keyStr = "";
            // Single quotes inside each name are doubled so the value stays one quoted literal; a
            // null name leaves the literal empty.
            keyStr += "declare @__tkey_FolderNameParent_0 varchar(50) select @__tkey_FolderNameParent_0 ='" + this.FolderNameParent?.Replace("'", "''") + "'; ";
            keyStr += "declare @__tkey_FolderNameSon_1 varchar(50) select @__tkey_FolderNameSon_1 ='" + this.FolderNameSon?.Replace("'", "''") + "'; ";

            return keyStr;
        }
        #endregion
    }
}
