/*
 * Manages security user records: lookup, paged search, export, create, update, soft delete and the
 * signed-in user's menu tree. Every query and write goes through one user repository taken from
 * the application service in the constructor, and other tables are reached through repositories
 * derived from it or from the service. Visibility is limited by the "CanSeeAllUser" view
 * permission: without it, callers only see their own row. Insert and Update write the user row
 * first, then replace its actor rows, and then re-read the result through FindByKey. The menu
 * builder walks the function hierarchy upward from each permitted function and gives every node a
 * numeric sort key.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Service.Authorization;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using RalreVel.Core.DatabaseAccessor;

namespace RalreVel.Security.Service
{
    /// <summary>
    /// 用户验证服务
    /// </summary>
    public class SecurityUserService : ISecurityUserService
    {
        private readonly IApplicationService service;
        private readonly IHttpContextAccessor httpContextAccessor;
        /// <summary>
        /// Resolved once in the constructor; every method here uses this instance, and
        /// SaveSecurityUserActor obtains the actor repository from it.
        /// </summary>
        private IRepository<SecurityUserEntity> repository;

        /// <summary>
        /// 初始化构造实现。
        /// </summary>
        public SecurityUserService(IApplicationService service, IHttpContextAccessor httpContextAccessor)
        {
            this.service = service;
            this.httpContextAccessor = httpContextAccessor;
            this.repository = service.GetRepository<IRepository<SecurityUserEntity>>();
        }
        /// <summary>
        /// 通过工号获取用户对象
        /// </summary>
        [PermissionOperate("SecurityUser", Operate.Query)]
        public SecurityUserEntity FindByStaffId(string staffid)
        {
            // Matches the staff id against UserName, so this returns the same row FindByKey would,
            // or null when there is no match.
            return this.repository.DetachedEntities.Where(x => x.UserName == staffid).FirstOrDefault();
        }

        /// <summary>
        /// 通过主键查询。
        /// </summary>
        [PermissionOperate("SecurityUser", Operate.Query)]
        public SecurityUserData FindByKey(string key)
        {
            SecurityUserData securityUserData = new SecurityUserData();
            // Each early return below yields an object whose SecurityUser is left unset, so
            // callers cannot tell "not found" from "not allowed".
            if (string.IsNullOrEmpty(key)) return securityUserData;

            var securityUser = this.repository.DetachedEntities.Where(x => x.UserName == key).FirstOrDefault();
            if (securityUser == null) return securityUserData;

            var username = service.UserId;
            var context = new PermissionContext(service);
            // A caller may always read their own record; any other user needs the "CanSeeAllUser"
            // view permission.
            if (securityUser.UserName != username && !context.CanView("CanSeeAllUser"))
            {
                return securityUserData;
            }
            securityUserData.SecurityUser = new SecurityUserDisplayData(securityUser);

            var repositoryUserActorView = this.repository.GetRepository<IRepository<SecurityUserActorViewEntity>>();
            // Actor rows come from the view repository, keyed by the same UserName as the user
            // row.
            securityUserData.SecurityUserActors = repositoryUserActorView.DetachedEntities.Where(x => x.UserName == key).ToArray();

            return securityUserData;
        }

        /// <summary>
        /// 查询全部。
        /// </summary>
        [PermissionOperate("SecurityUser", Operate.Query)]
        public SecurityUserEntity[] FindAll()
        {
            var context = new PermissionContext(service);
            if (!context.CanView("CanSeeAllUser"))
            {
                var username = service.UserId;
                // Without the permission the result holds at most the caller's own row, or is
                // empty when the caller has no row.
                return this.repository.DetachedEntities.Where(x => x.UserName == username).ToArray();
            }
            return this.repository.DetachedEntities.ToArray();
        }


        /// <summary>
        /// Export counterpart of FindBySearchCriteria: it passes the repository and a
        /// provider-specific entity instance, so the SQL dialect follows the database provider in
        /// use.
        /// </summary>
        [PermissionOperate("SecurityUser", Operate.Print)]
        public object PrintBySearchCriteria(SecurityUserSearchCriteria criteria)
        {
            return new DataToExcelHelper<SecurityUserEntity>(service).Print(repository,
                SecurityUserEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
        }

        /// <summary>
        /// 通过查询条件取视图结果集。
        /// </summary>
        [PermissionOperate("SecurityUser", Operate.Query)]
        public SecurityUserResultData FindBySearchCriteria(SecurityUserSearchCriteria criteria)
        {
            SecurityUserResultData resultData = new SecurityUserResultData();
            SecurityUserEntity[] datas = null;
            long total = 0;
            string whereClause = null;

            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                // The filter is turned into a raw where clause that is shared by the page query
                // and the count query, so both see the same rows.
                whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            // The instance is chosen by provider name because the paging SQL it builds differs by
            // database.
            var entity = SecurityUserEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

            string sqlText = entity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
            string errorMessage = null;
            try
            {
                // A failing query does not throw to the caller; its message goes into
                // ErrorMessage, and Datas stays null.
                datas = repository.FromSql(sqlText).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            // The count query runs only when the page returned rows, so an empty page or a failed
            // query reports Total 0 even if matching rows exist on earlier pages.
            if (datas != null && datas.Length > 0)
            {
                sqlText = entity.GetSelectCountFrom(whereClause);
                total = Convert.ToInt64(repository.ExecuteScalar(sqlText));
            }
            resultData.Limit = criteria.limit;
            resultData.Page = criteria.page;
            resultData.Datas = datas;
            resultData.Total = total;
            resultData.ErrorMessage = errorMessage;
            return resultData;
        }

        /// <summary>
        /// 增加。
        /// </summary>
        [UnitOfWork]
        [PermissionOperate("SecurityUser", Operate.Create)]
        public SecurityUserData Insert(SecurityUserData data)
        {
            // UserName acts as the key; a second insert with the same name is rejected before
            // validation runs.
            var entity = repository.DetachedEntities.Where(x => x.UserName == data.SecurityUser.UserName).FirstOrDefault();
            if (entity != null)
            {
                throw new ValidatedException("记录已存在.");
            }
            ValidateHelper.Validate(service, data.SecurityUser, "security_user");

            entity = new SecurityUserEntity();
            ObjectCopyHelper.Copy(data.SecurityUser, entity);
            // The password is set only when OrgUserPassword is non-empty, and then holds the
            // GetMd5 result rather than the plain text.
            if (!string.IsNullOrEmpty(data.SecurityUser.OrgUserPassword)) entity.UserPassword = data.SecurityUser.OrgUserPassword.GetMd5();
            // New users always start valid ("Y"); Delete later flips this flag to "N" instead of
            // removing the row.
            entity.UserIsValidIndc = "Y";
            repository.InsertNow(entity);
            SaveSecurityUserActor(data);
            // The returned data goes through FindByKey's visibility check, so a caller without
            // "CanSeeAllUser" who creates another user gets back an empty result.
            return FindByKey(data.SecurityUser.UserName);
        }

        /// <summary>
        /// 更新。
        /// </summary>
        [UnitOfWork]
        [PermissionOperate("SecurityUser", Operate.Modify)]
        public SecurityUserData Update(SecurityUserData data)
        {
            var entity = repository.DetachedEntities.Where(x => x.UserName == data.SecurityUser.UserName).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }
            ValidateHelper.Validate(service, data.SecurityUser, "security_user");
            // The copy lands on the loaded row, so fields it does not set keep their stored
            // values.
            ObjectCopyHelper.Copy(data.SecurityUser, entity);
            // A blank OrgUserPassword leaves the password as it was after the copy, which lets an
            // update skip the password.
            if (!string.IsNullOrEmpty(data.SecurityUser.OrgUserPassword))
            {
                entity.UserPassword = data.SecurityUser.OrgUserPassword.GetMd5();
            }

            repository.UpdateNow(entity);

            // Actor rows are always rebuilt, even when only user fields changed; passing no actors
            // clears them all.
            SaveSecurityUserActor(data);
            return FindByKey(data.SecurityUser.UserName);
        }

        /// <summary>
        /// 保存Actor数据
        /// </summary>
        /// <param name="data"></param>
        private void SaveSecurityUserActor(SecurityUserData data)
        {
            // Full replace: every existing actor row for the user is deleted, then one row is
            // inserted for each actor passed in. Tracked Entities are used because the rows are
            // deleted.
            var 用户角色Repository = repository.GetRepository<IRepository<SecurityUserActorEntity>>();
            var 用户角色s = 用户角色Repository.Entities.Where(x => x.UserName == data.SecurityUser.UserName).ToArray();
            if (用户角色s != null && 用户角色s.Length > 0)
            {
                foreach (var item in 用户角色s)
                {
                    用户角色Repository.DeleteNow(item);
                }
            }
            // A null or empty actor list leaves the user with no actors. A repeated ActorName in
            // the input is inserted twice.
            if (data.SecurityUserActors != null && data.SecurityUserActors.Length > 0)
            {
                foreach (var item in data.SecurityUserActors)
                {
                    用户角色Repository.InsertNow(new SecurityUserActorEntity()
                    {
                        UserName = data.SecurityUser.UserName,
                        ActorName = item.ActorName
                    });
                }
            }
        }

        /// <summary>
        /// 通过主键删除数据
        /// </summary>
        [UnitOfWork]
        [PermissionOperate("SecurityUser", Operate.Delete)]
        public void Delete(string key)
        {
            SecurityUserEntity entity = repository.DetachedEntities.Where(x => x.UserName == key).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }
            // Soft delete: the row stays in the table with its flag set to "N".
            entity.UserIsValidIndc = "N";
            repository.UpdateNow(entity);
        }

        /// <summary>
        /// 批删除。
        /// </summary>
        [UnitOfWork]
        [PermissionOperate("SecurityUser", Operate.Delete)]
        public void Deletes(string[] keys)
        {
            // A null array throws on enumeration. The first key with no record throws and stops
            // the loop, so later keys are not processed.
            foreach (var key in keys)
            {
                Delete(key);
            }
        }

        /// <summary>
        /// 登录用户菜单
        /// </summary>
        [AllowAnonymous]
        public SecurityFunctionResultData FindMenuByUsername()
        {
            var username = this.service.UserId;
            if (string.IsNullOrEmpty(username)) return null;
            SecurityFunctionResultData resultData = new SecurityFunctionResultData();
            // These queries are composed but not run until ToArray: user → actors → groups →
            // permissions → function map → functions.
            var userActors = this.service.GetRepository<IRepository<SecurityUserActorEntity>>().DetachedEntities.Where(x => x.UserName == username);
            var actorGroups = this.service.GetRepository<IRepository<SecurityActorGroupEntity>>().DetachedEntities.Where(x => userActors.Select(x => x.ActorName).Contains(x.ActorName));
            var groupPermissions = this.service.GetRepository<IRepository<SecurityGroupPermissionEntity>>().DetachedEntities.Where(x => actorGroups.Select(x => x.GroupName).Contains(x.GroupName));
            var pfMaps = this.service.GetRepository<IRepository<SecurityPermissionFunctionMapEntity>>().DetachedEntities.Where(x => groupPermissions.Select(x => x.PermissionName).Contains(x.PermissionName));
            var securityFunctions = this.service.GetRepository<IRepository<SecurityFunctionEntity>>().DetachedEntities.Where(x => pfMaps.Select(x => x.FunctionName).Contains(x.FunctionName)).ToArray();
            // No permitted functions, or an empty function map table, yields null rather than an
            // empty result.
            if (securityFunctions == null || securityFunctions.Length == 0) return null;
            var sfMaps = this.service.GetRepository<IRepository<SecurityFunctionMapEntity>>().DetachedEntities.ToArray();
            // The full function table is loaded so that ancestors the user has no direct
            // permission for can still be added as menu parents.
            var allSecurityFunctions = this.service.GetRepository<IRepository<SecurityFunctionEntity>>().DetachedEntities.ToArray();
            if (sfMaps == null || sfMaps.Length == 0) return null;
            List<SecurityFunctionDisplayData> datas = new List<SecurityFunctionDisplayData>();
            List<SecurityFunctionMapEntity> maps = new List<SecurityFunctionMapEntity>();
            foreach (var security in securityFunctions)
            {
                // Each permitted function pulls in its whole ancestor chain; shared ancestors are
                // added only once because of the name check in PackSecurityFunction.
                PackSecurityFunction(datas, maps, security, allSecurityFunctions, sfMaps);
            }
            resultData.SecurityFunctionMaps = maps.ToArray();
            resultData.SecurityFunctionDisplayDatas = datas.OrderBy(x => x.Orderby).ToArray();
            return resultData;
        }

        /// <summary>
        /// Builds a sort key from the parent links above functionName. Recursion goes at most one
        /// level: the recursive call passes level 1, and the callee returns at once, either at the
        /// level check or from the no-parent branch. Example: for a parent P with no parents of its
        /// own and base 3, the result is 3 × 1000000 = 3000000.
        /// </summary>
        private int GetOrderBy(string functionName, ref int level, SecurityFunctionEntity[] securityFunctions, SecurityFunctionMapEntity[] securityFunctionMaps, int baseOrderBy)
        {
            var parents = securityFunctionMaps.Where(x => x.FunctionNameSon == functionName).ToArray();
            int result = 0;
            if (parents != null && parents.Length > 0)
            {
                // Reached only from the recursive call. Example: a grandparent link with Orderby 5
                // and base 203 gives 5 × 10000 + 203 = 50203.
                if (level > 0) return parents.FirstOrDefault().Orderby * 10000 + baseOrderBy;
                result = baseOrderBy * 100;
            }
            else
            {
                return baseOrderBy * 1000000;
            }
            foreach (var parent in parents)
            {
                // Level is reset for each parent link, and result is overwritten on each pass, so
                // the last link that is not skipped decides the key.
                level = 0;
                var security = securityFunctions.Where(x => x.FunctionName == parent.FunctionNameParent).FirstOrDefault();
                // A missing ancestor or one named "BOOTUP" is not recursed into, which leaves
                // level at 0 for the adjustment below.
                if (security == null || security.FunctionName == "BOOTUP")
                {
                    continue;
                }
                level++;
                result = GetOrderBy(security.FunctionName, ref level, securityFunctions, securityFunctionMaps, parents.FirstOrDefault().Orderby * 100 + baseOrderBy);
            }
            // Applies only when no ancestor was followed. Example: a parent link with Orderby 2
            // into a skipped "BOOTUP" node, with base 3, gives result 300, then 2 × 10000 + 300 =
            // 20300.
            if (level == 0) result = parents.FirstOrDefault().Orderby * 10000 + result;
            return result;
        }

        private void PackSecurityFunction(List<SecurityFunctionDisplayData> displayDatas, List<SecurityFunctionMapEntity> maps,
            SecurityFunctionEntity securityFunction, SecurityFunctionEntity[] securityFunctions, SecurityFunctionMapEntity[] securityFunctionMaps)
        {
            // The name check stops duplicates, and it also ends cycles, because this node's
            // entries are added before the recursion into its parents.
            if (!displayDatas.Select(x => x.FunctionName).Contains(securityFunction.FunctionName))
            {
                var parents = securityFunctionMaps.Where(x => x.FunctionNameSon == securityFunction.FunctionName).ToArray();
                int orderby = 0;
                if (parents != null && parents.Length > 0)
                {
                    foreach (var parent in parents)
                    {
                        int level = 0;
                        orderby = GetOrderBy(parent.FunctionNameParent, ref level, securityFunctions, securityFunctionMaps, parent.Orderby);
                        // One display entry is added per parent link, so a function under two
                        // parents appears twice, each with its own parent name and sort key.
                        displayDatas.Add(new SecurityFunctionDisplayData(securityFunction) { Orderby = orderby, FunctionNameParent = parent.FunctionNameParent });
                    }
                }
                else
                {
                    // Top-level functions get 1000000, the same value the no-parent branch of
                    // GetOrderBy gives for base 1.
                    orderby = 1000000;
                    displayDatas.Add(new SecurityFunctionDisplayData(securityFunction) { Orderby = orderby });
                }
                foreach (var parent in parents)
                {
                    var entity = securityFunctions.Where(x => x.FunctionName == parent.FunctionNameParent).FirstOrDefault();
                    // A link whose parent is not in the function table still produced a display
                    // entry above, but its map row is not collected and it is not walked further.
                    if (entity == null)
                    {
                        continue;
                    }
                    maps.Add(parent);
                    PackSecurityFunction(displayDatas, maps, entity, securityFunctions, securityFunctionMaps);
                }
            }
        }

        /// <summary>
        /// 更新当前用户的道式名
        /// </summary>
        /// <param name="localName"></param>
        [AllowAnonymous]
        public void UpdateLocalName(string localName)
        {
            // The lookup uses the caller's UserId and only valid ("Y") users, so an anonymous
            // caller or a soft-deleted user gets the "user does not exist" exception.
            var entity = repository.DetachedEntities.Where(x => x.UserName == service.UserId && x.UserIsValidIndc == "Y").FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("用户不存在.");
            }
            entity.UserLocalName = localName;
            repository.UpdateNow(entity);
        }
    }
}
