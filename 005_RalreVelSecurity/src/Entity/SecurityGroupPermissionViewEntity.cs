/*
 * Holds one row of the security_group_permission_view view and builds the SQL text used to list,
 * count and page its rows. A provider name given to GetInstance is stored privately and decides,
 * by substring match, whether each of the three query builders delegates to its MySQL or its SQL
 * Server variant. CopyFrom moves all eight view columns from another instance, and Clone pairs it
 * with GetInstance so the copy keeps the same provider. The builders return SQL strings and run
 * nothing themselves.
 */
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity;

/// <summary>
/// Derives from ViewEntityBase and declares no key property; every mapped property is a nullable
/// string, so a column never set reads as null.
/// </summary>
[TypeScript] [Table("security_group_permission_view")]
public class SecurityGroupPermissionViewEntity : ViewEntityBase
{
    /// <summary>
    /// Leaves ProviderName null, so GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom throw
    /// when they call Contains on it; GetInstance is the way to get an instance that can build
    /// queries.
    /// </summary>
    public SecurityGroupPermissionViewEntity() { }

    #region 字段成员名称常量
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
    /// <summary>
    /// 权限描述
    /// </summary>
    public const string PERMISSION_DESCRIPTION = "PermissionDescription";

    #endregion

    #region 数据库字段名称常量
    #region 表名
    /// <summary>
    /// 群组权限视图
    /// </summary>
    public const string DB_NAME_SECURITY_GROUP_PERMISSION_VIEW = "security_group_permission_view";
    #endregion
    #region 字段
    /// <summary>
    /// Serves two roles: it is the select list of both paging queries, and it is split on commas to
    /// check the requested orderby column. Entries carry no spaces, so a sort column must match one
    /// exactly, case included. A new column has to be added here and in the two literal select
    /// strings, which repeat the list.
    /// </summary>
    public const string DB_NAME_FIELDS = "group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent,permission_description";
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
    /// <summary>
    /// 权限描述
    /// </summary>
    public const string DB_PERMISSION_DESCRIPTION = "permission_description";

    #endregion

    #endregion

    #region 属性 列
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

    /// <summary>
    /// 权限描述
    /// </summary>
    [Column("permission_description")]
    public string? PermissionDescription { get; set; }
    #endregion

    #region 方法
    /// <summary>
    /// Set only through GetInstance; read by the three dispatching query builders and by Clone,
    /// which passes it on to the copy.
    /// </summary>
    private string ProviderName { get; set; } = null!;

    /// <summary>
    /// 获取实体实例方法
    /// </summary>
    public static SecurityGroupPermissionViewEntity GetInstance(string providerName)
    {
        return new SecurityGroupPermissionViewEntity { ProviderName = providerName};
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体
    /// </summary>
    /// <param name="source">源实体</param>
    public virtual void CopyFrom(SecurityGroupPermissionViewEntity source)
    {
        CopyFrom(source, true);
    }

    /// <summary>
    /// 复制引用实体的内容到当前实体
    /// </summary>
    /// <param name="source">源实体</param>
    /// <param name="includeSystemFields">是否包含系统字段</param>
    public virtual void CopyFrom(SecurityGroupPermissionViewEntity source, bool includeSystemFields)
    {
        // A null source fails with an explicit NullReferenceException before any property of this
        // instance changes, so a failed copy leaves the target as it was.
        if (source == null)
        {
            throw new NullReferenceException("Source entity is null.");
        }

        // Each column is copied by plain assignment; strings are immutable, so a later change to a
        // property on one instance does not show on the other.
        GroupName = source.GroupName;
        PermissionName = source.PermissionName;
        ViewIndc = source.ViewIndc;
        CreateIndc = source.CreateIndc;
        AmendIndc = source.AmendIndc;
        DeleteIndc = source.DeleteIndc;
        Dependent = source.Dependent;
        PermissionDescription = source.PermissionDescription;

        if (includeSystemFields)
        {
        }
    }

    /// <summary>
    /// 返回列表查询select语句
    /// </summary>
    public override string GetSelectFrom()
    {
        // Contains is an ordinal, case-sensitive substring test and MySql is tested first, so a
        // name holding both words picks MySQL, and one holding neither throws
        // NotSupportedException with the name in its message.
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
        // Lists the columns in the same order as DB_NAME_FIELDS, written out as a literal rather
        // than built from the constant.
        return " select group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent,permission_description from security_group_permission_view   ";
    }
    /// <summary>
    /// 返回列表查询select语句
    /// </summary>
    public string GetSelectFromByBySqlServer()
    {
        // The with(nolock) table hint lets SQL Server read the view without taking shared locks;
        // the MySQL text has no such hint.
        return " select group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent,permission_description from security_group_permission_view  with(nolock) ";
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
        // sqlWhere is appended verbatim after where 1=1, so an empty string still gives valid SQL,
        // and a non-empty one must begin with a connector, for example " and group_name='x'".
        return " select count(*) from security_group_permission_view   where 1=1 " + sqlWhere;
    }
    /// <summary>
    /// 获取查询数量的表达式
    /// </summary>
    public string GetSelectCountFromBySqlServer(string sqlWhere)
    {
        return " select count(*) from security_group_permission_view  with(nolock) where 1=1 " + sqlWhere;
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
        // Only desc, after trimming, keeps a descending sort; null, empty, DESC or any other text
        // becomes asc. The trimmed test does not rewrite the value, so " desc " goes into the SQL
        // with its spaces, which the SQL parser ignores.
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        // orderby must equal one of the DB_NAME_FIELDS entries exactly: permission_name is kept,
        // while PermissionName or "permission_name desc" falls back to group_name.
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_GROUP_NAME;
        // start is a 1-based page number: limit 10 and start 3 give skip 20, so the rows numbered
        // 21 to 30 come back.
        int skip = (limit * (start - 1));
        // row_number numbers the filtered rows in the chosen sort, the outer query keeps those
        // after skip in num order, and LIMIT caps the page at limit rows.
        return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
    }
    /// <summary>
    /// 返回列表查询指定条数的select语句
    /// </summary>
    public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
    {
        if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
        if (string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_GROUP_NAME;
        // With a limit of 0 or less the top clause is dropped; a limit of 0 also makes the inline
        // skip 0, so every matching row is returned.
        string top = (limit > 0 ? $"top {limit}" : "");
        // The skip uses the same limit * (start - 1) formula as the MySQL variant, so for a
        // positive limit both providers return the same page for the same arguments.
        return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {(limit * (start - 1))} order by num";
    }

    /// <summary>
    /// 克隆当前对象到新的实体
    /// </summary>
    public SecurityGroupPermissionViewEntity Clone()
    {
        // Reuses this instance's provider so the copy can build queries; the parameterless
        // constructor would leave it null.
        SecurityGroupPermissionViewEntity x = GetInstance(ProviderName);
        x.CopyFrom(this);
        return x;
    }

    #endregion
}
