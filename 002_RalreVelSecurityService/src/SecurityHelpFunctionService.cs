/*
 * Maintains help content for screens: help functions with their ordered steps and linked
 * function-features, plus feature groups with their ordered features. All five tables are reached
 * through repositories derived from the one obtained from the application service. Reads return
 * arrays taken from DetachedEntities wrapped in data objects. The two search methods build
 * provider-specific paging SQL and report a failed page query in ErrorMessage. Saves are upserts
 * keyed by a natural code (FunctionName or GroupCode): the parent row is inserted or updated in
 * place, its children are deleted and the submitted ones inserted with renumbered order fields,
 * and the saved state is read back.
 */
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Utility;

using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

using System;
using System.Linq;

namespace RalreVel.Security.Service
{
    /// <summary>
    /// 功能帮助服务
    /// </summary>
    public class SecurityHelpFunctionService : ISecurityHelpFunctionService
    {
        /// <summary>
        /// 应用服务接口
        /// </summary>
        private readonly IApplicationService service;

        /// <summary>
        /// 代码仓库
        /// </summary>
        private IRepository<SecurityHelpFunctionEntity> repository;

        /// <summary>
        /// 功能帮助服务的构造器
        /// </summary>
        /// <param name="service">应用服务实体对象</param>
        public SecurityHelpFunctionService(IApplicationService service)
        {
            this.service = service;
            // The help-function repository is resolved once here; the step, feature, group and
            // function-feature repositories are fetched from it through GetRepository inside each
            // method.
            repository = service.GetRepository<IRepository<SecurityHelpFunctionEntity>>();
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="key">查询条件</param>
        /// <returns>查询信息</returns>
        [PermissionOperate("SecurityHelpFunction", Operate.View)]
        public SecurityHelpFunctionData FindByKey(string key)
        {
            // The key is matched against FunctionName, not HelpFunctionId, so this behaves exactly
            // like FindByFunctionName, including an empty data object for a null, empty or unknown
            // key.
            return FindByFunctionName(key);
        }

        /// <summary>
        /// 功能帮助信息查询
        /// </summary>
        /// <returns>查询信息</returns>
        [AllowAnonymous]
        public SecurityHelpFunctionData FindAll()
        {
            // Open to anonymous callers; loads every row of all five help tables with no
            // filtering, so the caller gets the whole help model at once and must relate steps,
            // function-features and features itself by their ids and names.
            IRepository<SecurityHelpFeatureEntity> repositoryFeature = repository.GetRepository<IRepository<SecurityHelpFeatureEntity>>();
            IRepository<SecurityHelpFeatureGroupEntity> repositoryFeatureGroup = repository.GetRepository<IRepository<SecurityHelpFeatureGroupEntity>>();
            IRepository<SecurityHelpFunctionFeatureEntity> repositoryFunctionFeature = repository.GetRepository<IRepository<SecurityHelpFunctionFeatureEntity>>();
            IRepository<SecurityHelpStepEntity> repositorySteps = repository.GetRepository<IRepository<SecurityHelpStepEntity>>();
            SecurityHelpFunctionData data = new SecurityHelpFunctionData();
            data.SecurityHelpFunctions = repository.DetachedEntities.ToArray();
            data.SecurityHelpFeatures = repositoryFeature.DetachedEntities.ToArray();
            data.SecurityHelpFunctionFeatures = repositoryFunctionFeature.DetachedEntities.ToArray();
            data.SecurityHelpFeatureGroups = repositoryFeatureGroup.DetachedEntities.ToArray();
            data.SecurityHelpSteps = repositorySteps.DetachedEntities.ToArray();
            return data;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="criteria">查询条件</param>
        /// <returns>查询结果</returns>
        [PermissionOperate("SecurityHelpFunction", Operate.View)]
        public SecurityHelpFunctionResultData FindBySearchCriteria(SecurityHelpFunctionSearchCriteria criteria)
        {
            SecurityHelpFunctionResultData result = new SecurityHelpFunctionResultData();
            SecurityHelpFunctionEntity[] datas = null;
            long total = 0;
            string whereClause = null;
            // A where clause is composed only when at least one filter entry exists; otherwise
            // null is passed on and the generated SQL selects without a filter.
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            // The entity instance is chosen by the database provider name so that the paging and
            // count SQL match the dialect of the current connection.
            SecurityHelpFunctionEntity instance = SecurityHelpFunctionEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
            // orderby is turned into a column name by StringToDbField; limit and page are passed
            // through as given and echoed back in the result.
            string sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
            string errorMessage = null;
            // Only the page query is guarded: its exception message goes into ErrorMessage and
            // datas stays null, so the caller gets Datas null and Total 0 instead of an exception.
            try
            {
                datas = repository.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            // The count query runs only when the page has rows, using the same where clause; a
            // page past the last one therefore reports Total 0 even when matching rows exist. The
            // count runs outside the try, so a failure there propagates.
            if (datas != null && datas.Length > 0)
            {
                sql = instance.GetSelectCountFrom(whereClause);
                // ExecuteScalar yields an object; Convert.ToInt64 accepts whichever numeric type
                // the provider returns for the count.
                total = Convert.ToInt64(repository.ExecuteScalar(sql));
                result.Datas = datas;
            }
            else
            {
                result.Datas = null;
            }
            result.Limit = criteria.limit;
            result.Page = criteria.page;
            result.Total = total;
            result.ErrorMessage = errorMessage;
            return result;
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="criteria">查询条件</param>
        /// <returns>查询结果</returns>
        [PermissionOperate("SecurityHelpFunction", Operate.View)]
        public SecurityHelpFunctionResultData FindFeatureBySearchCriteria(SecurityHelpFunctionSearchCriteria criteria)
        {
            SecurityHelpFunctionResultData result = new SecurityHelpFunctionResultData();
            // Same paging flow as FindBySearchCriteria, but against the feature table; rows land
            // in Features of the function result type and Datas is left unset.
            IRepository<SecurityHelpFeatureEntity> repositoryFeature = repository.GetRepository<IRepository<SecurityHelpFeatureEntity>>();
            SecurityHelpFeatureEntity[] features = null;
            long total = 0;
            string whereClause = null;
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            // The instance comes from the feature repository's provider, so the SELECT and COUNT
            // text target the feature table.
            SecurityHelpFeatureEntity instance = SecurityHelpFeatureEntity.GetInstance(repositoryFeature.GetDbContext().Database.ProviderName);
            string sql = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
            string errorMessage = null;
            try
            {
                features = repositoryFeature.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            if (features != null && features.Length > 0)
            {
                sql = instance.GetSelectCountFrom(whereClause);
                total = Convert.ToInt64(repositoryFeature.ExecuteScalar(sql));
                result.Features = features;
            }
            else
            {
                result.Features = null;
            }
            result.Limit = criteria.limit;
            result.Page = criteria.page;
            result.Total = total;
            result.ErrorMessage = errorMessage;
            return result;
        }

        /// <summary>
        /// 根据Key删除记录
        /// </summary>
        /// <param name="key">帮助功能ID</param>
        [PermissionOperate("SecurityHelpFunction", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            // Here key is the HelpFunctionId; a missing record raises ValidatedException rather
            // than being ignored.
            SecurityHelpFunctionEntity function = repository.DetachedEntities.Where(x => x.HelpFunctionId == key).FirstOrDefault();
            if (function == null)
            {
                throw new ValidatedException("记录不存在.");
            }
            // The parent is deleted first; its HelpFunctionId and FunctionName are still read from
            // the in-memory object afterwards to remove steps (linked by id) and function-features
            // (linked by name).
            repository.DeleteNow(function);
            DeleteSteps(function.HelpFunctionId);
            DeleteFunctionFeatures(function.FunctionName);
        }

        /// <summary>
        /// 根据功能名查询
        /// </summary>
        /// <param name="functionName">功能名，例如BasicOwnerEntity</param>
        /// <returns>查询信息</returns>
        [PermissionOperate("SecurityHelpFunction", Operate.View)]
        public SecurityHelpFunctionData FindByFunctionName(string functionName)
        {
            SecurityHelpFunctionData data = new SecurityHelpFunctionData();
            // Null, empty and unknown names all return an empty data object rather than null, so
            // callers test SecurityHelpFunction for null.
            if (string.IsNullOrEmpty(functionName)) return data;
            SecurityHelpFunctionEntity function = repository.DetachedEntities.Where(x => x.FunctionName == functionName).FirstOrDefault();
            if (function == null) return data;
            data.SecurityHelpFunction = function;
            // Steps are linked by HelpFunctionId and returned in StepNo order; function-features
            // are linked by FunctionName and returned in SortNo order. After a save both sequences
            // run 1, 2, 3 and so on.
            data.SecurityHelpSteps = repository.GetRepository<IRepository<SecurityHelpStepEntity>>().DetachedEntities.Where(x => x.HelpFunctionId == function.HelpFunctionId).OrderBy(x => x.StepNo).ToArray();
            data.SecurityHelpFunctionFeatures = repository.GetRepository<IRepository<SecurityHelpFunctionFeatureEntity>>().DetachedEntities.Where(x => x.FunctionName == functionName).OrderBy(x => x.SortNo).ToArray();
            return data;
        }

        /// <summary>
        /// 保存功能帮助记录
        /// </summary>
        /// <param name="data">功能帮助数据</param>
        /// <returns>保存后的功能帮助数据</returns>
        [PermissionOperate("SecurityHelpFunction", Operate.Update)]
        [UnitOfWork]
        public SecurityHelpFunctionData SaveFunction(SecurityHelpFunctionData data)
        {
            // Rejects a null payload or one without the parent function; child arrays may be null,
            // which clears those children.
            if (data == null || data.SecurityHelpFunction == null) throw new ValidatedException("没有要保存的内容.");
            SecurityHelpFunctionEntity function = data.SecurityHelpFunction;
            // ValidateHelper runs on the parent before any lookup or write; the child arrays are
            // not passed to it.
            ValidateHelper.Validate(service, function, "security_help_function");
            // The upsert is keyed on FunctionName: an existing row with the same name is updated
            // even if the submitted HelpFunctionId differs or is empty.
            SecurityHelpFunctionEntity oldFunction = repository.DetachedEntities.Where(x => x.FunctionName == function.FunctionName).FirstOrDefault();
            if (oldFunction == null)
            {
                // A new record keeps a caller-supplied id and only gets a generated
                // HELP_FUNCTION_ID when none was given.
                if (string.IsNullOrEmpty(function.HelpFunctionId))
                {
                    function.HelpFunctionId = NewId("HELP_FUNCTION_ID");
                }
                repository.InsertNow(function);
            }
            else
            {
                // The stored id is written onto the incoming object before copying, so the copy
                // onto oldFunction cannot change its key; oldFunction then becomes the object used
                // for the child saves and read-back.
                function.HelpFunctionId = oldFunction.HelpFunctionId;
                ObjectCopyHelper.Copy(function, oldFunction);
                repository.UpdateNow(oldFunction);
                function = oldFunction;
            }
            // Children are saved after the parent so they carry its final HelpFunctionId and
            // FunctionName; the read-back returns the renumbered, ordered children rather than the
            // submitted arrays.
            SaveSteps(function.HelpFunctionId, data.SecurityHelpSteps);
            SaveFunctionFeatures(function.FunctionName, data.SecurityHelpFunctionFeatures);
            return FindByFunctionName(function.FunctionName);
        }

        /// <summary>
        /// Insert and Update both delegate to SaveFunction, so whether a row is inserted or updated
        /// is decided by the FunctionName lookup, not by which of the two is called.
        /// </summary>
        [PermissionOperate("SecurityHelpFunction", Operate.Update)]
        [UnitOfWork]
        public SecurityHelpFunctionData Insert(SecurityHelpFunctionData data)
        {
            return SaveFunction(data);
        }

        [PermissionOperate("SecurityHelpFunction", Operate.Update)]
        [UnitOfWork]
        public SecurityHelpFunctionData Update(SecurityHelpFunctionData data)
        {
            return SaveFunction(data);
        }

        /// <summary>
        /// 根据功能名删除帮助功能
        /// </summary>
        /// <param name="functionName">功能名，例如BasicOwnerEntity</param>
        [PermissionOperate("SecurityHelpFunction", Operate.Delete)]
        [UnitOfWork]
        public void DeleteByFunctionName(string functionName)
        {
            // Same cleanup as Delete, but the record is found by FunctionName; an unknown name
            // raises ValidatedException.
            SecurityHelpFunctionEntity function = repository.DetachedEntities.Where(x => x.FunctionName == functionName).FirstOrDefault();
            if (function == null) throw new ValidatedException("记录不存在.");
            repository.DeleteNow(function);
            DeleteSteps(function.HelpFunctionId);
            DeleteFunctionFeatures(function.FunctionName);
        }

        /// <summary>
        /// 根据分组代码查询
        /// </summary>
        /// <param name="groupCode">分组名，例如Basic</param>
        /// <returns>查询信息</returns>
        [PermissionOperate("SecurityHelpFunction", Operate.View)]
        public SecurityHelpFeatureData FindByGroupCode(string groupCode)
        {
            SecurityHelpFeatureData data = new SecurityHelpFeatureData();
            // Null, empty or unknown group codes return an empty SecurityHelpFeatureData;
            // otherwise the group's features come back in SortNo order, matched by
            // HelpFeatureGroupId.
            if (string.IsNullOrEmpty(groupCode)) return data;
            IRepository<SecurityHelpFeatureGroupEntity> repositoryGroup = repository.GetRepository<IRepository<SecurityHelpFeatureGroupEntity>>();
            SecurityHelpFeatureGroupEntity group = repositoryGroup.DetachedEntities.Where(x => x.GroupCode == groupCode).FirstOrDefault();
            if (group == null) return data;
            data.SecurityHelpFeatureGroup = group;
            data.SecurityHelpFeatures = repository.GetRepository<IRepository<SecurityHelpFeatureEntity>>().DetachedEntities.Where(x => x.HelpFeatureGroupId == group.HelpFeatureGroupId).OrderBy(x => x.SortNo).ToArray();
            return data;
        }

        /// <summary>
        /// 保存功能帮助分组记录
        /// </summary>
        /// <param name="data">功能帮助分组数据</param>
        /// <returns>保存后的功能帮助分组数据</returns>
        [PermissionOperate("SecurityHelpFunction", Operate.Update)]
        [UnitOfWork]
        public SecurityHelpFeatureData SaveFeatureGroup(SecurityHelpFeatureData data)
        {
            if (data == null || data.SecurityHelpFeatureGroup == null) throw new ValidatedException("没有要保存的内容.");
            IRepository<SecurityHelpFeatureGroupEntity> repositoryGroup = repository.GetRepository<IRepository<SecurityHelpFeatureGroupEntity>>();
            SecurityHelpFeatureGroupEntity group = data.SecurityHelpFeatureGroup;
            // Upsert keyed on GroupCode, mirroring SaveFunction: a match keeps the stored
            // HelpFeatureGroupId, otherwise an id is generated only when the caller left it empty.
            SecurityHelpFeatureGroupEntity oldGroup = repositoryGroup.DetachedEntities.Where(x => x.GroupCode == group.GroupCode).FirstOrDefault();
            if (oldGroup == null)
            {
                if (string.IsNullOrEmpty(group.HelpFeatureGroupId))
                {
                    group.HelpFeatureGroupId = NewId("HELP_FEATURE_GROUP_ID");
                }
                repositoryGroup.InsertNow(group);
            }
            else
            {
                group.HelpFeatureGroupId = oldGroup.HelpFeatureGroupId;
                ObjectCopyHelper.Copy(group, oldGroup);
                repositoryGroup.UpdateNow(oldGroup);
                group = oldGroup;
            }
            // Replaces every feature of the group with the submitted array (null or empty clears
            // them), then reads the group back by code.
            SaveFeatures(group.HelpFeatureGroupId, data.SecurityHelpFeatures);
            return FindByGroupCode(group.GroupCode);
        }

        /// <summary>
        /// 根据代码删除帮助功能
        /// </summary>
        /// <param name="groupCode">分组代码，例如Basic</param>
        [PermissionOperate("SecurityHelpFunction", Operate.Delete)]
        [UnitOfWork]
        public void DeleteByGroupCode(string groupCode)
        {
            IRepository<SecurityHelpFeatureGroupEntity> repositoryGroup = repository.GetRepository<IRepository<SecurityHelpFeatureGroupEntity>>();
            SecurityHelpFeatureGroupEntity group = repositoryGroup.DetachedEntities.Where(x => x.GroupCode == groupCode).FirstOrDefault();
            if (group == null) throw new ValidatedException("记录不存在.");
            // The group row goes first, then every feature carrying its HelpFeatureGroupId.
            repositoryGroup.DeleteNow(group);
            DeleteFeatures(group.HelpFeatureGroupId);
        }

        /// <summary>
        /// 查询功能名称可选项表
        /// </summary>
        /// <returns>可选项数据</returns>
        [AllowAnonymous]
        public SecurityFunctionDisplayData[] FindFunctionNameOptions()
        {
            // The function service is resolved from the service provider on each call and its menu
            // list is returned unchanged as the option source; like FindAll, this is open to
            // anonymous callers.
            ISecurityFunctionService securityFunctionService = service.ServiceProvider.GetService<ISecurityFunctionService>();
            return securityFunctionService.FindMenus();
        }

        /// <summary>
        /// 生成单据号
        /// </summary>
        /// <param name="subsystemId">子系统ID</param>
        /// <returns>新的单据号</returns>
        private string NewId(string subsystemId)
        {
            ISecurityGeneratorNumberService generatorNumberService = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
            // Each call asks the generator for a fresh number in the SECURITY_HELP series under
            // the given subsystem id, with the other arguments fixed; a save calls this once for
            // each new row lacking an id.
            return generatorNumberService.GetNo("SECURITY_HELP", subsystemId, null, "N", "000000");
        }

        /// <summary>
        /// 保存帮助步骤数据信息
        /// </summary>
        /// <param name="helpFunctionId">帮助功能ID</param>
        /// <param name="steps">帮助步骤</param>
        private void SaveSteps(string helpFunctionId, SecurityHelpStepEntity[] steps)
        {
            IRepository<SecurityHelpStepEntity> repositorySteps = repository.GetRepository<IRepository<SecurityHelpStepEntity>>();
            // Replace-all strategy: every stored step of the function is deleted before the
            // submitted ones are inserted, so steps left out of the array disappear.
            SecurityHelpStepEntity[] olds = repositorySteps.Entities.Where(x => x.HelpFunctionId == helpFunctionId).ToArray();
            if (olds != null && olds.Length > 0)
            {
                foreach (SecurityHelpStepEntity past in olds) repositorySteps.DeleteNow(past);
            }
            // Returning here after the delete means a null or empty array clears all steps.
            if (steps == null || steps.Length == 0) return;
            int index = 1;
            // Sorting by the submitted StepNo and renumbering from 1 closes gaps: inputs numbered
            // 3, 7, 10 are stored as 1, 2, 3. OrderBy is stable, so equal numbers keep their array
            // order.
            SecurityHelpStepEntity[] sortedSteps = steps.OrderBy(x => x.StepNo).ToArray();
            foreach (SecurityHelpStepEntity step in sortedSteps)
            {
                if (string.IsNullOrEmpty(step.HelpStepId))
                {
                    step.HelpStepId = NewId("HELP_STEP_ID");
                }
                // The parent id is forced onto each step, overriding whatever link the caller
                // sent.
                step.HelpFunctionId = helpFunctionId;
                step.StepNo = index++;
                repositorySteps.InsertNow(step);
            }
        }

        /// <summary>
        /// 保存帮助功能权限数据信息
        /// </summary>
        /// <param name="functionName">帮助功能名称</param>
        /// <param name="functionFeatures">帮助功能权限</param>
        private void SaveFunctionFeatures(string functionName, SecurityHelpFunctionFeatureEntity[] functionFeatures)
        {
            IRepository<SecurityHelpFunctionFeatureEntity> repositoryFunctionFeature = repository.GetRepository<IRepository<SecurityHelpFunctionFeatureEntity>>();
            // Same replace-all as SaveSteps, but function-features are tied to the parent by
            // FunctionName and ordered by SortNo.
            SecurityHelpFunctionFeatureEntity[] olds = repositoryFunctionFeature.Entities.Where(x => x.FunctionName == functionName).ToArray();
            if (olds != null && olds.Length > 0)
            {
                foreach (SecurityHelpFunctionFeatureEntity past in olds) repositoryFunctionFeature.DeleteNow(past);
            }
            if (functionFeatures == null || functionFeatures.Length == 0) return;
            int index = 1;
            SecurityHelpFunctionFeatureEntity[] sortedFeatures = functionFeatures.OrderBy(x => x.SortNo).ToArray();
            foreach (SecurityHelpFunctionFeatureEntity functionFeature in sortedFeatures)
            {
                if (string.IsNullOrEmpty(functionFeature.HelpFunctionFeatureId))
                {
                    functionFeature.HelpFunctionFeatureId = NewId("HELP_FUNCTION_FEATURE_ID");
                }
                // FunctionName and SortNo are overwritten, so input SortNo only decides order:
                // input A with 5 and B with 2 is stored as B=1, A=2.
                functionFeature.FunctionName = functionName;
                functionFeature.SortNo = index++;
                repositoryFunctionFeature.InsertNow(functionFeature);
            }
        }

        /// <summary>
        /// 保存帮助分组功能数据信息
        /// </summary>
        /// <param name="helpFeatureGroupId">分组编号</param>
        /// <param name="features">分组功能</param>
        private void SaveFeatures(string helpFeatureGroupId, SecurityHelpFeatureEntity[] features)
        {
            IRepository<SecurityHelpFeatureEntity> repositoryFeatures = repository.GetRepository<IRepository<SecurityHelpFeatureEntity>>();
            // Replace-all for a group's features keyed by HelpFeatureGroupId, with SortNo
            // renumbered from 1 as for steps.
            SecurityHelpFeatureEntity[] olds = repositoryFeatures.Entities.Where(x => x.HelpFeatureGroupId == helpFeatureGroupId).ToArray();
            if (olds != null && olds.Length > 0)
            {
                foreach (SecurityHelpFeatureEntity past in olds) repositoryFeatures.DeleteNow(past);
            }
            if (features == null || features.Length == 0) return;
            int index = 1;
            SecurityHelpFeatureEntity[] sortedFeatures = features.OrderBy(x => x.SortNo).ToArray();
            foreach (SecurityHelpFeatureEntity feature in sortedFeatures)
            {
                if (string.IsNullOrEmpty(feature.HelpFeatureId))
                {
                    feature.HelpFeatureId = NewId("HELP_FEATURE_ID");
                }
                feature.HelpFeatureGroupId = helpFeatureGroupId;
                feature.SortNo = index++;
                repositoryFeatures.InsertNow(feature);
            }
        }

        /// <summary>
        /// 删除帮助步骤数据信息
        /// </summary>
        /// <param name="helpFunctionId">帮助功能ID</param>
        private void DeleteSteps(string helpFunctionId)
        {
            IRepository<SecurityHelpStepEntity> repositorySteps = repository.GetRepository<IRepository<SecurityHelpStepEntity>>();
            // Removes each step of the function one by one; nothing happens when it has none.
            SecurityHelpStepEntity[] olds = repositorySteps.Entities.Where(x => x.HelpFunctionId == helpFunctionId).ToArray();
            if (olds == null || olds.Length == 0) return;
            foreach (SecurityHelpStepEntity past in olds) repositorySteps.DeleteNow(past);
        }

        /// <summary>
        /// 删除帮助功能权限数据信息
        /// </summary>
        /// <param name="functionName">帮助功能名称</param>
        private void DeleteFunctionFeatures(string functionName)
        {
            IRepository<SecurityHelpFunctionFeatureEntity> repositoryFunctionFeature = repository.GetRepository<IRepository<SecurityHelpFunctionFeatureEntity>>();
            // Function-features are found by name, so they are removed for the FunctionName of the
            // deleted record.
            SecurityHelpFunctionFeatureEntity[] olds = repositoryFunctionFeature.Entities.Where(x => x.FunctionName == functionName).ToArray();
            if (olds == null || olds.Length == 0) return;
            foreach (SecurityHelpFunctionFeatureEntity past in olds) repositoryFunctionFeature.DeleteNow(past);
        }

        /// <summary>
        /// 删除功能分组
        /// </summary>
        /// <param name="helpFeatureGroupId">分组编号</param>
        private void DeleteFeatures(string helpFeatureGroupId)
        {
            IRepository<SecurityHelpFeatureEntity> repositoryFeatures = repository.GetRepository<IRepository<SecurityHelpFeatureEntity>>();
            // Removes every feature of the group; a group without features is left as is.
            SecurityHelpFeatureEntity[] olds = repositoryFeatures.Entities.Where(x => x.HelpFeatureGroupId == helpFeatureGroupId).ToArray();
            if (olds == null || olds.Length == 0) return;
            foreach (SecurityHelpFeatureEntity past in olds) repositoryFeatures.DeleteNow(past);
        }
    }
}
