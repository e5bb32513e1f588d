/*
 * Declares permission operations over SecurityPermissionData keyed by string: criteria search, an
 * untyped print result, bulk delete by key array, and searches for dependent records.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityPermissionService : IServiceBase<SecurityPermissionData, string, SecurityPermissionSearchCriteria>
    {
        /// <summary>
        /// FindDependentBySearchCriteria and FindDependentsBySearchCriteria differ only by one
        /// letter and share criteria and result types, so check the callers before changing either.
        /// </summary>
        SecurityPermissionResultData FindDependentBySearchCriteria(SecurityPermissionSearchCriteria criteria);
        SecurityPermissionResultData FindBySearchCriteria(SecurityPermissionSearchCriteria criteria);
        object PrintBySearchCriteria(SecurityPermissionSearchCriteria criteria);
        SecurityPermissionResultData FindDependentsBySearchCriteria(SecurityPermissionSearchCriteria criteria);
        void Deletes(string[] keys);
    }
}
