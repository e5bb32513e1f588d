/*
 * Maps rows of the security_lock table, keyed through EntityBase with SecurityLockEntityKey. Each
 * row holds entity_name, pkey_id and locked_by_actor columns plus four created and updated audit
 * columns. An instance must be created by GetInstance so its provider name is set. The three
 * Get...From methods dispatch on that name to MySQL or SQL Server SQL text, and the paged query
 * sorts by entity_name unless a listed column is asked for. CopyFrom keeps the business columns
 * apart from the audit columns, so callers can copy either set.
 */
using System;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;

namespace RalreVel.Security.Entity
{
    [TypeScriptAttribute]
    [Table("security_lock")]
    public class SecurityLockEntity : EntityBase<SecurityLockEntityKey>
    {

        #region  Constant

        /// <summary>
        /// These constants hold property names. The DB_ constants below give the matching column
        /// names in the same order.
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";

        public const string CREATED_BY = "CreatedBy";

        public const string UPDATED_DATETIME = "UpdatedDatetime";

        public const string UPDATED_BY = "UpdatedBy";

        public const string ENTITY_NAME = "EntityName";

        public const string PKEY_ID = "PkeyId";

        public const string LOCKED_BY_ACTOR = "LockedByActor";

        public const string DB_NAME_SECURITY_LOCK = "security_lock";
        /// <summary>
        /// Serves as the select list of the paged query and as the text a requested sort column
        /// must occur in.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,entity_name,pkey_id,locked_by_actor";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_ENTITY_NAME = "entity_name";
        public const string DB_PKEY_ID = "pkey_id";
        public const string DB_LOCKED_BY_ACTOR = "locked_by_actor";

        #endregion

        public SecurityLockEntity()
        {
            
        }

        /// <summary>
        /// The two timestamps are non-nullable, so a freshly constructed instance carries
        /// DateTime.MinValue until they are set.
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }


        [Column("created_by")]
        public string CreatedBy { get; set; }


        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }


        [Column("updated_by")]
        public string UpdatedBy { get; set; }


        [Column("entity_name")]
        public string EntityName { get; set; }


        [Column("pkey_id")]
        public string PkeyId { get; set; }


        [Column("locked_by_actor")]
        public string LockedByActor { get; set; }

        //#####################################################################

        private string ProviderName { get; set; }

        /// <summary>
        /// Sets the private ProviderName that every SQL builder reads. Without it, those builders
        /// fail on a null name.
        /// </summary>
        public static SecurityLockEntity GetInstance(string providerName)
        {
            return new SecurityLockEntity() { ProviderName = providerName };
        }

        public virtual void CopyFrom(SecurityLockEntity source)
        {
            CopyFrom(source, true);
        }

        /// <summary>
        /// A null source throws NullReferenceException before anything is assigned. With
        /// includeSystemFields false, only EntityName, PkeyId and LockedByActor are copied, and
        /// this instance keeps its own created and updated values.
        /// </summary>
        public virtual void CopyFrom(SecurityLockEntity source, bool includeSystemFields)
        {
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            EntityName = source.EntityName;
            PkeyId = source.PkeyId;
            LockedByActor = source.LockedByActor;
            
            if (includeSystemFields)
            {

                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;

            }

        }


        /// <summary>
        /// Matches on a case-sensitive substring with MySql tested first. Any other provider name
        /// throws NotSupportedException.
        /// </summary>
        public override string GetSelectFrom()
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
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectFromByMySql()
        {
// index nolock;    security_lock.GetSelectFrom
            return @" select created_datetime,created_by,updated_datetime,updated_by,entity_name,pkey_id,locked_by_actor from security_lock   "
            ;
        }
        /// <summary>
        /// The SQL Server text differs only by the with(nolock) hint, which skips shared locks and
        /// may read uncommitted rows.
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
// nolock index;    security_lock.GetSelectFrom
            return @" select created_datetime,created_by,updated_datetime,updated_by,entity_name,pkey_id,locked_by_actor from security_lock  with(nolock) "
            ;
        }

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
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// sqlWhere is appended after where 1=1, so it should be empty or begin with " and ...". A
        /// null value adds nothing.
        /// </summary>
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
// index nolock;    security_lock.GetSelectCountFrom
            return @" select count(*) from security_lock   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
// nolock index;    security_lock.GetSelectCountFrom
            return @" select count(*) from security_lock  with(nolock) where 1=1 " + sqlWhere;
        }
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
                throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // index nolock;    security_lock.GetSelectTopFrom

            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // An empty orderby, or one not found in the DB_NAME_FIELDS text, sorts by entity_name.
            // Any tag other than trimmed "desc" sorts ascending.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ENTITY_NAME;

            // Example: limit 20 and start 2 give skip 20, so rows numbered 21 to 40 are returned.
            int skip = limit * (start - 1);

            return $@" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_LOCK}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";

        }
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // nolock index;    security_lock.GetSelectTopFrom

            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_ENTITY_NAME;

            // A limit of 0 drops the top clause, and num > 0 then returns every matching row.
            string top = limit > 0 ? $@"top {limit}" : "";
            return $@" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_LOCK}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";

        }

        /// <summary>
        /// Copies the audit fields too, because the one-argument CopyFrom passes true, and keeps
        /// the same provider name.
        /// </summary>
        public SecurityLockEntity Clone()
        {
            SecurityLockEntity retVal = GetInstance(ProviderName);
            retVal.CopyFrom(this);
            return retVal;
        }

    }

}
