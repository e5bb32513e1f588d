/*
 * Works out what the user reported by the service's UserId may do. It chains repository queries
 * from user to actors, from actors to groups, and from groups to permission, dependent and
 * function-map views. GetUserPermissionInfo gathers all of these into one object. Each Can check
 * first returns false when UserId is null or empty, then rebuilds that object in full and tests
 * one row or flag. No results are cached between calls.
 */
using System;
using System.Linq;

using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;

namespace RalreVel.Security.Service.Authorization {
    public class PermissionContext {
        /// <summary>
        /// UserId is read again on every call, so results follow whichever user the service reports
        /// at that moment.
        /// </summary>
        private readonly IApplicationService service;

        public PermissionContext(IApplicationService service) {
            this.service = service;
        }

        /// <summary>
        /// This returns null, not an empty array, both when there is no user and when no group rows
        /// match. Group names can repeat: if two of the user's actors both belong to group G, G is
        /// listed twice.
        /// </summary>
        public string[] GetAllGroups() {
            if (String.IsNullOrEmpty(this.service.UserId)) return null;

            // Nothing runs here; the query is embedded in the group query below as a subquery.
            var userActors = this.service
                .GetRepository<IRepository<SecurityUserActorEntity>>()
                .DetachedEntities
                .Where(x => x.UserName == this.service.UserId);

            // with the ActorGroup
            var userGroups = this.service
                .GetRepository<IRepository<SecurityActorGroupEntity>>()
                .DetachedEntities
                .Where(x => userActors.Select(u => u.ActorName).Contains(x.ActorName));

            // Any and then Select each run the query, so the database is hit twice when groups
            // exist.
            if (!userGroups.Any()) {
                return null;
            } else {
                return userGroups.Select(x => x.GroupName).ToArray();
            }
        }

        /// <summary>
        /// This does not check UserId itself; the Can methods do that before calling it. When
        /// nothing matches, the arrays come back empty rather than null.
        /// </summary>
        public SecurityUserPermissionInfo GetUserPermissionInfo() {
            SecurityUserPermissionInfo userInfo = new SecurityUserPermissionInfo();
            
            //with the ActorUser
            var userActors = this.service
                .GetRepository<IRepository<SecurityUserActorEntity>>()
                .DetachedEntities
                .Where(x => x.UserName == this.service.UserId);

            //with the ActorGroup
            SecurityActorGroupEntity[] userGroups = this.service
                .GetRepository<IRepository<SecurityActorGroupEntity>>()
                .DetachedEntities
                .Where(x => userActors.Select(u => u.ActorName).Contains(x.ActorName))
                .ToArray();

            // userGroups is turned into an array above because the joins below use it as an
            // in-memory sequence.
            userInfo.UserGroups = userGroups.Select(x => x.GroupName).ToArray();

            //with the GroupPermission
            userInfo.Permissions = this.service
                .GetRepository<IRepository<SecurityGroupPermissionViewEntity>>()
                .DetachedEntities
                .AsEnumerable()
                .Join(userGroups, p => p.GroupName, g => g.GroupName, (p, g) => p)
                .ToArray();

            //with the GroupPermissionDependent
            userInfo.PermissionDependents = this.service
                .GetRepository<IRepository<SecurityGroupPermissionDependentViewEntity>>()
                .DetachedEntities
                .AsEnumerable()
                .Join(userGroups, p => p.GroupName, g => g.GroupName, (p, g) => p)
                .ToArray();

            //with the GroupFunction
            userInfo.PermissionFunctionMaps = this.service
                .GetRepository<IRepository<SecurityPermissionFunctionMapViewEntity>>()
                .DetachedEntities
                .AsEnumerable()
                .Join(userInfo.Permissions, m => m.PermissionName, p => p.PermissionName, (m, p) => m)
                .ToArray();

            return userInfo;
        }

        /// <summary>
        /// This is true when any permission row with this name exists, whatever its View, Create,
        /// Amend or Delete flags say.
        /// </summary>
        public bool CanNone(string permission) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.Permissions?.Any(x => x.PermissionName == permission) ?? false;
        }

        public bool CanView(string permission) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            // Flags grant access only when they are exactly "Y"; a lowercase "y", null or any
            // other value counts as not granted.
            return info.Permissions?.Any(x => x.PermissionName == permission && x.ViewIndc == "Y") ?? false;
        }

        public bool CanCreate(string permission) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.Permissions?.Any(x => x.PermissionName == permission && x.CreateIndc == "Y") ?? false;
        }

        public bool CanAmend(string permission) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.Permissions?.Any(x => x.PermissionName == permission && x.AmendIndc == "Y") ?? false;
        }

        public bool CanDelete(string permission) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.Permissions?.Any(x => x.PermissionName == permission && x.DeleteIndc == "Y") ?? false;
        }

        /// <summary>
        /// The two-argument checks read PermissionDependents, and a row must match both the
        /// permission name and DependentDetailName.
        /// </summary>
        public bool CanNone(string permission, string dependent) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.PermissionDependents?.Any(x => x.PermissionName == permission && x.DependentDetailName == dependent) ?? false;
        }

        public bool CanView(string permission, string dependent) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.PermissionDependents?.Any(x => x.PermissionName == permission && x.DependentDetailName == dependent && x.ViewIndc == "Y") ?? false;
        }

        public bool CanCreate(string permission, string dependent) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.PermissionDependents?.Any(x => x.PermissionName == permission && x.DependentDetailName == dependent && x.CreateIndc == "Y") ?? false;
        }

        public bool CanAmend(string permission, string dependent) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.PermissionDependents?.Any(x => x.PermissionName == permission && x.DependentDetailName == dependent && x.AmendIndc == "Y") ?? false;
        }

        /// <summary>
        /// Like every Can method, this repeats the full set of queries for a single answer, so
        /// checking several actions costs one full rebuild each.
        /// </summary>
        public bool CanDelete(string permission, string dependent) {
            if (String.IsNullOrEmpty(this.service.UserId)) return false;

            var info = this.GetUserPermissionInfo();

            return info.PermissionDependents?.Any(x => x.PermissionName == permission && x.DependentDetailName == dependent && x.DeleteIndc == "Y") ?? false;
        }
    }
}
