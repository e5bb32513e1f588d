/*
 * Maps one row of the security_help_feature_group table and assembles the SQL text that lists,
 * counts and pages its rows under MySQL or SQL Server. The provider name passed to GetInstance is
 * held privately; GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom each check it by
 * substring and hand off to a provider-specific builder. CopyFrom copies the key, code and name
 * and, when asked, the four created and updated columns, and Clone relies on both GetInstance and
 * CopyFrom. The paging builders accept a sort column only if it is listed in DB_NAME_FIELDS,
 * defaulting to help_feature_group_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity;

/// <summary>
/// HelpFeatureGroupId is marked [Key]; the two DateTime properties are value types and read as
/// DateTime.MinValue until set.
/// </summary>
[TypeScript] [Table("security_help_feature_group")]
public class SecurityHelpFeatureGroupEntity : ViewEntityBase
{
    /// <summary>
    /// No provider is set, so the query builders fail on the null ProviderName; GetInstance is the
    /// way to create an instance that can build queries.
    /// </summary>
    public SecurityHelpFeatureGroupEntity() { }

    #region 字段成员名称常量
    /// <summary>
    /// 快捷帮助功能分组ID
    /// </summary>
    public const string HELP_FEATURE_GROUP_ID = "HelpFeatureGroupId";
    /// <summary>
    /// 分组代码
    /// </summary>
    public const string GROUP_CODE = "GroupCode";
    /// <summary>
    /// 分组名称
    /// </summary>
    public const string GROUP_NAME = "GroupName";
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

    #endregion

    #region 数据库字段名称常量
    #region 表名
    /// <summary>
    /// 快捷帮助功能分组表
    /// </summary>
    public const string DB_NAME_SECURITY_HELP_FEATURE_GROUP = "security_help_feature_group";
    #endregion
    #region 字段
    /// <summary>
    /// Holds seven column names, comma-separated without spaces; the paging builders select these
    /// and split the string to check orderby, so a new column belongs here and in both literal
    /// select strings.
    /// </summary>
    public const string DB_NAME_FIELDS = "help_feature_group_id,group_code,group_name,created_datetime,created_by,updated_datetime,updated_by";
    /// <summary>
    /// 快捷帮助功能分组ID
    /// </summary>
    public const string DB_HELP_FEATURE_GROUP_ID = "help_feature_group_id";
    /// <summary>
    /// 分组代码
    /// </summary>
    public const string DB_GROUP_CODE = "group_code";
    /// <summary>
    /// 分组名称
    /// </summary>
    public const string DB_GROUP_NAME = "group_name";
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

    #endregion

    #endregion

    #region 属性 列
    /// <summary>
    /// 快捷帮助功能分组ID
    /// </summary>
    [Key] [Column("help_feature_group_id")]
    public string? HelpFeatureGroupId { get; set; }

    /// <summary>
    /// 分组代码
    /// </summary>
    [Column("group_code")]
    public string? GroupCode { get; set; }

    /// <summary>
    /// 分组名称
    /// </summary>
    [Column("group_name")]
    public string? GroupName { get; set; }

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
    #endregion

    #region 方法
    /// <summary>
    /// Only GetInstance assigns it, and only the dispatchers and Clone read it.
    /// </summary>
    private string ProviderName { get; set; } = null!;

    /// <summary>
    /// 获取实体实例方法
    /// </summary>
    public static SecurityHelpFeatureGroupEntity GetInstance(string providerName)
    {
        return new SecurityHelpFeatureGroupEntity { ProviderName = providerName};
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体
    /// </summary>
    /// <param name="source">源实体</param>
    public virtual void CopyFrom(SecurityHelpFeatureGroupEntity source)
    {
        // Passing true makes this overload copy the audit columns along with the data.
        CopyFrom(source, true);
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体
    /// </summary>
    /// <param name="source">源实体</param>
    /// <param name="includeSystemFields">是否包含系统字段</param>
    public virtual void CopyFrom(SecurityHelpFeatureGroupEntity source, bool includeSystemFields)
    {
        // Throws before touching any property, so this instance is unchanged when the source is
        // null.
        if (source == null)
        {
            throw new NullReferenceException("Source entity is null.");
        }

        // The key is copied along with the data, so the target takes on the source's
        // help_feature_group_id.
        HelpFeatureGroupId = source.HelpFeatureGroupId;
        GroupCode = source.GroupCode;
        GroupName = source.GroupName;

        // When false, the target's own created and updated values are left as they were.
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
        // Uses case-sensitive substring tests with MySql first; a name containing neither leads to
        // NotSupportedException with that name in its message.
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
        return " select help_feature_group_id,group_code,group_name,created_datetime,created_by,updated_datetime,updated_by from security_help_feature_group   ";
    }
    /// <summary>
    /// 返回列表查询select语句
    /// </summary>
    public string GetSelectFromByBySqlServer()
    {
        // with(nolock) is a SQL Server table hint; the MySQL text for the same step has none.
        return " select help_feature_group_id,group_code,group_name,created_datetime,created_by,updated_datetime,updated_by from security_help_feature_group  with(nolock) ";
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
        // sqlWhere is concatenated directly after where 1=1 and a space, so it has to start with a
        // connector, for example " and group_code='A'"; an empty value yields the count of all
        // rows.
        return " select count(*) from security_help_feature_group   where 1=1 " + sqlWhere;
    }
    /// <summary>
    /// 获取查询数量的表达式
    /// </summary>
    public string GetSelectCountFromBySqlServer(string sqlWhere)
    {
        return " select count(*) from security_help_feature_group  with(nolock) where 1=1 " + sqlWhere;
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
        // Only desc survives, compared after trimming; any other value, null and empty included,
        // turns into asc.
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        // group_code is accepted as a sort column, but GroupCode or a name with extra text falls
        // back to help_feature_group_id.
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_HELP_FEATURE_GROUP_ID;
        // limit 5 and start 4 give skip 15, which returns rows 16 to 20; start 0 gives skip -5, so
        // num > -5 keeps all rows and the result matches start 1.
        int skip = (limit * (start - 1));
        // row_number numbers the filtered rows in the chosen sort, and the outer query keeps those
        // with num above skip in that order, capped by LIMIT.
        return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FEATURE_GROUP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
    }
    /// <summary>
    /// 返回列表查询指定条数的select语句
    /// </summary>
    public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
    {
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_HELP_FEATURE_GROUP_ID;
        // A limit of 0 or less drops top; with limit 0 the skip also becomes 0, so all matching
        // rows are returned.
        string top = (limit > 0 ? $"top {limit}" : "");
        // For a positive limit this returns the same page as the MySQL builder, with top doing the
        // work of LIMIT.
        return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FEATURE_GROUP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {(limit * (start - 1))} order by num";
    }

    /// <summary>
    /// 克隆当前对象到新的实体
    /// </summary>
    public SecurityHelpFeatureGroupEntity Clone()
    {
        // Carries this instance's provider over so the clone can still build queries.
        SecurityHelpFeatureGroupEntity x = GetInstance(ProviderName);
        // Copies every column, key and audit values included.
        x.CopyFrom(this);
        return x;
    }

    #endregion
}
