/*
 * Maps rows of the security_table_description table, which keys each description by a
 * database-generated description_id and stores a table name, field name and description text with
 * creator and updater audit columns. It also builds SELECT, COUNT and paged SELECT text in a MySQL
 * or SQL Server form. The provider name given to GetInstance decides the dialect inside each of
 * the three overridden query methods, and unknown providers raise NotSupportedException.
 * DB_NAME_FIELDS feeds every query's column list and screens the paging sort column, which
 * otherwise defaults to description_id. CopyFrom can leave the audit columns out, and Clone builds
 * a provider-preserving full copy through it.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// 实体类 SecurityTableDescriptionEntity 。
    /// </summary>
    [Core.Authorization.TypeScript]
    [Table("security_table_description")]
    public class SecurityTableDescriptionEntity : ViewEntityBase
    {
        /// <summary>
        /// The parameterless constructor sets no provider name; instances that will build SQL
        /// should come from GetInstance.
        /// </summary>
        public SecurityTableDescriptionEntity()
        {

        }

        #region property

        /// <summary>
        /// ■数据库注释：
        /// 建立时间
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// ■数据库注释：
        /// 建立用户帐号(建立人)
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// ■数据库注释：
        /// 更新时间
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// ■数据库注释：
        /// 更新用户帐号(更新者)
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// ■数据库注释：
        /// 描述Id
        /// </summary>
        public const string DESCRIPTION_ID = "DescriptionId";
        /// <summary>
        /// ■数据库注释：
        /// 数据表名称
        /// </summary>
        public const string TABLE_NAME = "TableName";
        /// <summary>
        /// ■数据库注释：
        /// 字段名称
        /// </summary>
        public const string FIELD_NAME = "FieldName";
        /// <summary>
        /// ■数据库注释：
        /// 说明
        /// </summary>
        public const string DESCRIPTION = "Description";
        /// <summary>
        /// ■数据库注释：
        /// 建立时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 建立用户帐号(建立人)
        /// </summary>
        [Column("created_by")]
        public string CreatedBy { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 更新时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 更新用户帐号(更新者)
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 描述Id
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("description_id")]
        public int DescriptionId { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 数据表名称
        /// </summary>
        [Column("table_name")]
        public string TableName { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 字段名称
        /// </summary>
        [Column("field_name")]
        public string FieldName { get; set; }
        /// <summary>
        /// ■数据库注释：
        /// 说明
        /// </summary>
        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// Read by the dispatch methods and forwarded by Clone; only GetInstance assigns it.
        /// </summary>
        private string ProviderName { get; set; }
        #endregion

        #region method

        /// <summary>
        /// 实例一个实体。
        /// </summary>
        /// <param name="providerName">提供程序名</param> 
        public static SecurityTableDescriptionEntity GetInstance(string providerName)
        {
            // The stored provider name is matched later with case-sensitive Contains against MySql
            // and SqlServer.
            return new SecurityTableDescriptionEntity()
            {
                ProviderName = providerName
            };
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityTableDescriptionEntity source)
        {
            // Delegates with includeSystemFields true, so the audit columns are included.
            this.CopyFrom(source, true);
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityTableDescriptionEntity source, bool includeSystemFields)
        {
            // A null source throws before any field changes, so a failed copy leaves the target as
            // it was.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            // DescriptionId is the identity key; copying it makes the target stand for the same
            // description row.
            this.DescriptionId = source.DescriptionId;
            // TableName, FieldName and Description are always copied along with the key.
            this.TableName = source.TableName;
            this.FieldName = source.FieldName;
            this.Description = source.Description;
            // The audit group of created and updated time and user is copied only when requested;
            // with false the target's own audit values remain.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// 获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public override string GetSelectFrom()
        {
            // MySql wins when a provider name contains both words; a name with neither reaches the
            // exception below.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            // The message includes the unmatched provider name to show which value was rejected.
            throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
        }

        /// <summary>
        /// 根据条件获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public string GetSelectFromByMySql()
        {
            // Select head only, with no filter; results carry columns in DB_NAME_FIELDS order.
            string sqlSelect = " select " + DB_NAME_FIELDS + " from security_table_description   ";
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public string GetSelectFromByBySqlServer()
        {
            // The SQL Server form adds with(nolock), reading without shared locks so uncommitted
            // rows may be seen.
            string sqlSelect = " select " + DB_NAME_FIELDS + " from security_table_description  with(nolock) ";
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Forwards sqlWhere unchanged to the count builder for the detected provider.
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
            // where 1=1 lets sqlWhere be empty or start with a connective: " and table_name is not
            // null" appends directly after 1=1.
            string sqlSelect = " select count(*) from security_table_description   where 1=1 " + sqlWhere;
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // The SQL Server count uses the same lock hint and the same leading-connective rule
            // for sqlWhere.
            string sqlSelect = " select count(*) from security_table_description  with(nolock) where 1=1 " + sqlWhere;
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
            // Forwards every paging argument untouched; each dialect method normalises the sort on
            // its own.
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
            // Only a value that trims to exactly desc keeps descending order; null, empty or DESC
            // becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // If orderby is empty or not found as text in DB_NAME_FIELDS, rows are numbered by
            // description_id; field_name, for instance, is kept as given.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_DESCRIPTION_ID;
            // Rows before the page: limit 25 and start 4 give 25 * 3 = 75.
            int skip = limit * (start - 1);
            // LIMIT is emitted only for a positive limit; limit 0 also makes skip 0, so all
            // filtered rows return.
            string limitString = limit > 0 ? $"LIMIT {limit}" : "";
            // row_number() over the chosen order numbers the filtered rows in derived table a, and
            // the outer query keeps num above skip in num order. With limit 25 and start 4 that is
            // rows 76 to 100, and num is dropped by re-listing DB_NAME_FIELDS.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_TABLE_DESCRIPTION}   where 1=1 {sqlWhere} ) a where num> {skip} order by num {limitString} ";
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
            // Direction reduced to asc or desc as in the MySQL form.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Same description_id fallback as the MySQL form.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_DESCRIPTION_ID;
            // top bounds the page for SQL Server; without a positive limit it is omitted and every
            // row past the offset returns.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is computed inline as limit * (start - 1), equal to the MySQL skip, so
            // both dialects return the same page; a is the alias that a derived table needs.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_TABLE_DESCRIPTION}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        /// <returns>SecurityTableDescriptionEntity。</returns>
        public SecurityTableDescriptionEntity Clone()
        {
            // GetInstance(ProviderName) keeps the dialect of the original on the copy.
            SecurityTableDescriptionEntity x = GetInstance(ProviderName);
            // Copies through the true overload, so the clone includes the key and all audit
            // columns.
            x.CopyFrom(this);
            return x;
        }

        /// <summary>
        /// 数据表名。
        /// </summary>
        public const string DB_NAME_SECURITY_TABLE_DESCRIPTION = "security_table_description";

        /// <summary>
        /// 数据表所有字段
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,description_id,table_name,field_name,description";

        /// <summary>
        /// 建立时间
        /// </summary> 
        public const string DB_CREATED_DATETIME = "created_datetime";

        /// <summary>
        /// 建立用户帐号(建立人)
        /// </summary> 
        public const string DB_CREATED_BY = "created_by";

        /// <summary>
        /// 更新时间
        /// </summary> 
        public const string DB_UPDATED_DATETIME = "updated_datetime";

        /// <summary>
        /// 更新用户帐号(更新者)
        /// </summary> 
        public const string DB_UPDATED_BY = "updated_by";

        /// <summary>
        /// 描述Id
        /// </summary> 
        public const string DB_DESCRIPTION_ID = "description_id";

        /// <summary>
        /// 数据表名称
        /// </summary> 
        public const string DB_TABLE_NAME = "table_name";

        /// <summary>
        /// 字段名称
        /// </summary> 
        public const string DB_FIELD_NAME = "field_name";

        /// <summary>
        /// 说明
        /// </summary> 
        public const string DB_DESCRIPTION = "description";


        #endregion
    }
}
