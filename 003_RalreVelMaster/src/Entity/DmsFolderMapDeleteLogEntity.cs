using RalreVel.Core.Authorization;
using RalreVel.Core;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// DmsFolderMapDeleteLogEntity
    /// </summary>
    [TypeScript]
    [Table("dms_folder_map_delete_log")]
    public class DmsFolderMapDeleteLogEntity : EntityBase<DmsFolderMapDeleteLogEntityKey>
    {
        /// <summary>
        /// CreatedDatetime: 
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// CreatedBy: 
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// UpdatedDatetime: 
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// UpdatedBy: 
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// FolderNameParent: 
        /// </summary>
        public const string FOLDER_NAME_PARENT = "FolderNameParent";
        /// <summary>
        /// FolderNameSon: 
        /// </summary>
        public const string FOLDER_NAME_SON = "FolderNameSon";
        /// <summary>
        /// Orderby: 
        /// </summary>
        public const string ORDERBY = "Orderby";

        /// <summary>
        /// DB表名称:dms_folder_map_delete_log
        /// </summary>
        public const string DB_NAME_DMS_FOLDER_MAP_DELETE_LOG = "dms_folder_map_delete_log";
        /// <summary>
        /// DB字段名称组:created_datetime,created_by,updated_datetime,updated_by,folder_name_parent,folder_name_son,orderby
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,folder_name_parent,folder_name_son,orderby";

        /// <summary>
        /// CreatedDatetime: created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// CreatedBy: created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// UpdatedDatetime: updated_datetime
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        /// <summary>
        /// UpdatedBy: updated_by
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// FolderNameParent: folder_name_parent
        /// </summary>
        public const string DB_FOLDER_NAME_PARENT = "folder_name_parent";
        /// <summary>
        /// FolderNameSon: folder_name_son
        /// </summary>
        public const string DB_FOLDER_NAME_SON = "folder_name_son";
        /// <summary>
        /// Orderby: orderby
        /// </summary>
        public const string DB_ORDERBY = "orderby";

        /// <summary>
        /// DmsFolderMapDeleteLogEntity
        /// </summary>
        public DmsFolderMapDeleteLogEntity() {
        }

        /// <summary>
        /// CreatedDatetime
        /// <summary>		
        [Column("created_datetime")]		
        public System.DateTime CreatedDatetime { get; set; }
        /// <summary>
        /// CreatedBy
        /// <summary>		
        [Column("created_by")]		
        public string CreatedBy { get; set; }
        /// <summary>
        /// UpdatedDatetime
        /// <summary>		
        [Column("updated_datetime")]		
        public System.DateTime UpdatedDatetime { get; set; }
        /// <summary>
        /// UpdatedBy
        /// <summary>		
        [Column("updated_by")]		
        public string UpdatedBy { get; set; }
        /// <summary>
        /// FolderNameParent
        /// <summary>		
        [Column("folder_name_parent")]		
        public string FolderNameParent { get; set; }
        /// <summary>
        /// FolderNameSon
        /// <summary>		
        [Column("folder_name_son")]		
        public string FolderNameSon { get; set; }
        /// <summary>
        /// Orderby
        /// <summary>		
        [Column("orderby")]		
        public int Orderby { get; set; }
        /// <summary>
        /// ProviderName
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// Factory that records the provider name, which every query builder below needs. An
        /// instance made with the parameterless constructor has no provider name, so callers that
        /// build SQL should get their instance here.
        /// </summary>
        public static DmsFolderMapDeleteLogEntity GetInstance(string providerName)
        {
            // The provider name is matched later by substring, so any string containing "MySql" or
            // "SqlServer" selects that dialect.
            return new DmsFolderMapDeleteLogEntity { ProviderName = providerName };
        }
        /// <summary>
        /// Copies every column from source, including the created and updated audit fields.
        /// </summary>
        public virtual void CopyFrom(DmsFolderMapDeleteLogEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Assigns each mapped column from source. Throws when source is null, before any field
        /// changes, so a failed call leaves this instance as it was. ProviderName is private and is
        /// not copied.
        /// </summary>
        public virtual void CopyFrom(DmsFolderMapDeleteLogEntity source, bool includeSystemFields)
        {

            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

            FolderNameParent = source.FolderNameParent;
            FolderNameSon = source.FolderNameSon;
            Orderby = source.Orderby;
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;
            }



        }
        /// <summary>
        /// SELECT FROM
        /// </summary>
        /// <returns>select from</returns>
        public override string GetSelectFrom() {
            // The match is case-sensitive and MySql is tested first, so a name containing both
            // strings takes the MySQL branch. Any other name throws NotSupportedException.
            if (ProviderName.Contains("MySql")) {
                return GetSelectFromByMySql();
            } else if (ProviderName.Contains("SqlServer")) {
                return GetSelectFromByBySqlServer();
            } else {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        /// <summary>
        /// SELECT FROM
        /// </summary>
        /// <returns>select from</returns>
        public string GetSelectFromByMySql()
        {
            // Column list matches DB_NAME_FIELDS; keep the two in step when columns change.
            return " select created_datetime,created_by,updated_datetime,updated_by,folder_name_parent,folder_name_son,orderby from dms_folder_map_delete_log   ";
        }
        /// <summary>
        /// SELECT FROM
        /// </summary>
        /// <returns>select from</returns>
        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) reads without taking shared locks, so rows from uncommitted
            // transactions can appear in the result.
            return " select created_datetime,created_by,updated_datetime,updated_by,folder_name_parent,folder_name_son,orderby from dms_folder_map_delete_log  with(nolock) ";
        }

        /// <summary>
        /// SELECT COUNT
        /// </summary>
        /// <param name="sqlWhere">sqlWhere</param>
        /// <returns>select from</returns>
        public override string GetSelectCountFrom(string sqlWhere) {
            // Same provider dispatch as GetSelectFrom: case-sensitive substring, MySql checked
            // first, anything else throws.
            if (ProviderName.Contains("MySql")) {
                return GetSelectCountFromByMySql(sqlWhere);
            } else if (ProviderName.Contains("SqlServer")) {
                return GetSelectCountFromBySqlServer(sqlWhere);
            } else {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        /// <summary>
        /// SELECT COUNT
        /// </summary>
        /// <param name="sqlWhere">sqlWhere</param>
        /// <returns>select from</returns>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // "where 1=1" lets sqlWhere be empty or begin with "and"; sqlWhere is appended as
            // given, so it must already be valid SQL starting with "and" or be empty.
            return " select count(*) from dms_folder_map_delete_log   where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// SELECT COUNT
        /// </summary>
        /// <param name="sqlWhere">sqlWhere</param>
        /// <returns>select from</returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // Same shape as the MySQL count, with with(nolock) placed between the table name and
            // the where clause, as SQL Server requires.
            return " select count(*) from dms_folder_map_delete_log  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// TOP
        /// </summary>
        /// <param name="limit">rows per page</param>
        /// <param name="start">page number, starting at 1</param>
        /// <param name="orderby">order by column</param>
        /// <param name="orderbytag">order direction (desc,asc, default asc)</param>
        /// <param name="sqlWhere">sql where condition</param>
        /// <returns>select from</returns>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere) {
            // Dispatches the paged query by provider; both builders take the same arguments and
            // apply the same ordering defaults.
            if (ProviderName.Contains("MySql")) {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            } else if (ProviderName.Contains("SqlServer")) {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            } else {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        /// <summary>
        /// TOP
        /// </summary>
        /// <param name="limit">rows per page</param>
        /// <param name="start">page number, starting at 1</param>
        /// <param name="orderby">order by column</param>
        /// <param name="orderbytag">order direction (desc,asc)</param>
        /// <param name="sqlWhere">sql where condition</param>
        /// <returns>select from</returns>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only the exact text "desc" after trimming gives descending order; "DESC", null or
            // any other value falls back to "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // orderby is accepted only if it equals one of the database column names in
            // DB_NAME_FIELDS, matched exactly and case-sensitively; otherwise ordering falls back
            // to folder_name_parent. This keeps column text from the caller out of the over()
            // clause.
            if (string.IsNullOrEmpty(orderby) || System.Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)
                orderby = DB_FOLDER_NAME_PARENT;
            // Rows to skip for a 1-based page: limit 20 and start 3 give 20 * 2 = 40, so rows 41
            // to 60 are returned. start 1 gives 0.
            var skip = limit * (start - 1);
            // row_number() numbers the filtered rows in the chosen order; the outer query keeps
            // rows past skip and LIMIT caps the page size.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER_MAP_DELETE_LOG}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        /// <summary>
        /// TOP
        /// </summary>
        /// <param name="limit">rows per page</param>
        /// <param name="start">page number, starting at 1</param>
        /// <param name="orderby">order by column</param>
        /// <param name="orderbytag">order direction (desc,asc)</param>
        /// <param name="sqlWhere">sql where condition</param>
        /// <returns>select from</returns>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Same direction rule as the MySQL builder: only a trimmed "desc" is descending.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // Same column check as the MySQL builder, with folder_name_parent as the fallback.
            if (string.IsNullOrEmpty(orderby) || System.Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)
                orderby = DB_FOLDER_NAME_PARENT;
            // A limit of 0 or below emits no top clause, so the query returns every row after the
            // skipped ones instead of a fixed page.
            var top = limit > 0 ? $"top {limit}" : "";
            // The skip is computed inline: limit 20 and start 3 keep rows with num above 40. With
            // limit 0 the skip is 0, so all matching rows come back.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER_MAP_DELETE_LOG}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num"; 
        }

        /// <summary>
        /// Builds a new instance with the same ProviderName and copies all columns, audit fields
        /// included.
        /// </summary>
        public DmsFolderMapDeleteLogEntity Clone()
        {
            var result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        }

    }
}
