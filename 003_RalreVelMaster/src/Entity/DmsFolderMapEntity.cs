using RalreVel.Core.Authorization;
using RalreVel.Core;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// DmsFolderMapEntity
    /// </summary>
    [TypeScript]
    [Table("dms_folder_map")]
    public class DmsFolderMapEntity : EntityBase<DmsFolderMapEntityKey>
    {
        /// <summary>
        /// CreatedBy: 
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// CreatedDatetime: 
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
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
        /// UpdatedBy: 
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// UpdatedDatetime: 
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";

        /// <summary>
        /// DB表名称:dms_folder_map
        /// </summary>
        public const string DB_NAME_DMS_FOLDER_MAP = "dms_folder_map";
        /// <summary>
        /// DB字段名称组:created_by,created_datetime,folder_name_parent,folder_name_son,orderby,updated_by,updated_datetime
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,folder_name_parent,folder_name_son,orderby,updated_by,updated_datetime";

        /// <summary>
        /// CreatedBy: created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// CreatedDatetime: created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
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
        /// UpdatedBy: updated_by
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// UpdatedDatetime: updated_datetime
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";

        /// <summary>
        /// DmsFolderMapEntity
        /// </summary>
        public DmsFolderMapEntity() {
        }

        /// <summary>
        /// CreatedBy
        /// <summary>		
        [Column("created_by")]		
        public string CreatedBy { get; set; }
        /// <summary>
        /// CreatedDatetime
        /// <summary>		
        [Column("created_datetime")]		
        public System.DateTime CreatedDatetime { get; set; }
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
        /// UpdatedBy
        /// <summary>		
        [Column("updated_by")]		
        public string UpdatedBy { get; set; }
        /// <summary>
        /// UpdatedDatetime
        /// <summary>		
        [Column("updated_datetime")]		
        public System.DateTime UpdatedDatetime { get; set; }
        /// <summary>
        /// ProviderName
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// Factory that records the provider name used by the query builders. The parameterless
        /// constructor leaves it unset.
        /// </summary>
        public static DmsFolderMapEntity GetInstance(string providerName)
        {
            return new DmsFolderMapEntity { ProviderName = providerName };
        }
        /// <summary>
        /// Copies every column from source, audit fields included.
        /// </summary>
        public virtual void CopyFrom(DmsFolderMapEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Throws on a null source before any assignment, so this instance is unchanged on failure.
        /// ProviderName is private and is not copied.
        /// </summary>
        public virtual void CopyFrom(DmsFolderMapEntity source, bool includeSystemFields)
        {

            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

            FolderNameParent = source.FolderNameParent;
            FolderNameSon = source.FolderNameSon;
            Orderby = source.Orderby;
            // Assigns the audit fields only when includeSystemFields is true.
            if (includeSystemFields)
            {
                CreatedBy = source.CreatedBy;
                CreatedDatetime = source.CreatedDatetime;
                UpdatedBy = source.UpdatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
            }



        }
        /// <summary>
        /// SELECT FROM
        /// </summary>
        /// <returns>select from</returns>
        public override string GetSelectFrom() {
            // Case-sensitive substring test, MySql first; a name matching neither throws
            // NotSupportedException.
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
            // Column order here matches DB_NAME_FIELDS; change both together.
            return " select created_by,created_datetime,folder_name_parent,folder_name_son,orderby,updated_by,updated_datetime from dms_folder_map   ";
        }
        /// <summary>
        /// SELECT FROM
        /// </summary>
        /// <returns>select from</returns>
        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) lets the read return uncommitted rows and does not wait on writers.
            return " select created_by,created_datetime,folder_name_parent,folder_name_son,orderby,updated_by,updated_datetime from dms_folder_map  with(nolock) ";
        }

        /// <summary>
        /// SELECT COUNT
        /// </summary>
        /// <param name="sqlWhere">sqlWhere</param>
        /// <returns>select from</returns>
        public override string GetSelectCountFrom(string sqlWhere) {
            // Same provider dispatch as GetSelectFrom.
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
            // sqlWhere is appended after "where 1=1", so it must be empty or start with "and".
            return " select count(*) from dms_folder_map   where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// SELECT COUNT
        /// </summary>
        /// <param name="sqlWhere">sqlWhere</param>
        /// <returns>select from</returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // with(nolock) must sit between the table name and the where clause.
            return " select count(*) from dms_folder_map  with(nolock) where 1=1 " + sqlWhere;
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
            // Both paged builders apply the same defaults for direction and column.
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
            // Only a trimmed "desc" orders descending; every other value, including "DESC",
            // becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // orderby must exactly match a name in DB_NAME_FIELDS; otherwise folder_name_parent is
            // used.
            if (string.IsNullOrEmpty(orderby) || System.Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)
                orderby = DB_FOLDER_NAME_PARENT;
            // Skip for a 1-based page: limit 10 and start 4 give 30, so rows 31 to 40 are
            // returned.
            var skip = limit * (start - 1);
            // row_number() numbers the filtered rows in the chosen order; the outer query keeps
            // rows after skip and LIMIT caps the count.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER_MAP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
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
            // Same direction rule as the MySQL builder.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // Same column check, falling back to folder_name_parent.
            if (string.IsNullOrEmpty(orderby) || System.Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)
                orderby = DB_FOLDER_NAME_PARENT;
            // For limit 0 or below, no top clause is emitted and every row after the skip is
            // returned.
            var top = limit > 0 ? $"top {limit}" : "";
            // Skip is limit * (start - 1): limit 10 and start 4 keep num above 30.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER_MAP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num"; 
        }

        /// <summary>
        /// New instance with the same ProviderName and every column copied.
        /// </summary>
        public DmsFolderMapEntity Clone()
        {
            var result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        }

    }
}
