/*
 * Extends the tree entity with values that are only displayed; NotMapped keeps them out of the
 * database mapping.
 */
using RalreVel.Master.Entity;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [NotMapped]
    [TypeScript]
    public class FamilyTreeDisplayData : FamilyTreeEntity
    {
        public FamilyTreeDisplayData() { }

        public FamilyTreeDisplayData(FamilyTreeEntity entity)
        {
            CopyFrom(entity);
            // Keeps the tree name as it was loaded, so it stays available if TreeName is edited
            // later; a null entity throws here.
            OrgTreeName = entity.TreeName;
        }

        public string AncestorPersonGenealogyName { get; set; }
        public string OrgTreeName { get; set; }
    }
}
