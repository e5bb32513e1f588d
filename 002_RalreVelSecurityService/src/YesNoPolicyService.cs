/*
 * Serves the yes/no choice list for selection controls, and copies the locale table from the
 * secondary database into the master database. FindSelectOption takes its values and their
 * localized labels from a YesNoPolicy resolved from the service provider. Copy works through the
 * locale repository, which is obtained in the constructor along with the security repositories.
 */
using System.Collections.Generic;
using System.Linq;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Security.Service
{
    public class YesNoPolicyService : IYesNoPolicyService
    {
        private readonly IApplicationService service;
        private IRepository<LocaleEntity> repository;
        private IRepository<SecurityUserEntity> repositorySecurityUser;
        private IRepository<SecurityUserActorEntity> repositorySecurityUserActor;
        private IRepository<SecurityActorEntity> repositorySecurityActor;
        private IRepository<SecurityActorGroupEntity> repositorySecurityActorGroup;
        private IRepository<SecurityGroupEntity> repositorySecurityGroup;
        private IRepository<SecurityGroupPermissionEntity> repositorySecurityGroupPermission;
        private IRepository<SecurityGroupPermissionDependentEntity> repositorySecurityGroupPermissionDependent;
        private IRepository<SecurityPermissionEntity> repositorySecurityPermission;
        private IRepository<SecurityPermissionDependentEntity> repositorySecurityPermissionDependent;
        private IRepository<SecurityPermissionFunctionMapEntity> repositorySecurityPermissionFunctionMap;
        private IRepository<SecurityFunctionEntity> repositorySecurityFunction;
        private IRepository<SecurityFunctionMapEntity> repositorySecurityFunctionMap;
        private IRepository<SecurityMasterEntity> repositorySecurityMaster;
        private IRepository<SecurityGeneratorNumberEntity> repositorySecurityGeneratorNumber;

        /// <summary>
        /// Every repository is resolved once here and then held for the lifetime of this service
        /// instance.
        /// </summary>
        public YesNoPolicyService(IApplicationService service)
        {
            this.service = service;
            repository = service.GetRepository<IRepository<LocaleEntity>>();
            repositorySecurityUser = service.GetRepository<IRepository<SecurityUserEntity>>();
            repositorySecurityUserActor = service.GetRepository<IRepository<SecurityUserActorEntity>>();
            repositorySecurityActor = service.GetRepository<IRepository<SecurityActorEntity>>();
            repositorySecurityActorGroup = service.GetRepository<IRepository<SecurityActorGroupEntity>>();
            repositorySecurityGroup = service.GetRepository<IRepository<SecurityGroupEntity>>();
            repositorySecurityGroupPermission = service.GetRepository<IRepository<SecurityGroupPermissionEntity>>();
            repositorySecurityGroupPermissionDependent = service.GetRepository<IRepository<SecurityGroupPermissionDependentEntity>>();
            repositorySecurityPermission = service.GetRepository<IRepository<SecurityPermissionEntity>>();
            repositorySecurityPermissionDependent = service.GetRepository<IRepository<SecurityPermissionDependentEntity>>();
            repositorySecurityPermissionFunctionMap = service.GetRepository<IRepository<SecurityPermissionFunctionMapEntity>>();
            repositorySecurityFunction = service.GetRepository<IRepository<SecurityFunctionEntity>>();
            repositorySecurityFunctionMap = service.GetRepository<IRepository<SecurityFunctionMapEntity>>();
            repositorySecurityMaster = service.GetRepository<IRepository<SecurityMasterEntity>>();
            repositorySecurityGeneratorNumber = service.GetRepository<IRepository<SecurityGeneratorNumberEntity>>();
        }

        [HttpPost]
        [AllowAnonymous]
        public SelectOption[] FindSelectOption(bool blank)
        {
            // The policy is looked up by the key "YesNoPolicy", the type's own name. If nothing is
            // registered under that key, the result is null and the next line throws.
            var policy = service.ServiceProvider.GetKeyedService<YesNoPolicy>(typeof(YesNoPolicy).Name);
            var values = policy.GetValues();
            var result = new List<SelectOption>();
            // With blank set, an option with no value and no label comes first, so two policy
            // values give three options.
            if (blank)
            {
                var selectOption = new SelectOption();
                result.Add(selectOption);
            }
            foreach (var value in values)
            {
                var selectOption = new SelectOption();
                selectOption.BindValue = value;
                // Labels come from the policy using the service's Locale, not from the request
                // context's culture.
                selectOption.DisplayName = policy.ComposeMessage(value, service.Locale);
                result.Add(selectOption);
            }
            return result.ToArray();
        }

        public object Copy()
        {
            // ToArray runs the query while the secondary database is selected, so the rows are
            // read before the repository switches to the master database.
            repository.ChangeSecondaryDatabase();
            var entities = repository.DetachedEntities.ToArray();
            repository.ChangeMasterDatabase();
            // SkipAudit is set only when the context is a MasterDbContext, so the truncate and
            // reinsert below run with it on.
            var dbContext = repository.GetDbContext() as MasterDbContext;
            if (dbContext != null)
            {
                dbContext.SkipAudit = true;
            }
            // The master locale table is emptied first, so the copied rows replace its contents
            // instead of being added to them. An empty secondary table leaves the master table
            // empty.
            repository.ExecuteNonQuery("TRUNCATE TABLE locale");

            repository.InsertNow(entities);

            if (dbContext != null)
            {
                dbContext.SkipAudit = false;
            }
            // The empty string is the only value returned; a failure in any step surfaces as an
            // exception instead.
            return string.Empty;
        }

    }
}
