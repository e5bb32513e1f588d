using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
	/// <summary>
	/// dms_file_upload_view
	/// </summary>
	[TypeScript]
	[Table("dms_file_upload_view")]
	public class DmsFileUploadViewEntity : ViewEntityBase
	{
		#region  Field Names Constants

		/// <summary>
		/// AllowDeleteIndc
		/// </summary>
		public const string ALLOW_DELETE_INDC = "AllowDeleteIndc";
		/// <summary>
		/// AllowRenameIndc
		/// </summary>
		public const string ALLOW_RENAME_INDC = "AllowRenameIndc";
		/// <summary>
		/// CreatedBy
		/// </summary>
		public const string CREATED_BY = "CreatedBy";
		/// <summary>
		/// CreatedDatetime
		/// </summary>
		public const string CREATED_DATETIME = "CreatedDatetime";
		/// <summary>
		/// FileCategory
		/// </summary>
		public const string FILE_CATEGORY = "FileCategory";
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
		/// FileTag
		/// </summary>
		public const string FILE_TAG = "FileTag";
		/// <summary>
		/// FileType
		/// </summary>
		public const string FILE_TYPE = "FileType";
		/// <summary>
		/// FolderLocalName
		/// </summary>
		public const string FOLDER_LOCAL_NAME = "FolderLocalName";
		/// <summary>
		/// IsDirectoryIndc
		/// </summary>
		public const string IS_DIRECTORY_INDC = "IsDirectoryIndc";
		/// <summary>
		/// IsLinkIndc
		/// </summary>
		public const string IS_LINK_INDC = "IsLinkIndc";
		/// <summary>
		/// LandscapeIndc
		/// </summary>
		public const string LANDSCAPE_INDC = "LandscapeIndc";
		/// <summary>
		/// LinkedFileId
		/// </summary>
		public const string LINKED_FILE_ID = "LinkedFileId";
		/// <summary>
		/// OrderKey
		/// </summary>
		public const string ORDER_KEY = "OrderKey";
		/// <summary>
		/// OrgFileName
		/// </summary>
		public const string ORG_FILE_NAME = "OrgFileName";
		/// <summary>
		/// OwerId
		/// </summary>
		public const string OWER_ID = "OwerId";
		/// <summary>
		/// RevisionNo
		/// </summary>
		public const string REVISION_NO = "RevisionNo";
		/// <summary>
		/// TranscodeIndc
		/// </summary>
		public const string TRANSCODE_INDC = "TranscodeIndc";
		/// <summary>
		/// UploadName
		/// </summary>
		public const string UPLOAD_NAME = "UploadName";
		/// <summary>
		/// Url
		/// </summary>
		public const string URL = "Url";

		#endregion

		#region  DB Names Constants

		/// <summary>
		/// dms_file_upload_view
		/// </summary>
		public const string DB_NAME_DMS_FILE_UPLOAD_VIEW = "dms_file_upload_view";

		/// <summary>
		/// All Db Names
		/// </summary>
		public const string DB_NAME_FIELDS = "allow_delete_indc,allow_rename_indc,created_by,created_datetime,file_category,file_id,file_name,file_path,file_size,file_tag,file_type,folder_local_name,is_directory_indc,is_link_indc,landscape_indc,linked_file_id,order_key,org_file_name,ower_id,revision_no,transcode_indc,upload_name,url";
		/// <summary>
		/// allow_delete_indc
		/// </summary>
		public const string DB_ALLOW_DELETE_INDC = "allow_delete_indc";
		/// <summary>
		/// allow_rename_indc
		/// </summary>
		public const string DB_ALLOW_RENAME_INDC = "allow_rename_indc";
		/// <summary>
		/// created_by
		/// </summary>
		public const string DB_CREATED_BY = "created_by";
		/// <summary>
		/// created_datetime
		/// </summary>
		public const string DB_CREATED_DATETIME = "created_datetime";
		/// <summary>
		/// file_category
		/// </summary>
		public const string DB_FILE_CATEGORY = "file_category";
		/// <summary>
		/// file_id
		/// </summary>
		public const string DB_FILE_ID = "file_id";
		/// <summary>
		/// file_name
		/// </summary>
		public const string DB_FILE_NAME = "file_name";
		/// <summary>
		/// file_path
		/// </summary>
		public const string DB_FILE_PATH = "file_path";
		/// <summary>
		/// file_size
		/// </summary>
		public const string DB_FILE_SIZE = "file_size";
		/// <summary>
		/// file_tag
		/// </summary>
		public const string DB_FILE_TAG = "file_tag";
		/// <summary>
		/// file_type
		/// </summary>
		public const string DB_FILE_TYPE = "file_type";
		/// <summary>
		/// folder_local_name
		/// </summary>
		public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
		/// <summary>
		/// is_directory_indc
		/// </summary>
		public const string DB_IS_DIRECTORY_INDC = "is_directory_indc";
		/// <summary>
		/// is_link_indc
		/// </summary>
		public const string DB_IS_LINK_INDC = "is_link_indc";
		/// <summary>
		/// landscape_indc
		/// </summary>
		public const string DB_LANDSCAPE_INDC = "landscape_indc";
		/// <summary>
		/// linked_file_id
		/// </summary>
		public const string DB_LINKED_FILE_ID = "linked_file_id";
		/// <summary>
		/// order_key
		/// </summary>
		public const string DB_ORDER_KEY = "order_key";
		/// <summary>
		/// org_file_name
		/// </summary>
		public const string DB_ORG_FILE_NAME = "org_file_name";
		/// <summary>
		/// ower_id
		/// </summary>
		public const string DB_OWER_ID = "ower_id";
		/// <summary>
		/// revision_no
		/// </summary>
		public const string DB_REVISION_NO = "revision_no";
		/// <summary>
		/// transcode_indc
		/// </summary>
		public const string DB_TRANSCODE_INDC = "transcode_indc";
		/// <summary>
		/// upload_name
		/// </summary>
		public const string DB_UPLOAD_NAME = "upload_name";
		/// <summary>
		/// url
		/// </summary>
		public const string DB_URL = "url";



		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public DmsFileUploadViewEntity()
		{
		}


		

		#endregion
		
		#region  Model
		/// <summary>
		/// AllowDeleteIndc
		///</summary>		
		[Column("allow_delete_indc")]
		public string AllowDeleteIndc { get; set; }
		/// <summary>
		/// AllowRenameIndc
		///</summary>		
		[Column("allow_rename_indc")]
		public string AllowRenameIndc { get; set; }
		/// <summary>
		/// CreatedBy
		///</summary>		
		[Column("created_by")]
		public string CreatedBy { get; set; }
		/// <summary>
		/// CreatedDatetime
		///</summary>		
		[Column("created_datetime")]
		public DateTime CreatedDatetime { get; set; }
		/// <summary>
		/// FileCategory
		///</summary>		
		[Column("file_category")]
		public string FileCategory { get; set; }
		/// <summary>
		/// FileId
		///</summary>		
		[Column("file_id")]
		public long FileId { get; set; }
		/// <summary>
		/// FileName
		///</summary>		
		[Column("file_name")]
		public string FileName { get; set; }
		/// <summary>
		/// FilePath
		///</summary>		
		[Column("file_path")]
		public string FilePath { get; set; }
		/// <summary>
		/// FileSize
		///</summary>		
		[Column("file_size")]
		public int FileSize { get; set; }
		/// <summary>
		/// FileTag
		///</summary>		
		[Column("file_tag")]
		public string FileTag { get; set; }
		/// <summary>
		/// FileType
		///</summary>		
		[Column("file_type")]
		public string FileType { get; set; }
		/// <summary>
		/// FolderLocalName
		///</summary>		
		[Column("folder_local_name")]
		public string FolderLocalName { get; set; }
		/// <summary>
		/// IsDirectoryIndc
		///</summary>		
		[Column("is_directory_indc")]
		public string IsDirectoryIndc { get; set; }
		/// <summary>
		/// IsLinkIndc
		///</summary>		
		[Column("is_link_indc")]
		public string IsLinkIndc { get; set; }
		/// <summary>
		/// LandscapeIndc
		///</summary>		
		[Column("landscape_indc")]
		public string LandscapeIndc { get; set; }
		/// <summary>
		/// LinkedFileId
		///</summary>		
		[Column("linked_file_id")]
		public int LinkedFileId { get; set; }
		/// <summary>
		/// OrderKey
		///</summary>		
		[Column("order_key")]
		public string OrderKey { get; set; }
		/// <summary>
		/// OrgFileName
		///</summary>		
		[Column("org_file_name")]
		public string OrgFileName { get; set; }
		/// <summary>
		/// OwerId
		///</summary>		
		[Column("ower_id")]
		public string OwerId { get; set; }
		/// <summary>
		/// RevisionNo
		///</summary>		
		[Column("revision_no")]
		public int RevisionNo { get; set; }
		/// <summary>
		/// TranscodeIndc
		///</summary>		
		[Column("transcode_indc")]
		public string TranscodeIndc { get; set; }
		/// <summary>
		/// UploadName
		///</summary>		
		[Column("upload_name")]
		public string UploadName { get; set; }
		/// <summary>
		/// Url
		///</summary>		
		[Column("url")]
		public string Url { get; set; }

		/// <summary>
		/// Set only through GetInstance. The query builders read it without a null check, so an
		/// instance made with the plain constructor throws NullReferenceException from
		/// GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom.
		/// </summary>
		private string ProviderName { get; set; }
		
		#endregion

		#region Methods
		
		/// <summary>
		/// get instance
		/// </summary>
		/// <param name="providerName">
		///</param>
		public static DmsFileUploadViewEntity GetInstance(string providerName) { return new DmsFileUploadViewEntity(){ProviderName = providerName};}
		
		/// <summary>
		/// CopyFrom
		/// </summary>
		/// <param name="source">source</param>
		public virtual void CopyFrom(DmsFileUploadViewEntity source)
		{
            // The single-argument overload always copies the system fields too.
            CopyFrom(source, true);
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="includeSystemFields">includeSystemFields</param>
        public virtual void CopyFrom(DmsFileUploadViewEntity source, bool includeSystemFields)
        {
            // A null source fails before any property is assigned, so the target is never left
            // half-copied.
            if (source == null) { throw new NullReferenceException("Source entity is null."); }

			// Every column is assigned here, CreatedBy and CreatedDatetime included.
			// Reference-typed values such as strings are shared with the source.
			AllowDeleteIndc = source.AllowDeleteIndc;
			AllowRenameIndc = source.AllowRenameIndc;
			FileCategory = source.FileCategory;
			FileId = source.FileId;
			FileName = source.FileName;
			FilePath = source.FilePath;
			FileSize = source.FileSize;
			FileTag = source.FileTag;
			FileType = source.FileType;
			FolderLocalName = source.FolderLocalName;
			IsDirectoryIndc = source.IsDirectoryIndc;
			IsLinkIndc = source.IsLinkIndc;
			LandscapeIndc = source.LandscapeIndc;
			LinkedFileId = source.LinkedFileId;
			OrderKey = source.OrderKey;
			OrgFileName = source.OrgFileName;
			OwerId = source.OwerId;
			RevisionNo = source.RevisionNo;
			TranscodeIndc = source.TranscodeIndc;
			UploadName = source.UploadName;
			Url = source.Url;

			if(includeSystemFields)
			{
				CreatedBy = source.CreatedBy;
				CreatedDatetime = source.CreatedDatetime;
			}
		}
		
		/// <summary>
		/// 获取全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public override string GetSelectFrom()
		{
			// The match is case-sensitive and checked in this order. A provider name containing
			// both "MySql" and "SqlServer" is treated as MySQL. Any other name, such as one using
			// "Mysql", throws NotSupportedException.
			if(ProviderName.Contains("MySql"))
			{
				return GetSelectFromByMySql();
			}else if(ProviderName.Contains("SqlServer"))
			{
				return GetSelectFromByBySqlServer();
			}else{throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);}
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectFromByMySql()
		{
			 // The column order matches DB_NAME_FIELDS and the order of the database columns. The
			 // trailing spaces let callers append clauses directly.
			 return " select allow_delete_indc,allow_rename_indc,created_by,created_datetime,file_category,file_id,file_name,file_path,file_size,file_tag,file_type,folder_local_name,is_directory_indc,is_link_indc,landscape_indc,linked_file_id,order_key,org_file_name,ower_id,revision_no,transcode_indc,upload_name,url from dms_file_upload_view  " ;
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectFromByBySqlServer()
		{
			 // Same text as the MySQL variant apart from spacing. No lock hint is added to the
			 // plain select.
			 return " select allow_delete_indc,allow_rename_indc,created_by,created_datetime,file_category,file_id,file_name,file_path,file_size,file_tag,file_type,folder_local_name,is_directory_indc,is_link_indc,landscape_indc,linked_file_id,order_key,org_file_name,ower_id,revision_no,transcode_indc,upload_name,url from dms_file_upload_view   " ;
		}
		
		/// <summary>
		/// 获取分页符合条件获取记录数查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public override string GetSelectCountFrom(String sqlWhere)
		{
			// Same provider dispatch as GetSelectFrom, with the same case-sensitive match and the
			// same refusal of other providers.
			if(ProviderName.Contains("MySql"))
			{
				return GetSelectCountFromByMySql(sqlWhere);
			}else if(ProviderName.Contains("SqlServer"))
			{
				return GetSelectCountFromBySqlServer(sqlWhere);
			}else{throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);}
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectCountFromByMySql(String sqlWhere)
		{
			 // "where 1=1" lets sqlWhere be appended as it is. It must therefore be empty or begin
			 // with a connector such as " and ...". A null sqlWhere concatenates as empty.
			 return " select count(*) from dms_file_upload_view   where 1=1 " + sqlWhere;
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectCountFromBySqlServer(String sqlWhere)
		{
			 // with(nolock) makes SQL Server read without shared locks, so the count can include
			 // uncommitted rows. sqlWhere follows the same "and ..." rule as the MySQL variant.
			 return " select count(*) from dms_file_upload_view  with(nolock) where 1=1 " + sqlWhere;
		}
		
		/// <summary>
		/// 获取某页符合条件的记录查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public override string GetSelectTopFrom(int limit ,int start,string orderby,string orderbytag,String sqlWhere)
		{
			// Pages are 1-based through start. Both variants skip limit*(start-1) rows of the
			// row_number ordering.
			if(ProviderName.Contains("MySql"))
			{
				return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
			}else if(ProviderName.Contains("SqlServer"))
			{
				return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
			}else{throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);}
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectTopFromByMySql(int limit ,int start,string orderby,string orderbytag,String sqlWhere)
		{
			 // Only the exact lowercase "desc", once surrounding spaces are trimmed, keeps
			 // descending order. "DESC", null and any other text become "asc".
			 if(string.IsNullOrEmpty(orderbytag) || (orderbytag.Trim() != "desc")) orderbytag = "asc";
			 // orderby is kept when it appears anywhere within the comma-joined column list text.
			 // Otherwise the sort falls back to allow_delete_indc.
			 if(string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ALLOW_DELETE_INDC;
			 // This is the number of rows before the requested page. For example, limit 20 and
			 // start 3 give 20*2 = 40, so rows numbered 41 to 60 come back. The product is
			 // computed as int before being widened to Int64.
			 Int64 tempS = limit * (start - 1);
			 // row_number numbers the filtered rows in the chosen order, and "num > tempS" drops
			 // earlier pages. LIMIT then caps the page size. sqlWhere goes after "where 1=1"
			 // inside the subquery, so it must begin with "and".
			 return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FILE_UPLOAD_VIEW}   where 1=1 {sqlWhere} ) a where num> {tempS} order by num LIMIT {limit} ";
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectTopFromBySqlServer(int limit ,int start,string orderby,string orderbytag,String sqlWhere)
		{
			 // The same direction rule as the MySQL variant: only a trimmed, lowercase "desc"
			 // gives descending order.
			 if(string.IsNullOrEmpty(orderbytag) || (orderbytag.Trim() != "desc")) orderbytag = "asc";
			 // The same fallback to allow_delete_indc applies when orderby is not found in
			 // DB_NAME_FIELDS.
			 if(string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ALLOW_DELETE_INDC;
			 // When limit is 0 or negative, no "top" is added, and every row after the offset is
			 // returned. With limit 0 the offset is also 0, so that means all matching rows.
			 string top= limit >0 ? $"top {limit}" : "";
			 // The offset is computed inline as limit*(start-1). For example, limit 10 and start 1
			 // give 0, which is the first ten rows. Unlike the count query, the inner select
			 // carries with(nolock).
			 return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FILE_UPLOAD_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit*(start-1) } order by num";
		}		

		#endregion
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public DmsFileUploadViewEntity Clone()
		{
		   DmsFileUploadViewEntity newEntity = GetInstance(ProviderName);
           // This copies all columns, system fields included.
           newEntity.CopyFrom(this);
		   
		   return newEntity;
		}
		
	}
}
