/*
 * Holds one family tree for display, together with the selected person's data, the caller's
 * manager and amend flags, and the tree's permission rows.
 */
using RalreVel.Master.Entity;

using RalreVel.Core.Authorization;

namespace RalreVel.Master.Data
{
    [TypeScript]
    public class FamilyTreeData
    {
        public FamilyTreeDisplayData FamilyTree { get; set; }
        public FamilyPersonData CurrentPerson { get; set; }
        public bool IsManager { get; set; } = false;
        public bool IsCanAmend { get; set; } = false;
        public FamilyTreePermissionUserViewEntity[] FamilyTreePermissions { get; set; }
    }
}
