/*
 * Maps rows of the publish_photo_family_group table, which pair a family name with a publish name,
 * and builds MySQL or SQL Server query text for them. A private provider name, set only by
 * GetInstance, steers GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom to one of two dialect
 * builders. The paged builders number rows with row_number and append TieBreak to the window
 * ordering. CopyFrom and Clone duplicate the two name columns and, optionally, the audit columns.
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
    [Table("publish_photo_family_group")]
    public class PublishPhotoFamilyGroupEntity : EntityBase<PublishPhotoFamilyGroupEntityKey>
    {
        public const String CREATED_BY = "CreatedBy";
        public const String CREATED_DATETIME = "CreatedDatetime";
        public const String FAMILY_NAME = "FamilyName";
        public const String PUBLISH_NAME = "PublishName";
        public const String UPDATED_BY = "UpdatedBy";
        public const String UPDATED_DATETIME = "UpdatedDatetime";
        public const String DB_NAME_PUBLISH_PHOTO_FAMILY_GROUP = "publish_photo_family_group";
        /// <summary>
        /// Six column names in order. These form the select lists of the paged queries and the
        /// whitelist orderby must match as a substring.
        /// </summary>
        public const String DB_NAME_FIELDS = "created_by" + ",created_datetime" + ",family_name" + ",publish_name" + ",updated_by" + ",updated_datetime" ;
        public const String DB_CREATED_BY = "created_by";
        public const String DB_CREATED_DATETIME = "created_datetime";
        public const String DB_FAMILY_NAME = "family_name";
        public const String DB_PUBLISH_NAME = "publish_name";
        public const String DB_UPDATED_BY = "updated_by";
        public const String DB_UPDATED_DATETIME = "updated_datetime";
		
        public PublishPhotoFamilyGroupEntity()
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
        [Column("family_name")]
        public String FamilyName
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
        /// Assigned only through GetInstance. A null value makes every override below throw
        /// NullReferenceException at its Contains call.
        /// </summary>
        private String ProviderName
        {
            get;
            set;
        }
			
        public static PublishPhotoFamilyGroupEntity GetInstance(String providerName)
        {
            return new PublishPhotoFamilyGroupEntity() { ProviderName = providerName };
        }
			
        public virtual void CopyFrom(PublishPhotoFamilyGroupEntity source)
        {
            CopyFrom(source, true);
        }
			
        /// <summary>
        /// The null check runs first, so nothing is copied on failure. FamilyName and PublishName
        /// always copy. The audit columns copy only when includeSystemFields is true.
        /// </summary>
        public virtual void CopyFrom(PublishPhotoFamilyGroupEntity source, Boolean includeSystemFields)
        {
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            FamilyName = source.FamilyName;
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
		/// Case-sensitive Contains checks, with MySql tried before SqlServer. Any other name ends
		/// in NotSupportedException carrying the provider name.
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
            return " select " + "created_by" + ",created_datetime" + ",family_name" + ",publish_name" + ",updated_by" + ",updated_datetime" + " from " + "publish_photo_family_group" + "   ";
        }
		
        public String GetSelectFromByBySqlServer()
        {
            return " select " + "created_by" + ",created_datetime" + ",family_name" + ",publish_name" + ",updated_by" + ",updated_datetime" + " from " + "publish_photo_family_group" + "  with(nolock) ";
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
            // sqlWhere follows where 1=1 directly, so it must be empty or start with a connective
            // such as " and family_name = 'a'".
            return " select count(*) from " + "publish_photo_family_group" + "   where 1=1 "  + sqlWhere;
        }
	
        public String GetSelectCountFromBySqlServer(String sqlWhere)
        {
            return " select count(*) from " + "publish_photo_family_group" + "  with(nolock) where 1=1 "  + sqlWhere;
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
            // Anything other than desc after trimming, including null or DESC, is turned into asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // An unmatched or empty orderby falls back to family_name.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;
            int skip = limit * (start - 1);
            // TieBreak receives the chosen column together with family_name and publish_name. Its
            // text is placed inside the window's order by, right after the direction, before num
            // is assigned. The skip is limit*(start-1), so limit 15 and start 2 return rows
            // numbered 16 to 30.
            return @" select " + DB_NAME_FIELDS + @" from (select " + DB_NAME_FIELDS + @"  ,row_number() over(order by " + orderby + " " + orderbytag + TieBreak(orderby, DB_FAMILY_NAME, DB_PUBLISH_NAME) + @") as num from " + DB_NAME_PUBLISH_PHOTO_FAMILY_GROUP + @"   where 1=1 " + sqlWhere + @" ) a where num> " + skip  + @" order by num LIMIT " + limit + @" ";
        }
		
        public String GetSelectTopFromBySqlServer(int limit, int start, String orderby, String orderbytag, String sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_FAMILY_NAME;
            // No top clause is emitted when limit is 0, and the skip is then 0 as well, so all
            // filtered rows are returned.
            String top = limit > 0 ? $"top {limit}" : "";
            // Same row numbering and TieBreak as the MySQL form. The page size comes from top, and
            // the outer order by num keeps rows in window order.
            return @" select " + top + " " + DB_NAME_FIELDS + @" from (select " + DB_NAME_FIELDS + @"  ,row_number() over(order by " + orderby + " " + orderbytag + TieBreak(orderby, DB_FAMILY_NAME, DB_PUBLISH_NAME) + @") as num from " + DB_NAME_PUBLISH_PHOTO_FAMILY_GROUP + @"  with(nolock) where 1=1 " + sqlWhere + @" ) a where num> " + limit * (start - 1) + " order by num";
        }

        /// <summary>
        /// The clone gets the provider name through GetInstance and every column through
        /// CopyFrom(this), so it can build the same queries as the original.
        /// </summary>
        public PublishPhotoFamilyGroupEntity Clone()
        {
            PublishPhotoFamilyGroupEntity result = GetInstance(ProviderName);
            result.CopyFrom(this);
            return result;
        }

    }
}
