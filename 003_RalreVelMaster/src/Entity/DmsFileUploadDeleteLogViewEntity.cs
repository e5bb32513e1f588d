/*
 * Maps rows of the dms_file_upload_delete_log_view view to an entity and builds the SQL text that
 * reads the view on MySQL or SQL Server. An instance is made through GetInstance, which stores the
 * provider name. GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom each test that name and
 * hand off to a provider-specific builder, so the name must be set before any of them is called.
 * The paging builders accept a sort column only when it appears in DB_NAME_FIELDS, and otherwise
 * sort by created_datetime. CopyFrom and Clone copy column values between instances, and the two
 * created_ columns can be left out of the copy.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
	/// <summary>
	/// 上传，删除日志 dms_file_upload_delete_log_view
	/// </summary>
	[TypeScript]
    [Table("dms_file_upload_delete_log_view")]
    public class DmsFileUploadDeleteLogViewEntity : ViewEntityBase
    {
        #region Column Names

        /// <summary>
        /// 创建登录时间 created_datetime
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// 创建 created_by
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// 文件ID file_id
        /// </summary>
        public const string FILE_ID = "FileId";
        /// <summary>
        /// 上传名 upload_name
        /// </summary>
        public const string UPLOAD_NAME = "UploadName";
        /// <summary>
        /// 文件类别 file_category
        /// </summary>
        public const string FILE_CATEGORY = "FileCategory";
        /// <summary>
        /// 原文件名 org_file_name
        /// </summary>
        public const string ORG_FILE_NAME = "OrgFileName";
        /// <summary>
        /// 文件名 file_name
        /// </summary>
        public const string FILE_NAME = "FileName";
        /// <summary>
        /// 文件路径 file_path
        /// </summary>
        public const string FILE_PATH = "FilePath";
        /// <summary>
        /// 上传文件夹名称 folder_local_name
        /// </summary>
        public const string FOLDER_LOCAL_NAME = "FolderLocalName";
        /// <summary>
        /// 文件大小 file_size
        /// </summary>
        public const string FILE_SIZE = "FileSize";
        /// <summary>
        /// 所有人 ower_id
        /// </summary>
        public const string OWER_ID = "OwerId";
        /// <summary>
        /// 修订号 revision_no
        /// </summary>
        public const string REVISION_NO = "RevisionNo";
        /// <summary>
        /// 目录指示 is_directory_indc
        /// </summary>
        public const string IS_DIRECTORY_INDC = "IsDirectoryIndc";
        /// <summary>
        /// 连接指示 is_link_indc
        /// </summary>
        public const string IS_LINK_INDC = "IsLinkIndc";
        /// <summary>
        /// 链接文件 linked_file_id
        /// </summary>
        public const string LINKED_FILE_ID = "LinkedFileId";
        /// <summary>
        /// 排序 order_key
        /// </summary>
        public const string ORDER_KEY = "OrderKey";
        /// <summary>
        /// annotation file_tag
        /// </summary>
        public const string FILE_TAG = "FileTag";
        /// <summary>
        /// 允许重命名指示 allow_rename_indc
        /// </summary>
        public const string ALLOW_RENAME_INDC = "AllowRenameIndc";
        /// <summary>
        /// 允许删除指示 allow_delete_indc
        /// </summary>
        public const string ALLOW_DELETE_INDC = "AllowDeleteIndc";
        /// <summary>
        /// 文件类型 file_type
        /// </summary>
        public const string FILE_TYPE = "FileType";
        /// <summary>
        /// flat_and_crop_indc landscape_indc
        /// </summary>
        public const string LANDSCAPE_INDC = "LandscapeIndc";
        /// <summary>
        /// 转码指示 transcode_indc
        /// </summary>
        public const string TRANSCODE_INDC = "TranscodeIndc";
        /// <summary>
        /// url url
        /// </summary>
        public const string URL = "Url";


		#endregion
		
		#region DB Names
        /// <summary>
        /// 表/视图名  DmsFileUploadDeleteLogView
        /// </summary>
        public const string DB_NAME_DMS_FILE_UPLOAD_DELETE_LOG_VIEW = "dms_file_upload_delete_log_view";
        /// <summary>
        /// 字段 dms_file_upload_delete_log_view
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,file_id,upload_name,file_category,org_file_name,file_name,file_path,folder_local_name,file_size,ower_id,revision_no,is_directory_indc,is_link_indc,linked_file_id,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_type,landscape_indc,transcode_indc,url";
        /// <summary>
        /// 创建登录时间
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// 创建
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// 文件ID
        /// </summary>
        public const string DB_FILE_ID = "file_id";
        /// <summary>
        /// 上传名
        /// </summary>
        public const string DB_UPLOAD_NAME = "upload_name";
        /// <summary>
        /// 文件类别
        /// </summary>
        public const string DB_FILE_CATEGORY = "file_category";
        /// <summary>
        /// 原文件名
        /// </summary>
        public const string DB_ORG_FILE_NAME = "org_file_name";
        /// <summary>
        /// 文件名
        /// </summary>
        public const string DB_FILE_NAME = "file_name";
        /// <summary>
        /// 文件路径
        /// </summary>
        public const string DB_FILE_PATH = "file_path";
        /// <summary>
        /// 上传文件夹名称
        /// </summary>
        public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
        /// <summary>
        /// 文件大小
        /// </summary>
        public const string DB_FILE_SIZE = "file_size";
        /// <summary>
        /// 所有人
        /// </summary>
        public const string DB_OWER_ID = "ower_id";
        /// <summary>
        /// 修订号
        /// </summary>
        public const string DB_REVISION_NO = "revision_no";
        /// <summary>
        /// 目录指示
        /// </summary>
        public const string DB_IS_DIRECTORY_INDC = "is_directory_indc";
        /// <summary>
        /// 连接指示
        /// </summary>
        public const string DB_IS_LINK_INDC = "is_link_indc";
        /// <summary>
        /// 链接文件
        /// </summary>
        public const string DB_LINKED_FILE_ID = "linked_file_id";
        /// <summary>
        /// 排序
        /// </summary>
        public const string DB_ORDER_KEY = "order_key";
        /// <summary>
        /// annotation
        /// </summary>
        public const string DB_FILE_TAG = "file_tag";
        /// <summary>
        /// 允许重命名指示
        /// </summary>
        public const string DB_ALLOW_RENAME_INDC = "allow_rename_indc";
        /// <summary>
        /// 允许删除指示
        /// </summary>
        public const string DB_ALLOW_DELETE_INDC = "allow_delete_indc";
        /// <summary>
        /// 文件类型
        /// </summary>
        public const string DB_FILE_TYPE = "file_type";
        /// <summary>
        /// flat_and_crop_indc
        /// </summary>
        public const string DB_LANDSCAPE_INDC = "landscape_indc";
        /// <summary>
        /// 转码指示
        /// </summary>
        public const string DB_TRANSCODE_INDC = "transcode_indc";
        /// <summary>
        /// url
        /// </summary>
        public const string DB_URL = "url";

        #endregion
        #region Entity Properties
        /// <summary>
        /// Each Column attribute binds a property to the view column of the same snake_case name.
        /// The DB_ constants above repeat those column names, while the Column Names constants hold
        /// the property names, for example "FileId" against "file_id".
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        [Column("created_by")]
        public String CreatedBy { get; set; }
        [Column("file_id")]
        public Int64 FileId { get; set; }
        [Column("upload_name")]
        public String UploadName { get; set; }
        [Column("file_category")]
        public String FileCategory { get; set; }
        [Column("org_file_name")]
        public String OrgFileName { get; set; }
        [Column("file_name")]
        public String FileName { get; set; }
        [Column("file_path")]
        public String FilePath { get; set; }
        [Column("folder_local_name")]
        public String FolderLocalName { get; set; }
        /// <summary>
        /// FileSize is an Int32, so a size read into it must fit within Int32.MaxValue
        /// (2,147,483,647).
        /// </summary>
        [Column("file_size")]
        public Int32 FileSize { get; set; }
        [Column("ower_id")]
        public String OwerId { get; set; }
        [Column("revision_no")]
        public Int32 RevisionNo { get; set; }
        /// <summary>
        /// The indicator columns are mapped as strings rather than booleans, so whatever text the
        /// view holds is passed through unchanged.
        /// </summary>
        [Column("is_directory_indc")]
        public String IsDirectoryIndc { get; set; }
        [Column("is_link_indc")]
        public String IsLinkIndc { get; set; }
        [Column("linked_file_id")]
        public Int32 LinkedFileId { get; set; }
        [Column("order_key")]
        public String OrderKey { get; set; }
        [Column("file_tag")]
        public String FileTag { get; set; }
        [Column("allow_rename_indc")]
        public String AllowRenameIndc { get; set; }
        [Column("allow_delete_indc")]
        public String AllowDeleteIndc { get; set; }
        [Column("file_type")]
        public String FileType { get; set; }
        [Column("landscape_indc")]
        public String LandscapeIndc { get; set; }
        [Column("transcode_indc")]
        public String TranscodeIndc { get; set; }
        [Column("url")]
        public String Url { get; set; }
        #endregion

        /// <summary>
        /// 数据库提供者
        /// 操作时需要根据不同的数据库提供不同的SQL
        /// </summary>
        private string ProviderName { set; get; }

        /// <summary>
        /// 使用这个静态方法初始化实例
        /// </summary>
        /// <param name="providerName"></param>
        /// <returns></returns>
        public static DmsFileUploadDeleteLogViewEntity GetInstance(string providerName)
        {
            // The object initializer sets the private ProviderName that every SQL builder below
            // reads. An instance created with new and no provider name throws
            // NullReferenceException at the first Contains call.
            return new DmsFileUploadDeleteLogViewEntity() { ProviderName = providerName };
        }

        #region GetSelectFrom

        /// <summary>
        /// The dispatch uses string.Contains, which is case-sensitive. A name containing "MySql"
        /// takes the MySQL path even if it also contains "SqlServer", and a name written as "mysql"
        /// matches neither branch and throws.
        /// </summary>
        public override string GetSelectFrom()
        {
            if (ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else
            {
                // Any provider name outside the two recognised substrings ends here. Supporting
                // another database therefore means adding a branch to each of the three
                // dispatchers.
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// Returns the full column list with no where clause. The string ends in spaces, so text
        /// appended after it stays separated from the view name.
        /// </summary>
        public string GetSelectFromByMySql()
        {
			return " select created_datetime,created_by,file_id,upload_name,file_category,org_file_name,file_name,file_path,folder_local_name,file_size,ower_id,revision_no,is_directory_indc,is_link_indc,linked_file_id,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_type,landscape_indc,transcode_indc,url from dms_file_upload_delete_log_view   ";
        }
        /// <summary>
        /// Builds the same query as the MySQL form plus the SQL Server with(nolock) table hint.
        /// That hint reads without taking shared locks and can return rows from uncommitted
        /// transactions.
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
			return " select created_datetime,created_by,file_id,upload_name,file_category,org_file_name,file_name,file_path,folder_local_name,file_size,ower_id,revision_no,is_directory_indc,is_link_indc,linked_file_id,order_key,file_tag,allow_rename_indc,allow_delete_indc,file_type,landscape_indc,transcode_indc,url from dms_file_upload_delete_log_view  with(nolock) ";
        }

        #endregion
        #region GetSelectCountFrom

        /// <summary>
        /// Uses the same provider dispatch as GetSelectFrom and passes sqlWhere through unchanged.
        /// </summary>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            else
            {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
			// sqlWhere goes straight after where 1=1, so a non-empty value must start with a
			// connector such as and. A null or empty value counts every row, because C#
			// concatenates null as an empty string.
			return " select count(*) from dms_file_upload_delete_log_view   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
			// Counts the same rows as the MySQL form, with the with(nolock) hint added.
			return " select count(*) from dms_file_upload_delete_log_view  with(nolock) where 1=1 " + sqlWhere;
        }

        #endregion
        #region GetSelectTopFrom

        /// <summary>
        /// limit is the page size and start is a 1-based page number. Both builders turn these into
        /// a row offset, and they return matching pages on either database except when limit is 0
        /// or less.
        /// </summary>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only the text desc in lower case, ignoring surrounding spaces, keeps descending
            // order. Null, empty, DESC or any other value becomes asc, so the SQL always receives
            // one of the two sort keywords.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // orderby must exactly match one entry of DB_NAME_FIELDS, case included, or the sort
            // falls back to created_datetime. For example, "file_size" is kept, while "FileSize"
            // or "file_size desc" is replaced.
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = DB_CREATED_DATETIME;

            // skip counts the rows before the requested page. With limit 20 and start 3, skip is
            // 20 * 2 = 40, so rows 41 to 60 are returned. With start 1, skip is 0. With start 0,
            // skip is -20, which every row passes in num > skip, so the first page comes back.
            int skip = limit * (start - 1);
			// row_number() numbers the filtered rows in the requested order, num > skip drops
			// earlier pages, and LIMIT caps the page. With limit 0, LIMIT 0 returns no rows.
			return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from dms_file_upload_delete_log_view   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        /// <summary>
        /// Applies the same argument rules and offset as the MySQL builder, but the page size goes
        /// into a top clause instead of LIMIT.
        /// </summary>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = DB_CREATED_DATETIME;

            // With limit 0 or less, no top clause is emitted, so every row after skip is
            // returned. This differs from MySQL, where LIMIT 0 returns nothing.
            string top = limit > 0 ? $"top {limit}" : "";
            // With limit 10 and start 1, skip is 0 and the query has top 10, which returns the
            // first ten rows in the chosen order. With limit 0, skip is 0 and there is no top, so
            // the whole filtered view is returned.
            int skip = limit * (start - 1);
            // The outer query orders by num, so the returned rows follow the requested order.
            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from dms_file_upload_delete_log_view  with(nolock) where 1=1 {sqlWhere} ) a where num> {skip} order by num";
        }

        /// <summary>
        /// Splits DB_NAME_FIELDS on every call and does an ordinal, case-sensitive lookup. A name
        /// with spaces, a sort direction or a table prefix is not found.
        /// </summary>
        private static bool IsFieldName(string name)
        {
            return Array.IndexOf(DB_NAME_FIELDS.Split(','), name) >= 0;
        }

        #endregion

        #region copy

        /// <summary>
        /// 从另一个实体拷贝属性值 
        /// </summary>
        /// <param name="source">要拷贝对象</param>
        public virtual void CopyFrom(DmsFileUploadDeleteLogViewEntity source)
        {
            // Delegates with includeSystemFields set to true, so created_datetime and created_by
            // are copied as well.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 从另一个实体拷贝属性值
        /// </summary>        
        /// <param name="source">要拷贝源</param>
        /// <param name="includeSystemFields">是否拷贝系统字段（Creator,CreateDatetime,Modifier,ModifyDatetime,DeleteIndicator,RowState）</param>
        public virtual void CopyFrom(DmsFileUploadDeleteLogViewEntity source, bool includeSystemFields)
        {
            // The guard throws NullReferenceException itself, so a null source fails before any
            // field of this instance changes.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // All columns other than created_datetime and created_by are copied here. ProviderName is
            // private and not copied.
            FileId = source.FileId;
            UploadName = source.UploadName;
            FileCategory = source.FileCategory;
            OrgFileName = source.OrgFileName;
            FileName = source.FileName;
            FilePath = source.FilePath;
            FolderLocalName = source.FolderLocalName;
            FileSize = source.FileSize;
            OwerId = source.OwerId;
            RevisionNo = source.RevisionNo;
            IsDirectoryIndc = source.IsDirectoryIndc;
            IsLinkIndc = source.IsLinkIndc;
            LinkedFileId = source.LinkedFileId;
            OrderKey = source.OrderKey;
            FileTag = source.FileTag;
            AllowRenameIndc = source.AllowRenameIndc;
            AllowDeleteIndc = source.AllowDeleteIndc;
            FileType = source.FileType;
            LandscapeIndc = source.LandscapeIndc;
            TranscodeIndc = source.TranscodeIndc;
            Url = source.Url;
            // When the flag is false, this instance keeps its own created_datetime and created_by.
            // Only these two columns depend on the flag.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
            }
        }


        /// <summary>
        /// 克隆一个自身实例
        /// </summary>
        /// <returns></returns>
        public DmsFileUploadDeleteLogViewEntity Clone()
        {
            // Values are copied member by member, and string references are shared.
            var target = GetInstance(ProviderName);
            // CopyFrom(this) calls the one-argument overload, which also copies the two created_
            // columns. The clone therefore matches this instance in every mapped column and
            // carries the same provider name.
            target.CopyFrom(this);
            return target;
        }

        #endregion

    }
}
