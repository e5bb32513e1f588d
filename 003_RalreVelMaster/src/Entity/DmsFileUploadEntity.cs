/*
 * Maps rows of the dms_file_upload table to an entity and builds the read-only SQL used to select,
 * count and page through it on MySQL or SQL Server. GetInstance stores the provider name, and each
 * of the three builder entry points tests that name by substring before handing off to a
 * provider-specific method, so the name must be set first. Paging sorts by a column taken from
 * DB_NAME_FIELDS and falls back to the file_id key. CopyFrom copies the four data columns, the key
 * included, and can also copy the created_ and updated_ audit columns; Clone combines GetInstance
 * with the full copy.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
	/// <summary>
	/// 上传 dms_file_upload
	/// </summary>
	[TypeScript]
    [Table("dms_file_upload")]
    public class DmsFileUploadEntity : ViewEntityBase
    {
        #region Column Names

        /// <summary>
        /// 创建 created_by
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// 创建登录时间 created_datetime
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// 文件类别 file_category
        /// </summary>
        public const string FILE_CATEGORY = "FileCategory";
        /// <summary>
        /// 文件ID file_id
        /// </summary>
        public const string FILE_ID = "FileId";
        /// <summary>
        /// 原文件名 org_file_name
        /// </summary>
        public const string ORG_FILE_NAME = "OrgFileName";
        /// <summary>
        /// 编辑 updated_by
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// 编辑登录时间 updated_datetime
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// 上传名 upload_name
        /// </summary>
        public const string UPLOAD_NAME = "UploadName";


		#endregion
		
		#region DB Names
        /// <summary>
        /// 表/视图名  DmsFileUpload
        /// </summary>
        public const string DB_NAME_DMS_FILE_UPLOAD = "dms_file_upload";
        /// <summary>
        /// 字段 dms_file_upload
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,file_category,file_id,org_file_name,updated_by,updated_datetime,upload_name";
        /// <summary>
        /// 创建
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// 创建登录时间
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// 文件类别
        /// </summary>
        public const string DB_FILE_CATEGORY = "file_category";
        /// <summary>
        /// 文件ID
        /// </summary>
        public const string DB_FILE_ID = "file_id";
        /// <summary>
        /// 原文件名
        /// </summary>
        public const string DB_ORG_FILE_NAME = "org_file_name";
        /// <summary>
        /// 编辑
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// 编辑登录时间
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        /// <summary>
        /// 上传名
        /// </summary>
        public const string DB_UPLOAD_NAME = "upload_name";

        #endregion
        #region Entity Properties
        /// <summary>
        /// Each property binds to the table column of the same snake_case name. DB_NAME_FIELDS
        /// lists these eight columns in the same order, and the select builders below emit that
        /// list.
        /// </summary>
        [Column("created_by")]
        public String CreatedBy { get; set; }
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        [Column("file_category")]
        public String FileCategory { get; set; }
        /// <summary>
        /// auto_increase
        /// </summary>
        [Key]
        [Column("file_id")]
        public Int64 FileId { get; set; }
        [Column("org_file_name")]
        public String OrgFileName { get; set; }
        [Column("updated_by")]
        public String UpdatedBy { get; set; }
        /// <summary>
        /// UpdatedDatetime is a non-nullable DateTime, so an instance that never had it set holds
        /// DateTime.MinValue.
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }
        [Column("upload_name")]
        public String UploadName { get; set; }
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
        public static DmsFileUploadEntity GetInstance(string providerName)
        {
            // The private ProviderName is set only here, and Clone passes it on through this
            // method. The dispatchers below call Contains on it, so an instance created with new
            // throws NullReferenceException there.
            return new DmsFileUploadEntity() { ProviderName = providerName };
        }

        #region GetSelectFrom

        public override string GetSelectFrom()
        {
            // The substring test is case-sensitive and checks MySQL first, so a name containing
            // both markers takes the MySQL path.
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
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectFromByMySql()
        {
			return " select created_by,created_datetime,file_category,file_id,org_file_name,updated_by,updated_datetime,upload_name from dms_file_upload   ";
        }
        public string GetSelectFromByBySqlServer()
        {
			// with(nolock) lets SQL Server read without shared locks, so rows from uncommitted
			// transactions can be returned.
			return " select created_by,created_datetime,file_category,file_id,org_file_name,updated_by,updated_datetime,upload_name from dms_file_upload  with(nolock) ";
        }

        #endregion
        #region GetSelectCountFrom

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
			// sqlWhere follows where 1=1 directly, so a non-empty value must begin with a
			// connector such as and. A null or empty value counts all rows.
			return " select count(*) from dms_file_upload   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
			return " select count(*) from dms_file_upload  with(nolock) where 1=1 " + sqlWhere;
        }

        #endregion
        #region GetSelectTopFrom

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
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // A column name that is unknown or differs in case falls back to the key file_id. The
            // paging order then rests on a unique column, so no row can appear on two pages.
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = DB_FILE_ID;

            // skip is the number of rows before the page. With limit 50 and start 2, skip is 50,
            // so rows 51 to 100 are returned. With limit 0, the LIMIT 0 clause makes this query
            // return nothing.
            int skip = limit * (start - 1);
			return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from dms_file_upload   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !IsFieldName(orderby)) orderby = DB_FILE_ID;

            // With limit 0 or less, top is dropped and every row after skip is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            int skip = limit * (start - 1);
            // The outer order by num keeps the requested sort. For example, limit 25 and start 4
            // give top 25 and skip 75, which returns rows 76 to 100.
            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from dms_file_upload  with(nolock) where 1=1 {sqlWhere} ) a where num> {skip} order by num";
        }

        /// <summary>
        /// Checks for an exact, case-sensitive match against the eight column names, splitting the
        /// constant again on every call.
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
        public virtual void CopyFrom(DmsFileUploadEntity source)
        {
            // Passes true, so the four audit columns are copied along with the data columns.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 从另一个实体拷贝属性值
        /// </summary>        
        /// <param name="source">要拷贝源</param>
        /// <param name="includeSystemFields">是否拷贝系统字段（Creator,CreateDatetime,Modifier,ModifyDatetime,DeleteIndicator,RowState）</param>
        public virtual void CopyFrom(DmsFileUploadEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The key file_id is copied too, so the target takes the source's identity.
            FileCategory = source.FileCategory;
            FileId = source.FileId;
            OrgFileName = source.OrgFileName;
            UploadName = source.UploadName;
            // When the flag is false, this instance keeps its own created_by, created_datetime,
            // updated_by and updated_datetime.
            if (includeSystemFields)
            {
                CreatedBy = source.CreatedBy;
                CreatedDatetime = source.CreatedDatetime;
                UpdatedBy = source.UpdatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
            }
        }


        /// <summary>
        /// 克隆一个自身实例
        /// </summary>
        /// <returns></returns>
        public DmsFileUploadEntity Clone()
        {
            var target = GetInstance(ProviderName);
            // This is a full copy that includes the key and audit columns. The clone is a separate
            // object with the same column values and the same provider name.
            target.CopyFrom(this);
            return target;
        }

        #endregion

    }
}
