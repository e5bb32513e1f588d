/*
 * Carries group name strings together with arrays of group-permission, dependent-permission and
 * permission-function-map view entities.
 */
using RalreVel.Core.Authorization;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Data
{
    [TypeScript]
    public class SecurityUserPermissionInfo
    {

        public string[] UserGroups { get; set; }

        public SecurityGroupPermissionViewEntity[] Permissions { get; set; }
        public SecurityGroupPermissionDependentViewEntity[] PermissionDependents { get; set; }

        public SecurityPermissionFunctionMapViewEntity[] PermissionFunctionMaps { get; set; }
    }
}
