/*
 * Represents one row of the security_help_feature table and produces the SQL text to list, count
 * and page its rows for MySQL or SQL Server. GetInstance records a provider name that the three
 * public query builders test by substring to pick a provider-specific variant; instances built
 * with the parameterless constructor have none and cannot build queries. CopyFrom transfers every
 * mapped column, the HelpFeatureId key included, with the four created and updated columns
 * optional, and Clone combines GetInstance with CopyFrom. Paging checks the sort column against
 * DB_NAME_FIELDS and falls back to help_feature_id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity;

/// <summary>
/// HelpFeatureId carries the [Key] attribute; SortNo, CreatedDatetime and UpdatedDatetime are value
/// types, so an unset instance holds 0 and DateTime.MinValue for them rather than null.
/// </summary>
[TypeScript] [Table("security_help_feature")]
public class SecurityHelpFeatureEntity : ViewEntityBase
{
    /// <summary>
    /// ProviderName stays null here, so GetSelectFrom and the other dispatchers throw on their
    /// Contains call; only instances from GetInstance can build queries.
    /// </summary>
    public SecurityHelpFeatureEntity() { }

    #region 字段成员名称常量
    /// <summary>
    /// 快捷帮助功能ID
    /// </summary>
    public const string HELP_FEATURE_ID = "HelpFeatureId";
    /// <summary>
    /// 快捷帮助功能分组ID
    /// </summary>
    public const string HELP_FEATURE_GROUP_ID = "HelpFeatureGroupId";
    /// <summary>
    /// 图标
    /// </summary>
    public const string ICON = "Icon";
    /// <summary>
    /// 颜色
    /// </summary>
    public const string COLOR = "Color";
    /// <summary>
    /// 名称
    /// </summary>
    public const string NAME = "Name";
    /// <summary>
    /// 描述
    /// </summary>
    public const string DESCRIPTION = "Description";
    /// <summary>
    /// 排序
    /// </summary>
    public const string SORT_NO = "SortNo";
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
    /// 快捷帮助功能表
    /// </summary>
    public const string DB_NAME_SECURITY_HELP_FEATURE = "security_help_feature";
    #endregion
    #region 字段
    /// <summary>
    /// Comma-separated with no spaces; the paging methods use it as their select list and split it
    /// to check the requested orderby column, so a column added to the class must also be added
    /// here and in both literal select strings.
    /// </summary>
    public const string DB_NAME_FIELDS = "help_feature_id,help_feature_group_id,icon,color,name,description,sort_no,created_datetime,created_by,updated_datetime,updated_by";
    /// <summary>
    /// 快捷帮助功能ID
    /// </summary>
    public const string DB_HELP_FEATURE_ID = "help_feature_id";
    /// <summary>
    /// 快捷帮助功能分组ID
    /// </summary>
    public const string DB_HELP_FEATURE_GROUP_ID = "help_feature_group_id";
    /// <summary>
    /// 图标
    /// </summary>
    public const string DB_ICON = "icon";
    /// <summary>
    /// 颜色
    /// </summary>
    public const string DB_COLOR = "color";
    /// <summary>
    /// 名称
    /// </summary>
    public const string DB_NAME = "name";
    /// <summary>
    /// 描述
    /// </summary>
    public const string DB_DESCRIPTION = "description";
    /// <summary>
    /// 排序
    /// </summary>
    public const string DB_SORT_NO = "sort_no";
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
    /// 快捷帮助功能ID
    /// </summary>
    [Key] [Column("help_feature_id")]
    public string? HelpFeatureId { get; set; }

    /// <summary>
    /// 快捷帮助功能分组ID
    /// </summary>
    [Column("help_feature_group_id")]
    public string? HelpFeatureGroupId { get; set; }

    /// <summary>
    /// 图标
    /// </summary>
    [Column("icon")]
    public string? Icon { get; set; }

    /// <summary>
    /// 颜色
    /// </summary>
    [Column("color")]
    public string? Color { get; set; }

    /// <summary>
    /// 名称
    /// </summary>
    [Column("name")]
    public string? Name { get; set; }

    /// <summary>
    /// 描述
    /// </summary>
    [Column("description")]
    public string? Description { get; set; }

    /// <summary>
    /// 排序
    /// </summary>
    [Column("sort_no")]
    public int SortNo { get; set; }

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
    /// The setter is private, so only GetInstance assigns it; Clone forwards it to the new
    /// instance.
    /// </summary>
    private string ProviderName { get; set; } = null!;

    /// <summary>
    /// 获取实体实例方法
    /// </summary>
    public static SecurityHelpFeatureEntity GetInstance(string providerName)
    {
        return new SecurityHelpFeatureEntity { ProviderName = providerName};
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体
    /// </summary>
    /// <param name="source">源实体</param>
    public virtual void CopyFrom(SecurityHelpFeatureEntity source)
    {
        // Passing true copies the audit columns as well, so this overload produces a full copy.
        CopyFrom(source, true);
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体
    /// </summary>
    /// <param name="source">源实体</param>
    /// <param name="includeSystemFields">是否包含系统字段</param>
    public virtual void CopyFrom(SecurityHelpFeatureEntity source, bool includeSystemFields)
    {
        // Rejects a null source before any assignment, so a failed call changes nothing on this
        // instance.
        if (source == null)
        {
            throw new NullReferenceException("Source entity is null.");
        }

        // The key is copied too, so the target takes on the source's identity as well as its
        // content.
        HelpFeatureId = source.HelpFeatureId;
        HelpFeatureGroupId = source.HelpFeatureGroupId;
        Icon = source.Icon;
        Color = source.Color;
        Name = source.Name;
        Description = source.Description;
        SortNo = source.SortNo;

        // When false, the four created and updated properties of the target keep whatever values
        // they already had.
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
        // The match is a case-sensitive substring test with MySql checked before SqlServer; any
        // other name raises NotSupportedException carrying that name.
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
        // Lists the eleven columns in DB_NAME_FIELDS order and has no where clause.
        return " select help_feature_id,help_feature_group_id,icon,color,name,description,sort_no,created_datetime,created_by,updated_datetime,updated_by from security_help_feature   ";
    }
    /// <summary>
    /// 返回列表查询select语句
    /// </summary>
    public string GetSelectFromByBySqlServer()
    {
        // Uses the same column list; with(nolock) lets SQL Server read the table without taking
        // shared locks.
        return " select help_feature_id,help_feature_group_id,icon,color,name,description,sort_no,created_datetime,created_by,updated_datetime,updated_by from security_help_feature  with(nolock) ";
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
        // The where 1=1 prefix lets an empty sqlWhere still form valid SQL; a non-empty one is
        // appended as is and needs a leading connector, for example " and
        // help_feature_group_id='g1'".
        return " select count(*) from security_help_feature   where 1=1 " + sqlWhere;
    }
    /// <summary>
    /// 获取查询数量的表达式
    /// </summary>
    public string GetSelectCountFromBySqlServer(string sqlWhere)
    {
        return " select count(*) from security_help_feature  with(nolock) where 1=1 " + sqlWhere;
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
        // Anything other than desc after trimming, including null, empty and DESC, becomes asc.
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        // Unknown or empty sort columns fall back to the key: orderby sort_no is kept, while
        // SortNo or "sort_no desc" becomes help_feature_id.
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_HELP_FEATURE_ID;
        // limit 25 and start 2 give skip 25, so rows 26 to 50 of the numbered set come back; start
        // 1 gives skip 0 and skips nothing.
        int skip = (limit * (start - 1));
        // The inner query filters with sqlWhere and numbers the rows with row_number in the chosen
        // order; the outer query drops the first skip numbers, orders by num and stops after limit
        // rows.
        return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FEATURE}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
    }
    /// <summary>
    /// 返回列表查询指定条数的select语句
    /// </summary>
    public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
    {
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_HELP_FEATURE_ID;
        // A limit of 0 or less omits top, and with limit 0 the inline skip is 0 too, so the query
        // returns every matching row.
        string top = (limit > 0 ? $"top {limit}" : "");
        // Builds the same numbered subquery as the MySQL text; top and the inline skip take the
        // place of LIMIT and the skip variable.
        return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_HELP_FEATURE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {(limit * (start - 1))} order by num";
    }

    /// <summary>
    /// 克隆当前对象到新的实体
    /// </summary>
    public SecurityHelpFeatureEntity Clone()
    {
        // GetInstance keeps the provider so the clone can build queries; a new instance followed
        // by CopyFrom alone would leave it null.
        SecurityHelpFeatureEntity x = GetInstance(ProviderName);
        // The one-argument overload copies all eleven columns, key and audit values included, so
        // the clone is a full duplicate.
        x.CopyFrom(this);
        return x;
    }

    #endregion
}
