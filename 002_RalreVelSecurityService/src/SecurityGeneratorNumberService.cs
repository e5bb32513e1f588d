/*
 * Keeps number-generator rows and hands out sequential numbers from them. The search and export
 * methods build SQL that depends on the provider, using the entity instance picked by the database
 * provider name. The simple CRUD methods work through the repository. Each GetNo and GetNextId
 * overload passes defaults down to one full overload. That overload finds or creates the row for a
 * system and subsystem (and an optional prefix), moves its NextId forward, saves it and builds the
 * result from the new counter.
 */
using RalreVel.Core;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Report;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Security.Service;

public class SecurityGeneratorNumberService : ISecurityGeneratorNumberService
{
    private readonly IApplicationService service;
    private readonly YesNoPolicy yesNoPolicy;
    private IRepository<SecurityGeneratorNumberEntity> repository;

    public SecurityGeneratorNumberService(IApplicationService service)
    {
        this.service = service;
        // GetRequiredKeyedService throws if no YesNoPolicy is registered under this key, so
        // building the service fails instead of failing later at export.
        yesNoPolicy = service.ServiceProvider.GetRequiredKeyedService<YesNoPolicy>("YesNoPolicy");
        repository = service.GetRepository<IRepository<SecurityGeneratorNumberEntity>>();
    }

    [PermissionOperate("SecurityGeneratorNumber", Operate.View)]
    public SecurityGeneratorNumberEntity FindByKey(int key)
    {
        // This is a read without tracking, and it returns null when no row has this GeneratorId.
        return repository.DetachedEntities.Where(x => x.GeneratorId == key).FirstOrDefault();
    }

    [PermissionOperate("SecurityGeneratorNumber", Operate.View)]
    public SecurityGeneratorNumberResultData FindBySearchCriteria(
        SecurityGeneratorNumberSearchCriteria criteria)
    {
        var resultData = new SecurityGeneratorNumberResultData();
        var datas = default(SecurityGeneratorNumberEntity[]);
        var total = 0L;
        var where = default(string);

        if (criteria.Filter is not null && criteria.Filter.Length > 0)
            where = SearchFilter.ComposeWhereClause(criteria.Filter);

        var entity = SecurityGeneratorNumberEntity.GetInstance(repository.GetDbContext()
            .Database.ProviderName);
        var sql = entity.GetSelectTopFrom(criteria.limit, criteria.page, criteria.orderby.StringToDbField(),
            criteria.orderbytag, where);
        var resultMessage = default(string);

        // A failed query does not throw to the caller. Its message goes into ErrorMessage and
        // Datas stays null.
        try
        {
            datas = repository.FromSql(sql).ToArray();
        }
        catch (Exception ex)
        {
            resultMessage = ex.Message;
        }

        // The count query runs only when the page has rows. An empty page, a page past the end or
        // a failed query all report Total 0.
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

    [PermissionOperate("SecurityGeneratorNumber", Operate.Export)]
    public object PrintBySearchCriteria(SecurityGeneratorNumberSearchCriteria criteria)
    {
        var conditionMessage = string.Empty;
        var headers = new List<TemplateHeader>();
        var presetData = new Dictionary<string, Dictionary<string, object>>();
        var presetValues = new Dictionary<string, object>();

        // Each yes/no value is mapped to its text in the current locale under the RefreshPeriod
        // column key, so the export shows that text instead of the stored code.
        foreach (var value in yesNoPolicy.GetValues())
            presetValues.Add(value, yesNoPolicy.ComposeMessage(value, service.Locale));

        presetData.Add("RefreshPeriod", presetValues);

        // headers and conditionMessage are passed by ref and filled in by this call.
        var columns = criteria.PackSearchCriteriaDisplay(ref headers, ref conditionMessage, presetData);

        var entity = SecurityGeneratorNumberEntity.GetInstance(repository.GetDbContext()
            .Database.ProviderName);

        // The fixed 1=1 keeps the statement valid when conditionMessage is empty.
        var sql = $"{entity.GetSelectFrom()} where 1=1 {conditionMessage}";
        var datas = repository.FromSql(sql).ToArray();

        return new DataToExcelHelper<SecurityGeneratorNumberEntity>(service).ToExcel(criteria.ReportName, criteria.ReportName, columns, headers.ToArray(),
            datas, presetData);
    }

    [PermissionOperate("SecurityGeneratorNumber", Operate.Add)]
    [UnitOfWork]
    public SecurityGeneratorNumberEntity Insert(SecurityGeneratorNumberEntity data)
    {
        repository.InsertNow(data);

        return data;
    }

    [PermissionOperate("SecurityGeneratorNumber", Operate.Edit)]
    [UnitOfWork]
    public SecurityGeneratorNumberEntity Update(SecurityGeneratorNumberEntity data)
    {
        // The row is read from the tracked Entities, so the changes below are written by
        // UpdateNow.
        var entity = repository.Entities.Where(x => x.GeneratorId == data.GeneratorId).FirstOrDefault();

        if (entity == null) throw new ValidatedException("记录不存在.");

        // Only these three fields come from the input. SystemId, SubsystemId, Prefix and
        // LastGeneratorDate keep their stored values.
        entity.RefreshPeriod = data.RefreshPeriod;
        entity.NextId = data.NextId;
        entity.Format = data.Format;

        repository.UpdateNow(entity);

        return entity;
    }

    [PermissionOperate("SecurityGeneratorNumber", Operate.Delete)]
    [UnitOfWork]
    public void Delete(int key)
    {
        var entity = repository.Entities.Where(x => x.GeneratorId == key).FirstOrDefault();

        if (entity == null) throw new ValidatedException("记录不存在.");

        repository.DeleteNow(entity);
    }

    public string GetNo(string systemId, string subsystemId)
    {
        return GetNo(systemId, subsystemId, null);
    }

    public string GetNo(string systemId, string subsystemId, string? prefix)
    {
        return GetNo(systemId, subsystemId, prefix, null, null);
    }

    public string GetNo(string systemId, string subsystemId, string? prefix, string? refreshPeriod,
        string? format)
    {
        var item = default(SecurityGeneratorNumberEntity);

        // The lookup runs only when both ids are non-empty. Otherwise a new row with empty ids is
        // inserted on every call.
        if (!string.IsNullOrEmpty(systemId) && !string.IsNullOrEmpty(subsystemId))
        {
            var items = repository.Entities.Where(x => x.SystemId == systemId && x.SubsystemId == subsystemId)
                .ToArray();
            // When a prefix is given and no row has it, items becomes empty and a new row with
            // that prefix is created. With no prefix, the first row for the pair is used whatever
            // its prefix is.
            if (items is not null && items.Length > 0 && !string.IsNullOrEmpty(prefix))
                items = items.Where(x => x.Prefix == prefix).ToArray();
            if (items is not null && items.Length > 0) item = items[0];
        }

        if (item == null)
        {
            item = new SecurityGeneratorNumberEntity();
            item.SystemId = string.IsNullOrEmpty(systemId) ? string.Empty : systemId;
            item.SubsystemId = string.IsNullOrEmpty(subsystemId) ? string.Empty : subsystemId;
            item.Prefix = string.IsNullOrEmpty(prefix) ? string.Empty : prefix;
            item.RefreshPeriod = string.IsNullOrEmpty(refreshPeriod) ? "Y" : refreshPeriod;
            item.Format = string.IsNullOrEmpty(format) ? "yyMMdd000000" : format;
            item.LastGeneratorDate = DateTime.Now;
            // NextId holds the next counter value. Storing 2 means this call issues 1.
            item.NextId = 2;

            repository.InsertNow(item);
        }
        else
        {
            item.NextId = item.NextId + 1;
            // When the last issue fell on another calendar day and RefreshPeriod is "Y", the
            // counter restarts, so today's first number is 1 again.
            if (item.LastGeneratorDate.Date.Subtract(DateTime.Now.Date).TotalDays != 0 &&
                item.RefreshPeriod == "Y") item.NextId = 2;
            item.LastGeneratorDate = DateTime.Now;
            repository.UpdateNow(item);
        }

        format = item.Format;

        // Take Format "yyMMdd000000". Removing the zeros leaves "yyMMdd", and each date token
        // becomes today's two-digit year, month and day.
        var noDate = format.Replace("0", "").Replace("yyyy", DateTime.Now.ToString("yyyy"),
                StringComparison.OrdinalIgnoreCase).Replace("yy", DateTime.Now.ToString("yy"),
                StringComparison.OrdinalIgnoreCase).Replace("MM", DateTime.Now.ToString("MM"),
                StringComparison.OrdinalIgnoreCase)
            .Replace("dd", DateTime.Now.ToString("dd"));
        // Removing every y, M, m, d and D from "yyMMdd000000" leaves "000000". It serves as the
        // numeric format string for the counter.
        var noFormat = format.Replace("y", "").Replace("Y", "").Replace("M", "").Replace("m", "")
            .Replace("d", "").Replace("D", "");
        // With stored NextId 5, the counter part is "000004", placed after Prefix and the date.
        var no = item.Prefix + noDate + string.Format("{0:" + noFormat + "}", item.NextId - 1);

        // The largest value the zero mask can show, for example 999999 for six zeros. The check
        // compares it with the stored NextId, after that value has already been saved.
        var maxNo = Convert.ToInt64(noFormat.Replace("0", "9"));
        if (maxNo <= item.NextId) throw new Exception("系统编号已达到最大值.");

        return no;
    }

    public int GetNextId(string systemId, string subsystemId)
    {
        return GetNextId(systemId, subsystemId, null);
    }

    public int GetNextId(string systemId, string subsystemId, string? prefix)
    {
        return GetNextId(systemId, subsystemId, prefix, null);
    }

    public int GetNextId(string systemId, string subsystemId, string? prefix, string? format)
    {
        return GetNextId(systemId, subsystemId, prefix, format, 1);
    }

    /// <summary>
    /// length reserves a block of consecutive ids in one call. The overloads above pass 1.
    /// </summary>
    public int GetNextId(string systemId, string subsystemId, string? prefix, string? format, int length)
    {
        var item = default(SecurityGeneratorNumberEntity);

        if (!string.IsNullOrEmpty(systemId) && !string.IsNullOrEmpty(subsystemId))
        {
            // Unlike GetNo, this uses DetachedEntities with Insert and Update instead of the Now
            // variants.
            var items = repository.DetachedEntities
                .Where(x => x.SystemId == systemId && x.SubsystemId == subsystemId).ToArray();
            if (items is not null && items.Length > 0 && !string.IsNullOrEmpty(prefix))
                items = items.Where(x => x.Prefix == prefix).ToArray();
            if (items is not null && items.Length > 0) item = items[0];
        }

        if (item == null)
        {
            item = new SecurityGeneratorNumberEntity();
            item.SystemId = string.IsNullOrEmpty(systemId) ? string.Empty : systemId;
            item.SubsystemId = string.IsNullOrEmpty(subsystemId) ? string.Empty : subsystemId;
            item.Prefix = string.IsNullOrEmpty(prefix) ? string.Empty : prefix;
            item.Format = string.IsNullOrEmpty(format) ? "yyMMdd000000" : format;
            item.LastGeneratorDate = DateTime.Now;
            // A new row made here has RefreshPeriod "N", so its counter never resets by day.
            item.NextId = 1 + length;
            item.RefreshPeriod = "N";

            repository.Insert(item);
        }
        else
        {
            item.NextId = item.NextId + length;
            if (item.LastGeneratorDate.Date.Subtract(DateTime.Now.Date)
                    .TotalDays != 0 && item.RefreshPeriod == "Y") item.NextId = 1 + length;
            item.LastGeneratorDate = DateTime.Now;
            repository.Update(item);
        }

        var noFormat = item.Format.Replace("y", "").Replace("Y", "").Replace("M", "").Replace("m", "")
            .Replace("d", "").Replace("D", "");
        var maxNo = Convert.ToInt64(noFormat.Replace("0", "9"));
        // The mask limit is checked against the last id in the reserved block.
        if (maxNo <= item.NextId - 1)
            throw new Exception("系统编号已达到最大值.");
        // Trace: with stored NextId 10 and length 3, NextId becomes 13 and 9 is returned. For a
        // new row, NextId is 1+length and 0 is returned.
        return item.NextId - length - 1;
    }
}
