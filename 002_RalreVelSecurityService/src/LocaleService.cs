/*
 * Serves and edits locale rows, keyed by group name, language and name, through one repository
 * taken from the application service at construction. Reads use detached entities. The paged
 * search builds provider-specific SQL from the criteria and returns rows, a total count and any
 * query error in one result object. Insert and Update check the key through FindByKey first.
 * UpdateLocaleData applies deletes, inserts and updates in that order. Copy replaces the master
 * table with the secondary database's rows inside one transaction, with auditing switched off.
 */
using RalreVel.Core;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using SearchFilter = RalreVel.Core.Service.SearchFilter;

namespace RalreVel.Security.Service;

public class LocaleService : ILocaleService {

    readonly IApplicationService service;
    private IRepository<LocaleEntity> repository;
    
    public LocaleService(IApplicationService service) {
        this.service = service;
        // Every method shares this repository, including whichever database it currently points
        // at, which Copy switches.
        this.repository = service.GetRepository<IRepository<LocaleEntity>>();
    }
    
    [AllowAnonymous]
    [HttpGet]
    public LocaleEntity[] FindAll() {
        return this.repository.DetachedEntities.ToArray();
    }
    
    [AllowAnonymous]
    [HttpPost]
    public SelectOption[] FindSelectOption(string groupName, bool blank = true) {
        var rs = this.repository.DetachedEntities
            .Where(x => x.GroupName == groupName 
                     && x.Lang == this.service.Locale ).OrderBy(x => x.OrderBy).ToArray();
        var list = new List<SelectOption>();
        SelectOption option;
        // With blank set, an empty option comes first. For example, a group with three rows yields
        // four options.
        if (blank) {
            option = new SelectOption(); 
            list.Add(option);
        }
        
        foreach (var entity in rs) {
            option = new SelectOption();
            option.BindValue = entity.Name;
            option.DisplayName = entity.Value;
            list.Add(option);   
        }
        return list.ToArray();
    }

    [AllowAnonymous]
    public LocaleResultData FindBySearchCriteria(LocaleSearchCriteria criteria) {
        var rs = new LocaleResultData();
        LocaleEntity[]? entities = null;
        long total = 0;
        string? where = null;
        
        // With no filters the where clause stays null, so the generated SQL does not filter.
        if (criteria.Filter != null && criteria.Filter.Length > 0) {
            where = SearchFilter.ComposeWhereClause(criteria.Filter);
        }
        
        // The entity instance is chosen by provider name so the paging SQL matches that database's
        // dialect.
        var entity = LocaleEntity.GetInstance(this.repository.GetDbContext().Database.ProviderName);
        var sql = entity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(), criteria.orderbytag, where);
        string? errMsg = null;
        // Query failures are not rethrown. The message is returned in ErrorMessage, with Datas
        // null and Total 0.
        try {
            entities = this.repository.FromSql(sql).ToArray();
        }
        catch (Exception e) {
            errMsg = e.Message;
        }
        
        // The count query runs only when the page has rows. A page past the end therefore reports
        // Total 0 even if matching rows exist.
        if (entities != null && entities.Length > 0) {
            // calculate total for counting number
            sql = entity.GetSelectCountFrom(where);
            total = Convert.ToInt64(repository.ExecuteScalar(sql));
            
            // copy data into return object
            rs.Datas = entities.Select(x => new LocaleDisplayData(x)).ToArray();
        }
        else {
            rs.Datas = null;
        }

        rs.Limit = criteria.limit;
        rs.Page = criteria.page;
        rs.Total = total;
        rs.ErrorMessage = errMsg;
        
        return rs;
    }
    
    [AllowAnonymous]
    public LocaleEntity? FindByKey(LocaleEntityKey key) {
        // All three key fields must match. The first match is returned, or null when none does.
        return this.repository.DetachedEntities.Where(x => true 
                && x.GroupName == key.GroupName 
                && x.Lang == key.Lang 
                && x.Name == key.Name  ).FirstOrDefault();
    }
    
    [PermissionOperate("Locale", Operate.Insert)]
    [UnitOfWork]
    public LocaleEntity Insert(LocaleEntity data) {
        // A row with the same key is rejected with a validation exception before anything is
        // written.
        if (FindByKey(KeyOf(data)) != null) {
            throw new ValidatedException("记录已存在.");
        }
        this.repository.InsertNow(data);
        return data;
    }

    [PermissionOperate("Locale", Operate.Update)]
    [UnitOfWork]
    public LocaleEntity Update(LocaleEntity data) {
        var entity = FindByKey(KeyOf(data));
        if (entity == null) {
            throw new ValidatedException("记录不存在.");
        }
        // The entity found by key is the one updated and returned, not the passed object.
        data.Copy(entity);
        this.repository.UpdateNow(entity);
        return entity;
    }

    private static LocaleEntityKey KeyOf(LocaleEntity data) {
        return new LocaleEntityKey() { GroupName = data.GroupName, Name = data.Name, Lang = data.Lang };
    }

    [PermissionOperate("Locale", Operate.Update)]
    [UnitOfWork]
    public void UpdateLocaleData(LocaleData data) {
        List<LocaleEntity> list = new List<LocaleEntity>();
        LocaleEntity entity;
        
        // Deletes use the Org values, the key as first loaded, so a row whose key was edited is
        // still found.
        if (data.Deletes != null) {
            foreach (var displayData in data.Deletes) {
                entity = new LocaleEntity() {
                    GroupName = displayData.OrgGroupName,
                    Name = displayData.OrgName,
                    Lang = displayData.OrgLang
                };
                list.Add(entity);
            }
            repository.DeleteNow(list);
        }

        if (data.Inserts != null) {
            this.repository.InsertNow(data.Inserts);
        }

        // An update is done as a delete by the original key followed by an insert of the new
        // values. A changed group, name or language therefore moves the row instead of failing to
        // match.
        if (data.Updates != null) {
            list = new List<LocaleEntity>();
            foreach (var displayData in data.Updates) {
                entity = new LocaleEntity() {
                    GroupName = displayData.OrgGroupName,
                    Name = displayData.OrgName,
                    Lang = displayData.OrgLang
                };
                list.Add(entity);
            }
            repository.DeleteNow(list);

            list = new List<LocaleEntity>();
            foreach (var displayData in data.Updates) {
                entity = new LocaleEntity();
                displayData.Copy(entity);
                list.Add(entity);
            }
            repository.InsertNow(list);
        }
    }
    
    [PermissionOperate("Locale", Operate.Delete)]
    public void Delete(LocaleEntityKey key) {
        var entityInDb = this.repository.DetachedEntities.Where(x => true 
            && x.GroupName == key.GroupName 
            && x.Lang == key.Lang 
            && x.Name == key.Name).FirstOrDefault();
        
        if (entityInDb != null) {
            repository.DeleteNow(entityInDb);
        } 
    }

    [PermissionOperate("Locale", Operate.Update)]
    [HttpGet]
    public object Copy() {
        // Rows are read from the secondary database, then the repository switches back to master
        // before writing and stays there afterwards.
        repository.ChangeSecondaryDatabase();
        var entities = repository.DetachedEntities.ToArray();
        
        repository.ChangeMasterDatabase();
        if (this.repository.GetDbContext() is MasterDbContext dbContext) {
            // The bulk delete and reinsert run with auditing skipped. The finally block turns
            // auditing back on even if the delete or insert throws, and the uncommitted
            // transaction is disposed.
            dbContext.SkipAudit = true;
        }
        try {
            using var transaction = this.repository.GetDbContext().Database.BeginTransaction();
            this.repository.ExecuteNonQuery("DELETE FROM locale");
            this.repository.InsertNow(entities);
            transaction.Commit();
        }
        finally {
            if (this.repository.GetDbContext() is MasterDbContext dbContext2) {
                dbContext2.SkipAudit = false;
            }
        }

        // The caller receives an empty string, as no result data is produced.
        return string.Empty;
    }
}
