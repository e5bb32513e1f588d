/*
 * Reads and maintains the security_master code values, each identified by category, subcategory
 * and code item. Searches build paged SQL for the current database provider from the criteria and
 * return the page with a total, while printing passes the same criteria to the Excel helper.
 * Writes first look the row up by its three-part key, refuse a duplicate or a missing row, and
 * validate data against the security_master rules.
 */
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Utility;
using Microsoft.AspNetCore.Mvc;

namespace RalreVel.Security.Service;

/// <summary>
/// 系统主档服务: the code values of security_master, keyed by category, subcategory and code item.
/// </summary>
public class SecurityMasterService : ISecurityMasterService
{
    private readonly IApplicationService service;
    private IRepository<SecurityMasterEntity> repository;

    public SecurityMasterService(IApplicationService service)
    {
        this.service = service;
        repository = service.GetRepository<IRepository<SecurityMasterEntity>>();
    }

    [PermissionOperate("SecurityMaster", Operate.View)]
    public SecurityMasterEntity FindByKey(SecurityMasterEntityKey key)
    {
        return repository.DetachedEntities.Where(x => x.MasterCategory == key.MasterCategory
            && x.MasterSubcategory == key.MasterSubcategory && x.MasterCodeItem == key.MasterCodeItem).FirstOrDefault();
    }

    [PermissionOperate("SecurityMaster", Operate.View)]
    [HttpGet]
    public SecurityMasterEntity[] FindAll()
    {
        // Sorted by category, then by subcategory, then by the OrderBy column within each
        // subcategory.
        return repository.DetachedEntities.OrderBy(x => x.MasterCategory).ThenBy(x => x.MasterSubcategory)
            .ThenBy(x => x.OrderBy).ToArray();
    }

    [PermissionOperate("SecurityMaster", Operate.View)]
    public SecurityMasterResultData FindBySearchCriteria(SecurityMasterSearchCriteria criteria)
    {
        var resultData = new SecurityMasterResultData();
        var datas = default(SecurityMasterEntity[]);
        var total = 0L;
        var where = default(string);

        // With no filter entries, where stays null and is passed on as null to both SQL builders.
        if (criteria.Filter is not null && criteria.Filter.Length > 0)
            where = SearchFilter.ComposeWhereClause(criteria.Filter);

        // An entity instance chosen by the database provider's name builds both the paged select
        // and the count.
        var entity = SecurityMasterEntity.GetInstance(repository.GetDbContext().Database.ProviderName);
        // limit and page select the page; orderby is turned into its database field name and
        // passed on together with orderbytag.
        var sql = entity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(),
            criteria.orderbytag, where);
        var resultMessage = default(string);

        try
        {
            // A failing query is not thrown: its message comes back in ErrorMessage, with Datas
            // null and Total 0.
            datas = repository.FromSql(sql).ToArray();
        }
        catch (Exception ex)
        {
            resultMessage = ex.Message;
        }

        // The count runs only when the page has rows, so a page past the end reports a total of 0
        // even when matching rows exist.
        if (datas is not null && datas.Length > 0)
        {
            sql = entity.GetSelectCountFrom(where);
            total = Convert.ToInt64(repository.ExecuteScalar(sql));
        }

        resultData.Limit = criteria.limit;
        resultData.Page = criteria.page;
        resultData.Datas = datas;
        resultData.Total = total;
        resultData.ErrorMessage = resultMessage;

        return resultData;
    }

    [PermissionOperate("SecurityMaster", Operate.Print)]
    public object PrintBySearchCriteria(SecurityMasterSearchCriteria criteria)
    {
        return new DataToExcelHelper<SecurityMasterEntity>(service).Print(repository,
            SecurityMasterEntity.GetInstance(repository.GetDbContext().Database.ProviderName), criteria);
    }

    [PermissionOperate("SecurityMaster", Operate.Create)]
    [UnitOfWork]
    public SecurityMasterEntity Insert(SecurityMasterEntity data)
    {
        // The duplicate check comes before validation, so an existing key is refused even when
        // data is also invalid.
        if (FindByKey(Key(data)) != null) throw new ValidatedException("记录已存在.");
        ValidateHelper.Validate(service, data, "security_master");
        repository.InsertNow(data);
        return data;
    }

    [PermissionOperate("SecurityMaster", Operate.Amend)]
    [UnitOfWork]
    public SecurityMasterEntity Update(SecurityMasterEntity data)
    {
        var entity = FindByKey(Key(data));
        if (entity == null) throw new ValidatedException("记录不存在.");
        ValidateHelper.Validate(service, data, "security_master");
        // The validated data is copied onto the stored row, and that row is what gets saved and
        // returned.
        entity.CopyFrom(data, false);
        repository.UpdateNow(entity);
        return entity;
    }

    [PermissionOperate("SecurityMaster", Operate.Delete)]
    [UnitOfWork]
    public void Delete(SecurityMasterEntityKey key)
    {
        var entity = FindByKey(key);
        if (entity == null) throw new ValidatedException("记录不存在.");
        repository.DeleteNow(entity);
    }

    [PermissionOperate("SecurityMaster", Operate.Delete)]
    [UnitOfWork]
    public void Deletes(SecurityMasterEntity[] datas)
    {
        // Rows are deleted one at a time, and the first key with no row throws and ends the loop.
        foreach (var data in datas)
            Delete(Key(data));
    }

    private static SecurityMasterEntityKey Key(SecurityMasterEntity data)
    {
        return new SecurityMasterEntityKey
        {
            MasterCategory = data.MasterCategory,
            MasterSubcategory = data.MasterSubcategory,
            MasterCodeItem = data.MasterCodeItem
        };
    }
}
