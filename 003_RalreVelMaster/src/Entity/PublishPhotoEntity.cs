/*
 * Maps rows of the publish_photo table and produces MySQL or SQL Server query text for them. The
 * choice between dialects rests on a provider name that only GetInstance sets. That name is read
 * by the three overrides GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom, and each forwards
 * to a dialect-specific builder. The builders share DB_NAME_FIELDS and the table name, and the
 * paged ones number rows with row_number inside a derived table. CopyFrom and Clone duplicate
 * column values, and Clone also keeps the provider.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography;
namespace RalreVel.Master.Entity
{
    /// <summary>
    /// [Table] ties the class to publish_photo. The three overrides replace ViewEntityBase's
    /// query-text methods, and all three depend on ProviderName having been set.
    /// </summary>
    [TypeScriptAttribute]
    [Table("publish_photo")]
    public class PublishPhotoEntity : ViewEntityBase
    {
        public const String CREATED_BY = "CreatedBy";
        public const String CREATED_DATETIME = "CreatedDatetime";
        public const String DEFAULT_INDC = "DefaultIndc";
        public const String EXPIRE_DATETIME = "ExpireDatetime";
        public const String NOTICE = "Notice";
        public const String OPEN_INDC = "OpenIndc";
        public const String ORDER_BY = "OrderBy";
        public const String OWNER_NAME = "OwnerName";
        public const String PUBLISH_LOCAL_NAME = "PublishLocalName";
        public const String PUBLISH_NAME = "PublishName";
        public const String UPDATED_BY = "UpdatedBy";
        public const String UPDATED_DATETIME = "UpdatedDatetime";
        public const String DB_NAME_PUBLISH_PHOTO = "publish_photo";
        /// <summary>
        /// Twelve column names in declaration order. This list is the select list of both paged
        /// queries and the set orderby is checked against. The literal lists in the two
        /// GetSelectFrom builders repeat it and must stay in step.
        /// </summary>
        public const String DB_NAME_FIELDS = "created_by" + ",created_datetime" + ",default_indc" + ",expire_datetime" + ",notice" + ",open_indc" + ",order_by" + ",owner_name" + ",publish_local_name" + ",publish_name" + ",updated_by" + ",updated_datetime" ;
        public const String DB_CREATED_BY = "created_by";
        public const String DB_CREATED_DATETIME = "created_datetime";
        public const String DB_DEFAULT_INDC = "default_indc";
        public const String DB_EXPIRE_DATETIME = "expire_datetime";
        public const String DB_NOTICE = "notice";
        public const String DB_OPEN_INDC = "open_indc";
        public const String DB_ORDER_BY = "order_by";
        public const String DB_OWNER_NAME = "owner_name";
        public const String DB_PUBLISH_LOCAL_NAME = "publish_local_name";
        public const String DB_PUBLISH_NAME = "publish_name";
        public const String DB_UPDATED_BY = "updated_by";
        public const String DB_UPDATED_DATETIME = "updated_datetime";
		
        public PublishPhotoEntity()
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
        /// DefaultIndc and OpenIndc are held as strings rather than booleans, and nothing in this
        /// class restricts their values.
        /// </summary>
        [Column("default_indc")]
        public String DefaultIndc
        {
            get;
            set;
        }
        /// <summary>
        /// ExpireDatetime is a non-nullable DateTime, so a freshly constructed instance holds
        /// DateTime.MinValue until it is assigned.
        /// </summary>
        [Column("expire_datetime")]
        public DateTime ExpireDatetime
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
        [Column("open_indc")]
        public String OpenIndc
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
        [Column("publish_local_name")]
        public String PublishLocalName
        {
            get;
            set;
        }
        /// <summary>
        /// publish_name is the key and, unlike the identity detail_id of the detail table, carries
        /// no DatabaseGenerated attribute, so it is set by whoever creates the row.
        /// </summary>
        [Key]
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
        /// Only GetInstance assigns this. With the public constructor it stays null, and any of the
        /// three overrides then fails with NullReferenceException.
        /// </summary>
        private String ProviderName
        {
            get;
            set;
        }
			
        public static PublishPhotoEntity GetInstance(String providerName)
        {
            return new PublishPhotoEntity() { ProviderName = providerName };
        }
			
        public virtual void CopyFrom(PublishPhotoEntity source)
        {
            CopyFrom(source, true);
        }
			
        /// <summary>
        /// A null source raises NullReferenceException before anything is copied. The eight
        /// business columns, key included, are always copied. The four audit columns follow only
        /// when includeSystemFields is true. ProviderName stays as it was on this instance.
        /// </summary>
        public virtual void CopyFrom(PublishPhotoEntity source, Boolean includeSystemFields)
        {
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            DefaultIndc = source.DefaultIndc;
            ExpireDatetime = source.ExpireDatetime;
            Notice = source.Notice;
            OpenIndc = source.OpenIndc;
            OrderBy = source.OrderBy;
            OwnerName = source.OwnerName;
            PublishLocalName = source.PublishLocalName;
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
		/// Contains is case-sensitive and MySql wins when both words appear. Any other provider
		/// name raises NotSupportedException with that name in the message.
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
            return " select " + "created_by" + ",created_datetime" + ",default_indc" + ",expire_datetime" + ",notice" + ",open_indc" + ",order_by" + ",owner_name" + ",publish_local_name" + ",publish_name" + ",updated_by" + ",updated_datetime" + " from " + "publish_photo" + "   ";
        }
		
        public String GetSelectFromByBySqlServer()
        {
            // Identical columns to the MySQL form. The only change is the with(nolock) hint after
            // the table name.
            return " select " + "created_by" + ",created_datetime" + ",default_indc" + ",expire_datetime" + ",notice" + ",open_indc" + ",order_by" + ",owner_name" + ",publish_local_name" + ",publish_name" + ",updated_by" + ",updated_datetime" + " from " + "publish_photo" + "  with(nolock) ";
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
            // The where clause starts with 1=1 so that sqlWhere, appended unchanged, can be empty
            // or begin with "and". A null sqlWhere concatenates as an empty string.
            return " select count(*) from " + "publish_photo" + "   where 1=1 "  + sqlWhere;
        }
	
        public String GetSelectCountFromBySqlServer(String sqlWhere)
        {
            return " select count(*) from " + "publish_photo" + "  with(nolock) where 1=1 "  + sqlWhere;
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
            // Case-sensitive test after Trim: " desc" keeps descending order, "Desc" falls back to
            // asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // An orderby that is not a substring of the joined column list is replaced by
            // publish_name. Because that column is the key, the fallback numbering has no ties.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PUBLISH_NAME;
            // Page arithmetic with 1-based start: limit 10 and start 1 give skip 0, while start 4
            // gives skip 30 and rows numbered 31 to 40.
            int skip = limit * (start - 1);
            // The inner select adds num via row_number over the filtered rows, the derived table
            // is named a, and the outer select keeps num greater than skip. LIMIT then caps the
            // row count, so limit 0 yields an empty result here.
            return @" select " + DB_NAME_FIELDS + @" from (select " + DB_NAME_FIELDS + @"  ,row_number() over(order by " + orderby + " " + orderbytag + @") as num from " + DB_NAME_PUBLISH_PHOTO + @"   where 1=1 " + sqlWhere + @" ) a where num> " + skip  + @" order by num LIMIT " + limit + @" ";
        }
		
        public String GetSelectTopFromBySqlServer(int limit, int start, String orderby, String orderbytag, String sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PUBLISH_NAME;
            // With limit 0 the top clause is omitted and the skip is 0, so every filtered row
            // comes back, which differs from the MySQL form.
            String top = limit > 0 ? $"top {limit}" : "";
            // Paging comes from top on the outer select plus num greater than limit*(start-1). The
            // final order by num keeps the window order, since SQL Server does not guarantee order
            // from the derived table.
            return @" select " + top + " " + DB_NAME_FIELDS + @" from (select " + DB_NAME_FIELDS + @"  ,row_number() over(order by " + orderby + " " + orderbytag + @") as num from " + DB_NAME_PUBLISH_PHOTO + @"  with(nolock) where 1=1 " + sqlWhere + @" ) a where num> " + limit * (start - 1) + " order by num";
        }

        /// <summary>
        /// GetInstance copies the provider name across, which CopyFrom does not, so the clone can
        /// still build queries. CopyFrom(this) then copies every column, audit fields included.
        /// </summary>
        public PublishPhotoEntity Clone()
        {
            PublishPhotoEntity result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        }

    }
}
