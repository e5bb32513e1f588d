/*
 * Maps the security_generator_number table, whose rows hold a prefix, a refresh period, a format,
 * the last generation date and the next number for a system and subsystem. It builds MySQL or SQL
 * Server read queries for the table. GetInstance records the provider name, and the three
 * overridden query methods use it to choose a dialect method, throwing NotSupportedException for
 * other names. Paging numbers the filtered rows with row_number() over a checked sort column and
 * keeps one page by that number. CopyFrom copies every column, including the identity key
 * GeneratorId, and the audit columns are optional; Clone combines GetInstance and CopyFrom.
 */
using System;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// Table:security_generator_number
	/// 自动生成号码的定义
    /// </summary>
    [TypeScript]
    [Table("security_generator_number")]
    public class SecurityGeneratorNumberEntity : ViewEntityBase
    {
		#region Constructors

        /// <summary>
        /// Leaves ProviderName null, so its instances cannot build queries.
        /// </summary>
        public SecurityGeneratorNumberEntity() { }

        #endregion

		#region Fields

        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string GENERATOR_ID = "GeneratorId";
        public const string SYSTEM_ID = "SystemId";
        public const string SUBSYSTEM_ID = "SubsystemId";
        public const string PREFIX = "Prefix";
        public const string REFRESH_PERIOD = "RefreshPeriod";
        public const string FORMAT = "Format";
        public const string LAST_GENERATOR_DATE = "LastGeneratorDate";
        public const string NEXT_ID = "NextId";		
        public const string DB_NAME_SECURITY_GENERATOR_NUMBER = "security_generator_number";
        /// <summary>
        /// The select strings and the paging projection must list these same columns; this text is
        /// also the whitelist for sort columns.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,generator_id,system_id,subsystem_id,prefix,refresh_period,format,last_generator_date,next_id";

        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// Identity key, used as the default sort column for paging.
        /// </summary>
        public const string DB_GENERATOR_ID = "generator_id";
        public const string DB_SYSTEM_ID = "system_id";
        public const string DB_SUBSYSTEM_ID = "subsystem_id";
        public const string DB_PREFIX = "prefix";
        public const string DB_REFRESH_PERIOD = "refresh_period";
        public const string DB_FORMAT = "format";
        public const string DB_LAST_GENERATOR_DATE = "last_generator_date";
        public const string DB_NEXT_ID = "next_id";		
        #endregion

		#region Properties
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("created_datetime")]
        public DateTime CreatedDatetime { get; set; }
        
        /// <summary>
        /// 创建人
        /// </summary>
        [Column("created_by")]
        public string CreatedBy { get; set; }
        
        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime { get; set; }
        
        /// <summary>
        /// 修改人
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy { get; set; }
        
        /// <summary>
        /// 生成器ID，每新增一行，自动生成一个ID作为标志
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("generator_id")]
        public int GeneratorId { get; set; }
        
        /// <summary>
        /// SystemId
        /// </summary>
        [Column("system_id")]
        public string SystemId { get; set; }
        
        /// <summary>
        /// SubsystemId
        /// </summary>
        [Column("subsystem_id")]
        public string SubsystemId { get; set; }
        
        /// <summary>
        /// 自动生成的号码的前缀
        /// </summary>
        [Column("prefix")]
        public string Prefix { get; set; }
        
        /// <summary>
        /// 刷新号码序列的周期，不同刷新周期，号码序列会从0重置为1开始(年,月,日,始终)
        /// </summary>
        [Column("refresh_period")]
        public string RefreshPeriod { get; set; }
        
        /// <summary>
        /// 格式化方式
        /// </summary>
        [Column("format")]
        public string Format { get; set; }
        
        /// <summary>
        /// 上次自动生成号码的日期
        /// </summary>
        [Column("last_generator_date")]
        public DateTime LastGeneratorDate { get; set; }
        
        /// <summary>
        /// 下一次自动生成的号码的值
        /// </summary>
        [Column("next_id")]
        public int NextId { get; set; }
        
        /// <summary>
        /// Dialect selector, set only by GetInstance and passed on by Clone.
        /// </summary>
        private string ProviderName { get; set; }
        #endregion

        #region Method

		/// <summary>
        /// 创建实例
        /// </summary>		
		public static SecurityGeneratorNumberEntity GetInstance(string providerName)
        {
            return new SecurityGeneratorNumberEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityGeneratorNumberEntity source)
        {
            // Copies every column, the audit stamps included.
            CopyFrom(source, true);
        }
        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityGeneratorNumberEntity source, bool includeSystemFields)
        {     
            if (source == null)
            {
                // A null source throws NullReferenceException, not ArgumentNullException.
                throw new System.NullReferenceException("Source entity is null.");
            }
            // The identity key is copied as well, so the target carries the source's GeneratorId.
            this.GeneratorId = source.GeneratorId;
            this.SystemId = source.SystemId;
            this.SubsystemId = source.SubsystemId;
            this.Prefix = source.Prefix;
            this.RefreshPeriod = source.RefreshPeriod;
            this.Format = source.Format;
            // LastGeneratorDate and NextId are copied as plain values, with no adjustment for the
            // refresh period.
            this.LastGeneratorDate = source.LastGeneratorDate;
            this.NextId = source.NextId;	
            // Pass false to keep the target's created and updated values.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public override string GetSelectFrom()
        {
            // "MySql" is tested before "SqlServer"; both tests are case-sensitive, and any other
            // name ends in NotSupportedException.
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
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public string GetSelectFromByMySql()
        {
            return " select created_datetime,created_by,updated_datetime,updated_by,generator_id,system_id,subsystem_id,prefix,refresh_period,format,last_generator_date,next_id from security_generator_number   ";
        }
        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            // Adds the with(nolock) hint that the MySQL text does not have.
            return " select created_datetime,created_by,updated_datetime,updated_by,generator_id,system_id,subsystem_id,prefix,refresh_period,format,last_generator_date,next_id from security_generator_number  with(nolock) ";
        }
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
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // "where 1=1" lets sqlWhere be empty or begin with " and"; a null sqlWhere adds
            // nothing.
            return " select count(*) from security_generator_number   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from security_generator_number  with(nolock) where 1=1 " + sqlWhere;
        }
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
            {
                return this.GetSelectTopFromByMySql(limit,start, orderby, orderbytag, sqlWhere);
            }
            else if (ProviderName.Contains("SqlServer"))
            {
                return this.GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else
            {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        public string GetSelectTopFromByMySql(int limit,int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only a value that trims to exactly "desc" sorts descending; all others, null
            // included, become "asc".
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // An empty column, or one not found in DB_NAME_FIELDS, falls back to generator_id.
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_GENERATOR_ID;
            // limit 25 and start 2 give skip 25, so rows 26 to 50 are returned; start 0 or less
            // makes skip negative, and the page then starts at row 1.
            int skip=limit * (start - 1);
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GENERATOR_NUMBER}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit,int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_GENERATOR_ID;
            // limit 0 or less gives no top, and the query returns all rows after the skip instead
            // of an empty page.
            string top= limit > 0 ? $"top {limit}" : "";
            // The skip value is worked out inline here, with the same formula as the MySQL form.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GENERATOR_NUMBER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
		
        public SecurityGeneratorNumberEntity Clone()
        {
            // Sets the provider first, then copies every column including the identity key and
            // audit stamps.
            SecurityGeneratorNumberEntity dest = GetInstance(ProviderName);
            dest.CopyFrom(this);
            return dest;
        }
        #endregion
    }
}
