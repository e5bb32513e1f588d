/*
 * Stores per-user preference entries keyed by PreferenceKey, always scoped to the signed-in user
 * from service.UserId rather than to any username the caller sends. Lookup, search, export and
 * delete all filter on that user. Insert replaces an existing entry for the same key, while Update
 * changes only Preference on an existing entry, or inserts the entry when it is absent.
 */
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using Microsoft.AspNetCore.Authorization;
using System.Linq;

namespace RalreVel.Security.Service
{
    public class SecurityUserPreferenceService : ISecurityUserPreferenceService
    {
        private readonly IApplicationService service;
        private IRepository<SecurityUserPreferenceEntity> repository;

        public SecurityUserPreferenceService(IApplicationService service)
        {
            this.service = service;
            repository = service.GetRepository<IRepository<SecurityUserPreferenceEntity>>();
        }

        [AllowAnonymous]
        public SecurityUserPreferenceEntity FindByKey(SecurityUserPreferenceEntityKey key)
        {
            // Matches on the signed-in user and the key's PreferenceKey, and returns null when
            // there is no such entry.
            return repository.DetachedEntities.Where(x => true
                    && x.Username == service.UserId
                    && x.PreferenceKey == key.PreferenceKey).FirstOrDefault();
        }

        /// <summary>
        /// The signed-in user's own preferences that the filter selects, one page of them.
        /// </summary>
        [AllowAnonymous]
        public SecurityUserPreferenceEntity[] FindBySearchCriteria(SecurityUserPreferenceSearchCriteria criteria)
        {
            // A null filter yields an empty string, so the SQL ends in "where 1=1" with nothing
            // after it.
            var where = criteria.Filter == null ? "" : SearchFilter.ComposeWhereClause(criteria.Filter);
            var entity = SecurityUserPreferenceEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
            // The user restriction, ordering and paging are applied through LINQ after FromSql.
            // For example, limit 20 and page 3 skip 40 rows and take the next 20.
            return repository.FromSql($"{entity.GetSelectFrom()} where 1=1 {where}")
                .Where(x => x.Username == service.UserId).OrderBy(x => x.PreferenceKey)
                .Skip(criteria.limit * (criteria.page - 1)).Take(criteria.limit).ToArray();
        }

        [AllowAnonymous]
        public object PrintBySearchCriteria(SecurityUserPreferenceSearchCriteria criteria)
        {
            // The extra delegate limits the exported rows to those of the signed-in user.
            return new DataToExcelHelper<SecurityUserPreferenceEntity>(service).Print(repository,
                SecurityUserPreferenceEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria,
                rows => rows.Where(x => x.Username == service.UserId));
        }

        [AllowAnonymous]
        [UnitOfWork]
        public SecurityUserPreferenceEntity Insert(SecurityUserPreferenceEntity data)
        {
            // Any Username sent by the caller is overwritten with the signed-in user before the
            // existence check.
            data.Username = service.UserId;
            var entity = repository.DetachedEntities.Where(x => true
                    && x.Username == data.Username
                    && x.PreferenceKey == data.PreferenceKey).FirstOrDefault();
            if (entity is not null)
            {
                // An existing entry is deleted and the new one inserted, so the whole row is
                // replaced, not only Preference.
                repository.DeleteNow(entity);
            }
            repository.InsertNow(data);
            return data;
        }

        [AllowAnonymous]
        [UnitOfWork]
        public SecurityUserPreferenceEntity Update(SecurityUserPreferenceEntity data)
        {
            data.Username = service.UserId;
            var entity = repository.DetachedEntities.Where(x => true
                    && x.Username == data.Username
                    && x.PreferenceKey == data.PreferenceKey).FirstOrDefault();
            if (entity is null)
            {
                repository.InsertNow(data);
            }
            else
            {
                // Only Preference is copied onto the stored entry, and the method returns the
                // caller's data object, not the stored entry.
                entity.Preference = data.Preference;
                repository.UpdateNow(entity);
            }
            return data;
        }

        [AllowAnonymous]
        public void Delete(SecurityUserPreferenceEntityKey key)
        {
            var entity = repository.DetachedEntities.Where(x => true
                    && x.Username == service.UserId
                    && x.PreferenceKey == key.PreferenceKey).FirstOrDefault();
            // A missing entry is ignored, so deleting an unknown key neither throws nor changes
            // anything.
            if (entity is not null)
            {
                repository.DeleteNow(entity);
            }
        }
    }
}
