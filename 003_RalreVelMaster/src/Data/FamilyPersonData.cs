/*
 * Bundles one family person for display with the tree around them: the person, the other persons
 * in the tree, and the spouse, parent and child link rows. FamilyPersonDisplayData adds view-only
 * values such as an amend flag and an avatar URL to the person entity.
 */
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Numerics;

using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class FamilyPersonData
    {
        public FamilyPersonDisplayData FamilyPerson { get; set; }
        public FamilyPersonDisplayData[] FamilyTreePersons { get; set; }
        public FamilyTreeSpouseMapViewEntity[] FamilyTreeSpouseMaps { get; set; }
        public FamilyTreeChildrenMapViewEntity[] FamilyTreeParentMaps { get; set; }
        public FamilyTreeChildrenMapViewEntity[] FamilyTreeChildrenMaps { get; set; }
    }

    /// <summary>
    /// NotMapped keeps Entity Framework from mapping this entity subclass to a table of its own.
    /// </summary>
    [NotMapped]
    [TypeScript]
    public class FamilyPersonDisplayData : FamilyPersonEntity
    {
        public bool? IsCanAmend { get; set; } = false;

        public FamilyPersonDisplayData() { }

        public FamilyPersonDisplayData(FamilyPersonEntity entity)
        {
            CopyFrom(entity);
        }

        public string AvatarUrl { get; set; }
    }
}
