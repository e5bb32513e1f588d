/*
 * Maps rows of the security_permission_view view to objects and builds the SELECT, COUNT and paged
 * SELECT text for that view. An instance made through GetInstance carries a provider name. Each of
 * the three overridden query methods tests that name and returns a MySQL or SQL Server string; any
 * other name raises NotSupportedException. The column list DB_NAME_FIELDS is shared by every
 * generated query and is also the text a requested sort column is checked against. CopyFrom and
 * Clone move values between instances, and Clone keeps the provider name so the copy builds the
 * same dialect.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// 实体类 SecurityPermissionViewEntity 。
    /// </summary>
    [Core.Authorization.TypeScript]
    [Table("security_permission_view")]
    public class SecurityPermissionViewEntity : ViewEntityBase
    {
        /// <summary>
        /// The parameterless constructor leaves ProviderName null, so an instance built here must
        /// not reach the provider-dependent query methods; GetInstance is the path that sets it.
        /// </summary>
        public SecurityPermissionViewEntity()
        {

        }

        #region property

        /// <summary>
        /// ■数据库注释：
        /// 阅览
        /// </summary>
        public const string PERMISSION_NAME = "PermissionName";
        /// <summary>
        /// ■数据库注释：
        /// 功能名称
        /// </summary>
        public const string FUNCTION_NAME = "FunctionName";
        /// <summary>
        /// ■数据库注释：
        /// 说明
        /// </summary>
        public const string DESCRIPTION = "Description";
        /// <summary>
        /// ■数据库注释：
        /// 建立时间
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// ■数据库注释：
        /// 下属列表
        /// </summary>
        public const string DEPENDENT = "Dependent";
        /// <summary>
        /// ■数据库注释：
        /// 阅览
        /// </summary>
        [Column("permission_name")]
        public string PermissionName { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 功能名称
        /// </summary>
        [Column("function_name")]
        public string FunctionName { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 说明
        /// </summary>
        [Column("description")]
        public string Description { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 建立时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 下属列表
        /// </summary>
        [Column("dependent")]
        public string Dependent { get; set; }

        /// <summary>
        /// Set only in GetInstance's initializer and read by the three dispatch methods. Being
        /// private, it cannot be assigned from outside the class, and Clone forwards it to the
        /// copy.
        /// </summary>
        private string ProviderName { get; set; }
        #endregion

        #region method

        /// <summary>
        /// 实例一个实体。
        /// </summary>
        /// <param name="providerName">提供程序名</param> 
        public static SecurityPermissionViewEntity GetInstance(string providerName)
        {
            // The name is later matched with string.Contains, which is ordinal and case-sensitive,
            // so a provider name spelled in lower case, such as mysql, matches neither branch and
            // leads to NotSupportedException.
            return new SecurityPermissionViewEntity()
            {
                ProviderName = providerName
            };
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityPermissionViewEntity source)
        {
            // Delegates with includeSystemFields true, so CreatedDatetime is copied along with the
            // other four columns.
            this.CopyFrom(source, true);
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityPermissionViewEntity source, bool includeSystemFields)
        {
            // A null source is rejected before any field is written, so the target is left
            // unchanged when the exception is thrown.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            // The four ordinary columns are copied every time; string values are assigned by
            // reference, which is harmless because strings are immutable.
            this.PermissionName = source.PermissionName;
            this.FunctionName = source.FunctionName;
            this.Description = source.Description;
            this.Dependent = source.Dependent;
            // CreatedDatetime is the only column treated as a system field here; passing false
            // keeps the target's own creation time.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
            }
        }

        /// <summary>
        /// 获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public override string GetSelectFrom()
        {
            // MySql is tested before SqlServer, so a provider name containing both words yields
            // the MySQL text; a name containing neither falls through to the exception.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
        }

        /// <summary>
        /// 根据条件获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public string GetSelectFromByMySql()
        {
            // Returns only the select head with no where clause; the column order of the result
            // follows DB_NAME_FIELDS, so reordering that constant reorders the columns.
            string sqlSelect = " select " + DB_NAME_FIELDS + " from security_permission_view   ";
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public string GetSelectFromByBySqlServer()
        {
            // Same select head as the MySQL form plus the SQL Server with(nolock) table hint,
            // which reads without taking shared locks, so uncommitted rows can appear.
            string sqlSelect = " select " + DB_NAME_FIELDS + " from security_permission_view  with(nolock) ";
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Same provider dispatch as GetSelectFrom; sqlWhere is passed on untouched.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // where 1=1 lets sqlWhere be empty or begin with a connective: " and dependent is not
            // null" produces where 1=1 and dependent is not null, so a fragment must start with
            // and or or to join correctly.
            string sqlSelect = " select count(*) from security_permission_view   where 1=1 " + sqlWhere;
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Same count query with the with(nolock) hint; sqlWhere follows the same
            // leading-connective rule.
            string sqlSelect = " select count(*) from security_permission_view  with(nolock) where 1=1 " + sqlWhere;
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的带分页 sql 语句。
        /// </summary>
        /// <param name="limit">最大件数处理,可以为0。</param>
        /// <param name="start">起始页面，从1开始,不可为0。</param>
        /// <param name="orderby">需以order by 形式组装，可以为空</param>
        /// <param name="orderbytag">ENUM客户端自定义排序，asc or desc</param>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // All five arguments are forwarded unchanged, so sort normalisation and offset
            // arithmetic happen inside each dialect method.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
        }

        /// <summary>
        /// 根据条件获取要执行的带分页 sql 语句。
        /// </summary>
        /// <param name="limit">最大件数处理,可以为0。</param>
        /// <param name="start">起始页面，从1开始,不可为0。</param>
        /// <param name="orderby">需以order by 形式组装，可以为空</param>
        /// <param name="orderbytag">ENUM客户端自定义排序，asc or desc</param>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only a value that trims to exactly desc keeps descending order; null, empty, DESC or
            // anything else becomes asc, so the direction placed in the SQL is one of two words.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // A missing sort column, or one not found as text inside DB_NAME_FIELDS, falls back to
            // permission_name.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
            // Rows before the requested page: limit 10 and start 3 give 10 * 2 = 20, while start 1
            // always gives 0.
            int skip = limit * (start - 1);
            // A limit of 0 or less emits no LIMIT; with limit 0 the skip is also 0, so the whole
            // filtered set is returned.
            string limitString = limit > 0 ? $"LIMIT {limit}" : "";
            // row_number() numbers the filtered rows in the chosen order inside derived table a,
            // and the outer query keeps num above skip and re-lists DB_NAME_FIELDS so num itself
            // is not returned; limit 10 and start 3 yield rows 21 to 30.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num {limitString} ";
        }

        /// <summary>
        /// 根据条件获取要执行的带分页 sql 语句。
        /// </summary>
        /// <param name="limit">最大件数处理,可以为0。</param>
        /// <param name="start">起始页面，从1开始,不可为0。</param>
        /// <param name="orderby">需以order by 形式组装，可以为空</param>
        /// <param name="orderbytag">ENUM客户端自定义排序，asc or desc</param>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Same direction rule as the MySQL form: anything that does not trim to desc becomes
            // asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Same fallback to permission_name as the MySQL form.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERMISSION_NAME;
            // SQL Server bounds the page with top instead of LIMIT: top 10 over rows with num > 20
            // again gives rows 21 to 30, and limit 0 drops top entirely.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is computed inline but equals the MySQL skip; the alias a is needed
            // because both dialects require a name on a derived table in from.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_PERMISSION_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        /// <returns>SecurityPermissionViewEntity。</returns>
        public SecurityPermissionViewEntity Clone()
        {
            // Creating the copy through GetInstance carries ProviderName over, so the clone
            // produces the same dialect.
            SecurityPermissionViewEntity x = GetInstance(ProviderName);
            // CopyFrom(this) goes through the overload that passes true, so the clone also
            // receives CreatedDatetime.
            x.CopyFrom(this);
            return x;
        }

        /// <summary>
        /// 数据表名。
        /// </summary>
        public const string DB_NAME_SECURITY_PERMISSION_VIEW = "security_permission_view";

        /// <summary>
        /// 数据表所有字段
        /// </summary>
        public const string DB_NAME_FIELDS = "permission_name,function_name,description,created_datetime,dependent";

        /// <summary>
        /// 阅览
        /// </summary> 
        public const string DB_PERMISSION_NAME = "permission_name";

        /// <summary>
        /// 功能名称
        /// </summary> 
        public const string DB_FUNCTION_NAME = "function_name";

        /// <summary>
        /// 说明
        /// </summary> 
        public const string DB_DESCRIPTION = "description";

        /// <summary>
        /// 建立时间
        /// </summary> 
        public const string DB_CREATED_DATETIME = "created_datetime";

        /// <summary>
        /// 下属列表
        /// </summary> 
        public const string DB_DEPENDENT = "dependent";


        #endregion
    }
}
