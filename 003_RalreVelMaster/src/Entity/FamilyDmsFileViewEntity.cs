using RalreVel.Core.Authorization;
using RalreVel.Core;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// FamilyDmsFileViewEntity
    /// </summary>
    [TypeScript]
    [Table("family_dms_file_view")]
    public class FamilyDmsFileViewEntity : ViewEntityBase
    {
        /// <summary>
        /// AllowDeleteIndc: 
        /// </summary>
        public const string ALLOW_DELETE_INDC = "AllowDeleteIndc";
        /// <summary>
        /// AllowRenameIndc: 
        /// </summary>
        public const string ALLOW_RENAME_INDC = "AllowRenameIndc";
        /// <summary>
        /// CreatedBy: 
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// CreatedDatetime: 
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// FamilyName: 
        /// </summary>
        public const string FAMILY_NAME = "FamilyName";
        /// <summary>
        /// FavoriteIndc: 
        /// </summary>
        public const string FAVORITE_INDC = "FavoriteIndc";
        /// <summary>
        /// FileCategory: 
        /// </summary>
        public const string FILE_CATEGORY = "FileCategory";
        /// <summary>
        /// FileId: 
        /// </summary>
        public const string FILE_ID = "FileId";
        /// <summary>
        /// FileName: 
        /// </summary>
        public const string FILE_NAME = "FileName";
        /// <summary>
        /// FilePath: 
        /// </summary>
        public const string FILE_PATH = "FilePath";
        /// <summary>
        /// FileSize: 
        /// </summary>
        public const string FILE_SIZE = "FileSize";
        /// <summary>
        /// FileTag: 
        /// </summary>
        public const string FILE_TAG = "FileTag";
        /// <summary>
        /// FileType: 
        /// </summary>
        public const string FILE_TYPE = "FileType";
        /// <summary>
        /// FolderLocalName: 
        /// </summary>
        public const string FOLDER_LOCAL_NAME = "FolderLocalName";
        /// <summary>
        /// FolderName: 
        /// </summary>
        public const string FOLDER_NAME = "FolderName";
        /// <summary>
        /// IsDirectoryIndc: 
        /// </summary>
        public const string IS_DIRECTORY_INDC = "IsDirectoryIndc";
        /// <summary>
        /// IsLinkIndc: 
        /// </summary>
        public const string IS_LINK_INDC = "IsLinkIndc";
        /// <summary>
        /// LandscapeIndc: 
        /// </summary>
        public const string LANDSCAPE_INDC = "LandscapeIndc";
        /// <summary>
        /// LinkedFileId: 
        /// </summary>
        public const string LINKED_FILE_ID = "LinkedFileId";
        /// <summary>
        /// Notice: 
        /// </summary>
        public const string NOTICE = "Notice";
        /// <summary>
        /// OrderKey: 
        /// </summary>
        public const string ORDER_KEY = "OrderKey";
        /// <summary>
        /// OrgFileName: 
        /// </summary>
        public const string ORG_FILE_NAME = "OrgFileName";
        /// <summary>
        /// OwerId: 
        /// </summary>
        public const string OWER_ID = "OwerId";
        /// <summary>
        /// PermissionIndc: 
        /// </summary>
        public const string PERMISSION_INDC = "PermissionIndc";
        /// <summary>
        /// RevisionNo: 
        /// </summary>
        public const string REVISION_NO = "RevisionNo";
        /// <summary>
        /// TopFolderName: 
        /// </summary>
        public const string TOP_FOLDER_NAME = "TopFolderName";
        /// <summary>
        /// TranscodeIndc: 
        /// </summary>
        public const string TRANSCODE_INDC = "TranscodeIndc";
        /// <summary>
        /// Url
        /// </summary>
        public const string URL = "Url";

        /// <summary>
        /// DB表名称:family_dms_file_view
        /// </summary>
        public const string DB_NAME_FAMILY_DMS_FILE_VIEW = "family_dms_file_view";
        /// <summary>
        /// DB字段名称组:allow_delete_indc,allow_rename_indc,created_by,created_datetime,family_name,favorite_indc,file_category,file_id,file_name,file_path,file_size,file_tag,file_type,folder_local_name,folder_name,is_directory_indc,is_link_indc,landscape_indc,linked_file_id,notice,order_key,org_file_name,ower_id,permission_indc,revision_no,top_folder_name,transcode_indc,url
        /// </summary>
        public const string DB_NAME_FIELDS = "allow_delete_indc,allow_rename_indc,created_by,created_datetime,family_name,favorite_indc,file_category,file_id,file_name,file_path,file_size,file_tag,file_type,folder_local_name,folder_name,is_directory_indc,is_link_indc,landscape_indc,linked_file_id,notice,order_key,org_file_name,ower_id,permission_indc,revision_no,top_folder_name,transcode_indc,url";

        /// <summary>
        /// AllowDeleteIndc: allow_delete_indc
        /// </summary>
        public const string DB_ALLOW_DELETE_INDC = "allow_delete_indc";
        /// <summary>
        /// AllowRenameIndc: allow_rename_indc
        /// </summary>
        public const string DB_ALLOW_RENAME_INDC = "allow_rename_indc";
        /// <summary>
        /// CreatedBy: created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// CreatedDatetime: created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// FamilyName: family_name
        /// </summary>
        public const string DB_FAMILY_NAME = "family_name";
        /// <summary>
        /// FavoriteIndc: favorite_indc
        /// </summary>
        public const string DB_FAVORITE_INDC = "favorite_indc";
        /// <summary>
        /// FileCategory: file_category
        /// </summary>
        public const string DB_FILE_CATEGORY = "file_category";
        /// <summary>
        /// FileId: file_id
        /// </summary>
        public const string DB_FILE_ID = "file_id";
        /// <summary>
        /// FileName: file_name
        /// </summary>
        public const string DB_FILE_NAME = "file_name";
        /// <summary>
        /// FilePath: file_path
        /// </summary>
        public const string DB_FILE_PATH = "file_path";
        /// <summary>
        /// FileSize: file_size
        /// </summary>
        public const string DB_FILE_SIZE = "file_size";
        /// <summary>
        /// FileTag: file_tag
        /// </summary>
        public const string DB_FILE_TAG = "file_tag";
        /// <summary>
        /// FileType: file_type
        /// </summary>
        public const string DB_FILE_TYPE = "file_type";
        /// <summary>
        /// FolderLocalName: folder_local_name
        /// </summary>
        public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
        /// <summary>
        /// FolderName: folder_name
        /// </summary>
        public const string DB_FOLDER_NAME = "folder_name";
        /// <summary>
        /// IsDirectoryIndc: is_directory_indc
        /// </summary>
        public const string DB_IS_DIRECTORY_INDC = "is_directory_indc";
        /// <summary>
        /// IsLinkIndc: is_link_indc
        /// </summary>
        public const string DB_IS_LINK_INDC = "is_link_indc";
        /// <summary>
        /// LandscapeIndc: landscape_indc
        /// </summary>
        public const string DB_LANDSCAPE_INDC = "landscape_indc";
        /// <summary>
        /// LinkedFileId: linked_file_id
        /// </summary>
        public const string DB_LINKED_FILE_ID = "linked_file_id";
        /// <summary>
        /// Notice: notice
        /// </summary>
        public const string DB_NOTICE = "notice";
        /// <summary>
        /// OrderKey: order_key
        /// </summary>
        public const string DB_ORDER_KEY = "order_key";
        /// <summary>
        /// OrgFileName: org_file_name
        /// </summary>
        public const string DB_ORG_FILE_NAME = "org_file_name";
        /// <summary>
        /// OwerId: ower_id
        /// </summary>
        public const string DB_OWER_ID = "ower_id";
        /// <summary>
        /// PermissionIndc: permission_indc
        /// </summary>
        public const string DB_PERMISSION_INDC = "permission_indc";
        /// <summary>
        /// RevisionNo: revision_no
        /// </summary>
        public const string DB_REVISION_NO = "revision_no";
        /// <summary>
        /// TopFolderName: top_folder_name
        /// </summary>
        public const string DB_TOP_FOLDER_NAME = "top_folder_name";
        /// <summary>
        /// TranscodeIndc: transcode_indc
        /// </summary>
        public const string DB_TRANSCODE_INDC = "transcode_indc";
        /// <summary>
        /// Url: url
        /// </summary>
        public const string DB_URL = "url";

        /// <summary>
        /// FamilyDmsFileViewEntity
        /// </summary>
        public FamilyDmsFileViewEntity() {
        }

        /// <summary>
        /// AllowDeleteIndc
        /// <summary>		
        [Column("allow_delete_indc")]		
        public string AllowDeleteIndc { get; set; }
        /// <summary>
        /// AllowRenameIndc
        /// <summary>		
        [Column("allow_rename_indc")]		
        public string AllowRenameIndc { get; set; }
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
        /// FamilyName
        /// <summary>
        [Column("family_name")]		
        public string FamilyName { get; set; }
        /// <summary>
        /// FavoriteIndc
        /// <summary>		
        [Column("favorite_indc")]		
        public string FavoriteIndc { get; set; }
        /// <summary>
        /// FileCategory
        /// <summary>
        [Column("file_category")]		
        public string FileCategory { get; set; }
        /// <summary>
        /// FileId
        /// <summary>
        [Column("file_id")]		
        public long FileId { get; set; }
        /// <summary>
        /// FileName
        /// <summary>
        [Column("file_name")]		
        public string FileName { get; set; }
        /// <summary>
        /// FilePath
        /// <summary>
        [Column("file_path")]		
        public string FilePath { get; set; }
        /// <summary>
        /// FileSize
        /// <summary>
        [Column("file_size")]		
        public int FileSize { get; set; }
        /// <summary>
        /// FileTag
        /// <summary>
        [Column("file_tag")]		
        public string FileTag { get; set; }
        /// <summary>
        /// FileType
        /// <summary>
        [Column("file_type")]		
        public string FileType { get; set; }
        /// <summary>
        /// FolderLocalName
        /// <summary>
        [Column("folder_local_name")]		
        public string FolderLocalName { get; set; }
        /// <summary>
        /// FolderName
        /// <summary>
        [Column("folder_name")]		
        public string FolderName { get; set; }
        /// <summary>
        /// IsDirectoryIndc
        /// <summary>
        [Column("is_directory_indc")]		
        public string IsDirectoryIndc { get; set; }
        /// <summary>
        /// IsLinkIndc
        /// <summary>
        [Column("is_link_indc")]		
        public string IsLinkIndc { get; set; }
        /// <summary>
        /// LandscapeIndc
        /// <summary>
        [Column("landscape_indc")]		
        public string LandscapeIndc { get; set; }
        /// <summary>
        /// LinkedFileId
        /// <summary>
        [Column("linked_file_id")]		
        public int LinkedFileId { get; set; }
        /// <summary>
        /// Notice
        /// <summary>
        [Column("notice")]		
        public string Notice { get; set; }
        /// <summary>
        /// OrderKey
        /// <summary>
        [Column("order_key")]		
        public string OrderKey { get; set; }
        /// <summary>
        /// OrgFileName
        /// <summary>
        [Column("org_file_name")]		
        public string OrgFileName { get; set; }
        /// <summary>
        /// OwerId
        /// <summary>
        [Column("ower_id")]		
        public string OwerId { get; set; }
        /// <summary>
        /// PermissionIndc
        /// <summary>
        [Column("permission_indc")]		
        public string PermissionIndc { get; set; }
        /// <summary>
        /// RevisionNo
        /// <summary>		
        [Column("revision_no")]		
        public int RevisionNo { get; set; }
        /// <summary>
        /// TopFolderName
        /// <summary>
        [Column("top_folder_name")]		
        public string TopFolderName { get; set; }
        /// <summary>
        /// TranscodeIndc
        /// <summary>		
        [Column("transcode_indc")]		
        public string TranscodeIndc { get; set; }
        /// <summary>
        /// Url
        /// <summary>		
        [Column("url")]		
        public string Url { get; set; }
        /// <summary>
        /// ProviderName
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// Factory that records the provider name; the query builders depend on it, and the
        /// parameterless constructor leaves it unset.
        /// </summary>
        public static FamilyDmsFileViewEntity GetInstance(string providerName)
        {
            // The provider name is later matched by case-sensitive substring against "MySql" and
            // "SqlServer".
            return new FamilyDmsFileViewEntity { ProviderName = providerName };
        }
        /// <summary>
        /// Copies every view column from source, CreatedBy and CreatedDatetime included.
        /// </summary>
        public virtual void CopyFrom(FamilyDmsFileViewEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// Throws on a null source before anything is assigned. All view columns are copied, and
        /// ProviderName is not, because it is private and set only by GetInstance. This view has no
        /// updated audit columns, so only CreatedBy and CreatedDatetime count as system fields.
        /// </summary>
        public virtual void CopyFrom(FamilyDmsFileViewEntity source, bool includeSystemFields)
        {

            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }

            // Every mapped column other than the created audit pair is assigned in this block.
            AllowDeleteIndc = source.AllowDeleteIndc;
            AllowRenameIndc = source.AllowRenameIndc;
            FamilyName = source.FamilyName;
            FavoriteIndc = source.FavoriteIndc;
            FileCategory = source.FileCategory;
            // FileId is a long while LinkedFileId is an int; both are copied as values.
            FileId = source.FileId;
            FileName = source.FileName;
            FilePath = source.FilePath;
            FileSize = source.FileSize;
            FileTag = source.FileTag;
            FileType = source.FileType;
            FolderLocalName = source.FolderLocalName;
            FolderName = source.FolderName;
            IsDirectoryIndc = source.IsDirectoryIndc;
            IsLinkIndc = source.IsLinkIndc;
            LandscapeIndc = source.LandscapeIndc;
            LinkedFileId = source.LinkedFileId;
            Notice = source.Notice;
            OrderKey = source.OrderKey;
            OrgFileName = source.OrgFileName;
            OwerId = source.OwerId;
            PermissionIndc = source.PermissionIndc;
            RevisionNo = source.RevisionNo;
            TopFolderName = source.TopFolderName;
            TranscodeIndc = source.TranscodeIndc;
            Url = source.Url;
            if (includeSystemFields)
            {
                CreatedBy = source.CreatedBy;
                CreatedDatetime = source.CreatedDatetime;
            }



        }
        /// <summary>
        /// SELECT FROM
        /// </summary>
        /// <returns>select from</returns>
        public override string GetSelectFrom() {
            // Case-sensitive substring dispatch with MySql tested first; any other provider name
            // throws NotSupportedException.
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
            // The column list must stay in the same order as DB_NAME_FIELDS, because the paged
            // builders use that constant while this method spells out the list.
            return " select allow_delete_indc,allow_rename_indc,created_by,created_datetime,family_name,favorite_indc,file_category,file_id,file_name,file_path,file_size,file_tag,file_type,folder_local_name,folder_name,is_directory_indc,is_link_indc,landscape_indc,linked_file_id,notice,order_key,org_file_name,ower_id,permission_indc,revision_no,top_folder_name,transcode_indc,url from family_dms_file_view   ";
        }
        /// <summary>
        /// SELECT FROM
        /// </summary>
        /// <returns>select from</returns>
        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) lets the read return uncommitted rows and avoids waiting on locks held
            // by writers.
            return " select allow_delete_indc,allow_rename_indc,created_by,created_datetime,family_name,favorite_indc,file_category,file_id,file_name,file_path,file_size,file_tag,file_type,folder_local_name,folder_name,is_directory_indc,is_link_indc,landscape_indc,linked_file_id,notice,order_key,org_file_name,ower_id,permission_indc,revision_no,top_folder_name,transcode_indc,url from family_dms_file_view  with(nolock) ";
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
            // "where 1=1" lets sqlWhere be empty or a chain of "and" conditions; it is appended as
            // given.
            return " select count(*) from family_dms_file_view   where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// SELECT COUNT
        /// </summary>
        /// <param name="sqlWhere">sqlWhere</param>
        /// <returns>select from</returns>
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            // SQL Server form of the count, with with(nolock) placed before the where clause.
            return " select count(*) from family_dms_file_view  with(nolock) where 1=1 " + sqlWhere;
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
            // Both paged builders normalise direction and order column in the same way before
            // building SQL.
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
            // Only a trimmed, lower-case "desc" orders descending; null, empty or any other text
            // becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // orderby must exactly equal a column name in DB_NAME_FIELDS; otherwise
            // allow_delete_indc, the first listed column, is used. Property names such as
            // "FileName" do not match and also fall back.
            if (string.IsNullOrEmpty(orderby) || System.Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)
                orderby = DB_ALLOW_DELETE_INDC;
            // Skip for a 1-based page: limit 50 and start 2 give 50, so rows 51 to 100 are
            // returned. start 1 gives 0.
            var skip = limit * (start - 1);
            // row_number() is assigned after sqlWhere filters the view, so the page numbering
            // covers only matching rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_DMS_FILE_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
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
            // Same column check, falling back to allow_delete_indc.
            if (string.IsNullOrEmpty(orderby) || System.Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)
                orderby = DB_ALLOW_DELETE_INDC;
            // When limit is 0 or negative, no top clause is emitted and the query returns every
            // row past the skip.
            var top = limit > 0 ? $"top {limit}" : "";
            // Skip is computed inline: limit 50 and start 2 keep num above 50. The outer select
            // caps the row count with top rather than LIMIT.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_DMS_FILE_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num"; 
        }

        /// <summary>
        /// New instance with the same ProviderName and all view columns copied.
        /// </summary>
        public FamilyDmsFileViewEntity Clone()
        {
            var result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        }

    }
}
