/*
 * Decides whether the current user may act on a given person in a family tree. The user's valid
 * permission rows for the tree are loaded first, and any manager row grants access outright.
 * Otherwise each permitted person is expanded through the tree's child and spouse maps into one
 * list of reachable person ids, and access depends on the target being in that list. The child and
 * spouse rows are kept in fields after the first non-empty load and reused by later calls on the
 * same instance.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Master.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreVel.Master.Service.FamilyTreeUtility
{
    public class FamilyTreePermissionHelper
    {
        private readonly IApplicationService service;
        /// <summary>
        /// These stay null or empty until `GetPersonId` fills them, and they are reloaded only
        /// while empty.
        /// </summary>
        private FamilyTreeChildrenMapEntity[] childrens = null;
        private FamilyTreeSpouseMapEntity[] spouses = null;
        public FamilyTreePermissionHelper(IApplicationService service)
        {
            this.service = service;
        }

        public bool HasPermission(string treeId, string personId)
        {
            var permissionRepository = service.GetRepository<IRepository<FamilyTreePermissionEntity>>();

            // Only rows for this tree, for the current user and flagged "Y" as valid count.
            var permissions = permissionRepository.DetachedEntities.Where(x => x.TreeId == treeId && x.UserName == service.UserId && x.ValidIndc == "Y").ToArray();

            if (permissions != null && permissions.Where(x => x.ManagerIndc == "Y").Any())
                return true;

            // Without a manager row, the person must be one reachable from a permitted person.
            return GetPersonId(permissions, treeId).Where(x => x == personId).Any();
        }

        public List<string> GetPersonId(FamilyTreePermissionEntity[] permissions, string treeId)
        {
            List<string> lsPersonId = new List<string>();
            // With no permission rows the list stays empty, so `HasPermission` returns false.
            if (permissions == null || permissions.Length == 0)
                return lsPersonId;

            var childrenRepository = service.GetRepository<IRepository<FamilyTreeChildrenMapEntity>>();

            if (childrens == null || childrens.Length == 0)
                childrens = childrenRepository.DetachedEntities.Where(x => x.TreeId == treeId).ToArray();

            var spouseRepository = service.GetRepository<IRepository<FamilyTreeSpouseMapEntity>>();

            if (spouses == null || spouses.Length == 0)
                spouses = spouseRepository.DetachedEntities.Where(x => x.TreeId == treeId).ToArray();


            // Every permitted person adds to the same list, and the `Contains` checks keep each id
            // once.
            foreach (var f in permissions)
            {
                PackPersonIdByChildrenMaps(childrens,spouses, f.PersonId, lsPersonId);
            }

            return lsPersonId;
        }

        /// <summary>
        /// Descendants are followed recursively, while the parent and spouses are added but not
        /// expanded further. For example, if A is parent of B, B is parent of C, and D is C's
        /// spouse, starting at B yields B, C, D, A.
        /// </summary>
        public void PackPersonIdByChildrenMaps(FamilyTreeChildrenMapEntity[] childrens, FamilyTreeSpouseMapEntity[] spouses, string personId, List<string> ps)
        {
            if (!ps.Contains(personId))
                ps.Add(personId);

            if (childrens != null && childrens.Where(x => x.PersonId == personId).Any())
            {
                foreach (var f in childrens.Where(x => x.PersonId == personId))
                    PackPersonIdByChildrenMaps(childrens, spouses, f.ChildrenId, ps);
            }


            if (childrens != null && childrens.Where(x => x.ChildrenId == personId).Any())
            {
                // Only the first matching parent row is used, so a second parent of this person is
                // not added here.
                string parentId = childrens.Where(x => x.ChildrenId == personId).Select(x => x.PersonId).FirstOrDefault();

                if (!ps.Contains(parentId))
                    ps.Add(parentId);
            }
            
            PackPersonIdBySpouseMaps(spouses, personId, ps);
        }

        /// <summary>
        /// A null spouse array adds nothing.
        /// </summary>
        public void PackPersonIdBySpouseMaps(FamilyTreeSpouseMapEntity[] spouses, string personId, List<string> ps)
        {
            if (spouses == null)
                return;

            if (spouses.Where(x => x.PersonId == personId).Any())
            {
                foreach (var f in spouses.Where(x => x.PersonId == personId))
                {
                    if (!ps.Contains(f.SpouseId))
                        ps.Add(f.SpouseId);
                }
            }
        }
    }
}
