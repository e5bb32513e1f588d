/*
 * Provides lookup, paged search, Excel export, insert, update and delete for family person
 * records, using a FamilyPersonEntity repository taken from the application service at
 * construction. Each public method carries a PermissionOperate attribute naming its operation, and
 * the write methods are also marked UnitOfWork. Insert and Update end by calling FindByKey, so
 * callers get the same display shape as a lookup, with the edit flag and avatar URL filled in.
 * Writes consult FamilyTreePermissionHelper with the record's tree and person ids before the
 * repository is changed.
 */
using System;
using System.Linq;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Master.Data;
using RalreVel.Master.Entity;
using RalreVel.Master.SearchCriteria;
using RalreVel.Master.Service.FamilyTreeUtility;
using RalreVel.Security.Policy;
using RalreVel.Security.Service;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Master.Service
{
    public class FamilyPersonService : IFamilyPersonService
    {
        /// <summary>
        /// Folder name given to FileTypePolicy.PackAvatarUrl when turning a stored avatar filename
        /// into a URL.
        /// </summary>
        private const string AVATAR_FOLDER_NAME = "FamilyPersonAvatar";

        private readonly IApplicationService service;
        /// <summary>
        /// Resolved once in the constructor and shared by every method below.
        /// </summary>
        private IRepository<FamilyPersonEntity> repository;

        public FamilyPersonService(IApplicationService service)
        {
            this.service = service;
            repository  = service.GetRepository<IRepository<FamilyPersonEntity>>();
        }

        [PermissionOperate("FamilyPerson", Operate.Read)]
        public FamilyPersonEntity[] FindAll()
        {
            return repository.DetachedEntities.ToArray();
        }

        [PermissionOperate("FamilyPerson", Operate.Read)]
        public FamilyPersonData? FindByKey(string key)
        {
            // Returned unchanged for an empty key or an unknown id, so callers receive an empty
            // wrapper rather than null and must check whether FamilyPerson was set.
            var item = new FamilyPersonData();
            if (string.IsNullOrEmpty(key))
                return item;
                
            var it = repository.DetachedEntities.Where(x=>x.PersonId==key).FirstOrDefault();
            if (it == null) return item;
            item.FamilyPerson   = new FamilyPersonDisplayData(it);
            // Computed on every lookup from the record's tree and person ids, so the flag reflects
            // the caller's tree permission at read time.
            item.FamilyPerson.IsCanAmend = new FamilyTreePermissionHelper(service).HasPermission(item.FamilyPerson.TreeId, item.FamilyPerson.PersonId);
            item.FamilyPerson.AvatarUrl = FileTypePolicy.PackAvatarUrl(service, AVATAR_FOLDER_NAME, item.FamilyPerson.AvatarFilename);
            return item;
        }

        [PermissionOperate("FamilyPerson", Operate.Read)]
        public FamilyPersonResultData FindBySearchCriteria(FamilyPersonSearchCriteria criteria)
        {
            var data    = new FamilyPersonResultData();
            var items   = (FamilyPersonEntity[]?)null;
            var total   = 0L;
            var where   = (string?)null;
            var message = (string?)null;
            
            // With no filter the where clause stays null, and both generated queries select
            // without a condition.
            if(criteria.Filter != null && criteria.Filter.Length > 0) {
                where   = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            // The instance is chosen by the database provider name so the paging and count SQL
            // match that provider.
            var instance= FamilyPersonEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
            var sql     = instance.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, where);
            // A failing query does not throw; its message goes to ErrorMessage, items stays null
            // and total stays 0.
            try {
                items   = repository.FromSql(sql).ToArray();
            } catch(Exception e) {
                message = e.Message;
            }
            // The count query runs only when the page returned rows, so a page past the end
            // reports total 0 even if other rows match.
            if(items != null && items.Length > 0) {
                sql     = instance.GetSelectCountFrom(where);
                total   = Convert.ToInt64(repository.ExecuteScalar(sql));
            }
            data.Limit          = criteria.limit;
            data.Page           = criteria.page;
            data.Datas          = items;
            data.Total          = total;
            data.ErrorMessage   = message;
            return data;
        }

        [PermissionOperate("FamilyPerson", Operate.Print)]
        public object PrintBySearchCriteria(FamilyPersonSearchCriteria criteria)
        {
            return new DataToExcelHelper<FamilyPersonEntity>(service).Print(repository,
                FamilyPersonEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
        }

        [PermissionOperate("FamilyPerson", Operate.Insert)]
        [UnitOfWork]
        public FamilyPersonData? Insert(FamilyPersonData data)
        {
            // The duplicate check uses the PersonId sent by the caller.
            var item        = repository.DetachedEntities.Where(x=>x.PersonId == data.FamilyPerson.PersonId).FirstOrDefault();
            if (item != null) {
                throw new ValidatedException("记录已存在.");
            }
            ValidateHelper.Validate(service, data.FamilyPerson, "family_person");
            item                = new FamilyPersonEntity();
            ObjectCopyHelper.Copy(data.FamilyPerson, item);
            var secgenerator = service.ServiceProvider.GetService<ISecurityGeneratorNumberService>();
            // The stored key comes from the number generator, replacing any PersonId copied from
            // the input.
            item.PersonId = secgenerator.GetNo("FAMILY_PERSON", "PERSON_ID", "P", "N", "0000000");
            // Runs after the key is generated so the helper sees the new id, and is skipped
            // entirely when the person has no tree.
            if (!string.IsNullOrEmpty(item.TreeId) && !new FamilyTreePermissionHelper(service).HasPermission(item.TreeId, item.PersonId)) {
                throw new ValidatedException("您没有修改权限.");
            }
            repository.InsertNow(item);
            return FindByKey(item.PersonId);
        }

        [PermissionOperate("FamilyPerson", Operate.Update)]
        [UnitOfWork]
        public FamilyPersonData? Update(FamilyPersonData data)
        {
            var item        = repository.DetachedEntities.Where(x=>x.PersonId == data.FamilyPerson.PersonId).FirstOrDefault();
            if(item == null) {
                throw new ValidatedException("记录不存在.");
            }

            ValidateHelper.Validate(service, data.FamilyPerson, "family_person");
            ObjectCopyHelper.Copy(data.FamilyPerson, item);
            // Unlike Insert and Delete, this check runs even when TreeId is empty, and it runs on
            // the entity after the submitted values were copied onto it.
            var isCanUpdate = new FamilyTreePermissionHelper(service).HasPermission(item.TreeId, item.PersonId);
            if (!isCanUpdate) {
                throw new ValidatedException("您没有修改权限.");
            }
            repository.UpdateNow(item);
            return FindByKey(data.FamilyPerson.PersonId);
        }

        [PermissionOperate("FamilyPerson", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            // An unknown key is a silent no-op rather than an error.
            var entity  = repository.DetachedEntities.Where(x=>x.PersonId == key).FirstOrDefault();
            if (entity != null) {
                if (!string.IsNullOrEmpty(entity.TreeId) && !new FamilyTreePermissionHelper(service).HasPermission(entity.TreeId, entity.PersonId)) {
                    throw new ValidatedException("您没有修改权限.");
                }
                repository.DeleteNow(entity);
            }
        }

        [PermissionOperate("FamilyPerson", Operate.Delete)]
        [UnitOfWork]
        public void Deletes(string[] keys)
        {
            // Each key goes through Delete, so missing keys are skipped and the first permission
            // failure throws, leaving the remaining keys unprocessed.
            foreach (var key in keys) {
                Delete(key);
            }
        }
    }
}
