/*
 * Maps rows of the sys_table_pkey_view view and builds the SQL text that reads them. An instance
 * made by GetInstance stores a provider name. GetSelectFrom, GetSelectCountFrom and
 * GetSelectTopFrom branch on that name to MySQL or SQL Server variants and throw
 * NotSupportedException for any other name. The SQL Server variants add the with(nolock) hint. The
 * paged variants number rows with row_number() and keep those after limit*(start-1). Clone goes
 * through GetInstance, so the copy keeps the provider name.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalreVel.Security.Entity
{
    [TypeScriptAttribute]
    [Table("sys_table_pkey_view")]
    public class SysTablePkeyViewEntity : ViewEntityBase
    {
        #region Constructors

        /// <summary>
        /// Leaves ProviderName null, so the select-building overrides throw NullReferenceException
        /// at Contains; use GetInstance whenever SQL is needed.
        /// </summary>
        public SysTablePkeyViewEntity() { }

        #endregion

        #region Columns Mapping
        /// <summary>
        /// Property names as strings, one per mapped column; the DB_ constants below hold the
        /// matching column names.
        /// </summary>
        public const string TABLE_QUALIFIER = "TableQualifier";
        public const string TABLE_OWNER = "TableOwner";
        public const string TABLE_NAME = "TableName";
        public const string COLUMN_NAME = "ColumnName";
        public const string PK_NAME = "PkName";
        public const string PK = "Pk";
        #endregion

        #region 扩展


        #region Persistent DB Table Name & Columns Info

        public const string DB_NAME_SYS_TABLE_PKEY_VIEW = "sys_table_pkey_view";
        /// <summary>
        /// Comma-separated column list that serves as the select list and as the allow-list for
        /// orderby, which is tested with a substring match.
        /// </summary>
        public const string DB_NAME_FIELDS = "table_qualifier,table_owner,table_name,column_name,pk_name,pk";

        public const string DB_TABLE_QUALIFIER = "table_qualifier";
        public const string DB_TABLE_OWNER = "table_owner";
        public const string DB_TABLE_NAME = "table_name";
        public const string DB_COLUMN_NAME = "column_name";
        public const string DB_PK_NAME = "pk_name";
        public const string DB_PK = "pk";


        #endregion

        /// <summary>
        /// 数据库名
        /// </summary>
        [Column("table_qualifier")]
        public string TableQualifier { get; set; }
        /// <summary>
        /// 表架构名
        /// </summary>
        [Column("table_owner")]
        public string TableOwner { get; set; }
        /// <summary>
        /// 表名
        /// </summary>
        [Column("table_name")]
        public string TableName { get; set; }
        /// <summary>
        /// 主键字段名
        /// </summary>
        [Column("column_name")]
        public string ColumnName { get; set; }
        /// <summary>
        /// 主键约束名
        /// </summary>
        [Column("pk_name")]
        public string PkName { get; set; }
        /// <summary>
        /// 是否主键
        /// </summary>
        [Column("pk")]
        public int Pk { get; set; }
        /// <summary>
        /// 数据库提供程序名称
        /// </summary>
        private string ProviderName { get; set; }


        /// <summary>
        /// Only this factory sets the private ProviderName from outside. The name must contain
        /// "MySql" or "SqlServer", with that exact casing, for the SQL builders to work.
        /// </summary>
        public static SysTablePkeyViewEntity GetInstance(string providerName)
        {
            return new SysTablePkeyViewEntity
            {
                ProviderName = providerName //存储提供程序名称
            };
        }

        #endregion

        #region Copy & Clone

        public virtual void CopyFrom(SysTablePkeyViewEntity source)
        {
            CopyFrom(source, true);
        }
        /// <summary>
        /// Copies all six column values, and a null source throws NullReferenceException.
        /// ProviderName is not copied here.
        /// </summary>
        public virtual void CopyFrom(SysTablePkeyViewEntity source, bool includeSystemFields)
        {
            if (source == null)
                throw new NullReferenceException("Source entity is null.");

            this.TableQualifier = source.TableQualifier;
            this.TableOwner = source.TableOwner;
            this.TableName = source.TableName;
            this.ColumnName = source.ColumnName;
            this.PkName = source.PkName;
            this.Pk = source.Pk;

            if (includeSystemFields)
            {
            }
        }

        #region 根据提供程序返回返回代码
        /// <summary>
        /// 根据提供程序返回返回代码
        /// </summary>
        /// <returns></returns>
        public override string GetSelectFrom()
        {
            // MySql is tested first, so a name containing both markers takes the MySQL branch.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
            }
        }
        /// <summary>
        /// MySql数据库代码
        /// </summary>
        /// <returns></returns>
        public string GetSelectFromByMySql()
        {
            return $" select {DB_NAME_FIELDS} from {DB_NAME_SYS_TABLE_PKEY_VIEW}   ";
        }
        /// <summary>
        /// BySqlServer数据库代码
        /// </summary>
        /// <returns></returns>
        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) is a SQL Server table hint that reads without taking shared locks; the
            // MySQL form omits it.
            return $" select {DB_NAME_FIELDS} from {DB_NAME_SYS_TABLE_PKEY_VIEW}  with(nolock) ";
        }
        /// <summary>
        /// 根据提供程序返回返回代码
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Same provider dispatch as GetSelectFrom: MySql before SqlServer, otherwise
            // NotSupportedException with the provider name in the message.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
            }
        }
        /// <summary>
        /// MySql数据库代码
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // where 1=1 lets sqlWhere be appended verbatim, whether it is empty or starts with
            // "and ...".
            return $" select count(*) from {DB_NAME_SYS_TABLE_PKEY_VIEW}   where 1=1 {sqlWhere}";
        }
        /// <summary>
        /// BySqlServer数据库代码
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Uses the same view, hint and 1=1 prefix as the paged select, so totals and pages
            // apply an identical filter.
            return $" select count(*) from {DB_NAME_SYS_TABLE_PKEY_VIEW}  with(nolock) where 1=1 {sqlWhere}";
        }
        /// <summary>
        /// 根据提供程序返回返回代码
        /// </summary>
        /// <param name="limit"></param>
        /// <param name="start"></param>
        /// <param name="orderby"></param>
        /// <param name="orderbytag"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
            }
        }
        /// <summary>
        /// MySql数据库代码
        /// </summary>
        /// <param name="limit"></param>
        /// <param name="start"></param>
        /// <param name="orderby"></param>
        /// <param name="orderbytag"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only "desc", after trimming and compared case-sensitively, is kept; "DESC", null or
            // anything else becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // An orderby not found inside DB_NAME_FIELDS falls back to table_qualifier.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_TABLE_QUALIFIER;
            // start is a 1-based page number. With limit 20 and start 3, skip is 40, and the outer
            // query returns rows numbered 41 to 60 through num > 40 and LIMIT 20.
            int skip = limit * (start - 1);
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SYS_TABLE_PKEY_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";

        }
        /// <summary>
        /// BySqlServer数据库代码
        /// </summary>
        /// <param name="limit"></param>
        /// <param name="start"></param>
        /// <param name="orderby"></param>
        /// <param name="orderbytag"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_TABLE_QUALIFIER;
            // A limit of zero or less drops the top clause. With start 1 or more, the skip is then
            // zero or negative, so every numbered row is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // Same paging as the MySQL form, but top replaces LIMIT. With limit 20 and start 3,
            // the query returns the top 20 rows where num > 40, ordered by num.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SYS_TABLE_PKEY_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }


        #endregion

        public SysTablePkeyViewEntity Clone()
        {
            // GetInstance carries ProviderName into the copy, which CopyFrom does not do;
            // CopyFrom(this) then copies the columns.
            SysTablePkeyViewEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }
        #endregion
    }
}
