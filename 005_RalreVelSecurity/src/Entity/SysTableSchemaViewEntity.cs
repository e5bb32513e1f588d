/*
 * Maps rows of sys_table_schema_view, which describe table columns: name, type, length, scale,
 * nullability, default, key and identity data, plus find_by and operation values. GetInstance
 * stores a provider name that GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom test to
 * choose MySQL or SQL Server SQL; any other name raises NotSupportedException. Both paging
 * variants number rows with row_number() over the chosen order and keep the page after
 * limit*(start-1). Clone rebuilds the copy through GetInstance, so the copy can still build SQL.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalreVel.Security.Entity
{
    [TypeScriptAttribute]
    [Table("sys_table_schema_view")]
    public class SysTableSchemaViewEntity : ViewEntityBase
    {
        #region Constructors

        /// <summary>
        /// The parameterless constructor leaves ProviderName null. Calling any select builder on
        /// such an instance fails at ProviderName.Contains with NullReferenceException.
        /// </summary>
        public SysTableSchemaViewEntity() { }

        #endregion

        #region Columns Mapping
        /// <summary>
        /// Constants naming the C# properties; each pairs with a DB_ constant holding the
        /// snake_case column name.
        /// </summary>
        public const string TABLE_NAME = "TableName";
        public const string FIELD_NAME = "FieldName";
        public const string TYPE_NAME = "TypeName";
        public const string TYPE_OF_NAME = "TypeOfName";
        public const string MAX_LENGTH = "MaxLength";
        public const string SCALE = "Scale";
        public const string IS_NULL_ABLE = "IsNullAble";
        public const string FIELD_DEFAULT_VALUE = "FieldDefaultValue";
        public const string XTYPE = "Xtype";
        public const string FIND_BY = "FindBy";
        public const string OPERATION = "Operation";
        public const string PK = "Pk";
        public const string PK_NAME = "PkName";
        public const string IS_IDENTITY = "IsIdentity";
        public const string COLID = "Colid";
        #endregion

        #region 扩展


        #region Persistent DB Table Name & Columns Info

        public const string DB_NAME_SYS_TABLE_SCHEMA_VIEW = "sys_table_schema_view";
        /// <summary>
        /// The order of this list fixes the column order of every generated select. The list is
        /// also the orderby allow-list, matched as a substring.
        /// </summary>
        public const string DB_NAME_FIELDS = "table_name,field_name,type_name,type_of_name,max_length,scale,is_null_able,field_default_value,xtype,find_by,operation,pk,pk_name,is_identity,colid";

        public const string DB_TABLE_NAME = "table_name";
        public const string DB_FIELD_NAME = "field_name";
        public const string DB_TYPE_NAME = "type_name";
        public const string DB_TYPE_OF_NAME = "type_of_name";
        public const string DB_MAX_LENGTH = "max_length";
        public const string DB_SCALE = "scale";
        public const string DB_IS_NULL_ABLE = "is_null_able";
        public const string DB_FIELD_DEFAULT_VALUE = "field_default_value";
        public const string DB_XTYPE = "xtype";
        public const string DB_FIND_BY = "find_by";
        public const string DB_OPERATION = "operation";
        public const string DB_PK = "pk";
        public const string DB_PK_NAME = "pk_name";
        public const string DB_IS_IDENTITY = "is_identity";
        public const string DB_COLID = "colid";


        #endregion

        /// <summary>
        /// 表名
        /// </summary>
        [Column("table_name")]
        public string TableName { get; set; }
        /// <summary>
        /// 字段名
        /// </summary>
        [Column("field_name")]
        public string FieldName { get; set; }
        [Column("type_name")]
        public string TypeName { get; set; }
        [Column("type_of_name")]
        public string TypeOfName { get; set; }
        [Column("max_length")]
        public long MaxLength { get; set; }
        /// <summary>
        /// The Column TypeName declares the store type decimal(20,0), which holds whole numbers of
        /// up to 20 digits.
        /// </summary>
        [Column("scale", TypeName = "decimal(20,0)")]
        public decimal Scale { get; set; }
        /// <summary>
        /// 是否为空
        /// </summary>
        [Column("is_null_able")]
        public string IsNullAble { get; set; }
        /// <summary>
        /// 字段默认值
        /// </summary>
        [Column("field_default_value")]
        public string FieldDefaultValue { get; set; }
        [Column("xtype")]
        public string Xtype { get; set; }
        /// <summary>
        /// 是否可筛选字段
        /// </summary>
        [Column("find_by")]
        public int FindBy { get; set; }
        /// <summary>
        /// 是否可排序字段
        /// </summary>
        [Column("operation")]
        public int Operation { get; set; }
        /// <summary>
        /// 是否为主键
        /// </summary>
        [Column("pk")]
        public long Pk { get; set; }
        [Column("pk_name")]
        public string PkName { get; set; }
        /// <summary>
        /// 是否为自增主键
        /// </summary>
        [Column("is_identity")]
        public long IsIdentity { get; set; }
        [Column("colid")]
        public long Colid { get; set; }
        /// <summary>
        /// 数据库提供程序名称
        /// </summary>
        private string ProviderName { get; set; }


        /// <summary>
        /// This is the only way to set the private ProviderName. Pass a name containing "MySql" or
        /// "SqlServer" exactly as cased; for example, any name containing SqlServer selects the SQL
        /// Server variants.
        /// </summary>
        public static SysTableSchemaViewEntity GetInstance(string providerName)
        {
            return new SysTableSchemaViewEntity
            {
                ProviderName = providerName //存储提供程序名称
            };
        }

        #endregion

        #region Copy & Clone

        public virtual void CopyFrom(SysTableSchemaViewEntity source)
        {
            CopyFrom(source, true);
        }
        /// <summary>
        /// Copies all fifteen column fields one by one, so a new column needs a line here or Clone
        /// will drop it. A null source throws NullReferenceException.
        /// </summary>
        public virtual void CopyFrom(SysTableSchemaViewEntity source, bool includeSystemFields)
        {
            if (source == null)
                throw new NullReferenceException("Source entity is null.");

            this.TableName = source.TableName;
            this.FieldName = source.FieldName;
            this.TypeName = source.TypeName;
            this.TypeOfName = source.TypeOfName;
            this.MaxLength = source.MaxLength;
            this.Scale = source.Scale;
            this.IsNullAble = source.IsNullAble;
            this.FieldDefaultValue = source.FieldDefaultValue;
            this.Xtype = source.Xtype;
            this.FindBy = source.FindBy;
            this.Operation = source.Operation;
            this.Pk = source.Pk;
            this.PkName = source.PkName;
            this.IsIdentity = source.IsIdentity;
            this.Colid = source.Colid;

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
            // Contains is case-sensitive and MySql is checked first. So "mysql" falls through to
            // NotSupportedException, and a name containing both markers goes to MySQL.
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
            return $" select {DB_NAME_FIELDS} from {DB_NAME_SYS_TABLE_SCHEMA_VIEW}   ";
        }
        /// <summary>
        /// BySqlServer数据库代码
        /// </summary>
        /// <returns></returns>
        public string GetSelectFromByBySqlServer()
        {
            // Same select as the MySQL form plus with(nolock), a SQL Server hint that reads the
            // view without taking shared locks.
            return $" select {DB_NAME_FIELDS} from {DB_NAME_SYS_TABLE_SCHEMA_VIEW}  with(nolock) ";
        }
        /// <summary>
        /// 根据提供程序返回返回代码
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Count dispatch mirrors GetSelectFrom, so totals and pages for one instance always
            // use the same provider's SQL.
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
            // The 1=1 predicate lets sqlWhere be appended verbatim, whether it is empty or starts
            // with "and".
            return $" select count(*) from {DB_NAME_SYS_TABLE_SCHEMA_VIEW}   where 1=1 {sqlWhere}";
        }
        /// <summary>
        /// BySqlServer数据库代码
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Keeps the same nolock hint as the SQL Server select, so counts read the view the
            // same way the pages do.
            return $" select count(*) from {DB_NAME_SYS_TABLE_SCHEMA_VIEW}  with(nolock) where 1=1 {sqlWhere}";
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
            // A value like " desc " passes the trimmed check and is kept as given; anything else,
            // including "DESC" or null, becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The default sort column here is table_name. orderby is accepted if DB_NAME_FIELDS
            // contains it as a substring, for example "scale" or "pk".
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_TABLE_NAME;
            // Skip for a 1-based page: limit 50 and start 2 give 50, so the outer filter num > 50
            // with LIMIT 50 yields rows 51 to 100; start 1 gives 0.
            int skip = limit * (start - 1);
            // row_number() numbers the filtered rows in the requested order, and the outer order
            // by num keeps that order in the result.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SYS_TABLE_SCHEMA_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";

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
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_TABLE_NAME;
            // A positive limit becomes "top N"; otherwise there is no top. With start 1 or higher
            // the skip is then zero or negative, so all filtered rows come back.
            string top = limit > 0 ? $"top {limit}" : "";
            // Skip is computed inline here. With limit 50 and start 2, the outer query takes the
            // top 50 rows where num > 50.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SYS_TABLE_SCHEMA_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }


        #endregion

        public SysTableSchemaViewEntity Clone()
        {
            // Creating the clone via GetInstance keeps ProviderName, which CopyFrom does not copy,
            // so the clone can still build SQL.
            SysTableSchemaViewEntity x = GetInstance(ProviderName);
            x.CopyFrom(this);
            return x;
        }
        #endregion
    }
}
