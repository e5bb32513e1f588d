using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 视频发布详情状态表的实体对象类
    /// </summary>
	[TypeScript]
    [Table("publish_video_detail")]
    public class PublishVideoDetailEntity : ViewEntityBase
    {
		#region 字段变量名称

		/// <summary>
        /// 视频发布详情状态表 关联属性名:Author
        /// </summary>
        public const string AUTHOR = "Author";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:CreatedBy
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:CreatedDatetime
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:DetailId
        /// </summary>
        public const string DETAIL_ID = "DetailId";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:Lrc
        /// </summary>
        public const string LRC = "Lrc";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:Notice
        /// </summary>
        public const string NOTICE = "Notice";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:OrderBy
        /// </summary>
        public const string ORDER_BY = "OrderBy";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:OwnerName
        /// </summary>
        public const string OWNER_NAME = "OwnerName";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:Pic
        /// </summary>
        public const string PIC = "Pic";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:PublishName
        /// </summary>
        public const string PUBLISH_NAME = "PublishName";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:Title
        /// </summary>
        public const string TITLE = "Title";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:UpdatedBy
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:UpdatedDatetime
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
				
		/// <summary>
        /// 视频发布详情状态表 关联属性名:Url
        /// </summary>
        public const string URL = "Url";		
        #endregion

        #region 字段变量名称

		/// <summary>
        /// 视频发布详情状态表 数据库名称:publish_video_detail
        /// </summary>
        public const string DB_NAME_PUBLISH_VIDEO_DETAIL = "publish_video_detail";
				
		/// <summary>
        /// 视频发布详情状态表 数据库全部字段
        /// </summary>
        public const string DB_NAME_FIELDS = "author,created_by,created_datetime,detail_id,lrc,notice,order_by,owner_name,pic,publish_name,title,updated_by,updated_datetime,url";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:author
        /// </summary>
        public const string DB_AUTHOR = "author";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:detail_id
        /// </summary>
        public const string DB_DETAIL_ID = "detail_id";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:lrc
        /// </summary>
        public const string DB_LRC = "lrc";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:notice
        /// </summary>
        public const string DB_NOTICE = "notice";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:order_by
        /// </summary>
        public const string DB_ORDER_BY = "order_by";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:owner_name
        /// </summary>
        public const string DB_OWNER_NAME = "owner_name";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:pic
        /// </summary>
        public const string DB_PIC = "pic";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:publish_name
        /// </summary>
        public const string DB_PUBLISH_NAME = "publish_name";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:title
        /// </summary>
        public const string DB_TITLE = "title";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:updated_by
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:updated_datetime
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
				
		/// <summary>
        /// 视频发布详情状态表 数据库字段:url
        /// </summary>
        public const string DB_URL = "url";
		
        #endregion


		#region 实体属性
				
		/// <summary>
        /// 作者 数据库字段信息:author
        /// </summary>
		[Column("author")]
		public string Author { get ; set ; }
				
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
        /// 主键ID 数据库字段信息:detail_id
        /// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		[Column("detail_id")]
		public long DetailId { get ; set ; }
				
		/// <summary>
        /// 歌词 数据库字段信息:lrc
        /// </summary>
		[Column("lrc")]
		public string Lrc { get ; set ; }
				
		/// <summary>
        /// 备注 数据库字段信息:notice
        /// </summary>
		[Column("notice")]
		public string Notice { get ; set ; }
				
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
        /// 图片 数据库字段信息:pic
        /// </summary>
		[Column("pic")]
		public string Pic { get ; set ; }
				
		/// <summary>
        /// 文件路径 数据库字段信息:publish_name
        /// </summary>
		[Column("publish_name")]
		public string PublishName { get ; set ; }
				
		/// <summary>
        /// 名称 数据库字段信息:title
        /// </summary>
		[Column("title")]
		public string Title { get ; set ; }
				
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
				
		/// <summary>
        /// 链接地址 数据库字段信息:url
        /// </summary>
		[Column("url")]
		public string Url { get ; set ; }
		
		
		#endregion


        /// <summary>
        /// Set through GetInstance and kept by Clone. An instance made with new has a null
        /// ProviderName, so the Get...From methods throw NullReferenceException on it.
        /// </summary>
        private string ProviderName { get; set; }

        /// <summary>
        /// 创建对象实例
        /// </summary>
        public static PublishVideoDetailEntity GetInstance(string providerName)
        {
            // The provider name picks the SQL dialect. It must contain "MySql" or "SqlServer", or
            // every query builder throws NotSupportedException.
            return new PublishVideoDetailEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyFrom(PublishVideoDetailEntity source)
		{
			// Same as passing true. Clone relies on this to copy every field.
			CopyFrom(source, true);
		}
		/// <summary>
        /// 复制对象/选择是否复制系统字段
        /// </summary>
        /// <param name="source"></param>
		public virtual void CopyFrom(PublishVideoDetailEntity source, bool includeSystemFields)
        {
			// The check runs before any field is assigned, so a null source leaves this entity
			// unchanged.
			if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
			// Every column other than the audit columns is copied here, including the identity key
			// DetailId. A copy therefore carries the source's primary key.
			this.Author = source.Author;
			this.DetailId = source.DetailId;
			this.Lrc = source.Lrc;
			this.Notice = source.Notice;
			this.OrderBy = source.OrderBy;
			this.OwnerName = source.OwnerName;
			this.Pic = source.Pic;
			this.PublishName = source.PublishName;
			this.Title = source.Title;
			this.Url = source.Url;
        	// The audit fields created_by, created_datetime, updated_by and updated_datetime are
        	// copied only when includeSystemFields is true.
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

            // Matched by substring and case-sensitive, and MySql is checked first. A name
            // containing both strings selects MySQL.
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
            // Ends in spaces and has no WHERE, so callers can append their own clauses directly.
            return " select author,created_by,created_datetime,detail_id,lrc,notice,order_by,owner_name,pic,publish_name,title,updated_by,updated_datetime,url from publish_video_detail   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) reads without shared locks, so results may include uncommitted rows.
            return " select author,created_by,created_datetime,detail_id,lrc,notice,order_by,owner_name,pic,publish_name,title,updated_by,updated_datetime,url from publish_video_detail  with(nolock) ";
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
            // "where 1=1" lets sqlWhere be empty or start with " and ...". It is appended as raw
            // SQL text, so it must begin with a space and an AND clause.
            return " select count(*) from publish_video_detail   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from publish_video_detail  with(nolock) where 1=1 " + sqlWhere;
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
            // Any direction other than exactly "desc" after trimming becomes "asc". For example,
            // "DESC" and "descending" both sort ascending.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
				        // This is a substring test against the comma-joined column list. Fragments
				        // such as "title" or "by" pass, and the value goes into the SQL as is. An
				        // empty or null value falls back to the key column detail_id.
				        if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_DETAIL_ID;
            // start is a 1-based page number. With limit 20 and start 3, skip = 40, which skips
            // rows 1–40. If start is 0, skip is negative and the page begins at row 1.
            var skip = limit * (start - 1);

            // The row_number window needs MySQL 8 or later. The outer LIMIT caps the page size,
            // and limit 0 returns no rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_PUBLISH_VIDEO_DETAIL}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }


        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_DETAIL_ID;

            // A limit of 0 or less omits TOP, so every row after skip is returned. Unlike the
            // MySQL version, there is no row cap.
            string top = (limit > 0) ? $"top {limit}" : "";

            // Same offset rule as MySQL. With limit 10 and start 2, rows with num 11 and up are
            // kept. If limit is 0, skip is 0.
            var skip = limit * (start - 1);

            // The outer query filters and orders by num, so the returned page keeps the
            // row_number order.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_PUBLISH_VIDEO_DETAIL}  with(nolock) where 1=1 {sqlWhere} ) a where num> {skip} order by num";
        }


		/// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public PublishVideoDetailEntity Clone()
        {
            PublishVideoDetailEntity result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        } 
    }
}
