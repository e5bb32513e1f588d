/*
 * Maps the publish_video_family_group table, where each row pairs a publish name with a family
 * name and carries audit columns. Besides property and column name constants, the class builds SQL
 * text for a plain select, a count and a numbered-page select. GetSelectFrom, GetSelectCountFrom
 * and GetSelectTopFrom each pick a MySQL or SQL Server variant from the private ProviderName. Only
 * GetInstance sets that name, so an object must come from GetInstance or Clone before any of those
 * three is called.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 视频发布与家庭组交叉表的实体对象类
    /// </summary>
	[TypeScript]
    [Table("publish_video_family_group")]
    public class PublishVideoFamilyGroupEntity: EntityBase<PublishVideoFamilyGroupEntityKey>
    {
		#region 字段变量名称

		/// <summary>
        /// 视频发布与家庭组交叉表 关联属性名:CreatedBy
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 关联属性名:CreatedDatetime
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 关联属性名:FamilyName
        /// </summary>
        public const string FAMILY_NAME = "FamilyName";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 关联属性名:PublishName
        /// </summary>
        public const string PUBLISH_NAME = "PublishName";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 关联属性名:UpdatedBy
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 关联属性名:UpdatedDatetime
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";		
        #endregion

        #region 字段变量名称

		/// <summary>
        /// 视频发布与家庭组交叉表 数据库名称:publish_video_family_group
        /// </summary>
        public const string DB_NAME_PUBLISH_VIDEO_FAMILY_GROUP = "publish_video_family_group";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 数据库全部字段
        /// </summary>
        public const string DB_NAME_FIELDS = "created_by,created_datetime,family_name,publish_name,updated_by,updated_datetime";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 数据库字段:created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 数据库字段:created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 数据库字段:family_name
        /// </summary>
        public const string DB_FAMILY_NAME = "family_name";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 数据库字段:publish_name
        /// </summary>
        public const string DB_PUBLISH_NAME = "publish_name";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 数据库字段:updated_by
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
				
		/// <summary>
        /// 视频发布与家庭组交叉表 数据库字段:updated_datetime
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
        /// 家庭组名称 数据库字段信息:family_name
        /// </summary>
		[Column("family_name")]
		public string FamilyName { get ; set ; }
				
		/// <summary>
        /// 视频发布名称 数据库字段信息:publish_name
        /// </summary>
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
        /// Chooses the SQL dialect. CopyFrom never copies it, so an object built with new keeps it
        /// null, and GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom then throw
        /// NullReferenceException at Contains.
        /// </summary>
        private string ProviderName { get; set; }

        /// <summary>
        /// 创建对象实例
        /// </summary>
        public static PublishVideoFamilyGroupEntity GetInstance(string providerName)
        {
            // The object initializer is the only place ProviderName gets a value.
            return new PublishVideoFamilyGroupEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyFrom(PublishVideoFamilyGroupEntity source)
		{
			// Performs a full copy that includes the four audit columns.
			CopyFrom(source, true);
		}
		/// <summary>
        /// 复制对象/选择是否复制系统字段
        /// </summary>
        /// <param name="source"></param>
		public virtual void CopyFrom(PublishVideoFamilyGroupEntity source, bool includeSystemFields)
        {
			// A null source raises NullReferenceException explicitly before any field of this
			// object is changed.
			if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
			// Both columns that pair a publish name with a family are always copied, so the target
			// names the same pair as the source.
			this.FamilyName = source.FamilyName;
			this.PublishName = source.PublishName;
        	// With false, CreatedBy, CreatedDatetime, UpdatedBy and UpdatedDatetime on this object
        	// keep their current values.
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

            // The provider test is a case-sensitive substring match and checks MySql first. A name
            // containing both words gets the MySQL text, and a name containing neither throws
            // NotSupportedException.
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
            // The column order matches DB_NAME_FIELDS. No WHERE clause is emitted, so callers add
            // their own filter.
            return " select created_by,created_datetime,family_name,publish_name,updated_by,updated_datetime from publish_video_family_group   ";
        }

        public string GetSelectFromByBySqlServer()
        {
            // with(nolock) lets SQL Server read without shared locks, so results can include
            // uncommitted rows.
            return " select created_by,created_datetime,family_name,publish_name,updated_by,updated_datetime from publish_video_family_group  with(nolock) ";
        }
		
		/// <summary>
        /// 返回RecordCount SQL语句
        /// </summary>
        /// <param name="sqlWhere"></param>
        /// <returns></returns>
		public override String GetSelectCountFrom(string sqlWhere)
        {

            // Uses the same dispatch rule as GetSelectFrom.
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
            // sqlWhere is appended as is after where 1=1, so it must begin with an operator such
            // as " and ...". A null or empty string counts every row.
            return " select count(*) from publish_video_family_group   where 1=1 " + sqlWhere;
        }

        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from publish_video_family_group  with(nolock) where 1=1 " + sqlWhere;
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
            // Only the exact text desc, after trimming, keeps descending order. DESC, null or any
            // other value becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
				        // The column check is a substring test against the comma-joined
				        // DB_NAME_FIELDS, so any text found inside that list is kept as is. Empty
				        // or unmatched text falls back to family_name.
				        if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;
            // start is 1-based. With limit 50 and start 1, skip = 0 and the first 50 rows are
            // returned.
            var skip = limit * (start - 1);

            // row_number orders the filtered rows by the chosen column and direction, followed
            // directly by whatever TieBreak returns. The outer query keeps rows numbered above
            // skip, and LIMIT caps the page, so a limit of 0 returns no rows.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}{TieBreak(orderby, DB_FAMILY_NAME, DB_PUBLISH_NAME)}) as num from {DB_NAME_PUBLISH_VIDEO_FAMILY_GROUP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }


        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;

            // With a limit of 0 or less, no TOP is emitted and every row after skip is returned.
            // The MySQL variant has no such fallback.
            string top = (limit > 0) ? $"top {limit}" : "";

            // With limit 25 and start 3, skip is 50, so rows numbered 51 to 75 come back. A start
            // of 0 or less makes skip zero or negative, and the page then begins at row 1.
            var skip = limit * (start - 1);

            // The nolock hint applies to the inner table read. The outer order by num keeps the
            // page in row_number order, and sqlWhere null adds no filter.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}{TieBreak(orderby, DB_FAMILY_NAME, DB_PUBLISH_NAME)}) as num from {DB_NAME_PUBLISH_VIDEO_FAMILY_GROUP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {skip} order by num";
        }


		/// <summary>
        /// 克隆对象
        /// </summary>
        /// <returns></returns>
        public PublishVideoFamilyGroupEntity Clone()
        {
            // GetInstance carries over ProviderName, which CopyFrom would not copy, so the clone
            // can build the same queries.
            PublishVideoFamilyGroupEntity result = GetInstance(ProviderName);
            // Copies both pair columns and the audit columns, so the clone describes the same row.
            result.CopyFrom(this);
            return result;
        } 
    }
}
