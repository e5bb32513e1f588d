/*
 * Maps the eight-column dms_file_upload_delete_log table onto an entity and builds the SQL text
 * that reads, counts and pages its rows. As in the other entities here, column names live in
 * property-name constants, snake_case DB_ constants and the joined DB_NAME_FIELDS list. The paging
 * query selects that list and checks the sort column against it. GetInstance fixes the provider
 * name that GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom branch on, choosing MySQL or
 * SQL Server text. CopyFrom and Clone copy values between instances, and the four audit fields can
 * be left out.
 */
using System;
using System.ComponentModel.DataAnnotations;       //数据效验
using System.ComponentModel.DataAnnotations.Schema; //数据注解
using RalreVel.Core.Authorization;           //TypeScript特性
using RalreVel.Core.DatabaseAccessor.Entity; //实体类基础类

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// FileId is the key. Unlike the two file entities, it carries no DatabaseGenerated attribute.
    /// It is also the fallback sort column for paging. The column list is repeated by hand in
    /// DB_NAME_FIELDS, the Column attributes, the GetSelectFrom literals and CopyFrom, so all of
    /// them must change together.
    /// </summary>
    [TypeScript]
    [Table("dms_file_upload_delete_log")]
    public class DmsFileUploadDeleteLogEntity : ViewEntityBase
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
        /// UploadName
        /// </summary>
		public const string UPLOAD_NAME = "UploadName";

        /// <summary>
        /// FileCategory
        /// </summary>
		public const string FILE_CATEGORY = "FileCategory";

        /// <summary>
        /// OrgFileName
        /// </summary>
		public const string ORG_FILE_NAME = "OrgFileName";
        #endregion

        #region DbName

        /// <summary>
        /// 数据库表名称
        /// </summary>
        public const string DB_NAME_DMS_FILE_UPLOAD_DELETE_LOG = "dms_file_upload_delete_log";
        #endregion 

        #region DbNameFields

        /// <summary>
        /// 数据库表所有字段名称
        /// </summary>
		public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,file_id,upload_name,file_category,org_file_name";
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

        #region DbColumnName_UploadName
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_UPLOAD_NAME = "upload_name";
        #endregion

        #region DbColumnName_FileCategory
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_FILE_CATEGORY = "file_category";
        #endregion

        #region DbColumnName_OrgFileName
        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public const string DB_ORG_FILE_NAME = "org_file_name";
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
		[Column("file_id")]
        public long FileId { get; set; }

        /// <summary>
        /// UploadName
        /// </summary>
		[Column("upload_name")]
        public string UploadName { get; set; }

        /// <summary>
        /// FileCategory
        /// </summary>
		[Column("file_category")]
        public string FileCategory { get; set; }

        /// <summary>
        /// OrgFileName
        /// </summary>
		[Column("org_file_name")]
        public string OrgFileName { get; set; }
        #endregion

        #region DataRelationship
        #endregion

        #region ExNavigation
        #endregion

        #region Helper
        /// <summary>
        /// Assigned only by GetInstance. An instance made with new keeps it null, and the provider
        /// checks then throw NullReferenceException. CopyFrom never copies it.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// 根据提供程序名称创建实例
        /// </summary>
        public static DmsFileUploadDeleteLogEntity GetInstance(string providerName)
        {
            // Only the provider name is initialised; the eight mapped properties keep their type
            // defaults.
            return new DmsFileUploadDeleteLogEntity { ProviderName = providerName };
        }
        #endregion

        #region CopyFrom

        /// <summary>
        /// 复制对象（包含系统属性）
        /// </summary>
        public virtual void CopyFrom(DmsFileUploadDeleteLogEntity source)
        {
            // Passes true, so Clone, which calls this overload, also copies the audit values.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="includeSystemFields">包含系统属性为true;否则为false</param> 
        public virtual void CopyFrom(DmsFileUploadDeleteLogEntity source, bool includeSystemFields)
        {
            // Checked before any assignment, so a null source changes nothing on this instance.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            // The key is copied, so both instances end up holding the same FileId.
            this.FileId = source.FileId;
            this.UploadName = source.UploadName;
            this.FileCategory = source.FileCategory;
            this.OrgFileName = source.OrgFileName;
            // When false, only FileId, UploadName, FileCategory and OrgFileName are taken over,
            // and this instance's created/updated values stay as they were.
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
            // Case-sensitive substring test, with MySQL checked first, so a name containing both
            // words goes to the MySQL branch.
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
                // Every other name, including an empty one, ends here with the name in the
                // message.
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }


        /// <summary>
        /// Public, so callable whatever ProviderName holds. The column order matches
        /// DB_NAME_FIELDS.
        /// </summary>
        public string GetSelectFromByMySql()
        {
            return " select created_datetime,created_by,updated_datetime,updated_by,file_id,upload_name,file_category,org_file_name from dms_file_upload_delete_log   ";
        }

        /// <summary>
        /// Adds the SQL Server with(nolock) hint, which reads without shared locks and can return
        /// uncommitted rows.
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            return " select created_datetime,created_by,updated_datetime,updated_by,file_id,upload_name,file_category,org_file_name from dms_file_upload_delete_log  with(nolock) ";
        }
        /// <summary>
        /// 获取SELECT COUNT的前导语句部分
        /// </summary>
        /// <param name="sqlWhere">查询条件</param>
        public override string GetSelectCountFrom(string sqlWhere)
        {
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
        /// sqlWhere follows 'where 1=1 ' directly, so it must be empty or start with a connective
        /// such as ' and file_category = ...'. A null sqlWhere counts every row.
        /// </summary>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            return " select count(*) from dms_file_upload_delete_log   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from dms_file_upload_delete_log  with(nolock) where 1=1 " + sqlWhere;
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
        /// Rows passing sqlWhere are numbered inside the subquery, so pages count only matching
        /// rows. The outer query keeps numbers above the skip and stops after limit rows.
        /// </summary>
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only a trimmed 'desc' keeps descending order; anything else, including 'DESC' or
            // null, becomes 'asc'.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // A sort column not found in the DB_NAME_FIELDS text, or a null or empty one, becomes
            // file_id.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DmsFileUploadDeleteLogEntity.DB_FILE_ID;
            // Example: limit 15, start 2 gives skip 15, returning rows 16 to 30. Start 0 gives
            // skip -15, so it also returns the first page.
            int skip = limit * (start - 1);
            // LIMIT uses limit as given, so limit 0 returns no rows here, unlike the SQL Server
            // form.
            return $" select {DmsFileUploadDeleteLogEntity.DB_NAME_FIELDS} from (select {DmsFileUploadDeleteLogEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DmsFileUploadDeleteLogEntity.DB_NAME_DMS_FILE_UPLOAD_DELETE_LOG}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }

        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DmsFileUploadDeleteLogEntity.DB_FILE_ID;
            // No TOP for limit 0 or below. Limit 0 also makes the skip 0, so every filtered row is
            // returned.
            string top = limit > 0 ? $"top {limit}" : "";
            return $" select {top} {DmsFileUploadDeleteLogEntity.DB_NAME_FIELDS} from (select {DmsFileUploadDeleteLogEntity.DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DmsFileUploadDeleteLogEntity.DB_NAME_DMS_FILE_UPLOAD_DELETE_LOG}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }




        /// <summary>
        /// 克隆对象
        /// </summary>
        public DmsFileUploadDeleteLogEntity Clone()
        {
            // GetInstance keeps the provider name, which CopyFrom would not copy. CopyFrom then
            // brings over all eight mapped properties, audit fields included.
            var newEntity = GetInstance(ProviderName);
            newEntity.CopyFrom(this);
            return newEntity;
        }

    }
}
