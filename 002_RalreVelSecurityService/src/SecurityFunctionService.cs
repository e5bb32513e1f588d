/*
 * Manages security function records and their links to permissions and to parent and son
 * functions. Reads return display data together with the permission name and the ordered parent
 * and son map rows. Insert and Update share one sequence: validate, copy the data onto an entity,
 * write it, replace the permission map, replace the parent maps, replace the son maps, then
 * re-read everything through FindByKey. Delete removes the function and every map row where it is
 * either parent or son. The map helpers always delete the existing rows before inserting new ones,
 * so each save replaces rather than merges.
 */
using System.Linq.Expressions;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Security.Service
{
    /// <summary>
    /// 功能服务类
    /// </summary>
    public class SecurityFunctionService(IApplicationService service) : ISecurityFunctionService
    {
        #region properties

        /// <summary>
        /// 功能库
        /// </summary>
        private IRepository<SecurityFunctionEntity> repository = service.GetRepository<IRepository<SecurityFunctionEntity>>();

        #endregion

        #region functions

        /// <summary>
        /// 根据键码查找
        /// </summary>
        /// <param name="key">功能名称</param>
        /// <returns>记录</returns>
        [PermissionOperate("SecurityFunction", Operate.Read)]
        public SecurityFunctionData FindByKey(string key)
        {
            // Callers get an empty result object rather than null when the key is empty or no
            // function matches.
            var result = new SecurityFunctionData();
            if (string.IsNullOrEmpty(key))
                return result;

            //no exists
            var dataEntity = repository.DetachedEntities.Where(x => x.FunctionName == key).FirstOrDefault();
            if (dataEntity == null)
                return result;

            // The permission name is not part of the function entity, so it is filled in
            // afterwards from the permission map table.
            result.SecurityFunction = new SecurityFunctionDisplayData(dataEntity);
            //function permission map
            var permissionFunctionMapRepository = repository.GetRepository<IRepository<SecurityPermissionFunctionMapEntity>>();
            // Only the first permission map is used; if several rows exist for this function, the
            // rest are ignored here.
            var permissionFunctionMapEntity = permissionFunctionMapRepository.Entities.Where(x => x.FunctionName == key).FirstOrDefault();
            if (permissionFunctionMapEntity != null)
                result.SecurityFunction.PermissionName = permissionFunctionMapEntity.PermissionName;

            //map
            var functionMapViewRepository = repository.GetRepository<IRepository<SecurityFunctionMapViewEntity>>();
            // Parent rows are those where this function is the son, sorted by their stored
            // Orderby.
            result.SecurityFunctionMapParents = functionMapViewRepository.DetachedEntities.Where(x => x.SonFunctionName == key).OrderBy(x => x.Orderby).ToArray();
            // Son rows are those where this function is the parent, in the same Orderby sort.
            result.SecurityFunctionMapSons = functionMapViewRepository.DetachedEntities.Where(x => x.ParentFunctionName == key).OrderBy(x => x.Orderby).ToArray();
            return result;
        }

        /// <summary>
        /// Builds the export by passing the repository, a provider-specific entity instance and the
        /// search criteria to DataToExcelHelper, and returns whatever Print produces.
        /// </summary>
        [PermissionOperate("SecurityFunction", Operate.Print)]
        public object PrintBySearchCriteria(SecurityFunctionSearchCriteria criteria)
        {
            return new DataToExcelHelper<SecurityFunctionEntity>(service).Print(repository,
                SecurityFunctionEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
        }

        /// <summary>
        /// 根据检索条件查找
        /// </summary>
        /// <param name="criteria">查询对象</param>
        /// <returns>记录列表</returns>
        [PermissionOperate("SecurityFunction", Operate.Read)]
        public SecurityFunctionResultData FindBySearchCriteria(SecurityFunctionSearchCriteria criteria)
        {
            var result = new SecurityFunctionResultData();
            SecurityFunctionEntity[] dataEntites = null;
            // Total stays 0 unless the page query returns rows, because the count query runs only
            // in that case.
            var total = 0L;
            string? where = null;

            // With no filter, where stays null and both generated queries select without a
            // condition.
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                where = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            // The instance is chosen by the database provider name, so the generated SQL text
            // matches the database in use.
            var viewEntity = SecurityFunctionEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
            // The orderby field name from the criteria is converted with StringToDbField before
            // being placed into the paging SQL along with limit, page and sort direction.
            var selectCmdtxt = viewEntity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, where);
            string? errMsg = null;
            try
            {
                dataEntites = repository.FromSql(selectCmdtxt).ToArray();
            }
            catch (Exception ex)
            {
                // Query failures are not rethrown; the message travels back in ErrorMessage and
                // the result shows no rows.
                errMsg = ex.Message;
            }
            if (dataEntites != null && dataEntites.Length > 0)
            {
                // The count uses the same where clause as the page, so Total reflects all matching
                // rows, not just this page.
                selectCmdtxt = viewEntity.GetSelectCountFrom(where);
                total = Convert.ToInt64(repository.ExecuteScalar(selectCmdtxt));
                result.SecurityFunctionDisplayDatas = dataEntites.Select(x => new SecurityFunctionDisplayData(x)).ToArray();
            }
            else
            {
                // An empty page or a failed query leaves the display list null instead of an empty
                // array.
                result.SecurityFunctionDisplayDatas = null;
            }
            result.Limit = criteria.limit;
            result.Page = criteria.page;
            result.Total = total;
            result.ErrorMessage = errMsg;
            return result;
        }

        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="data">记录</param>
        /// <returns>记录</returns>
        [PermissionOperate("SecurityFunction", Operate.Write)]
        [UnitOfWork]
        public SecurityFunctionData Insert(SecurityFunctionData data)
        {
            //有记录
            if (repository.DetachedEntities.Where(x => x.FunctionName == data.SecurityFunction.FunctionName).FirstOrDefault() != null)
            {
                // Duplicate function names are rejected before validation runs, so a duplicate is
                // reported even if the data is also invalid.
                throw new ValidatedException("记录已存在.");
            }

            Validate(data.SecurityFunction);

            // A new entity is filled by copying the matching properties of the display data onto
            // it.
            var dataEntity = new SecurityFunctionEntity();
            //data->entity
            ObjectCopyHelper.Copy(data.SecurityFunction, dataEntity);

            // The function row is written before the map helpers run, which then add permission
            // and hierarchy rows for the same name.
            repository.InsertNow(dataEntity);

            //function permission map
            SaveFunctionPermissionMap(data.SecurityFunction.FunctionName, data.SecurityFunction.PermissionName);

            //parent map work
            SaveParentMaps(dataEntity.FunctionName, data.SecurityFunctionMapParents);
            //son map work
            SaveSonMaps(dataEntity.FunctionName, data.SecurityFunctionMapSons);

            // Re-reading through FindByKey returns the stored state, including the Orderby values
            // the map helpers assigned.
            return FindByKey(data.SecurityFunction.FunctionName);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="data">记录</param>
        /// <returns>记录</returns>
        [PermissionOperate("SecurityFunction", Operate.Update)]
        [UnitOfWork]
        public SecurityFunctionData Update(SecurityFunctionData data)
        {
            //no record
            var dataEntity = repository.DetachedEntities.Where(x => x.FunctionName == data.SecurityFunction.FunctionName).FirstOrDefault();
            // Update requires an existing function with the same name; the name itself is the
            // lookup key and cannot be changed here.
            if (dataEntity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            Validate(data.SecurityFunction);

            //data->entity
            ObjectCopyHelper.Copy(data.SecurityFunction, dataEntity);

            //write database
            repository.UpdateNow(dataEntity);

            //function permission map
            SaveFunctionPermissionMap(data.SecurityFunction.FunctionName, data.SecurityFunction.PermissionName);

            //parent map work
            SaveParentMaps(dataEntity.FunctionName, data.SecurityFunctionMapParents);
            //son map work
            SaveSonMaps(dataEntity.FunctionName, data.SecurityFunctionMapSons);

            return FindByKey(data.SecurityFunction.FunctionName);
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="key">键</param>
        [PermissionOperate("SecurityFunction", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            //no record
            var dataEntity = repository.DetachedEntities.Where(x => x.FunctionName == key).FirstOrDefault();
            // A missing key throws, so Deletes stops at the first key that does not exist.
            if (dataEntity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            //database
            repository.DeleteNow(dataEntity);
            //map work
            var mapViewRepository = repository.GetRepository<IRepository<SecurityFunctionMapViewEntity>>();
            var mapRepository = repository.GetRepository<IRepository<SecurityFunctionMapEntity>>();
            // Rows where the function is either parent or son are collected, so removing a
            // function detaches it from both sides of the hierarchy.
            var maps = mapViewRepository.Entities.Where(x => x.ParentFunctionName == key || x.SonFunctionName == key).ToArray();
            if (maps != null && maps.Length > 0)
            {
                foreach (var map in maps)
                {
                    // The view rows are turned into map table entities carrying the son and parent
                    // names so they can be deleted.
                    mapRepository.DeleteNow(new SecurityFunctionMapEntity()
                    {
                        FunctionNameSon = map.SonFunctionName,
                        FunctionNameParent = map.ParentFunctionName
                    });
                }
            }
        }

        /// <summary>
        /// 删除群
        /// </summary>
        /// <param name="keys">键群</param>
        [PermissionOperate("SecurityFunction", Operate.Delete)]
        [UnitOfWork]
        public void Deletes(string[] keys)
        {
            foreach (var key in keys)
            {
                // Each key goes through the full single Delete, including its map cleanup.
                Delete(key);
            }
        }

        /// <summary>
        /// 根功能名称或页面名称查找功能
        /// </summary>
        /// <param name="functionName">功能名称或页面名称</param>
        /// <returns>功能</returns>
        [AllowAnonymous]
        public SecurityFunctionEntity? FindByFunctionName(string functionName)
        {
            // The argument is matched against either the function name or the page name, and the
            // first match is returned.
            return repository.DetachedEntities.Where(x => x.FunctionName == functionName || x.PageName == functionName).FirstOrDefault();
        }

        /// <summary>
        /// 查找登录菜单
        /// </summary>
        /// <returns>功能列表</returns>
        [AllowAnonymous]
        public SecurityFunctionDisplayData[] FindMenus()
        {
            // Menu candidates are functions flagged "Y" that also have a non-empty page URL.
            var functions = repository.DetachedEntities.Where(x => x.FunctionIndc == "Y" && x.PageUrl != null && x.PageUrl.Length > 0).ToArray();
            var functionPermissions = service.GetRepository<IRepository<SecurityPermissionFunctionMapEntity>>().DetachedEntities.ToArray();

            // This is an inner join: functions without a permission map are left out, and a
            // function mapped to several permissions appears once per permission.
            var joins = functions.Join(functionPermissions, e => e.FunctionName, p => p.FunctionName, (e, p) =>
            {
                return new SecurityFunctionDisplayData(e)
                {
                    PermissionName = p.PermissionName
                };
            });

            return [.. joins];
        }
        #endregion

        #region tools

        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="securityFunctionDto">数据传输对象</param>
        private void Validate(SecurityFunctionDisplayData securityFunctionDto)
        {
            // Validation rules come from the schema rows stored for the security_function table,
            // resolved from the service provider at call time.
            var viewMetaService = service.ServiceProvider.GetRequiredService<ISysTableSchemaViewService>();
            var sysSchemas = viewMetaService.FindByTableName("security_function");

            ValidateHelper.ValidateString(securityFunctionDto, sysSchemas.ToArray());
        }

        /// <summary>
        /// 保存级联功能权限
        /// </summary>
        /// <param name="functionName">功能名称</param>
        /// <param name="permissionName">权限名称，null为删除</param>
        private void SaveFunctionPermissionMap(string functionName, string? permissionName)
        {
            var mapRepo = repository.GetRepository<IRepository<SecurityPermissionFunctionMapEntity>>();
            //delete existed
            var existedMaps = mapRepo.Entities.Where(x => x.FunctionName == functionName).ToArray();
            // All current permission maps for the function are deleted first, so a save never
            // leaves an old and a new permission side by side.
            if (existedMaps != null && existedMaps.Length > 0)
            {
                foreach (var existedMap in existedMaps)
                {
                    mapRepo.DeleteNow(existedMap);
                }
            }
            //create new
            if (string.IsNullOrEmpty(permissionName))
                return;

            var mapEntity = new SecurityPermissionFunctionMapEntity();
            mapEntity.FunctionName = functionName;
            mapEntity.PermissionName = permissionName;

            mapRepo.InsertNow(mapEntity);
        }

        /// <summary>
        /// 保存级联关系Parent->Function
        /// </summary>
        /// <param name="functionName">功能名称</param>
        /// <param name="maps">父功能映射</param>
        private void SaveParentMaps(string functionName, SecurityFunctionMapViewEntity[]? maps)
        {
            var mapViewRepository = repository.GetRepository<IRepository<SecurityFunctionMapViewEntity>>();
            var mapRepository = repository.GetRepository<IRepository<SecurityFunctionMapEntity>>();
            //parent map work
            //remove existed first
            var existedMaps = mapViewRepository.Entities.Where(x => x.SonFunctionName == functionName).ToArray();
            // When the son had exactly one parent link before, its Orderby is kept in orderby and
            // reused for the new links; with zero or several old links it stays 0.
            var orderby = 0;
            if (existedMaps != null && existedMaps.Length > 0)
            {
                if (existedMaps.Length == 1)
                    orderby = existedMaps[0].Orderby;
                foreach (var map in existedMaps)
                {
                    mapRepository.DeleteNow(new SecurityFunctionMapEntity()
                    {
                        FunctionNameSon = map.SonFunctionName,
                        FunctionNameParent = map.ParentFunctionName
                    });
                }
            }
            //no maps
            if (maps == null || maps.Length == 0)
                return;

            // maxOrderby is declared outside the loop, so a parent with no existing children keeps
            // the value left by the previous pass, starting at 0.
            var maxOrderby = 0;
            //add new entities
            foreach (var map in maps)
            {
                //has existed parent function
                var parentMaps = mapViewRepository.Entities.Where(x => x.ParentFunctionName == map.ParentFunctionName).ToArray();
                // For a parent whose children have Orderby 1 and 4, maxOrderby becomes 4 and the
                // new link gets 5, unless an Orderby was kept from the single old link.
                if (parentMaps != null && parentMaps.Count() > 0)
                    maxOrderby = parentMaps.Max(x => x.Orderby);

                mapRepository.InsertNow(new SecurityFunctionMapEntity()
                {
                    FunctionNameSon = functionName,
                    FunctionNameParent = map.ParentFunctionName,
                    Orderby = orderby > 0 ? orderby : (parentMaps == null ? 1 : maxOrderby + 1)
                });
            }
        }

        /// <summary>
        /// 保存级联关系Function->Son
        /// </summary>
        /// <param name="functionName">功能名称</param>
        /// <param name="maps">子功能映射</param>
        private void SaveSonMaps(string functionName, SecurityFunctionMapViewEntity[]? maps)
        {
            var mapViewRepository = repository.GetRepository<IRepository<SecurityFunctionMapViewEntity>>();
            var mapRepository = repository.GetRepository<IRepository<SecurityFunctionMapEntity>>();
            //son map work
            //remove existed first
            var existedMaps = mapViewRepository.Entities.Where(x => x.ParentFunctionName == functionName).ToArray();
            // Every current son link of this function is removed before the new list is written.
            if (existedMaps != null && existedMaps.Length > 0)
            {
                foreach (var map in existedMaps)
                {
                    mapRepository.DeleteNow(new SecurityFunctionMapEntity()
                    {
                        FunctionNameSon = map.SonFunctionName,
                        FunctionNameParent = map.ParentFunctionName
                    });
                }
            }
            //no maps
            if (maps == null || maps.Length == 0)
                return;

            // Son links are renumbered from 1 in the order of their incoming Orderby, so gaps are
            // closed: incoming orders 10, 2 and 7 are stored as 3, 1 and 2.
            var orderby = 1;
            //add new entities
            foreach (var map in maps.OrderBy(x => x.Orderby).ToArray())
            {
                mapRepository.InsertNow(new SecurityFunctionMapEntity()
                {
                    FunctionNameSon = map.SonFunctionName,
                    FunctionNameParent = functionName,
                    Orderby = orderby++
                });
            }
        }
        #endregion
    }
}
