/*
 * Maps rows of the locale table, each holding a group name, a language, an entry name, a localized
 * value, an ordering number and four audit columns, and builds the raw SQL text used to read them.
 * An instance that will build SQL must come from GetInstance so that it carries a provider name.
 * GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom search that name to pick the MySQL or SQL
 * Server variant. CopyFrom and Clone move column values between instances, and Clone also keeps
 * the provider name.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity
{
    /// -------------------------
    /// The table entity of locale
    /// -------------------------
    [TypeScriptAttribute]
    [Table("locale")]
    public class LocaleEntity : EntityBase<LocaleEntityKey>
    {
    // Const fields begin...

        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// The constants without a prefix name the C# properties. The DB_ constants give the
        /// matching column names used when composing SQL.
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string GROUP_NAME = "GroupName";
        public const string LANG = "Lang";
        public const string NAME = "Name";
        public const string VALUE = "Value";
        public const string ORDER_BY = "OrderBy";
        public const string DB_NAME_LOCALE = "locale";
        /// <summary>
        /// This comma-joined list is the select list in both paging queries. It is also the text a
        /// requested sort column is searched in: an orderby found nowhere within it is replaced by
        /// group_name.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,group_name,lang,name,value,order_by";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_GROUP_NAME = "group_name";
        public const string DB_LANG = "lang";
        public const string DB_NAME = "name";
        public const string DB_VALUE = "value";
        public const string DB_ORDER_BY = "order_by";

    // Const fields end...

    //------Constructor begin------

        public LocaleEntity()
        {
        }

    //------Constructor end------

    // System columns begin...

        /// <summary>
        /// 入库时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }

        /// <summary>
        /// 入库人员
        /// </summary>
        [Column("created_by")]
        public string? CreatedBy { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        /// <summary>
        /// 更新人员
        /// </summary>
        [Column("updated_by")]
        public string? UpdatedBy { get; set; }

    // System columns end...

    //Service columns begin...

        /// <summary>
        /// 列表
        /// </summary>
        [Column("group_name")]
        public string GroupName { get; set; }

        /// <summary>
        /// 语言
        /// </summary>
        [Column("lang")]
        public string Lang { get; set; }

        /// <summary>
        /// 条目
        /// </summary>
        [Column("name")]
        public string Name { get; set; }

        /// <summary>
        /// 本地化
        /// </summary>
        [Column("value")]
        public string? Value { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        [Column("order_by")]
        public int OrderBy { get; set; }

    //Service columns end...

        #region Extended Method

        private string ProviderName { get; set; }

        /// <summary>
        /// ProviderName is private and is set only here. An entity made with the parameterless
        /// constructor has a null provider, and its query dispatchers then fail on the Contains
        /// call.
        /// </summary>
        public static LocaleEntity GetInstance(string providerName)
        {
            return new LocaleEntity{
                ProviderName = providerName
            };
        }

        /// <summary>
        /// 复制其它实体类属性到当前类(包含系统属性)
        /// </summary>
        /// <param name="source">数据来源实体</param>
        public virtual void CopyFrom(LocaleEntity source)
        {
            // Passes true, so the audit columns are copied along with the locale columns.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制其它实体类属性到当前类(可选是否同时包含系统属性)
        /// </summary>
        /// <param name="source">数据来源实体</param>
        /// <param name="includeSystemFields">是否同时复制系统属性,默认包含</param>
        public virtual void CopyFrom(LocaleEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The five locale columns are always copied. ProviderName is not touched, so the
            // target keeps its own provider.
            this.GroupName = source.GroupName;
            this.Lang = source.Lang;
            this.Name = source.Name;
            this.Value = source.Value;
            this.OrderBy = source.OrderBy;

            // With the flag false the method stops here and leaves this entity's created and
            // updated values as they were.
            if (!includeSystemFields)
            {
                return;
            }

            this.CreatedDatetime = source.CreatedDatetime;
            this.CreatedBy = source.CreatedBy;
            this.UpdatedDatetime = source.UpdatedDatetime;
            this.UpdatedBy = source.UpdatedBy;
        }

        public override string GetSelectFrom()
        {
            // MySql is tested first, so a provider name containing both substrings resolves to
            // MySQL. The test is case-sensitive, and a name matching neither throws
            // NotSupportedException.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        public string GetSelectFromByMySql()
        {
            return " select created_datetime,created_by,updated_datetime,updated_by,group_name,lang,name,value,order_by from " + "locale" +
             "   " ;
        }

        /// <summary>
        /// Same select as the MySQL form, but with the SQL Server with(nolock) table hint after the
        /// table name. MySQL does not accept that syntax, which is why each dialect has its own
        /// builder.
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            return " select created_datetime,created_by,updated_datetime,updated_by,group_name,lang,name,value,order_by from " + "locale" +
             "  with(nolock) " ;
        }

        public override string GetSelectCountFrom(string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        /// <summary>
        /// The always-true 1=1 lets sqlWhere be empty, which counts every row. It can also be a run
        /// of conditions that each begin with and, for example " and lang='en'".
        /// </summary>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            return " select count(*) from " + "locale" +
            "   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from " + "locale" +
            "  with(nolock) where 1=1 " + sqlWhere;
        }

        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        /// <summary>
        /// The subquery numbers rows with row_number() in the chosen order. The outer query keeps
        /// the rows numbered above skip, in that order, up to limit rows.
        /// </summary>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Any tag other than exactly desc after trimming becomes asc, including null, empty
            // and desc written in capitals.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_GROUP_NAME;
            // start is a 1-based page number. For limit 20 and start 3, skip is 40 and the page
            // holds rows numbered 41 to 60.
            int skip = limit * (start - 1);
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_LOCALE}   where 1=1 {sqlWhere} ) a where num> { skip } order by num LIMIT {limit} ";
        }

        /// <summary>
        /// The SQL Server form puts the page size in a top clause on the outer query instead of
        /// LIMIT, and adds with(nolock) to the inner read.
        /// </summary>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_GROUP_NAME;
            // When limit is zero or negative, the top clause is left out. With limit 0 the filter
            // becomes num > 0, so the whole filtered set is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_LOCALE}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// Builds a new instance with the same provider name and all nine column values, system
        /// columns included, through the one-argument CopyFrom.
        /// </summary>
        public LocaleEntity Clone()
        {
            var tmp = GetInstance(ProviderName);
            tmp.CopyFrom(this);
            return tmp;
        }
        #endregion
    }
}
