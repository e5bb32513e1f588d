/*
 * Declares family tree operations keyed by string: loading a whole tree or a tree centered on one
 * person, searching, printing and bulk deletion. It also handles the request, approval and
 * rejection of a user's permission on a tree.
 */
using System.Transactions;

using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;

using RalreVel.Master.SearchCriteria;

namespace RalreVel.Master.Service
{
    public interface IFamilyTreeService : IServiceBase<FamilyTreeData, string, FamilyTreeSearchCriteria>
    {
        FamilyTreeData FindAllByTreeId(string treeId);
        FamilyTreeData FindByCurrentPerson(string key, string personId);
        FamilyTreeResultData FindBySearchCriteria(FamilyTreeSearchCriteria criteria);
        object PrintBySearchCriteria(FamilyTreeSearchCriteria criteria);

        void Deletes(string[] keys);
        void RequestFamilyTreePermission(string treeId, string currentPermission);
        /// <summary>
        /// Approval needs a manager indicator string as well as the user, while rejection needs
        /// only the tree, the person and the user.
        /// </summary>
        void ApproveFamilyTreePermission(string treeId, string currentPersonId, string userName, string managerIndc);
        void RejectFamilyTreePermission(string treeId, string currentPersonId, string userName);
    }
}
