/*
 * Search result with permission entities in Permissions and dependent-permission entities in
 * Dependents, returned alongside the search-criteria fields.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityPermissionResultData : SearchCriteriaResultData
    {
        public SecurityPermissionEntity[] Permissions { get; set; }

        public SecurityPermissionDependentEntity[] Dependents { get; set; }
    }
}
