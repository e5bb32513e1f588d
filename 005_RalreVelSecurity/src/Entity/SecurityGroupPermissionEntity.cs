using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity;

/// <summary>
/// Maps the group-to-permission rows of the security_group_permission table. Each instance builds
/// its own listing, count and paging SQL for MySQL or SQL Server. It can only do so when it was
/// created through GetInstance.
/// </summary>
[TypeScript] [Table("security_group_permission")]
public class SecurityGroupPermissionEntity : EntityBase<SecurityGroupPermissionEntityKey>
{
    /// <summary>
    /// This constructor leaves ProviderName unset. Instances made this way throw
    /// from the query builders until a provider is assigned.
    /// </summary>
    public SecurityGroupPermissionEntity() { }

    #region 字段成员名称常量
    /// <summary>
    /// 创建时间
    /// </summary>
    public const string CREATED_DATETIME = "CreatedDatetime";
    /// <summary>
    /// 创建人
    /// </summary>
    public const string CREATED_BY = "CreatedBy";
    /// <summary>
    /// 修改时间
    /// </summary>
    public const string UPDATED_DATETIME = "UpdatedDatetime";
    /// <summary>
    /// 修改人
    /// </summary>
    public const string UPDATED_BY = "UpdatedBy";
    /// <summary>
    /// 群组名称
    /// </summary>
    public const string GROUP_NAME = "GroupName";
    /// <summary>
    /// 权限名称
    /// </summary>
    public const string PERMISSION_NAME = "PermissionName";
    /// <summary>
    /// 是否可见
    /// </summary>
    public const string VIEW_INDC = "ViewIndc";
    /// <summary>
    /// 是否可新增
    /// </summary>
    public const string CREATE_INDC = "CreateIndc";
    /// <summary>
    /// 是否可修改
    /// </summary>
    public const string AMEND_INDC = "AmendIndc";
    /// <summary>
    /// 是否可删除
    /// </summary>
    public const string DELETE_INDC = "DeleteIndc";
    /// <summary>
    /// 是否联动
    /// </summary>
    public const string DEPENDENT = "Dependent";

    #endregion

    #region 数据库字段名称常量
    #region 表名
    /// <summary>
    /// 群组权限表
    /// </summary>
    public const string DB_NAME_SECURITY_GROUP_PERMISSION = "security_group_permission";
    #endregion
    #region 字段
    /// <summary>
    /// This comma list is also the whitelist for sorting. The paging builders accept an orderby
    /// value only if it equals one of these names exactly, including case. Keep it in step with the
    /// column constants and the select statements.
    /// </summary>
    public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent";
    /// <summary>
    /// 创建时间
    /// </summary>
    public const string DB_CREATED_DATETIME = "created_datetime";
    /// <summary>
    /// 创建人
    /// </summary>
    public const string DB_CREATED_BY = "created_by";
    /// <summary>
    /// 修改时间
    /// </summary>
    public const string DB_UPDATED_DATETIME = "updated_datetime";
    /// <summary>
    /// 修改人
    /// </summary>
    public const string DB_UPDATED_BY = "updated_by";
    /// <summary>
    /// 群组名称
    /// </summary>
    public const string DB_GROUP_NAME = "group_name";
    /// <summary>
    /// 权限名称
    /// </summary>
    public const string DB_PERMISSION_NAME = "permission_name";
    /// <summary>
    /// 是否可见
    /// </summary>
    public const string DB_VIEW_INDC = "view_indc";
    /// <summary>
    /// 是否可新增
    /// </summary>
    public const string DB_CREATE_INDC = "create_indc";
    /// <summary>
    /// 是否可修改
    /// </summary>
    public const string DB_AMEND_INDC = "amend_indc";
    /// <summary>
    /// 是否可删除
    /// </summary>
    public const string DB_DELETE_INDC = "delete_indc";
    /// <summary>
    /// 是否联动
    /// </summary>
    public const string DB_DEPENDENT = "dependent";

    #endregion

    #endregion

    #region 属性 列
    /// <summary>
    /// 创建时间
    /// </summary>
    [Column("created_datetime")]
    public DateTime CreatedDatetime { get; set; }

    /// <summary>
    /// 创建人
    /// </summary>
    [Column("created_by")]
    public string? CreatedBy { get; set; }

    /// <summary>
    /// 修改时间
    /// </summary>
    [Column("updated_datetime")]
    public DateTime UpdatedDatetime { get; set; }

    /// <summary>
    /// 修改人
    /// </summary>
    [Column("updated_by")]
    public string? UpdatedBy { get; set; }

    /// <summary>
    /// 群组名称
    /// </summary>
    [Column("group_name")]
    public string? GroupName { get; set; }

    /// <summary>
    /// 权限名称
    /// </summary>
    [Column("permission_name")]
    public string? PermissionName { get; set; }

    /// <summary>
    /// 是否可见
    /// </summary>
    [Column("view_indc")]
    public string? ViewIndc { get; set; }

    /// <summary>
    /// 是否可新增
    /// </summary>
    [Column("create_indc")]
    public string? CreateIndc { get; set; }

    /// <summary>
    /// 是否可修改
    /// </summary>
    [Column("amend_indc")]
    public string? AmendIndc { get; set; }

    /// <summary>
    /// 是否可删除
    /// </summary>
    [Column("delete_indc")]
    public string? DeleteIndc { get; set; }

    /// <summary>
    /// 是否联动
    /// </summary>
    [Column("dependent")]
    public string? Dependent { get; set; }
    #endregion

    #region 方法
    /// <summary>
    /// This decides which SQL dialect the query methods emit. It is set only by GetInstance. A null
    /// value throws when a query method calls Contains.
    /// </summary>
    private string ProviderName { get; set; } = null!;

    /// <summary>
    /// 获取实体实例方法
    /// </summary>
    public static SecurityGroupPermissionEntity GetInstance(string providerName)
    {
        // Create instances that need to build SQL through this method, because it is the only
        // place that sets the provider name.
        return new SecurityGroupPermissionEntity { ProviderName = providerName};
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体（除ID外）
    /// </summary>
    /// <param name="source">源实体</param>
    public virtual void CopyFrom(SecurityGroupPermissionEntity source)
    {
        // Defaults to including the audit fields.
        CopyFrom(source, true);
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体（除ID外）
    /// </summary>
    /// <param name="source">源实体</param>
    /// <param name="includeSystemFields">是否包含系统字段</param>
    public virtual void CopyFrom(SecurityGroupPermissionEntity source, bool includeSystemFields)
    {
        // This throws NullReferenceException rather than ArgumentNullException, so callers that
        // catch a specific type must catch this one.
        if (source == null)
        {
            throw new NullReferenceException("Source entity is null.");
        }

        // Every other mapped column is copied here. The entity key lives in the base class and is
        // not touched.
        GroupName = source.GroupName;
        PermissionName = source.PermissionName;
        ViewIndc = source.ViewIndc;
        CreateIndc = source.CreateIndc;
        AmendIndc = source.AmendIndc;
        DeleteIndc = source.DeleteIndc;
        Dependent = source.Dependent;

        if (includeSystemFields)
        {
            CreatedDatetime = source.CreatedDatetime;
            CreatedBy = source.CreatedBy;
            UpdatedDatetime = source.UpdatedDatetime;
            UpdatedBy = source.UpdatedBy;
        }
    }

    /// <summary>
    /// 返回列表查询select语句
    /// </summary>
    public override string GetSelectFrom()
    {
        // The provider name is matched by substring, and the MySQL check runs first. A name
        // containing both "MySql" and "SqlServer" therefore gets MySQL syntax. Any other provider
        // throws NotSupportedException.
        if (ProviderName.Contains("MySql"))
        {
            return GetSelectFromByMySql();
        }
        else if (ProviderName.Contains("SqlServer"))
        {
            return GetSelectFromByBySqlServer();
        }
        else
            throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
    }
    /// <summary>
    /// 返回列表查询select语句
    /// </summary>
    public string GetSelectFromByMySql()
    {
        return " select created_datetime,created_by,updated_datetime,updated_by,group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent from security_group_permission   ";
    }
    /// <summary>
    /// 返回列表查询select语句
    /// </summary>
    public string GetSelectFromByBySqlServer()
    {
        // The SQL Server form reads with the nolock hint, so listings can include uncommitted
        // rows.
        return " select created_datetime,created_by,updated_datetime,updated_by,group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent from security_group_permission  with(nolock) ";
    }
    /// <summary>
    /// 获取查询数量的表达式
    /// </summary>
    public override string GetSelectCountFrom(string sqlWhere)
    {
        if (ProviderName.Contains("MySql"))
        {
            return GetSelectCountFromByMySql(sqlWhere);
        }
        else if (ProviderName.Contains("SqlServer"))
        {
            return GetSelectCountFromBySqlServer(sqlWhere);
        }
        else
            throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
    }
    /// <summary>
    /// 获取查询数量的表达式
    /// </summary>
    public string GetSelectCountFromByMySql(string sqlWhere)
    {
        // The "where 1=1" lets sqlWhere be appended as is. It must be empty or begin with a
        // connector such as " and ...". It is concatenated without any escaping.
        return " select count(*) from security_group_permission   where 1=1 " + sqlWhere;
    }
    /// <summary>
    /// 获取查询数量的表达式
    /// </summary>
    public string GetSelectCountFromBySqlServer(string sqlWhere)
    {
        return " select count(*) from security_group_permission  with(nolock) where 1=1 " + sqlWhere;
    }
    /// <summary>
    /// 返回列表查询指定条数的select语句
    /// </summary>
    public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
    {
        if (ProviderName.Contains("MySql"))
        {
            return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
        }
        else if (ProviderName.Contains("SqlServer"))
        {
            return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
        }
        else
            throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
    }
    /// <summary>
    /// 返回列表查询指定条数的select语句
    /// </summary>
    public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
    {
        // Only the exact lowercase "desc", after trimming, sorts descending. "DESC" or any other
        // value falls back to "asc".
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        // An empty or unknown column name falls back to group_name. This keeps caller text out of
        // the ORDER BY clause.
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_GROUP_NAME;
        // start is a 1-based page number, and skip counts the rows to skip. For example, limit 20 and
        // start 3 gives skip = 40, so rows 41 to 60 are returned. A start of 1 gives 0, which means
        // no rows are skipped.
        int skip = (limit * (start - 1));
        // Rows are numbered after filtering, so the offset applies within the sqlWhere result. A
        // limit of 0 yields "LIMIT 0" and returns no rows.
        return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
    }
    /// <summary>
    /// 返回列表查询指定条数的select语句
    /// </summary>
    public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
    {
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_GROUP_NAME;
        // When limit is 0 or negative, the top clause is left out. Every row past the offset is
        // then returned, which differs from MySQL, where LIMIT 0 returns nothing.
        string top = (limit > 0 ? $"top {limit}" : "");
        // For example, limit 10 and start 2 give "top 10 ... where num> 10", which returns rows 11
        // to 20 in the chosen order.
        return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION}  with(nolock) where 1=1 {sqlWhere} ) a where num> {(limit * (start - 1))} order by num";
    }

    /// <summary>
    /// 克隆当前对象到新的实体
    /// </summary>
    public SecurityGroupPermissionEntity Clone()
    {
        SecurityGroupPermissionEntity x = GetInstance(ProviderName);
        x.CopyFrom(this);
        return x;
    }

    #endregion
}
