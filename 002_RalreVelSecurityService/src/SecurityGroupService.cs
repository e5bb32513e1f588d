/*
 * Manages security groups and the rows linked to each group by GroupName: per-permission view,
 * amend, delete and create flags, per-dependent-detail flags, and actor memberships. Reads use
 * DetachedEntities on the group repository and on view repositories obtained from it, and
 * FindByKey assembles them into one SecurityGroupData. Insert and Update write the group row, then
 * rebuild the linked rows by deleting every existing row for the group and inserting the ones
 * carried in the data, and finally reload the result through FindByKey. Delete removes the group
 * row and then every linked row with the same GroupName, and Deletes repeats that for each key.
 * Each public method carries a PermissionOperate attribute naming the SecurityGroup operation it
 * needs.
 */
using RalreVel.Core;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Authorization;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Dynamic;
using System.Linq;

namespace RalreVel.Security.Service
{
    /// <summary>
    /// 安全群组服务基类。
    /// </summary>
    public class SecurityGroupService : ISecurityGroupService
    {
        /// <summary>
        /// 服务。
        /// </summary>
        private readonly IApplicationService service;

        /// <summary>
        /// 资料层。
        /// </summary>
        private IRepository<SecurityGroupEntity> repository;

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="service"></param>
        public SecurityGroupService(IApplicationService service)
        {
            this.service = service;
            // Every other repository used in this class is obtained from this one through
            // GetRepository, so this is the only repository resolved directly from the service.
            this.repository = service.GetRepository<IRepository<SecurityGroupEntity>>();
        }

        /// <summary>
        /// 检视记录。
        /// </summary>
        /// <param name="key">安全群组代码。</param>
        /// <returns></returns>
        [PermissionOperate("SecurityGroup", Operate.View)]
        public SecurityGroupData FindByKey(string key)
        {
            // Created up front so that a null or empty key, or a key with no matching group,
            // returns an empty SecurityGroupData rather than null.
            SecurityGroupData group = new SecurityGroupData();
            if (string.IsNullOrEmpty(key))
                return group;


            var entity = this.repository.DetachedEntities.Where(x => x.GroupName == key).FirstOrDefault();
            if(entity == null)
                return group;

            group.SecurityGroup = entity;

            var vsgpRepository = this.repository.GetRepository<IRepository<SecurityGroupPermissionViewEntity>>();
            var vsgpdRepository = this.repository.GetRepository<IRepository<SecurityGroupPermissionDependentViewEntity>>();
            var vsagRepository = this.repository.GetRepository<IRepository<SecurityActorGroupViewEntity>>();
            // Permission, dependent and actor data are all read from view repositories filtered by
            // the same GroupName as the group row.
            var sgpvs = vsgpRepository.DetachedEntities.Where(x => x.GroupName == key).ToArray();
            // The permission arrays are assigned only when rows exist, so with no rows they keep
            // whatever value the SecurityGroupData constructor gave them.
            if(sgpvs != null && sgpvs.Length > 0)
                group.SecurityGroupPermissionViews = sgpvs.Select(x => new SecurityGroupPermissionViewDisplayData(x)).ToArray();

            var sgpdvs = vsgpdRepository.DetachedEntities.Where(x => x.GroupName == key).ToArray();
            if(sgpdvs != null && sgpdvs.Length > 0)
                group.SecurityGroupPermissionDependentViews = sgpdvs.Select(x => new SecurityGroupPermissionDependentViewDisplayData(x)).ToArray();

            // Unlike the two permission arrays, actor groups are always assigned, and the result
            // may be an empty array.
            group.SecurityActorGroups = vsagRepository.DetachedEntities.Where(x => x.GroupName == key).ToArray();

            return group;

        }

        /// <summary>
        /// 取得全部记录。
        /// </summary>
        /// <returns></returns>
        [PermissionOperate("SecurityGroup", Operate.View)]
        public SecurityGroupEntity[] FindAll()
        {
            // Returns every group, with no filtering or paging.
            return this.repository.DetachedEntities.ToArray();
        }

        [PermissionOperate("SecurityGroup", Operate.Print)]
        public object PrintBySearchCriteria(SecurityGroupSearchCriteria criteria)
        {
            // The entity instance is chosen by the database provider name, and the criteria are
            // handed to the export helper unchanged.
            return new DataToExcelHelper<SecurityGroupEntity>(service).Print(repository,
                SecurityGroupEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
        }

        /// <summary>
        /// 以查询条件逐页取得记录。
        /// </summary>
        /// <param name="criteria">查询条件。</param>
        /// <returns></returns>
        [PermissionOperate("SecurityGroup", Operate.View)]
        public SecurityGroupResultData FindBySearchCriteria(SecurityGroupSearchCriteria criteria)
        {
            SecurityGroupResultData rdata = new SecurityGroupResultData();

            SecurityGroupEntity[] securitygroups = null;
            long total = 0;

            string where = null;

            // With no filter entries, where stays null, and both the page query and the count
            // query cover all groups.
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                where = SearchFilter.ComposeWhereClause(criteria.Filter);
            }

            string sql;
            // One provider-specific instance builds both the page query and the count query, so
            // they share the same WHERE clause.
            SecurityGroupEntity instance = SecurityGroupEntity.GetInstance(this.repository.GetDbContext().Database.ProviderName);

            // The sort name is converted with StringToDbField before it is placed into the query,
            // and limit, page and orderbytag are passed along with it.
            sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, where);
            string errMessage = null;
            // A failed page query is not rethrown: its message goes into ErrorMessage,
            // securitygroups stays null, and Total stays 0.
            try
            {
                securitygroups = this.repository.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                errMessage = ex.Message;
            }

            // The count runs only when the page returned rows, and it counts every row that
            // matches the WHERE clause rather than just the page; with limit 20 and 45 matches,
            // Total is 45.
            if (securitygroups != null && securitygroups.Length > 0)
            {
                sql = instance.GetSelectCountFrom(where);
                total = Convert.ToInt64(this.repository.ExecuteScalar(sql));
            }

            // Limit and page are echoed back unchanged, so a request with limit 20 and page 3
            // comes back with Limit 20 and Page 3.
            rdata.Limit = criteria.limit;
            rdata.Page = criteria.page;
            rdata.Datas = securitygroups;
            rdata.Total = total;
            rdata.ErrorMessage = errMessage;

            return rdata;
        }

        /// <summary>
        /// 新增记录。
        /// </summary>
        /// <param name="data">安全群组资料。</param>
        /// <returns>回传新增或更新成功的安全群组资料。</returns>
        [PermissionOperate("SecurityGroup", Operate.Create)]
        [UnitOfWork]
        public SecurityGroupData Insert(SecurityGroupData data)
        {
            // The duplicate check runs before validation, so an existing GroupName is rejected
            // with ValidatedException even when the rest of the data would also fail validation.
            var entity = this.repository.DetachedEntities.Where(x => x.GroupName == data.SecurityGroup.GroupName).FirstOrDefault();
            if (entity != null)
            {
                throw new ValidatedException("记录已存在.");
            }

            //栏位验证改用 scheme 规则。
            service.Validate(data.SecurityGroup, "security_group");

            // A new entity receives the incoming fields through Copy, so the SecurityGroup object
            // inside data is not itself passed to InsertNow.
            entity = new SecurityGroupEntity();

            data.SecurityGroup.Copy(entity);

            this.repository.InsertNow(entity);

            // Linked rows are written after the group row. Both helpers replace rather than merge,
            // so the arrays in data define the complete set of permissions and actors.
            this.SaveSecurityGroupPermission(data);

            this.SaveSecurityActorGroup(data);

            // Reloading through FindByKey returns the stored state, including the view data for
            // the rows just written.
            return this.FindByKey(data.SecurityGroup.GroupName);
        }

        /// <summary>
        /// 储存安全群组作业权限。
        /// </summary>
        /// <param name="data">安全群组资料。</param>
        private void SaveSecurityGroupPermission(SecurityGroupData data)
        {

            var sgpRepository = repository.GetRepository<IRepository<SecurityGroupPermissionEntity>>();

            // Every existing permission row for the group is deleted first, so a null or empty
            // SecurityGroupPermissionViews leaves the group with no permission rows.
            SecurityGroupPermissionEntity[] entities = sgpRepository.Entities.Where(x => x.GroupName == data.SecurityGroup.GroupName).ToArray();

            if(entities != null && entities.Length > 0)
            {
                foreach(var e in entities)
                {
                    sgpRepository.DeleteNow(e);
                }
            }

            if(data.SecurityGroupPermissionViews != null && data.SecurityGroupPermissionViews.Length > 0)
            {
                foreach(var opv in data.SecurityGroupPermissionViews)
                {

                    // GroupName always comes from data.SecurityGroup, not from the view. Each
                    // boolean becomes a Y or N flag, so a view with IsView true and IsCreate false
                    // is stored with ViewIndc Y and CreateIndc N.
                    sgpRepository.InsertNow(new SecurityGroupPermissionEntity
                    {
                        GroupName = data.SecurityGroup.GroupName,
                        PermissionName = opv.PermissionName,
                        Dependent = opv.Dependent,
                        ViewIndc = opv.IsView ? "Y" : "N",
                        AmendIndc = opv.IsAmend ? "Y" : "N",
                        DeleteIndc = opv.IsDelete ? "Y" : "N",
                        CreateIndc = opv.IsCreate ? "Y" : "N",
                    });

                }
            }

            var sgpdRepository = repository.GetRepository<IRepository<SecurityGroupPermissionDependentEntity>>();

            // Dependent rows follow the same delete-then-insert rule and the same Y/N mapping,
            // with DependentDetailName stored in place of Dependent.
            SecurityGroupPermissionDependentEntity[] dentities = sgpdRepository.Entities.Where(x => x.GroupName == data.SecurityGroup.GroupName).ToArray();
            if (dentities != null && dentities.Length > 0)
            {
                foreach (var e in dentities)
                {
                    sgpdRepository.DeleteNow(e);
                }
            }

            if (data.SecurityGroupPermissionDependentViews != null && data.SecurityGroupPermissionDependentViews.Length > 0)
            {
                foreach (var opv in data.SecurityGroupPermissionDependentViews)
                {

                    sgpdRepository.InsertNow(new SecurityGroupPermissionDependentEntity
                    {
                        GroupName = data.SecurityGroup.GroupName,
                        PermissionName = opv.PermissionName,
                        DependentDetailName = opv.DependentDetailName,
                        ViewIndc = opv.IsView ? "Y" : "N",
                        AmendIndc = opv.IsAmend ? "Y" : "N",
                        DeleteIndc = opv.IsDelete ? "Y" : "N",
                        CreateIndc = opv.IsCreate ? "Y" : "N",
                    });

                }
            }

        }

        /// <summary>
        /// 储存安全群组的演员。
        /// </summary>
        /// <param name="data">安全群组资料。</param>
        private void SaveSecurityActorGroup(SecurityGroupData data)
        {
            var sagRepository = repository.GetRepository<IRepository<SecurityActorGroupEntity>>();

            // Actor memberships are replaced the same way. Only ActorName is taken from each
            // incoming item, and GroupName is always set to the group being saved.
            SecurityActorGroupEntity[] entities = sagRepository.Entities.Where(x => x.GroupName == data.SecurityGroup.GroupName).ToArray();

            if(entities != null  && entities.Length > 0)
            {
                foreach(var e in entities)
                {
                    sagRepository.DeleteNow(e);
                }
            }

            if(data.SecurityActorGroups != null && data.SecurityActorGroups.Length > 0)
            {
                foreach(var vsa in data.SecurityActorGroups)
                {
                    sagRepository.InsertNow(new SecurityActorGroupEntity
                    {
                        GroupName = data.SecurityGroup.GroupName,
                        ActorName = vsa.ActorName,
                    });
                }
            }
        }

        /// <summary>
        /// 修改记录。
        /// </summary>
        /// <param name="data">安全群组资料。</param>
        /// <returns>回传新增或更新成功的安全群组资料。</returns>
        [PermissionOperate("SecurityGroup", Operate.Amend)]
        [UnitOfWork]
        public SecurityGroupData Update(SecurityGroupData data)
        {

            // Update requires the group to already exist, the reverse of the check in Insert, and
            // throws ValidatedException when it does not.
            var entity = this.repository.DetachedEntities.Where(x => x.GroupName == data.SecurityGroup.GroupName).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            //栏位验证改用 scheme 规则。
            service.Validate(data.SecurityGroup, "security_group");

            // The incoming fields are copied onto the loaded entity, which is then written with
            // UpdateNow, before the linked rows are rebuilt.
            data.SecurityGroup.Copy(entity);

            this.repository.UpdateNow(entity);

            this.SaveSecurityGroupPermission(data);

            this.SaveSecurityActorGroup(data);

            return this.FindByKey(data.SecurityGroup.GroupName);
        }

        /// <summary>
        /// 删除记录。
        /// </summary>
        /// <param name="key">安全群组代码。</param>
        [PermissionOperate("SecurityGroup", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            // A missing key throws before anything is deleted.
            var entity = this.repository.DetachedEntities.Where(x => x.GroupName == key).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            // The group row is deleted first, then its permission, dependent and actor rows, all
            // matched by the same key.
            this.repository.DeleteNow(entity);

            var sgpRepository = this.repository.GetRepository<IRepository<SecurityGroupPermissionEntity>>();

            var sgpdRepository = this.repository.GetRepository<IRepository<SecurityGroupPermissionDependentEntity>>();

            // Linked rows are read through Entities, as in the save helpers, and each row is
            // deleted one at a time.
            var securitygrouppermissions = sgpRepository.Entities.Where(x => x.GroupName == key).ToArray();

            if (securitygrouppermissions != null && securitygrouppermissions.Length > 0)
            {
                foreach (var securitygrouppermission in securitygrouppermissions)
                {
                    sgpRepository.DeleteNow(securitygrouppermission);
                }
            }

            var securitygrouppermissiondependents = sgpdRepository.Entities.Where(x => x.GroupName == key).ToArray();

            if (securitygrouppermissiondependents != null && securitygrouppermissiondependents.Length > 0)
            {
                foreach (var securitygrouppermissiondependent in securitygrouppermissiondependents)
                {
                    sgpdRepository.DeleteNow(securitygrouppermissiondependent);
                }
            }


            var sagRepository = this.repository.GetRepository<IRepository<SecurityActorGroupEntity>>();

            var actorGroups = sagRepository.Entities.Where(x => x.GroupName == key).ToArray();
            if (actorGroups != null && actorGroups.Length > 0)
            {
                foreach (var actorGroup in actorGroups)
                {
                    sagRepository.DeleteNow(actorGroup);
                }
            }



        }

        /// <summary>
        /// 删除多笔记录。
        /// </summary>
        /// <param name="keys">安全群组代码阵列。</param>
        [PermissionOperate("SecurityGroup", Operate.Delete)]
        [UnitOfWork]
        public void Deletes(string[] keys)
        {
            // Keys are deleted one at a time in array order. The first key with no matching group
            // throws, and the keys after it are not processed.
            foreach (var key in keys)
            {
                this.Delete(key);
            }
        }

    }
}
