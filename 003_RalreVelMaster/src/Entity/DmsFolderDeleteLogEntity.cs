/*
 * Maps rows of the dms_folder_delete_log table onto a settable entity and builds the raw SQL text
 * used to read them. An instance made through GetInstance carries a provider name, and
 * GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom test that name to hand off to a MySQL or
 * SQL Server variant, throwing NotSupportedException for any other provider. The paging builders
 * number the filtered rows with row_number() and keep one page of them, while the count builder
 * appends a caller-supplied filter to the same table. CopyFrom and Clone move column values
 * between instances, with a flag that decides whether the four audit columns go along.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
	/// <summary>
	/// dms_folder_delete_log
	/// </summary>
	[TypeScript]
	[Table("dms_folder_delete_log")]
	public class DmsFolderDeleteLogEntity : ViewEntityBase
	{
		#region  Field Names Constants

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
		/// FolderId
		/// </summary>
		public const string FOLDER_ID = "FolderId";
		/// <summary>
		/// FolderName
		/// </summary>
		public const string FOLDER_NAME = "FolderName";
		/// <summary>
		/// FolderLocalName
		/// </summary>
		public const string FOLDER_LOCAL_NAME = "FolderLocalName";

		#endregion

		#region  DB Names Constants

		/// <summary>
		/// dms_folder_delete_log
		/// </summary>
		public const string DB_NAME_DMS_FOLDER_DELETE_LOG = "dms_folder_delete_log";

		/// <summary>
		/// All Db Names
		/// </summary>
		public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,folder_id,folder_name,folder_local_name";
		/// <summary>
		/// created_datetime
		/// </summary>
		public const string DB_CREATED_DATETIME = "created_datetime";
		/// <summary>
		/// created_by
		/// </summary>
		public const string DB_CREATED_BY = "created_by";
		/// <summary>
		/// updated_datetime
		/// </summary>
		public const string DB_UPDATED_DATETIME = "updated_datetime";
		/// <summary>
		/// updated_by
		/// </summary>
		public const string DB_UPDATED_BY = "updated_by";
		/// <summary>
		/// folder_id
		/// </summary>
		public const string DB_FOLDER_ID = "folder_id";
		/// <summary>
		/// folder_name
		/// </summary>
		public const string DB_FOLDER_NAME = "folder_name";
		/// <summary>
		/// folder_local_name
		/// </summary>
		public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";



		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public DmsFolderDeleteLogEntity()
		{
		}


		

		#endregion
		
		#region  Model
		/// <summary>
		/// CreatedDatetime
		///</summary>		
		[Column("created_datetime")]
		public DateTime CreatedDatetime { get; set; }
		/// <summary>
		/// CreatedBy
		///</summary>		
		[Column("created_by")]
		public string CreatedBy { get; set; }
		/// <summary>
		/// UpdatedDatetime
		///</summary>		
		[Column("updated_datetime")]
		public DateTime UpdatedDatetime { get; set; }
		/// <summary>
		/// UpdatedBy
		///</summary>		
		[Column("updated_by")]
		public string UpdatedBy { get; set; }
		/// <summary>
		/// FolderId
		///</summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Column("folder_id")]
		public long FolderId { get; set; }
		/// <summary>
		/// FolderName
		///</summary>		
		[Column("folder_name")]
		public string FolderName { get; set; }
		/// <summary>
		/// FolderLocalName
		///</summary>		
		[Column("folder_local_name")]
		public string FolderLocalName { get; set; }

		/// <summary>
		/// Set only by GetInstance; an instance made with the public constructor leaves it null,
		/// and the dispatch methods below then throw NullReferenceException when they call Contains
		/// on it.
		/// </summary>
		private string ProviderName { get; set; }
		
		#endregion

		#region Methods
		
		/// <summary>
		/// get instance
		/// </summary>
		/// <param name="providerName">
		///</param>
		public static DmsFolderDeleteLogEntity GetInstance(string providerName) { return new DmsFolderDeleteLogEntity(){ProviderName = providerName};}
		
		/// <summary>
		/// CopyFrom
		/// </summary>
		/// <param name="source">source</param>
		public virtual void CopyFrom(DmsFolderDeleteLogEntity source)
		{
            // Passes true, so this overload copies the audit columns as well as the folder
            // columns.
            CopyFrom(source, true);
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="includeSystemFields">includeSystemFields</param>
        public virtual void CopyFrom(DmsFolderDeleteLogEntity source, bool includeSystemFields)
        {
            // A null source is rejected before any field is written, so the target is left
            // untouched.
            if (source == null) { throw new NullReferenceException("Source entity is null."); }

			// FolderId is copied even though it is the identity key, so after the copy both
			// instances hold the same row id.
			FolderId = source.FolderId;
			FolderName = source.FolderName;
			FolderLocalName = source.FolderLocalName;

			// With false, this instance keeps its own created and updated values while taking the
			// folder data from source.
			if(includeSystemFields)
			{
				CreatedDatetime = source.CreatedDatetime;
				CreatedBy = source.CreatedBy;
				UpdatedDatetime = source.UpdatedDatetime;
				UpdatedBy = source.UpdatedBy;
			}
		}
		
		/// <summary>
		/// 获取全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public override string GetSelectFrom()
		{
			// Contains is an ordinal, case-sensitive substring test, and MySql is checked first,
			// so a provider name holding both words goes to the MySQL builder.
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
			 // The column list matches DB_NAME_FIELDS in content and order, which is the same list
			 // the paged builders select.
			 return " select created_datetime,created_by,updated_datetime,updated_by,folder_id,folder_name,folder_local_name from dms_folder_delete_log  " ;
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectFromByBySqlServer()
		{
			 // Identical to the MySQL statement apart from trailing whitespace; no lock hint is
			 // added here, unlike the count and page builders.
			 return " select created_datetime,created_by,updated_datetime,updated_by,folder_id,folder_name,folder_local_name from dms_folder_delete_log   " ;
		}
		
		/// <summary>
		/// 获取分页符合条件获取记录数查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public override string GetSelectCountFrom(String sqlWhere)
		{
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
			 // sqlWhere is appended after where 1=1, so it must be empty or start with a
			 // connective; for example " and folder_name = 'x'" yields ... where 1=1  and
			 // folder_name = 'x'.
			 return " select count(*) from dms_folder_delete_log   where 1=1 " + sqlWhere;
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectCountFromBySqlServer(String sqlWhere)
		{
			 // with(nolock) makes SQL Server read the table without taking shared locks, so the
			 // count can include rows from uncommitted transactions.
			 return " select count(*) from dms_folder_delete_log  with(nolock) where 1=1 " + sqlWhere;
		}
		
		/// <summary>
		/// 获取某页符合条件的记录查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public override string GetSelectTopFrom(int limit ,int start,string orderby,string orderbytag,String sqlWhere)
		{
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
			 // Only the exact lowercase text desc, after trimming, keeps descending order; null,
			 // empty, DESC or any other value becomes asc.
			 if(string.IsNullOrEmpty(orderbytag) || (orderbytag.Trim() != "desc")) orderbytag = "asc";
			 // The check is a substring test on the comma-joined column list, so any text found
			 // inside that string passes; null, empty or unmatched values fall back to folder_id.
			 if(string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FOLDER_ID;
			 // start is a 1-based page number: limit 20 and start 3 give 20 * 2 = 40, so rows
			 // numbered 41 to 60 come back; start 1 gives 0 and the first page.
			 Int64 tempS = limit * (start - 1);
			 // The subquery numbers the filtered rows in the requested order, and the outer query
			 // keeps those past the offset, sorted by that number and capped by LIMIT.
			 return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER_DELETE_LOG}   where 1=1 {sqlWhere} ) a where num> {tempS} order by num LIMIT {limit} ";
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectTopFromBySqlServer(int limit ,int start,string orderby,string orderbytag,String sqlWhere)
		{
			 if(string.IsNullOrEmpty(orderbytag) || (orderbytag.Trim() != "desc")) orderbytag = "asc";
			 if(string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FOLDER_ID;
			 // A limit of zero or less emits no top clause, leaving the page bounded only by the
			 // num filter in the statement below.
			 string top= limit >0 ? $"top {limit}" : "";
			 // The offset is limit * (start - 1) computed inline; limit 10 and start 2 give top 10
			 // with num> 10, that is rows 11 to 20.
			 return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER_DELETE_LOG}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit*(start-1) } order by num";
		}		

		#endregion
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public DmsFolderDeleteLogEntity Clone()
		{
		   // GetInstance carries the provider name over, because CopyFrom does not copy it.
		   DmsFolderDeleteLogEntity newEntity = GetInstance(ProviderName);
           // The single-argument overload is used, so the audit columns are copied too.
           newEntity.CopyFrom(this);
		   
		   return newEntity;
		}
		
	}
}
