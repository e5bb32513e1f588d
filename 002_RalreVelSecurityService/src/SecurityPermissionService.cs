/*
 * Manages security permissions and their dependent-detail rows together, through a permission
 * repository taken from the application service. A lookup by permission name builds a
 * SecurityPermissionData from the permission row plus every dependent row with the same name. The
 * paged searches build provider-specific SQL from the criteria's filter, paging and ordering, and
 * run a separate count query only when the page came back with rows. Insert and Update validate
 * and write the permission, replace its whole dependent set through
 * SaveSecurityPermissionDependents, and then re-read the result through FindByKey. Delete removes
 * the permission and every dependent sharing its name.
 */
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Authorization;
using System;
using System.Linq;

namespace RalreVel.Security.Service
{
    public class SecurityPermissionService : ISecurityPermissionService
    {
        private readonly IApplicationService service;
        /// <summary>
        /// Permission repository; the methods below reach the dependent-row repository through its
        /// GetRepository, except FindDependentBySearchCriteria, which asks the service.
        /// </summary>
        private IRepository<SecurityPermissionEntity> repository;

        public SecurityPermissionService(IApplicationService service)
        {
            this.service = service;
            repository = service.GetRepository<IRepository<SecurityPermissionEntity>>();
        }

        [PermissionOperate("SecurityPermission", Operate.Get)]
        public SecurityPermissionData FindByKey(string key)
        {
            // An empty SecurityPermissionData, not null, is returned for a null or empty key and
            // for an unknown name, so callers have to check SecurityPermission themselves.
            var result = new SecurityPermissionData();
            if (string.IsNullOrEmpty(key))
                return result;
            var row = repository.DetachedEntities.Where(x => x.PermissionName == key).FirstOrDefault();
            if (row is null)
                return result;
            result.SecurityPermission = row;
            var depRepo = repository.GetRepository<IRepository<SecurityPermissionDependentEntity>>();
            var deps = depRepo.DetachedEntities.Where(x => x.PermissionName == key).ToArray();
            // When no dependent matches, SecurityPermissionDependents keeps whatever default the
            // new SecurityPermissionData gave it.
            if (deps is not null && deps.Length > 0)
                result.SecurityPermissionDependents = deps;
            return result;
        }

        [PermissionOperate("SecurityPermission", Operate.Print)]
        public object PrintBySearchCriteria(SecurityPermissionSearchCriteria criteria)
        {
            // Export takes the same criteria type as the searches, and the entity instance is
            // picked by the database provider name in the same way.
            return new DataToExcelHelper<SecurityPermissionEntity>(service).Print(repository,
                SecurityPermissionEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
        }

        [PermissionOperate("SecurityPermission", Operate.Get)]
        public SecurityPermissionResultData FindBySearchCriteria(SecurityPermissionSearchCriteria criteria)
        {
            var result = new SecurityPermissionResultData();

            SecurityPermissionEntity[] rows = null;
            long total = 0;

            // SearchFilter
            string filter = null;
            // Without a filter the variable stays null and is passed as null to both the page
            // query and the count query.
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                // Support for consturcting a Where clause for SQL from a SearchFilter query
                filter = SearchFilter.ComposeWhereClause(criteria.Filter);
            }

            // Compose the SQL
            var entity = SecurityPermissionEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

            // Limit and page are passed through unchanged, and the orderby text is mapped to a
            // database field name by StringToDbField before it goes into the SQL.
            var sql = entity.GetSelectTopFrom(
                criteria.limit,
                criteria.page,
                criteria.orderby.StringToDbField(),
                criteria.orderbytag,
                filter);

            // Search the database
            string errorMessage = null;
            // A failing query does not throw to the caller: its message goes into ErrorMessage,
            // rows stays null, and the result carries null Permissions with Total 0.
            try
            {
                rows = repository.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            // Count the get rows
            if (rows is not null && rows.Length > 0)
            {
                // The count takes only the filter and no paging, so Total counts every matching
                // row, not just this page. It runs only when the page had rows, so a page past the
                // end reports Total 0 even when earlier pages have matches.
                sql = entity.GetSelectCountFrom(filter);
                total = Convert.ToInt64(repository.ExecuteScalar(sql));
            }

            // Limit and Page are echoed back from the criteria, not from what the query returned.
            result.Limit = criteria.limit;
            result.Page = criteria.page;
            result.Permissions = rows;
            result.Total = total;
            result.ErrorMessage = errorMessage;

            return result;
        }

        [PermissionOperate("SecurityPermission", Operate.Get)]
        public SecurityPermissionResultData FindDependentBySearchCriteria(SecurityPermissionSearchCriteria criteria)
        {
            // Same flow as FindBySearchCriteria, but for dependent rows, whose page is placed in
            // Dependents.
            var result = new SecurityPermissionResultData();

            SecurityPermissionDependentEntity[] rows = null;
            // This method takes the dependent repository straight from the service rather than
            // through the permission repository.
            var rep = service.GetRepository<IRepository<SecurityPermissionDependentEntity>>();
            long total = 0;

            // SearchFilter
            string filter = null;
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                // Support for consturcting a Where clause for SQL from a SearchFilter query
                filter = SearchFilter.ComposeWhereClause(criteria.Filter);
            }

            // The dependent entity instance is chosen by the provider name read from the
            // permission repository's context.
            var entity = SecurityPermissionDependentEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

            // Compose the SQL
            var sql = entity.GetSelectTopFrom(
                criteria.limit,
                criteria.page,
                criteria.orderby.StringToDbField(),
                criteria.orderbytag,
                filter);

            // Search the database
            string errorMessage = null;
            try
            {
                rows = rep.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            // Count the get rows
            if (rows is not null && rows.Length > 0)
            {
                sql = entity.GetSelectCountFrom(filter);
                // The page comes from rep, but the count runs through the permission repository.
                total = Convert.ToInt64(repository.ExecuteScalar(sql));
            }

            result.Limit = criteria.limit;
            result.Page = criteria.page;
            result.Dependents = rows;
            result.Total = total;
            result.ErrorMessage = errorMessage;

            return result;
        }

        [PermissionOperate("SecurityPermission", Operate.Get)]
        public SecurityPermissionResultData FindDependentsBySearchCriteria(SecurityPermissionSearchCriteria criteria)
        {
            // Same steps as FindDependentBySearchCriteria, except that the dependent repository
            // comes from the permission repository's GetRepository.
            var result = new SecurityPermissionResultData();

            SecurityPermissionDependentEntity[] rows = null;
            long total = 0;

            // SearchFilter
            string filter = null;
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                // Support for consturcting a Where clause for SQL from a SearchFilter query
                filter = SearchFilter.ComposeWhereClause(criteria.Filter);
            }

            // Compose the SQL
            var entity = SecurityPermissionDependentEntity.GetInstance(repository.GetDbContext().Database.ProviderName);

            var sql = entity.GetSelectTopFrom(
                criteria.limit,
                criteria.page,
                criteria.orderby.StringToDbField(),
                criteria.orderbytag,
                filter);

            // Search the database
            string errorMessage = null;
            var crud = repository.GetRepository<IRepository<SecurityPermissionDependentEntity>>();

            try
            {
                rows = crud.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            // Count the get rows
            if (rows is not null && rows.Length > 0)
            {
                sql = entity.GetSelectCountFrom(filter);
                total = Convert.ToInt64(repository.ExecuteScalar(sql));
            }

            result.Limit = criteria.limit;
            result.Page = criteria.page;
            result.Dependents = rows;
            result.Total = total;
            result.ErrorMessage = errorMessage;

            return result;
        }

        [PermissionOperate("SecurityPermission", Operate.Post)]
        [UnitOfWork]
        public SecurityPermissionData Insert(SecurityPermissionData data)
        {
            // The duplicate check by PermissionName comes before validation; an existing name
            // throws ValidatedException, so Insert never overwrites an existing permission.
            var row = repository.DetachedEntities.Where(x => x.PermissionName == data.SecurityPermission.PermissionName).FirstOrDefault();
            if (row is not null)
                throw new ValidatedException("记录已存在.");
            // Validation against the "security_permission" rules runs before anything is written.
            ValidateHelper.Validate(service, data.SecurityPermission, "security_permission");
            row = new SecurityPermissionEntity();
            // The incoming values are copied onto a new entity, so the object that gets inserted
            // is row and not the caller's data.SecurityPermission.
            ObjectCopyHelper.Copy(data.SecurityPermission, row);
            repository.InsertNow(row);
            // The saved row's Dependent value is stamped onto every dependent inserted; the
            // incoming entries supply only their detail name and description.
            SaveSecurityPermissionDependents(
                row.PermissionName,
                row.Dependent,
                data.SecurityPermissionDependents);
            // Re-reading returns the stored state, including the replaced dependents, rather than
            // echoing the input.
            return FindByKey(data.SecurityPermission.PermissionName);
        }

        [PermissionOperate("SecurityPermission", Operate.Put)]
        [UnitOfWork]
        public SecurityPermissionData Update(SecurityPermissionData data)
        {
            // Update requires the permission to exist already; a missing name throws
            // ValidatedException before any validation or write.
            var row = repository.DetachedEntities.Where(x => x.PermissionName == data.SecurityPermission.PermissionName).FirstOrDefault();
            if (row is null)
                throw new ValidatedException("记录不存在.");
            ValidateHelper.Validate(service, data.SecurityPermission, "security_permission");
            // Incoming values are copied over the loaded row, which is then written back with
            // UpdateNow.
            ObjectCopyHelper.Copy(data.SecurityPermission, row);
            repository.UpdateNow(row);
            // Dependents are replaced as a whole, so passing null or an empty array deletes every
            // existing dependent of this permission.
            SaveSecurityPermissionDependents(
                row.PermissionName,
                row.Dependent,
                data.SecurityPermissionDependents);
            return FindByKey(data.SecurityPermission.PermissionName);
        }

        [PermissionOperate("SecurityPermission", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            // An unknown key throws, so Deletes stops at the first missing key and leaves the rest
            // of the keys unprocessed.
            var row = repository.DetachedEntities.Where(x => x.PermissionName == key).FirstOrDefault();
            if (row is null)
                throw new ValidatedException("记录不存在.");
            repository.DeleteNow(row);
            var depRepo = repository.GetRepository<IRepository<SecurityPermissionDependentEntity>>();
            // Dependents are read here through Entities, while the lookups above use
            // DetachedEntities.
            var deps = depRepo.Entities.Where(x => x.PermissionName == key).ToArray();
            if (deps is not null && deps.Length > 0)
            {
                foreach (var dep in deps)
                    depRepo.DeleteNow(dep);
            }
        }

        [PermissionOperate("SecurityPermission", Operate.Delete)]
        [UnitOfWork]
        public void Deletes(string[] keys)
        {
            // Keys are deleted in array order, each through Delete with its own existence check.
            foreach (var key in keys)
            {
                Delete(key);
            }
        }

        /// <summary>
        /// Replace semantics: every dependent stored under the permission name is deleted first,
        /// and then each given entry is inserted.
        /// </summary>
        private void SaveSecurityPermissionDependents(
            string permissionName,
            string dependent,
            SecurityPermissionDependentEntity[] dependents)
        {
            // Delete current permission dependent data
            var depRepo = repository.GetRepository<IRepository<SecurityPermissionDependentEntity>>();
            var deps = depRepo.Entities.Where(x => x.PermissionName == permissionName).ToArray();
            if (deps is not null && deps.Length > 0)
            {
                foreach (var dep in deps)
                    depRepo.DeleteNow(dep);
            }
            // Save new permission dependent data
            if (dependents is null || dependents.Length == 0)
                return;
            foreach (var d in dependents)
            {
                // Each entry is validated just before it is inserted, so a later entry can fail
                // validation after earlier entries were already inserted.
                ValidateHelper.Validate(service, d, "security_permission_dependent");
                // PermissionName and Dependent always come from the parent permission, whatever
                // values the incoming entry holds.
                depRepo.InsertNow(new SecurityPermissionDependentEntity()
                {
                    PermissionName = permissionName,
                    Dependent = dependent,
                    DependentDetailName = d.DependentDetailName,
                    DependentDetailDescription = d.DependentDetailDescription,
                });
            }
        }
    }
}
