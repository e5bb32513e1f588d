/*
 * Builds SQL text for listing, counting and paging rows of the publish_audio table, in MySQL or
 * SQL Server syntax. GetInstance stores the provider name that every query builder checks before
 * handing the work to the dialect method. The paged builders accept only known sort columns,
 * default to the key column publish_name, and number the filtered rows with row_number to cut out
 * one page. CopyFrom always copies the business columns and copies the created and updated audit
 * columns only on request. Clone uses CopyFrom to duplicate a whole instance.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace RalreVel.Master.Entity
{
    /// <summary>
    /// Marks PublishName with [Key] while deriving from ViewEntityBase. An object from the public
    /// constructor has no ProviderName and cannot build queries.
    /// </summary>
    [TypeScript]
    [Table("publish_audio")]
    public class PublishAudioEntity : ViewEntityBase {
        public PublishAudioEntity() { }
        [Column("created_by")]
        public string CreatedBy { get; set; }
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        [Column("default_indc")]
        public string DefaultIndc { get; set; }
        [Column("expire_datetime")]
        public DateTime ExpireDatetime { get; set; }
        [Column("notice")]
        public string Notice { get; set; }
        [Column("open_indc")]
        public string OpenIndc { get; set; }
        /// <summary>
        /// Maps the order_by column. Passing "order_by" as the orderby argument of the paged
        /// builders sorts rows by this column.
        /// </summary>
        [Column("order_by")]
        public int OrderBy { get; set; }
        [Column("owner_name")]
        public string OwnerName { get; set; }
        [Column("publish_local_name")]
        public string PublishLocalName { get; set; }
        [Key]
        [Column("publish_name")]
        public string PublishName { get; set; }
        [Column("updated_by")]
        public string UpdatedBy { get; set; }
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        /// <summary>
        /// Each value equals its property's name. The DB_ constants below hold the column names
        /// used in SQL.
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string DEFAULT_INDC = "DefaultIndc";
        public const string EXPIRE_DATETIME = "ExpireDatetime";
        public const string NOTICE = "Notice";
        public const string OPEN_INDC = "OpenIndc";
        public const string ORDER_BY = "OrderBy";
        public const string OWNER_NAME = "OwnerName";
        public const string PUBLISH_LOCAL_NAME = "PublishLocalName";
        public const string PUBLISH_NAME = "PublishName";
        public const string UPDATED_BY = "UpdatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";

        public const string DB_NAME_PUBLISH_AUDIO = "publish_audio";
        /// <summary>
        /// Same columns, in the same order, as the literal select lists in GetSelectFromByMySql and
        /// GetSelectFromByBySqlServer. A new column must be added here and in both strings, and
        /// IsFieldName accepts only names listed here.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,default_indc,expire_datetime,notice,open_indc,order_by,owner_name,publish_local_name,publish_name,updated_by,updated_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_DEFAULT_INDC = "default_indc";
        public const string DB_EXPIRE_DATETIME = "expire_datetime";
        public const string DB_NOTICE = "notice";
        public const string DB_OPEN_INDC = "open_indc";
        public const string DB_ORDER_BY = "order_by";
        public const string DB_OWNER_NAME = "owner_name";
        public const string DB_PUBLISH_LOCAL_NAME = "publish_local_name";
        public const string DB_PUBLISH_NAME = "publish_name";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";

        /// <summary>
        /// Assigned only in GetInstance. Every query builder calls Contains on it, so a null value
        /// throws NullReferenceException.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// Exact, case-sensitive match. For example "publish_name" passes, but "PublishName" fails
        /// and sends the paged builders to their default sort.
        /// </summary>
        private static bool IsFieldName(string name)
        {
            return Array.IndexOf(DB_NAME_FIELDS.Split(','), name) >= 0;
        }
        public static PublishAudioEntity GetInstance(string providerName)
        {
            return new PublishAudioEntity() { ProviderName = providerName };
        }
        public virtual void CopyFrom(PublishAudioEntity source)
        {
            // Copies the audit columns too, because includeSystemFields is passed as true.
            CopyFrom(source, true);
        }
        /// <summary>
        /// The key PublishName is copied along with everything else. The audit fields are copied
        /// only when includeSystemFields is true.
        /// </summary>
        public virtual void CopyFrom(PublishAudioEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            // ProviderName is not copied, so the target keeps its own provider and its own SQL
            // dialect.
            DefaultIndc = source.DefaultIndc;
            ExpireDatetime = source.ExpireDatetime;
            Notice = source.Notice;
            OpenIndc = source.OpenIndc;
            OrderBy = source.OrderBy;
            OwnerName = source.OwnerName;
            PublishLocalName = source.PublishLocalName;
            PublishName = source.PublishName;
            if (includeSystemFields)
            {
                CreatedBy = source.CreatedBy;
                CreatedDatetime = source.CreatedDatetime;
                UpdatedBy = source.UpdatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
            }
        }
        /// <summary>
        /// Chooses the dialect by substring, testing "MySql" before "SqlServer" with case-sensitive
        /// matching. A name that contains neither throws NotSupportedException with the name
        /// appended.
        /// </summary>
        public override string GetSelectFrom()
        {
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
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectFromByMySql()
        {
            return $@" select created_by,created_datetime,default_indc,expire_datetime,notice,open_indc,order_by,owner_name,publish_local_name,publish_name,updated_by,updated_datetime from publish_audio   ";
        }
        public string GetSelectFromByBySqlServer()
        {
            // Identical to the MySQL text except for the with(nolock) table hint, which is SQL
            // Server syntax.
            return $@" select created_by,created_datetime,default_indc,expire_datetime,notice,open_indc,order_by,owner_name,publish_local_name,publish_name,updated_by,updated_datetime from publish_audio  with(nolock) ";
        }
        /// <summary>
        /// The filter follows "where 1=1", so it must start with " and ...". A null filter counts
        /// the whole table. Use the same filter as the paged query so the total and the pages
        /// agree.
        /// </summary>
        public override string GetSelectCountFrom(string sqlWhere)
        {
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
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            return $@" select count(*) from publish_audio   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $@" select count(*) from publish_audio  with(nolock) where 1=1 " + sqlWhere;
        }
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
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
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
            // Only "desc", after trimming, keeps descending order. Every other value, including
            // "DESC" or null, becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Falls back to the [Key] column publish_name when the requested column is empty or
            // missing from DB_NAME_FIELDS. This keeps raw caller text out of the order by clause.
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = PublishAudioEntity.DB_PUBLISH_NAME;
            // start counts pages from 1. With limit 10 and start 2, skip is 10, so rows numbered
            // 11 to 20 come back.
            int skip = limit * (start - 1);
            // The inner query numbers only rows that pass the filter. The outer query keeps rows
            // after skip and orders them by num, and LIMIT sets the page size, so a limit of 0
            // returns nothing.
            return $@" select {PublishAudioEntity.DB_NAME_FIELDS} from (select {PublishAudioEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {PublishAudioEntity.DB_NAME_PUBLISH_AUDIO}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = PublishAudioEntity.DB_PUBLISH_NAME;
            // A limit of 0 or less leaves out top. With start of 1 or more, the num test then
            // removes nothing and every matching row is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // Same paging as the MySQL form, with top in place of LIMIT. For limit 10 and start 2
            // the text contains "top 10" and "where num> 10".
            return $@" select {top} {PublishAudioEntity.DB_NAME_FIELDS} from (select {PublishAudioEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {PublishAudioEntity.DB_NAME_PUBLISH_AUDIO}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        /// <summary>
        /// The new instance keeps this instance's ProviderName.
        /// </summary>
        public PublishAudioEntity Clone() {
            // CopyFrom leaves ProviderName alone, so GetInstance supplies it before the values are
            // copied.
            PublishAudioEntity newEntity = GetInstance(ProviderName);
            newEntity.CopyFrom(this);
            return newEntity;
        }
    }
}
