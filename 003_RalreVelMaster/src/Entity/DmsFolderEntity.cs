/*
 * Represents a row of the dms_folder table and produces the SQL strings used to list, count and
 * page through it. GetInstance fixes a provider name on the instance, and the three overridden
 * builders pick a MySQL or SQL Server form of each statement from that name, raising
 * NotSupportedException otherwise. Paging numbers the filtered rows with row_number() over a
 * caller-chosen column and keeps those after an offset derived from page size and page number.
 * CopyFrom copies the folder columns and, on request, the created and updated audit columns; Clone
 * relies on it to build a copy bound to the same provider.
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
	/// dms_folder
	/// </summary>
	[TypeScript]
	[Table("dms_folder")]
	public class DmsFolderEntity : ViewEntityBase
	{
		#region  Field Names Constants

		/// <summary>
		/// CreatedBy
		/// </summary>
		public const string CREATED_BY = "CreatedBy";
		/// <summary>
		/// CreatedDatetime
		/// </summary>
		public const string CREATED_DATETIME = "CreatedDatetime";
		/// <summary>
		/// FolderId
		/// </summary>
		public const string FOLDER_ID = "FolderId";
		/// <summary>
		/// FolderLocalName
		/// </summary>
		public const string FOLDER_LOCAL_NAME = "FolderLocalName";
		/// <summary>
		/// FolderName
		/// </summary>
		public const string FOLDER_NAME = "FolderName";
		/// <summary>
		/// UpdatedBy
		/// </summary>
		public const string UPDATED_BY = "UpdatedBy";
		/// <summary>
		/// UpdatedDatetime
		/// </summary>
		public const string UPDATED_DATETIME = "UpdatedDatetime";

		#endregion

		#region  DB Names Constants

		/// <summary>
		/// dms_folder
		/// </summary>
		public const string DB_NAME_DMS_FOLDER = "dms_folder";

		/// <summary>
		/// All Db Names
		/// </summary>
		public const string DB_NAME_FIELDS = "created_by,created_datetime,folder_id,folder_local_name,folder_name,updated_by,updated_datetime";
		/// <summary>
		/// created_by
		/// </summary>
		public const string DB_CREATED_BY = "created_by";
		/// <summary>
		/// created_datetime
		/// </summary>
		public const string DB_CREATED_DATETIME = "created_datetime";
		/// <summary>
		/// folder_id
		/// </summary>
		public const string DB_FOLDER_ID = "folder_id";
		/// <summary>
		/// folder_local_name
		/// </summary>
		public const string DB_FOLDER_LOCAL_NAME = "folder_local_name";
		/// <summary>
		/// folder_name
		/// </summary>
		public const string DB_FOLDER_NAME = "folder_name";
		/// <summary>
		/// updated_by
		/// </summary>
		public const string DB_UPDATED_BY = "updated_by";
		/// <summary>
		/// updated_datetime
		/// </summary>
		public const string DB_UPDATED_DATETIME = "updated_datetime";



		#endregion

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		public DmsFolderEntity()
		{
		}


		

		#endregion
		
		#region  Model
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
		/// FolderId
		///</summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Column("folder_id")]
		public long FolderId { get; set; }
		/// <summary>
		/// FolderLocalName
		///</summary>		
		[Column("folder_local_name")]
		public string FolderLocalName { get; set; }
		/// <summary>
		/// FolderName
		///</summary>		
		[Column("folder_name")]
		public string FolderName { get; set; }
		/// <summary>
		/// UpdatedBy
		///</summary>		
		[Column("updated_by")]
		public string UpdatedBy { get; set; }
		/// <summary>
		/// UpdatedDatetime
		///</summary>		
		[Column("updated_datetime")]
		public DateTime UpdatedDatetime { get; set; }

		/// <summary>
		/// Not mapped as a column and not touched by CopyFrom; GetInstance is the only place that
		/// assigns it, so an instance from the bare constructor has null here and each dispatch
		/// method throws NullReferenceException.
		/// </summary>
		private string ProviderName { get; set; }
		
		#endregion

		#region Methods
		
		/// <summary>
		/// get instance
		/// </summary>
		/// <param name="providerName">
		///</param>
		public static DmsFolderEntity GetInstance(string providerName) { return new DmsFolderEntity(){ProviderName = providerName};}
		
		/// <summary>
		/// CopyFrom
		/// </summary>
		/// <param name="source">source</param>
		public virtual void CopyFrom(DmsFolderEntity source)
		{
            // Delegates with includeSystemFields true, so callers of this overload get the audit
            // columns copied as well.
            CopyFrom(source, true);
        }

        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="source">source</param>
        /// <param name="includeSystemFields">includeSystemFields</param>
        public virtual void CopyFrom(DmsFolderEntity source, bool includeSystemFields)
        {
            // Throws before any assignment, so a call with a null source leaves this instance
            // unchanged.
            if (source == null) { throw new NullReferenceException("Source entity is null."); }

			// All other columns are copied unconditionally, including the identity key FolderId.
			FolderId = source.FolderId;
			FolderLocalName = source.FolderLocalName;
			FolderName = source.FolderName;

			// Passing false copies only the three folder columns and keeps this instance's created
			// and updated values.
			if(includeSystemFields)
			{
				CreatedBy = source.CreatedBy;
				CreatedDatetime = source.CreatedDatetime;
				UpdatedBy = source.UpdatedBy;
				UpdatedDatetime = source.UpdatedDatetime;
			}
		}
		
		/// <summary>
		/// 获取全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public override string GetSelectFrom()
		{
			// The test is ordinal and case-sensitive, so a lowercase name such as mysql matches
			// neither branch and reaches the exception; MySql wins if both words appear.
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
			 // The column list matches DB_NAME_FIELDS in content and order, the same list the
			 // paged builders select.
			 return " select created_by,created_datetime,folder_id,folder_local_name,folder_name,updated_by,updated_datetime from dms_folder  " ;
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectFromByBySqlServer()
		{
			 // Identical to the MySQL statement apart from trailing whitespace, and unlike the
			 // count and page builders it carries no lock hint.
			 return " select created_by,created_datetime,folder_id,folder_local_name,folder_name,updated_by,updated_datetime from dms_folder   " ;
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
			 // sqlWhere follows where 1=1 directly, so it must be empty or begin with a connective
			 // such as and; a null value concatenates as empty and counts every row.
			 return " select count(*) from dms_folder   where 1=1 " + sqlWhere;
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectCountFromBySqlServer(String sqlWhere)
		{
			 // with(nolock) reads without shared locks, so the count can include uncommitted rows
			 // and may differ from a locked read.
			 return " select count(*) from dms_folder  with(nolock) where 1=1 " + sqlWhere;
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
			 // Direction is asc unless the trimmed value is exactly desc in lowercase.
			 if(string.IsNullOrEmpty(orderbytag) || (orderbytag.Trim() != "desc")) orderbytag = "asc";
			 // Accepted when the text occurs anywhere in the comma-joined column list; otherwise
			 // ordering falls back to folder_id, the identity key.
			 if(string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FOLDER_ID;
			 // The offset is computed from a 1-based page number: limit 15 and start 4 give 15 * 3
			 // = 45, so rows 46 to 60 are returned.
			 Int64 tempS = limit * (start - 1);
			 // The outer select orders by num, so rows come back in the sequence the window
			 // function assigned.
			 return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER}   where 1=1 {sqlWhere} ) a where num> {tempS} order by num LIMIT {limit} ";
		}
		
		/// <summary>
		/// 全表查询语句。字段顺序与数据库顺序一致。
		/// </summary>
		/// <returns></returns>
		public string GetSelectTopFromBySqlServer(int limit ,int start,string orderby,string orderbytag,String sqlWhere)
		{
			 if(string.IsNullOrEmpty(orderbytag) || (orderbytag.Trim() != "desc")) orderbytag = "asc";
			 if(string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FOLDER_ID;
			 // A limit of zero or less leaves out the top clause, so only the num filter bounds
			 // the result.
			 string top= limit >0 ? $"top {limit}" : "";
			 // limit 15 and start 4 produce top 15 with num> 45, matching the MySQL page of rows
			 // 46 to 60.
			 return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_DMS_FOLDER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit*(start-1) } order by num";
		}		

		#endregion
		/// <summary>
		/// Clone
		/// </summary>
		/// <returns></returns>
		public DmsFolderEntity Clone()
		{
		   // The copy keeps the same ProviderName as this instance.
		   DmsFolderEntity newEntity = GetInstance(ProviderName);
           // The single-argument overload is used, so the audit columns are copied as well as the
           // folder columns.
           newEntity.CopyFrom(this);
		   
		   return newEntity;
		}
		
	}
}
