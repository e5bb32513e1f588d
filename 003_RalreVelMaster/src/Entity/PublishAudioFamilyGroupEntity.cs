/*
 * Builds SQL text for listing, counting and paging rows of publish_audio_family_group, in MySQL or
 * SQL Server syntax. Each row pairs a publish_name with a family_name. GetInstance stores the
 * provider name that every query builder checks before handing the work to the dialect method. The
 * paged builders default to sorting by family_name and pass the chosen column to TieBreak, whose
 * text is added to the row_number ordering. CopyFrom copies the two link columns and, on request,
 * the audit columns, and Clone relies on it.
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
    /// Unlike the other entities here, it derives from EntityBase with
    /// PublishAudioFamilyGroupEntityKey as its key type and has no [Key] attribute. The public
    /// constructor leaves ProviderName unset, so use GetInstance for query building.
    /// </summary>
    [TypeScript]
    [Table("publish_audio_family_group")]
    public class PublishAudioFamilyGroupEntity : EntityBase<PublishAudioFamilyGroupEntityKey> {
        public PublishAudioFamilyGroupEntity() { }
        [Column("created_by")]
        public string CreatedBy { get; set; }
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        [Column("family_name")]
        public string FamilyName { get; set; }
        [Column("publish_name")]
        public string PublishName { get; set; }
        [Column("updated_by")]
        public string UpdatedBy { get; set; }
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        public const string CREATED_BY = "CreatedBy";
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string FAMILY_NAME = "FamilyName";
        public const string PUBLISH_NAME = "PublishName";
        public const string UPDATED_BY = "UpdatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";

        public const string DB_NAME_PUBLISH_AUDIO_FAMILY_GROUP = "publish_audio_family_group";
        /// <summary>
        /// Same columns and order as the literal select lists in GetSelectFromByMySql and
        /// GetSelectFromByBySqlServer. IsFieldName accepts only these names, so a new column must
        /// be added here and in both strings.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,family_name,publish_name,updated_by,updated_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_FAMILY_NAME = "family_name";
        public const string DB_PUBLISH_NAME = "publish_name";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";

        /// <summary>
        /// Assigned only by GetInstance. A null value makes every Contains check below throw
        /// NullReferenceException.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// Case-sensitive exact match. For example "family_name" passes, but "FamilyName" fails and
        /// falls back to the default sort.
        /// </summary>
        private static bool IsFieldName(string name)
        {
            return Array.IndexOf(DB_NAME_FIELDS.Split(','), name) >= 0;
        }
        public static PublishAudioFamilyGroupEntity GetInstance(string providerName)
        {
            return new PublishAudioFamilyGroupEntity() { ProviderName = providerName };
        }
        public virtual void CopyFrom(PublishAudioFamilyGroupEntity source)
        {
            // Includes the audit columns, because includeSystemFields is passed as true.
            CopyFrom(source, true);
        }
        /// <summary>
        /// Both link columns are copied, so the copy identifies the same album-family pair.
        /// </summary>
        public virtual void CopyFrom(PublishAudioFamilyGroupEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            FamilyName = source.FamilyName;
            PublishName = source.PublishName;
            // With false, this instance keeps its own created and updated values while taking the
            // source's link columns.
            if (includeSystemFields)
            {
                CreatedBy = source.CreatedBy;
                CreatedDatetime = source.CreatedDatetime;
                UpdatedBy = source.UpdatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
            }
        }
        /// <summary>
        /// "MySql" is tested before "SqlServer", so a name containing both builds MySQL text. A
        /// name containing neither throws NotSupportedException.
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
            return $@" select created_by,created_datetime,family_name,publish_name,updated_by,updated_datetime from publish_audio_family_group   ";
        }
        public string GetSelectFromByBySqlServer()
        {
            // Differs from the MySQL text only by the with(nolock) hint, which MySQL would reject.
            return $@" select created_by,created_datetime,family_name,publish_name,updated_by,updated_datetime from publish_audio_family_group  with(nolock) ";
        }
        /// <summary>
        /// The filter is appended after "where 1=1" and must begin with " and ". A null filter
        /// counts every row, so pass the same filter used for paging.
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
            return $@" select count(*) from publish_audio_family_group   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return $@" select count(*) from publish_audio_family_group  with(nolock) where 1=1 " + sqlWhere;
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
            // Only a trimmed "desc" keeps descending order. Anything else, including null or
            // "DESC", becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The default sort is family_name. Many rows can share a family, so ties are ordered
            // by the remaining link columns to keep paging stable.
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = PublishAudioFamilyGroupEntity.DB_FAMILY_NAME;
            // Pages are 1-based. With limit 25 and start 2, skip is 25 and the query returns rows
            // 26 to 50.
            int skip = limit * (start - 1);
            // TieBreak receives the chosen sort column and both link column names. Its result goes
            // straight after the direction inside over(...) with nothing between, so any comma or
            // space the SQL needs must come from that result.
            return $@" select {PublishAudioFamilyGroupEntity.DB_NAME_FIELDS} from (select {PublishAudioFamilyGroupEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}{TieBreak(orderby, DB_FAMILY_NAME, DB_PUBLISH_NAME)}) as num from {PublishAudioFamilyGroupEntity.DB_NAME_PUBLISH_AUDIO_FAMILY_GROUP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Same fallback to family_name as the MySQL form when the column is empty or unlisted.
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = PublishAudioFamilyGroupEntity.DB_FAMILY_NAME;
            // A limit of 0 or less drops top. For start of 1 or more, every matching row then
            // passes the num test.
            string top = limit > 0 ? $"top {limit}" : "";
            // Same row_number ordering, TieBreak text and num test as the MySQL form, with top for
            // the page size and with(nolock) on the table. For limit 25 and start 2 it reads "top
            // 25" and "where num> 25".
            return $@" select {top} {PublishAudioFamilyGroupEntity.DB_NAME_FIELDS} from (select {PublishAudioFamilyGroupEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}{TieBreak(orderby, DB_FAMILY_NAME, DB_PUBLISH_NAME)}) as num from {PublishAudioFamilyGroupEntity.DB_NAME_PUBLISH_AUDIO_FAMILY_GROUP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        /// <summary>
        /// The clone keeps ProviderName, so it can build queries.
        /// </summary>
        public PublishAudioFamilyGroupEntity Clone() {
            // GetInstance brings the provider across, because CopyFrom never touches ProviderName.
            PublishAudioFamilyGroupEntity newEntity = GetInstance(ProviderName);
            newEntity.CopyFrom(this);
            return newEntity;
        }
    }
}
