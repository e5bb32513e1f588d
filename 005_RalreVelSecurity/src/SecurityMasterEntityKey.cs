/*
 * Keys a master code entry by category, subcategory and item; Equals, GetHashCode and ToString all
 * use the three fields in the same order.
 */
namespace RalreVel.Security;

using RalreVel.Core.Authorization;

  [TypeScript]
public class  SecurityMasterEntityKey
{
  public string MasterCategory { get; set; } = null!;
  public string MasterSubcategory { get; set; } = null!;
  public string MasterCodeItem { get; set; } = null!;

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;

            if (obj is not SecurityMasterEntityKey x) return false;

            // Every level must match ordinally, so the same MasterCodeItem under another
            // MasterSubcategory is a different key.
            if (this.MasterCategory != x.MasterCategory) return false;
            if (this.MasterSubcategory != x.MasterSubcategory) return false;
            if (this.MasterCodeItem != x.MasterCodeItem) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(this.MasterCategory, this.MasterSubcategory, this.MasterCodeItem);
        }

        public override string ToString()
        {
            string viewValues = "";

            // Quotes are doubled before wrapping, e.g. MasterCodeItem A'B yields ='A''B'; a null
            // field yields ''.
            viewValues = viewValues + $"declare @__tkey_MasterCategory_0 varchar(50) select @__tkey_MasterCategory_0 ='{this.MasterCategory?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_MasterSubcategory_1 varchar(50) select @__tkey_MasterSubcategory_1 ='{this.MasterSubcategory?.Replace("'", "''")}'; ";
            viewValues = viewValues + $"declare @__tkey_MasterCodeItem_2 varchar(50) select @__tkey_MasterCodeItem_2 ='{this.MasterCodeItem?.Replace("'", "''")}'; ";

            return viewValues;
        }
}
