/*
 * Maps the dms_file_delete_log table onto an entity and builds the SQL text that reads, counts and
 * pages its rows. Each column is named three ways: a property-name constant, a snake_case DB_
 * constant, and the comma-joined DB_NAME_FIELDS list. The paging query selects that list and
 * checks the sort column against it. GetInstance stores a provider name, and GetSelectFrom,
 * GetSelectCountFrom and GetSelectTopFrom use it to return MySQL or SQL Server text, throwing
 * NotSupportedException for any other name. CopyFrom and Clone move property values between
 * instances, and the four created/updated audit fields can be left out. The 21 mapped columns are
 * the same set DmsFileEntity maps for dms_file, in a different order.
 */
using System;
using System.ComponentModel.DataAnnotations;       //数据效验
using System.ComponentModel.DataAnnotations.Schema; //数据注解
using RalreVel.Core.Authorization;           //TypeScript特性
using RalreVel.Core.DatabaseAccessor.Entity; //实体类基础类

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// The column list is written out by hand in DB_NAME_FIELDS, the Column attributes, both
    /// GetSelectFrom literals and CopyFrom, so adding or renaming a column means changing all of
    /// them together. FileId is the key, is marked as a database-generated identity, and is the
    /// fallback sort column for paging.
    /// </summary>
    [TypeScript]
    [Table("dms_file_delete_log")]
    public class DmsFileDeleteLogEntity : ViewEntityBase
    {

        #region ColumnConst

        /// <summary>
        /// CreatedDatetime
        /// </summary>
		public const string CREATED_DATETIME = "CreatedDatetime";

        /// <summary>
        /// CreatedBy
        /// </summary>
		public const string CREATED_BY = "CreatedBy";

        /// <summary>
        /// UpdatedDatetime
        /// </summary>
		public const string UPDATED_DATETIME = "UpdatedDatetime";

        /// <summary>
        /// UpdatedBy
        /// </summary>
		public const string UPDATED_BY = "UpdatedBy";

        /// <summary>
        /// FileId
        /// </summary>
		public const string FILE_ID = "FileId";

        /// <summary>
        /// FileName
        /// </summary>
		public const string FILE_NAME = "FileName";

        /// <summary>
        /// FilePath
        /// </summary>
		public const string FILE_PATH = "FilePath";

        /// <summary>
        /// FileSize
        /// </summary>
		public const string FILE_SIZE = "FileSize";

        /// <summary>
        /// OwerId
        /// </summary>
		public const string OWER_ID = "OwerId";

        /// <summary>
        /// RevisionNo
        /// </summary>
		public const string REVISION_NO = "RevisionNo";

        /// <summary>
        /// IsDirectoryIndc
        /// </summary>
		public const string IS_DIRECTORY_INDC = "IsDirectoryIndc";

        /// <summary>
        /// IsLinkIndc
        /// </summary>
		public const string IS_LINK_INDC = "IsLinkIndc";

        /// <summary>
        /// LinkedFileId
        /// </summary>
		public const string LINKED_FILE_ID = "LinkedFileId";

        /// <summary>
        /// OrgFileName
        /// </summary>
		public const string ORG_FILE_NAME = "OrgFileName";

        /// <summary>
        /// OrderKey
        /// </summary>
		public const string ORDER_KEY = "OrderKey";

        /// <summary>
        /// FileTag
        /// </summary>
		public const string FILE_TAG = "FileTag";

        /// <summary>
        /// AllowRenameIndc
        /// </summary>
		public const string ALLOW_RENAME_INDC = "AllowRenameIndc";

        /// <summary>
        /// AllowDeleteIndc
        /// </summary>
		public const string ALLOW_DELETE_INDC = "AllowDeleteIndc";

        /// <summary>
        /// FileType
        /// </summary>
		public const string FILE_TYPE = "FileType";

        /// <summary>
        /// LandscapeIndc
        /// </summary>
		public const string LANDSCAPE_INDC = "LandscapeIndc";

        /// <summary>
        /// TranscodeIndc
        /// </summary>
		public const string TRANSCODE_INDC = "TranscodeIndc";
        #endregion

        #region DbName

        /// <summary>
        /// 数据库表名称
        /// </summary>
        public const string DB_NAME_DMS_FILE_DELETE_LOG = "dms_file_delete_log";
        #endregion 

        #region DbNameFields

        /// <summary>
        /// 数据库表所有字段名称
        /// </summary>
		public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,file_id,file_name,file_path,file_size,ower_id,revision_no,is_directory_indc,is_link_indc,linked_file_id,org_file_name,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_type,landscape_indc,transcode_indc";
        #endregion

        #region DbColumnName_CreatedDatetime
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        #endregion

        #region DbColumnName_CreatedBy
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        #endregion

        #region DbColumnName_UpdatedDatetime
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        #endregion

        #region DbColumnName_UpdatedBy
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        #endregion

        #region DbColumnName_FileId
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_FILE_ID = "file_id";
        #endregion

        #region DbColumnName_FileName
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_FILE_NAME = "file_name";
        #endregion

        #region DbColumnName_FilePath
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_FILE_PATH = "file_path";
        #endregion

        #region DbColumnName_FileSize
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_FILE_SIZE = "file_size";
        #endregion

        #region DbColumnName_OwerId
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_OWER_ID = "ower_id";
        #endregion

        #region DbColumnName_RevisionNo
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_REVISION_NO = "revision_no";
        #endregion

        #region DbColumnName_IsDirectoryIndc
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_IS_DIRECTORY_INDC = "is_directory_indc";
        #endregion

        #region DbColumnName_IsLinkIndc
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_IS_LINK_INDC = "is_link_indc";
        #endregion

        #region DbColumnName_LinkedFileId
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_LINKED_FILE_ID = "linked_file_id";
        #endregion

        #region DbColumnName_OrgFileName
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_ORG_FILE_NAME = "org_file_name";
        #endregion

        #region DbColumnName_OrderKey
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_ORDER_KEY = "order_key";
        #endregion

        #region DbColumnName_FileTag
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_FILE_TAG = "file_tag";
        #endregion

        #region DbColumnName_AllowRenameIndc
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_ALLOW_RENAME_INDC = "allow_rename_indc";
        #endregion

        #region DbColumnName_AllowDeleteIndc
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_ALLOW_DELETE_INDC = "allow_delete_indc";
        #endregion

        #region DbColumnName_FileType
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_FILE_TYPE = "file_type";
        #endregion

        #region DbColumnName_LandscapeIndc
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_LANDSCAPE_INDC = "landscape_indc";
        #endregion

        #region DbColumnName_TranscodeIndc
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_TRANSCODE_INDC = "transcode_indc";
        #endregion


        #region Model
        /// <summary>
        /// CreatedDatetime
        /// </summary>
		[Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }

        /// <summary>
        /// CreatedBy
        /// </summary>
		[Column("created_by")]
        public string CreatedBy { get; set; }

        /// <summary>
        /// UpdatedDatetime
        /// </summary>
		[Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }

        /// <summary>
        /// UpdatedBy
        /// </summary>
		[Column("updated_by")]
        public string UpdatedBy { get; set; }

        /// <summary>
        /// FileId
        /// </summary>
		[Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Column("file_id")]
        public long FileId { get; set; }

        /// <summary>
        /// FileName
        /// </summary>
		[Column("file_name")]
        public string FileName { get; set; }

        /// <summary>
        /// FilePath
        /// </summary>
		[Column("file_path")]
        public string FilePath { get; set; }

        /// <summary>
        /// FileSize
        /// </summary>
		[Column("file_size")]
        public int FileSize { get; set; }

        /// <summary>
        /// OwerId
        /// </summary>
		[Column("ower_id")]
        public string OwerId { get; set; }

        /// <summary>
        /// RevisionNo
        /// </summary>
		[Column("revision_no")]
        public int RevisionNo { get; set; }

        /// <summary>
        /// IsDirectoryIndc
        /// </summary>
		[Column("is_directory_indc")]
        public string IsDirectoryIndc { get; set; }

        /// <summary>
        /// IsLinkIndc
        /// </summary>
		[Column("is_link_indc")]
        public string IsLinkIndc { get; set; }

        /// <summary>
        /// LinkedFileId
        /// </summary>
		[Column("linked_file_id")]
        public int LinkedFileId { get; set; }

        /// <summary>
        /// OrgFileName
        /// </summary>
		[Column("org_file_name")]
        public string OrgFileName { get; set; }

        /// <summary>
        /// OrderKey
        /// </summary>
		[Column("order_key")]
        public string OrderKey { get; set; }

        /// <summary>
        /// FileTag
        /// </summary>
		[Column("file_tag")]
        public string FileTag { get; set; }

        /// <summary>
        /// AllowRenameIndc
        /// </summary>
		[Column("allow_rename_indc")]
        public string AllowRenameIndc { get; set; }

        /// <summary>
        /// AllowDeleteIndc
        /// </summary>
		[Column("allow_delete_indc")]
        public string AllowDeleteIndc { get; set; }

        /// <summary>
        /// FileType
        /// </summary>
		[Column("file_type")]
        public string FileType { get; set; }

        /// <summary>
        /// LandscapeIndc
        /// </summary>
		[Column("landscape_indc")]
        public string LandscapeIndc { get; set; }

        /// <summary>
        /// TranscodeIndc
        /// </summary>
		[Column("transcode_indc")]
        public string TranscodeIndc { get; set; }
        #endregion

        #region DataRelationship
        #endregion

        #region ExNavigation
        #endregion

        #region Helper
        /// <summary>
        /// Only GetInstance assigns this, and Clone goes through GetInstance. An instance built
        /// with plain new keeps it null, and the provider checks below then throw
        /// NullReferenceException from Contains instead of NotSupportedException. CopyFrom does not
        /// touch it, so a copy target keeps its own provider.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// 根据提供程序名称创建实例
        /// </summary>
        public static DmsFileDeleteLogEntity GetInstance(string providerName)
        {
            // The object initializer runs after the parameterless constructor, so only
            // ProviderName is set. Every mapped property keeps its default: null strings, zero
            // numbers, DateTime.MinValue dates.
            return new DmsFileDeleteLogEntity { ProviderName = providerName };
        }
        #endregion

        #region CopyFrom

        /// <summary>
        /// 复制对象（包含系统属性）
        /// </summary>
        public virtual void CopyFrom(DmsFileDeleteLogEntity source)
        {
            // Passes true, so the audit fields travel too. Clone uses this overload, which is why
            // a clone carries the audit values of its source.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="includeSystemFields">包含系统属性为true;否则为false</param> 
        public virtual void CopyFrom(DmsFileDeleteLogEntity source, bool includeSystemFields)
        {
            // A null source is rejected before any field of this instance is written, so a failed
            // call leaves the target unchanged.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            // The key is copied as well, so after the call both instances hold the same FileId
            // value.
            this.FileId = source.FileId;
            this.FileName = source.FileName;
            this.FilePath = source.FilePath;
            this.FileSize = source.FileSize;
            this.OwerId = source.OwerId;
            this.RevisionNo = source.RevisionNo;
            this.IsDirectoryIndc = source.IsDirectoryIndc;
            this.IsLinkIndc = source.IsLinkIndc;
            this.LinkedFileId = source.LinkedFileId;
            this.OrgFileName = source.OrgFileName;
            this.OrderKey = source.OrderKey;
            this.FileTag = source.FileTag;
            this.AllowRenameIndc = source.AllowRenameIndc;
            this.AllowDeleteIndc = source.AllowDeleteIndc;
            this.FileType = source.FileType;
            this.LandscapeIndc = source.LandscapeIndc;
            this.TranscodeIndc = source.TranscodeIndc;
            // When false, the four created/updated fields of this instance keep their current
            // values, and only the business columns above are taken from the source.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }
        #endregion

        /// <summary>
        /// 获取SELECT的From语句部分
        /// </summary>
        public override string GetSelectFrom()
        {
            // Contains is a case-sensitive ordinal substring test, so only a name holding 'MySql'
            // in exactly that casing takes this branch. MySQL is tested first, so a name
            // containing both words goes here.
            if (ProviderName.Contains("MySql"))
            {
                return this.GetSelectFromByMySql();
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return this.GetSelectFromByBySqlServer();
            }
            else
            {
                // Any other name ends here, including an empty one, since an empty string contains
                // neither word. The provider name is appended to the message.
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }


        /// <summary>
        /// Public, so a caller can get the MySQL text directly whatever ProviderName holds. The
        /// literal repeats DB_NAME_FIELDS in the same order, and the trailing spaces keep the table
        /// name apart from any text appended after it.
        /// </summary>
        public string GetSelectFromByMySql()
        {
            return " select created_datetime,created_by,updated_datetime,updated_by,file_id,file_name,file_path,file_size,ower_id,revision_no,is_directory_indc,is_link_indc,linked_file_id,org_file_name,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_type,landscape_indc,transcode_indc from dms_file_delete_log   ";
        }

        /// <summary>
        /// Same column list as the MySQL form, plus the SQL Server table hint with(nolock). That
        /// hint reads without taking shared locks, so rows from uncommitted transactions can
        /// appear.
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            return " select created_datetime,created_by,updated_datetime,updated_by,file_id,file_name,file_path,file_size,ower_id,revision_no,is_directory_indc,is_link_indc,linked_file_id,org_file_name,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_type,landscape_indc,transcode_indc from dms_file_delete_log  with(nolock) ";
        }
        /// <summary>
        /// 获取SELECT COUNT的前导语句部分
        /// </summary>
        /// <param name="sqlWhere">查询条件</param>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // Uses the same provider test as GetSelectFrom and passes sqlWhere on unchanged to the
            // chosen form.
            if (ProviderName.Contains("MySql"))
            {
                return this.GetSelectCountFromByMySql(sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return this.GetSelectCountFromBySqlServer(sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        /// <summary>
        /// Because 'where 1=1' is fixed, sqlWhere is appended as is. It must be empty or start with
        /// a connective such as ' and file_size &gt; 0' for the text to be valid SQL. A null
        /// sqlWhere concatenates as empty, so the count then covers every row.
        /// </summary>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            return " select count(*) from dms_file_delete_log   where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// Differs from the MySQL form only by the with(nolock) hint after the table name.
        /// </summary>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from dms_file_delete_log  with(nolock) where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// 获取SELECT TOP的前导语句部分
        /// </summary>
        /// <param name="limit">查询返回行数</param>
        /// <param name="start">起始页。0则代表从第一页开始</param>
        /// <param name="orderby">排序字段</param>
        /// <param name="orderbytag">排序方式</param>
        /// <param name="sqlWhere">查询条件</param>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Same provider test as the other two query builders; all five arguments pass through
            // unchanged.
            if (ProviderName.Contains("MySql"))
            {
                return this.GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return this.GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }

        /// <summary>
        /// The inner query numbers the rows that pass sqlWhere with row_number() in the requested
        /// order. The outer query keeps rows numbered above the skip count, orders them by that
        /// number and cuts them to limit rows.
        /// </summary>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only the exact text 'desc', ignoring surrounding spaces, keeps descending order.
            // Null, empty, 'DESC' or anything else becomes 'asc', so this parameter can put only
            // those two words into the ORDER BY.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The sort column is kept only if its text occurs somewhere in the comma-joined
            // DB_NAME_FIELDS string. A null, empty or unmatched value falls back to file_id.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DmsFileDeleteLogEntity.DB_FILE_ID;
            // Example: limit 20, start 3 gives skip 40, so rows 41 to 60 come back, and start 1
            // gives skip 0. Start 0 gives skip -20, which every row number (starting at 1)
            // exceeds, so it also returns the first page, as the start parameter's note says.
            int skip = limit * (start - 1);
            // sqlWhere sits inside the subquery, so rows are numbered after filtering and pages
            // count matching rows only. LIMIT uses limit as given, so limit 0 returns no rows
            // here, while the SQL Server form drops TOP for limit 0 and returns every filtered
            // row.
            return $" select {DmsFileDeleteLogEntity.DB_NAME_FIELDS} from (select {DmsFileDeleteLogEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DmsFileDeleteLogEntity.DB_NAME_DMS_FILE_DELETE_LOG}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        /// <summary>
        /// Same paging as the MySQL form, except that the row cap is a TOP on the outer select
        /// instead of a trailing LIMIT.
        /// </summary>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DmsFileDeleteLogEntity.DB_FILE_ID;
            // A limit of zero or less leaves TOP out, so no cap applies. With limit 0 the skip
            // below is also 0 and every filtered row is returned; limit -5 with start 3 gives num
            // > -10, which again keeps every row.
            string top = limit > 0 ? $"top {limit}" : "";
            // The skip is computed inline as limit * (start - 1), the same value the MySQL form
            // keeps in skip. The with(nolock) hint applies to the inner read of the table.
            return $" select {top} {DmsFileDeleteLogEntity.DB_NAME_FIELDS} from (select {DmsFileDeleteLogEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DmsFileDeleteLogEntity.DB_NAME_DMS_FILE_DELETE_LOG}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }




        /// <summary>
        /// 克隆对象
        /// </summary>
        public DmsFileDeleteLogEntity Clone()
        {
            // GetInstance carries the provider name over, which CopyFrom alone would not, so the
            // clone builds SQL for the same database.
            var newEntity = GetInstance(ProviderName);
            // The one-argument overload includes the audit fields, so the clone matches this
            // instance in every mapped property.
            newEntity.CopyFrom(this);
            return newEntity;
        }

    }
}
