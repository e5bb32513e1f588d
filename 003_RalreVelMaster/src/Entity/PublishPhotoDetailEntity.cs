/*
 * Maps rows of the publish_photo_detail table and builds the SQL text that reads them, for MySQL
 * or SQL Server. GetInstance records a provider name in a private property. GetSelectFrom,
 * GetSelectCountFrom and GetSelectTopFrom test that name and hand off to a MySQL or SQL Server
 * builder. The two builders differ only in the with(nolock) table hint and in how a page is cut
 * off. CopyFrom moves column values between instances, and Clone pairs it with GetInstance so the
 * copy keeps the same provider.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography;
namespace RalreVel.Master.Entity
{
    [TypeScriptAttribute]
    [Table("publish_photo_detail")]
    public class PublishPhotoDetailEntity : ViewEntityBase
    {
        public const String CREATED_BY = "CreatedBy";
        public const String CREATED_DATETIME = "CreatedDatetime";
        public const String DETAIL_ID = "DetailId";
        public const String FILE_NAME = "FileName";
        public const String NOTICE = "Notice";
        public const String ORDER_BY = "OrderBy";
        public const String OWNER_NAME = "OwnerName";
        public const String PUBLISH_NAME = "PublishName";
        public const String UPDATED_BY = "UpdatedBy";
        public const String UPDATED_DATETIME = "UpdatedDatetime";
        public const String DB_NAME_PUBLISH_PHOTO_DETAIL = "publish_photo_detail";
        /// <summary>
        /// Joined column list used for both select lists of the paged queries and as the whitelist
        /// for orderby. The two GetSelectFrom builders spell the same columns out again, so a new
        /// column must be added in all three places.
        /// </summary>
        public const String DB_NAME_FIELDS = "created_by" + ",created_datetime" + ",detail_id" + ",file_name" + ",notice" + ",order_by" + ",owner_name" + ",publish_name" + ",updated_by" + ",updated_datetime" ;
        public const String DB_CREATED_BY = "created_by";
        public const String DB_CREATED_DATETIME = "created_datetime";
        public const String DB_DETAIL_ID = "detail_id";
        public const String DB_FILE_NAME = "file_name";
        public const String DB_NOTICE = "notice";
        public const String DB_ORDER_BY = "order_by";
        public const String DB_OWNER_NAME = "owner_name";
        public const String DB_PUBLISH_NAME = "publish_name";
        public const String DB_UPDATED_BY = "updated_by";
        public const String DB_UPDATED_DATETIME = "updated_datetime";
		
        public PublishPhotoDetailEntity()
        {
		}
        [Column("created_by")]
        public String CreatedBy
        {
            get;
            set;
        }
        [Column("created_datetime")]
        public DateTime CreatedDatetime
        {
            get;
            set;
        }
        /// <summary>
        /// The database generates this key on insert (Identity), so an unsaved instance holds the
        /// Int64 default of 0.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("detail_id")]
        public Int64 DetailId
        {
            get;
            set;
        }
        [Column("file_name")]
        public String FileName
        {
            get;
            set;
        }
        [Column("notice")]
        public String Notice
        {
            get;
            set;
        }
        [Column("order_by")]
        public Int32 OrderBy
        {
            get;
            set;
        }
        [Column("owner_name")]
        public String OwnerName
        {
            get;
            set;
        }
        [Column("publish_name")]
        public String PublishName
        {
            get;
            set;
        }
        [Column("updated_by")]
        public String UpdatedBy
        {
            get;
            set;
        }
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime
        {
            get;
            set;
        }
			
        /// <summary>
        /// Set only by GetInstance. An instance made with the public constructor leaves it null,
        /// and the query builders then throw NullReferenceException when they call Contains on it.
        /// </summary>
        private String ProviderName
        {
            get;
            set;
        }
			
        public static PublishPhotoDetailEntity GetInstance(String providerName)
        {
            return new PublishPhotoDetailEntity() { ProviderName = providerName };
        }
			
        public virtual void CopyFrom(PublishPhotoDetailEntity source)
        {
            CopyFrom(source, true);
        }
			
        /// <summary>
        /// Copies every mapped column, key included. With includeSystemFields false, this instance
        /// keeps its own created/updated values. ProviderName is never copied.
        /// </summary>
        public virtual void CopyFrom(PublishPhotoDetailEntity source, Boolean includeSystemFields)
        {
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            DetailId = source.DetailId;
            FileName = source.FileName;
            Notice = source.Notice;
            OrderBy = source.OrderBy;
            OwnerName = source.OwnerName;
            PublishName = source.PublishName;
            if (includeSystemFields)
            {
                CreatedBy = source.CreatedBy;
                CreatedDatetime = source.CreatedDatetime;
                UpdatedBy = source.UpdatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
			}
        }
		/// <summary>
		/// The match is case-sensitive and MySql is tested first. A name containing both words
		/// yields MySQL text, and a lower-case "mysql" throws NotSupportedException naming the
		/// provider.
		/// </summary>
		public override String GetSelectFrom()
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
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
		
        public String GetSelectFromByMySql()
        {
            return " select " + "created_by" + ",created_datetime" + ",detail_id" + ",file_name" + ",notice" + ",order_by" + ",owner_name" + ",publish_name" + ",updated_by" + ",updated_datetime" + " from " + "publish_photo_detail" + "   ";
        }
		
        public String GetSelectFromByBySqlServer()
        {
            // Same column list as the MySQL form plus the SQL Server with(nolock) table hint,
            // which reads without taking shared locks.
            return " select " + "created_by" + ",created_datetime" + ",detail_id" + ",file_name" + ",notice" + ",order_by" + ",owner_name" + ",publish_name" + ",updated_by" + ",updated_datetime" + " from " + "publish_photo_detail" + "  with(nolock) ";
        }
		
        public override String GetSelectCountFrom(String sqlWhere)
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
		
        public String GetSelectCountFromByMySql(String sqlWhere)
        {
            // sqlWhere is appended straight after where 1=1, so it must be empty or begin with a
            // connective. For example, " and notice is null" yields "where 1=1  and notice is
            // null".
            return " select count(*) from " + "publish_photo_detail" + "   where 1=1 "  + sqlWhere;
        }
	
        public String GetSelectCountFromBySqlServer(String sqlWhere)
        {
            return " select count(*) from " + "publish_photo_detail" + "  with(nolock) where 1=1 "  + sqlWhere;
        }
		
        public override String GetSelectTopFrom(int limit, int start, String orderby, String orderbytag, String sqlWhere)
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
		
        public String GetSelectTopFromByMySql(int limit, int start, String orderby, String orderbytag, String sqlWhere)
        {
            // Only the lower-case text desc, ignoring surrounding spaces, keeps descending order;
            // null, empty or DESC all become asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // orderby survives only if it occurs as a substring of the joined column list;
            // otherwise rows are numbered by the identity key detail_id.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_DETAIL_ID;
            // start is a 1-based page number: limit 20 and start 3 give skip 40, so rows numbered
            // 41 to 60 are returned.
            int skip = limit * (start - 1);
            // row_number numbers the filtered rows from 1 inside the derived table a. The outer
            // query keeps num above skip, and LIMIT caps the count, so limit 0 returns no rows.
            return @" select " + DB_NAME_FIELDS + @" from (select " + DB_NAME_FIELDS + @"  ,row_number() over(order by " + orderby + " " + orderbytag + @") as num from " + DB_NAME_PUBLISH_PHOTO_DETAIL + @"   where 1=1 " + sqlWhere + @" ) a where num> " + skip  + @" order by num LIMIT " + limit + @" ";
        }
		
        public String GetSelectTopFromBySqlServer(int limit, int start, String orderby, String orderbytag, String sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_DETAIL_ID;
            // limit 0 drops the top clause and also makes the skip 0, so every filtered row comes
            // back, unlike the MySQL form.
            String top = limit > 0 ? $"top {limit}" : "";
            return @" select " + top + " " + DB_NAME_FIELDS + @" from (select " + DB_NAME_FIELDS + @"  ,row_number() over(order by " + orderby + " " + orderbytag + @") as num from " + DB_NAME_PUBLISH_PHOTO_DETAIL + @"  with(nolock) where 1=1 " + sqlWhere + @" ) a where num> " + limit * (start - 1) + " order by num";
        }

        /// <summary>
        /// Going through GetInstance carries the provider name over, which CopyFrom alone does not,
        /// so the clone can still build queries.
        /// </summary>
        public PublishPhotoDetailEntity Clone()
        {
            PublishPhotoDetailEntity result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        }

    }
}
