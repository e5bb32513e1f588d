/*
 * Maps the security_function_map table, which links a parent function name to a child function
 * name with an integer order value, and builds MySQL or SQL Server query text for it. GetInstance
 * stores the provider name. The three overridden query methods pick a dialect method from that
 * name, which inserts the caller's filter after "where 1=1". The paging form numbers the filtered
 * rows with row_number() over a sort column that is checked against DB_NAME_FIELDS. The class
 * derives from EntityBase with a key type, not ViewEntityBase as the other entities here do.
 * CopyFrom and Clone copy values, with the audit columns optional.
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
    /// Table:security_function_map
	/// 功能映射表
    /// </summary>
    [TypeScript]
    [Table("security_function_map")]
    public class SecurityFunctionMapEntity : EntityBase<SecurityFunctionMapEntityKey>
    {
		#region Constructors

        /// <summary>
        /// Instances made here have no provider name, so the query methods throw until GetInstance
        /// is used instead.
        /// </summary>
        public SecurityFunctionMapEntity() { }

        #endregion

		#region Fields

        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string FUNCTION_NAME_PARENT = "FunctionNameParent";
        public const string FUNCTION_NAME_SON = "FunctionNameSon";
        public const string ORDERBY = "Orderby";		
        public const string DB_NAME_SECURITY_FUNCTION_MAP = "security_function_map";
        /// <summary>
        /// This must match the column list in the hard-coded select strings, and it is the list
        /// that sort columns are checked against.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,function_name_parent,function_name_son,orderby";

        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// Default sort column for both paging builders.
        /// </summary>
        public const string DB_FUNCTION_NAME_PARENT = "function_name_parent";
        public const string DB_FUNCTION_NAME_SON = "function_name_son";
        public const string DB_ORDERBY = "orderby";		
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
        /// 功能菜单的父菜单名称
        /// </summary>
        [Column("function_name_parent")]
        public string FunctionNameParent { get; set; }
        
        /// <summary>
        /// 功能菜单的子菜单名称
        /// </summary>
        [Column("function_name_son")]
        public string FunctionNameSon { get; set; }
        
        /// <summary>
        /// 排序字符，在同一父菜单下进行排序，倒序
        /// </summary>
        [Column("orderby")]
        public int Orderby { get; set; }
        
        /// <summary>
        /// Set only by GetInstance; read by every dispatch method below.
        /// </summary>
        private string ProviderName { get; set; }
        #endregion

        #region Method

		/// <summary>
        /// 创建实例
        /// </summary>		
		public static SecurityFunctionMapEntity GetInstance(string providerName)
        {
            return new SecurityFunctionMapEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityFunctionMapEntity source)
        {
            // Same as CopyFrom(source, true): the audit columns are copied as well.
            CopyFrom(source, true);
        }
        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityFunctionMapEntity source, bool includeSystemFields)
        {     
            if (source == null)
            {
                // A null source raises NullReferenceException carrying this message.
                throw new System.NullReferenceException("Source entity is null.");
            }
            // Parent, child and order are always copied, so the copy identifies the same
            // parent/child link.
            this.FunctionNameParent = source.FunctionNameParent;
            this.FunctionNameSon = source.FunctionNameSon;
            this.Orderby = source.Orderby;	
            // Pass false to keep the target's own created and updated stamps.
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
            // The "MySql" test runs before "SqlServer"; both tests are case-sensitive substring
            // matches, and any other name throws NotSupportedException.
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
            return " select created_datetime,created_by,updated_datetime,updated_by,function_name_parent,function_name_son,orderby from security_function_map   ";
        }
        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            // The SQL Server text adds with(nolock) after the table name; the MySQL text has no
            // hint.
            return " select created_datetime,created_by,updated_datetime,updated_by,function_name_parent,function_name_son,orderby from security_function_map  with(nolock) ";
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
            // sqlWhere is appended as is after "where 1=1", so a non-empty filter should start
            // with " and".
            return " select count(*) from security_function_map   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from security_function_map  with(nolock) where 1=1 " + sqlWhere;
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
            // Only "desc", ignoring surrounding spaces, gives a descending sort; every other value
            // gives "asc".
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // The column "orderby" passes this check, so sorting by the stored order value works;
            // an unknown or empty column falls back to function_name_parent.
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_FUNCTION_NAME_PARENT;
            // For limit 10 and start 1, skip is 0 and rows 1 to 10 come back; start 2 skips 10 and
            // returns rows 11 to 20.
            int skip=limit * (start - 1);
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_FUNCTION_MAP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit,int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_FUNCTION_NAME_PARENT;
            // A limit of 0 or less drops the top clause, so the whole result after the skip is
            // returned.
            string top= limit > 0 ? $"top {limit}" : "";
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_FUNCTION_MAP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
		
        /// <summary>
        /// GetInstance carries the provider name across, which CopyFrom alone does not do.
        /// </summary>
        public SecurityFunctionMapEntity Clone()
        {
            SecurityFunctionMapEntity dest = GetInstance(ProviderName);
            dest.CopyFrom(this);
            return dest;
        }
        #endregion
    }
}
