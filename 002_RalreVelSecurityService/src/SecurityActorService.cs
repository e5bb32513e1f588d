/*
 * Manages security actor records keyed by ActorName, together with the rows that link each actor
 * to groups and to users. Reads use detached queries, and FindByKey builds the actor with its
 * group and user-actor view rows; Insert and Update both finish by calling it, so callers get back
 * the stored state. Writes validate the actor, save its row, then replace its link rows by
 * deleting every existing link for that name and inserting the ones carried in the data. Delete
 * removes the actor and both kinds of link, and Deletes runs Delete once per key. Paged search
 * builds SQL text for the current database provider and reports query failures in the result
 * instead of throwing.
 */
using System;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Mvc;

namespace RalreVel.Security.Service
{
    public class SecurityActorService : ISecurityActorService
    {
        private readonly IApplicationService service = null;
        /// <summary>
        /// Taken from the application service in the constructor; besides actor rows it is the
        /// entry point for the other repositories through GetRepository.
        /// </summary>
        private IRepository<SecurityActorEntity> repository;

        public SecurityActorService(IApplicationService service)
        {
            this.service = service;
            repository = service.GetRepository<IRepository<SecurityActorEntity>>();
        }

        [PermissionOperate("SecurityActor", Operate.Forbidden)]
        public SecurityActorData FindByKey(string key)
        {
            SecurityActorData data = new SecurityActorData();
            // A null or empty key, or a name with no match, yields an empty SecurityActorData
            // rather than null, with its actor and lists left unset.
            if (string.IsNullOrEmpty(key))
                return data;
            SecurityActorEntity entity = repository.DetachedEntities.Where(x => x.ActorName == key).FirstOrDefault();
            if (entity == null)
                return data;
            data.SecurityActor = entity;
            // Both view repositories are filtered by the same key below, so the two lists hold
            // only rows for this actor.
            IRepository<SecurityActorGroupViewEntity> repositorysecurity_actor_group = repository.GetRepository<IRepository<SecurityActorGroupViewEntity>>();
            IRepository<SecurityUserActorViewEntity> repositorysecurity_user_actor = repository.GetRepository<IRepository<SecurityUserActorViewEntity>>();

            data.SecurityActorGroups = repositorysecurity_actor_group.DetachedEntities.Where(x => x.ActorName == key).ToArray();
            data.SecurityUserActors = repositorysecurity_user_actor.DetachedEntities.Where(x => x.ActorName == key).ToArray();
			return data;
        }

        [PermissionOperate("SecurityActor", Operate.Forbidden)]
        public SecurityActorEntity[] FindAll()
        {
            return repository.DetachedEntities.ToArray();
        }

        /// <summary>
        /// ASP.NET Core lets unauthenticated callers reach this action; it returns the same rows as
        /// FindAll.
        /// </summary>
        [AllowAnonymous]
        [HttpPost]
        public SecurityActorEntity[] FindAllByNoPermission()
        {
            return repository.DetachedEntities.ToArray();
        }

        [PermissionOperate("SecurityActor", Operate.Print)]
        public object PrintBySearchCriteria(SecurityActorSearchCriteria criteria)
        {
            // The provider name picks the entity instance, so the SQL used for the export matches
            // the connected database.
            return new DataToExcelHelper<SecurityActorEntity>(service).Print(repository,
                SecurityActorEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
        }

        [PermissionOperate("SecurityActor", Operate.Forbidden)]
        public SecurityActorResultData FindBySearchCriteria(SecurityActorSearchCriteria criteria)
        {
            SecurityActorResultData resultData = new SecurityActorResultData();
            SecurityActorEntity[] entitys = null;
            long total = 0;
            string whereClause = null;
            // A where clause is composed only for a non-empty filter; the same value feeds both
            // the page query and the count query, so Total counts the filtered rows.
            if (criteria.Filter != null && criteria.Filter.Length > 0)
            {
                whereClause = SearchFilter.ComposeWhereClause(criteria.Filter);
            }
            SecurityActorEntity entity = SecurityActorEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
            string sql = entity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, whereClause);
            string dbExceptionMessage = null;
            // A failing query does not throw: its message goes into ErrorMessage, Datas stays null
            // and Total stays 0.
            try
            {
                entitys = repository.FromSql(sql).ToArray();
            }
            catch (Exception ex)
            {
                dbExceptionMessage = ex.Message;
            }
            // The count runs only when the page has rows, so a page past the last one reports
            // Total 0 even if the filter matches rows.
            if (entitys != null && entitys.Length > 0)
            {
                sql = entity.GetSelectCountFrom(whereClause);
                total = Convert.ToInt64(repository.ExecuteScalar(sql));
            }
            resultData.Limit = criteria.limit;
            resultData.Page = criteria.page;
            resultData.Datas = entitys;
            resultData.Total = total;
            resultData.ErrorMessage = dbExceptionMessage;
            return resultData;
        }

        [PermissionOperate("SecurityActor", Operate.Add)]
        [UnitOfWork]
        public SecurityActorData Insert(SecurityActorData data)
        {
            // ActorName is the key, so an existing row with the same name rejects the insert
            // before validation runs.
            var entity = repository.DetachedEntities.Where(x=>x.ActorName == data.SecurityActor.ActorName).FirstOrDefault();
            if (entity != null)
            {
                throw new ValidatedException("记录已存在.");
            }

            ValidateHelper.Validate(service, data.SecurityActor, "security_actor");
            entity = new SecurityActorEntity();
            // The incoming actor is copied into a new entity, so the object the caller passed is
            // not the one that is stored.
            ObjectCopyHelper.Copy(data.SecurityActor, entity);
            repository.InsertNow(entity);
            

            // Link rows are written after the actor row and take their ActorName from
            // data.SecurityActor.
            SaveSecurityActorGroup(data);
            SaveSecurityUserActor(data);

            // Rereading returns the stored actor along with its group and user view rows, not the
            // caller's input.
            return this.FindByKey(data.SecurityActor.ActorName);
        }

        [PermissionOperate("SecurityActor", Operate.Update)]
        [UnitOfWork]
        public SecurityActorData Update(SecurityActorData data)
        {
            var entity = repository.DetachedEntities.Where(x => x.ActorName == data.SecurityActor.ActorName).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }

            ValidateHelper.Validate(service, data.SecurityActor, "security_actor");
            // The found entity has the same ActorName as the input, so the copy updates the other
            // fields on that row.
            ObjectCopyHelper.Copy(data.SecurityActor, entity);
            repository.UpdateNow(entity);
            

            SaveSecurityActorGroup(data);
            SaveSecurityUserActor(data);

            return this.FindByKey(data.SecurityActor.ActorName);
        }
        /// <summary>
        /// Replaces rather than merges: for existing users A and B and incoming B and C, it deletes
        /// A and B, then inserts B and C. A null or empty array leaves the actor with no user
        /// links, and only UserName is read from each item.
        /// </summary>
        private void SaveSecurityUserActor(SecurityActorData data)
        {
            IRepository<SecurityUserActorEntity> userActorRepository = repository.GetRepository<IRepository<SecurityUserActorEntity>>();
            var entitys = userActorRepository.Entities.Where(x => x.ActorName == data.SecurityActor.ActorName).ToArray();
            if (entitys != null && entitys.Length> 0)
            {
                foreach (var entity in entitys)
                {
                    userActorRepository.DeleteNow(entity);
                }
            }
            if (data.SecurityUserActors != null && data.SecurityUserActors.Length > 0)
            {
                foreach(var userActor in data.SecurityUserActors)
                {
                    userActorRepository.InsertNow(new SecurityUserActorEntity() { UserName = userActor.UserName, ActorName = data.SecurityActor.ActorName });
                }
            }
        }
        /// <summary>
        /// Same replace rule for group links: all current rows for the actor are deleted, then one
        /// row is inserted per incoming item, using only its GroupName.
        /// </summary>
        private void SaveSecurityActorGroup(SecurityActorData data)
        {
            IRepository<SecurityActorGroupEntity> repositorysecurity_actor_group = repository.GetRepository<IRepository<SecurityActorGroupEntity>>();
            var entitys = repositorysecurity_actor_group.Entities.Where(x => x.ActorName == data.SecurityActor.ActorName).ToArray();
            if (entitys != null && entitys.Length > 0)
            {
                foreach (var entity in entitys)
                {
                    repositorysecurity_actor_group.DeleteNow(entity);
                }
            }
            if (data.SecurityActorGroups != null && data.SecurityActorGroups.Length > 0)
            {
                foreach(var group in data.SecurityActorGroups)
                {
                    repositorysecurity_actor_group.InsertNow(new SecurityActorGroupEntity() { ActorName = data.SecurityActor.ActorName, GroupName = group.GroupName });
                }
            }
        }

        [PermissionOperate("SecurityActor", Operate.Delete)]
        [UnitOfWork]
        public void Delete(string key)
        {
            var entity = repository.DetachedEntities.Where(x=>x.ActorName == key).FirstOrDefault();
            if (entity == null)
            {
                throw new ValidatedException("记录不存在.");
            }


            // Deletes the actor row first, then its group links, then its user links; the user
            // links go through SaveSecurityUserActor with data whose SecurityUserActors is null,
            // so it only deletes.
            repository.DeleteNow(entity);
            IRepository<SecurityActorGroupEntity> repositorysecurity_actor_group = repository.GetRepository<IRepository<SecurityActorGroupEntity>>();
            var entitys = repositorysecurity_actor_group.Entities.Where(x=>x.ActorName == key).ToArray();
            if (entitys != null && entitys.Length > 0)
            {
                foreach (var ent in entitys)
                {
                    repositorysecurity_actor_group.DeleteNow(ent);
                }
            }
            SaveSecurityUserActor(new SecurityActorData() { SecurityActor = entity });
        }

        [PermissionOperate("SecurityActor", Operate.Delete)]
        [UnitOfWork]
        public void Deletes(string[] keys)
        {
            // Each key goes through Delete, so a name that does not exist throws
            // ValidatedException and the keys after it are not reached.
            foreach (string key in keys)
            {
                this.Delete(key);
            }        
        }
    }

}
