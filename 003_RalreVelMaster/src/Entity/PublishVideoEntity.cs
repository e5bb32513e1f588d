using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 视频发布状态表的实体对象类
    /// </summary>
	[TypeScript]
    [Table("publish_video")]
    public class PublishVideoEntity : ViewEntityBase
    {
		#region 字段变量名称

		/// <summary>
        /// 视频发布状态表 关联属性名:CreatedBy
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:CreatedDatetime
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:DefaultIndc
        /// </summary>
        public const string DEFAULT_INDC = "DefaultIndc";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:ExpireDatetime
        /// </summary>
        public const string EXPIRE_DATETIME = "ExpireDatetime";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:Notice
        /// </summary>
        public const string NOTICE = "Notice";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:OpenIndc
        /// </summary>
        public const string OPEN_INDC = "OpenIndc";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:OrderBy
        /// </summary>
        public const string ORDER_BY = "OrderBy";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:OwnerName
        /// </summary>
        public const string OWNER_NAME = "OwnerName";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:PublishLocalName
        /// </summary>
        public const string PUBLISH_LOCAL_NAME = "PublishLocalName";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:PublishName
        /// </summary>
        public const string PUBLISH_NAME = "PublishName";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:UpdatedBy
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
				
		/// <summary>
        /// 视频发布状态表 关联属性名:UpdatedDatetime
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";		
        #endregion

        #region 字段变量名称

		/// <summary>
        /// 视频发布状态表 数据库名称:publish_video
        /// </summary>
        public const string DB_NAME_PUBLISH_VIDEO = "publish_video";
				
		/// <summary>
        /// 视频发布状态表 数据库全部字段
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,default_indc,expire_datetime,notice,open_indc,order_by,owner_name,publish_local_name,publish_name,updated_by,updated_datetime";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:default_indc
        /// </summary>
        public const string DB_DEFAULT_INDC = "default_indc";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:expire_datetime
        /// </summary>
        public const string DB_EXPIRE_DATETIME = "expire_datetime";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:notice
        /// </summary>
        public const string DB_NOTICE = "notice";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:open_indc
        /// </summary>
        public const string DB_OPEN_INDC = "open_indc";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:order_by
        /// </summary>
        public const string DB_ORDER_BY = "order_by";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:owner_name
        /// </summary>
        public const string DB_OWNER_NAME = "owner_name";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:publish_local_name
        /// </summary>
        public const string DB_PUBLISH_LOCAL_NAME = "publish_local_name";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:publish_name
        /// </summary>
        public const string DB_PUBLISH_NAME = "publish_name";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:updated_by
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
				
		/// <summary>
        /// 视频发布状态表 数据库字段:updated_datetime
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
		
        #endregion


		#region 实体属性
				
		/// <summary>
        /// 写入人 数据库字段信息:created_by
        /// </summary>
		[Column("created_by")]
		public string CreatedBy { get ; set ; }
				
		/// <summary>
        /// 写入时间 数据库字段信息:created_datetime
        /// </summary>
		[Column("created_datetime")]
		public DateTime CreatedDatetime { get ; set ; }
				
		/// <summary>
        /// 是否默认 数据库字段信息:default_indc
        /// </summary>
		[Column("default_indc")]
		public string DefaultIndc { get ; set ; }
				
		/// <summary>
        /// 有效时间 数据库字段信息:expire_datetime
        /// </summary>
		[Column("expire_datetime")]
		public DateTime ExpireDatetime { get ; set ; }
				
		/// <summary>
        /// 备注 数据库字段信息:notice
        /// </summary>
		[Column("notice")]
		public string Notice { get ; set ; }
				
		/// <summary>
        /// 公开标识 数据库字段信息:open_indc
        /// </summary>
		[Column("open_indc")]
		public string OpenIndc { get ; set ; }
				
		/// <summary>
        /// 排序 数据库字段信息:order_by
        /// </summary>
		[Column("order_by")]
		public int OrderBy { get ; set ; }
				
		/// <summary>
        /// 创建人 数据库字段信息:owner_name
        /// </summary>
		[Column("owner_name")]
		public string OwnerName { get ; set ; }
				
		/// <summary>
        /// 本地文件路径 数据库字段信息:publish_local_name
        /// </summary>
		[Column("publish_local_name")]
		public string PublishLocalName { get ; set ; }
				
		/// <summary>
        /// 发布名称 数据库字段信息:publish_name
        /// </summary>
        [Key]
		[Column("publish_name")]
		public string PublishName { get ; set ; }
				
		/// <summary>
        /// 修改人 数据库字段信息:updated_by
        /// </summary>
		[Column("updated_by")]
		public string UpdatedBy { get ; set ; }
				
		/// <summary>
        /// 修改时间 数据库字段信息:updated_datetime
        /// </summary>
		[Column("updated_datetime")]
		public DateTime UpdatedDatetime { get ; set ; }
		
		#endregion


        /// <summary>
        /// Set through GetInstance and copied by Clone. Instances from new have it null, and every
        /// Get...From call then throws NullReferenceException.
        /// </summary>
        private string ProviderName { get; set; }

        /// <summary>
        /// 创建对象实例
        /// </summary>
        public static PublishVideoEntity GetInstance(string providerName)
        {
            // The name must contain "MySql" or "SqlServer", or the query builders throw
            // NotSupportedException.
            return new PublishVideoEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyFrom(PublishVideoEntity source)
		{
			// Same as passing true. Clone uses this overload.
			CopyFrom(source, true);
		}
		/// <summary>
        /// 复制对象/选择是否复制系统字段
        /// </summary>
        /// <param name="source"></param>
		public virtual void CopyFrom(PublishVideoEntity source, bool includeSystemFields)
        {
			// Throws before any assignment, so a null source leaves this entity unchanged.
			if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
			// Copies all non-audit columns, including the key PublishName. The copy refers to the same
			// publish_video row.
			this.DefaultIndc = source.DefaultIndc;
			this.ExpireDatetime = source.ExpireDatetime;
			this.Notice = source.Notice;
			this.OpenIndc = source.OpenIndc;
			this.OrderBy = source.OrderBy;
			this.OwnerName = source.OwnerName;
			this.PublishLocalName = source.PublishLocalName;
			this.PublishName = source.PublishName;
        	// The audit columns are copied only when includeSystemFields is true.
        	if (includeSystemFields)
			{
				this.CreatedBy = source.CreatedBy;
				this.CreatedDatetime = source.CreatedDatetime;
				this.UpdatedBy = source.UpdatedBy;
				this.UpdatedDatetime = source.UpdatedDatetime;
			}
        }

        /// <summary>
        /// 返回From SQL语句
        /// </summary>
        /// <returns></returns>
		public override String GetSelectFrom()
        {

            // Case-sensitive substring match, with MySql tested first.
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
            }
        }

        public string GetSelectFromByMySql()
        {
            // No WHERE clause. Callers append their own conditions after the trailing spaces.
            return " select created_by,created_datetime,default_indc,expire_datetime,notice,open_indc,order_by,owner_name,publish_local_name,publish_name,updated_by,updated_datetime from publish_video   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // The nolock hint permits dirty reads of rows still being written.
            return " select created_by,created_datetime,default_indc,expire_datetime,notice,open_indc,order_by,owner_name,publish_local_name,publish_name,updated_by,updated_datetime from publish_video  with(nolock) ";
        }
		
		/// <summary>
        /// 返回RecordCount SQL语句
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
		public override String GetSelectCountFrom(string sqlWhere)
        {

            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
            } 
        }

        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // sqlWhere is concatenated raw. It should be empty or begin with " and ", and a null
            // value adds nothing.
            return " select count(*) from publish_video   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from publish_video  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// 返回Top From SQL语句
        /// </summary>
        /// <param name="limit"></param>
        /// <param name="start"></param>
        /// <param name="orderby"></param>
        /// <param name="orderbytag"></param>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
        public override String GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (this.ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if (this.ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new NotSupportedException("不支持的数据库提供程序:" + this.ProviderName);
            }
        }



        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only "desc" after trimming sorts descending. Everything else, including upper case,
            // becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
				        // Substring check against the joined column list, which also accepts
				        // partial names. The default sort is the key publish_name.
				        if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PUBLISH_NAME;
            // start is a 1-based page number. With limit 15 and start 2, skip = 15, so the page
            // starts at row 16.
            var skip = limit * (start - 1);

            // LIMIT caps the page. With limit 0 the query returns nothing.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_PUBLISH_VIDEO}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }


        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PUBLISH_NAME;

            // When limit is 0 or less, no TOP is emitted and all rows after skip are returned.
            string top = (limit > 0) ? $"top {limit}" : "";

            // If start is 0 or negative, skip is 0 or below, which returns from the first row.
            var skip = limit * (start - 1);

            // The outer select orders by num, so the page follows the row_number order.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_PUBLISH_VIDEO}  with(nolock) where 1=1 {sqlWhere} ) a where num> {skip} order by num";
        }


		/// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public PublishVideoEntity Clone()
        {
            // The provider name is carried over so the clone can build queries.
            PublishVideoEntity result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        } 
    }
}
