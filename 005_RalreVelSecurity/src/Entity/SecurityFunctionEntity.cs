/*
 * Maps the security_function table to an entity and builds the raw SQL text that reads it, in a
 * MySQL or a SQL Server dialect. GetInstance sets a private provider name on the instance.
 * GetSelectFrom, GetSelectCountFrom and GetSelectTopFrom test that name and pass the call to the
 * matching dialect method, throwing NotSupportedException for any other provider. The dialect
 * methods append the caller's where fragment after "where 1=1". For paging, they wrap the filtered
 * rows in a row_number() subquery sorted by a checked column. CopyFrom and Clone move column
 * values between instances, and the audit columns can be left out.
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
    /// Table:security_function
	/// 功能列表
    /// </summary>
    [TypeScript]
    [Table("security_function")]
    public class SecurityFunctionEntity : ViewEntityBase
    {
		#region Constructors

        /// <summary>
        /// This constructor leaves ProviderName null, so the query builders below fail with
        /// NullReferenceException on its instances; use GetInstance when SQL is needed.
        /// </summary>
        public SecurityFunctionEntity() { }

        #endregion

		#region Fields

        /// <summary>
        /// Property names, kept separate from the DB_ column names that follow.
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string CREATED_BY = "CreatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        public const string UPDATED_BY = "UpdatedBy";
        public const string FUNCTION_NAME = "FunctionName";
        public const string FUNCTION_LOCAL_NAME = "FunctionLocalName";
        public const string FUNCTION_ENG_NAME = "FunctionEngName";
        public const string FUNCTION_INDC = "FunctionIndc";
        public const string PAGE_URL = "PageUrl";
        public const string API_ROUTE = "ApiRoute";
        public const string ICON = "Icon";
        public const string PAGE_NAME = "PageName";
        public const string REMARK = "Remark";		
        public const string DB_NAME_SECURITY_FUNCTION = "security_function";
        /// <summary>
        /// Must list the same columns in the same order as the hard-coded select strings below,
        /// because the paging queries project this list and also use it to test a requested sort
        /// column.
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,function_name,function_local_name,function_eng_name,function_indc,page_url,api_route,icon,page_name,remark";

        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// The key column; the paging builders fall back to it when no usable sort column is given.
        /// </summary>
        public const string DB_FUNCTION_NAME = "function_name";
        public const string DB_FUNCTION_LOCAL_NAME = "function_local_name";
        public const string DB_FUNCTION_ENG_NAME = "function_eng_name";
        public const string DB_FUNCTION_INDC = "function_indc";
        public const string DB_PAGE_URL = "page_url";
        public const string DB_API_ROUTE = "api_route";
        public const string DB_ICON = "icon";
        public const string DB_PAGE_NAME = "page_name";
        public const string DB_REMARK = "remark";		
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
        /// 功能名称，组成部分:功能所属系统-功能所属子系统-功能编号
        /// </summary>
        [Key]
        [Column("function_name")]
        public string FunctionName { get; set; }
        
        /// <summary>
        /// 功能中文名称
        /// </summary>
        [Column("function_local_name")]
        public string FunctionLocalName { get; set; }
        
        /// <summary>
        /// 功能英文名称
        /// </summary>
        [Column("function_eng_name")]
        public string FunctionEngName { get; set; }
        
        /// <summary>
        /// 功能指示标志
        /// </summary>
        [Column("function_indc")]
        public string FunctionIndc { get; set; }
        
        /// <summary>
        /// 功能页面Url
        /// </summary>
        [Column("page_url")]
        public string PageUrl { get; set; }
        
        /// <summary>
        /// 功能的API路由，一般配置的第一个API
        /// </summary>
        [Column("api_route")]
        public string ApiRoute { get; set; }
        
        /// <summary>
        /// 功能图标
        /// </summary>
        [Column("icon")]
        public string Icon { get; set; }
        
        /// <summary>
        /// 页面名称，为了和页面文件保持一致的名称，方便页面定位，相当于功能中文名称
        /// </summary>
        [Column("page_name")]
        public string PageName { get; set; }
        
        /// <summary>
        /// 备注
        /// </summary>
        [Column("remark")]
        public string Remark { get; set; }
        
        /// <summary>
        /// Chooses the SQL dialect. Only GetInstance sets it, CopyFrom does not touch it, and Clone
        /// passes it on explicitly.
        /// </summary>
        private string ProviderName { get; set; }
        #endregion

        #region Method

		/// <summary>
        /// 创建实例
        /// </summary>		
		public static SecurityFunctionEntity GetInstance(string providerName)
        {
            return new SecurityFunctionEntity() { ProviderName = providerName };
        }

        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityFunctionEntity source)
        {
            // Copies the audit columns too, the same as calling CopyFrom(source, true).
            CopyFrom(source, true);
        }
        /// <summary>
        /// 拷贝
        /// </summary>		
		public virtual void CopyFrom(SecurityFunctionEntity source, bool includeSystemFields)
        {     
            // A null source is reported as NullReferenceException with a message, not
            // ArgumentNullException.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            // Business columns, including the key FunctionName, are copied in every case, so after
            // the copy the target names the same row as the source.
            this.FunctionName = source.FunctionName;
            this.FunctionLocalName = source.FunctionLocalName;
            this.FunctionEngName = source.FunctionEngName;
            this.FunctionIndc = source.FunctionIndc;
            this.PageUrl = source.PageUrl;
            this.ApiRoute = source.ApiRoute;
            this.Icon = source.Icon;
            this.PageName = source.PageName;
            this.Remark = source.Remark;	
            // When this is false, the target keeps its own created/updated values, for example
            // when it carries the audit data of the row being updated.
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
            // The match is ordinal and case-sensitive, and "MySql" is tested first, so a name that
            // contains both words picks MySQL, and "mysql" matches neither.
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
            // No where clause is added, so the caller can append its own filter.
            return " select created_datetime,created_by,updated_datetime,updated_by,function_name,function_local_name,function_eng_name,function_indc,page_url,api_route,icon,page_name,remark from security_function   ";
        }
        /// <summary>
        /// 实体对应db表名
        /// </summary>
        public string GetSelectFromByBySqlServer()
        {
            // Same projection as the MySQL form, with a with(nolock) table hint added for SQL
            // Server.
            return " select created_datetime,created_by,updated_datetime,updated_by,function_name,function_local_name,function_eng_name,function_indc,page_url,api_route,icon,page_name,remark from security_function  with(nolock) ";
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
            // "where 1=1" lets sqlWhere be empty or begin with " and ..."; a null sqlWhere
            // concatenates as an empty string.
            return " select count(*) from security_function   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from security_function  with(nolock) where 1=1 " + sqlWhere;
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
            // Any value other than "desc" after trimming becomes "asc", so "DESC" or "descending"
            // sort ascending.
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // A column is accepted if its text occurs anywhere in DB_NAME_FIELDS; otherwise
            // sorting uses function_name.
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_FUNCTION_NAME;
            // start is a 1-based page number: limit 20 and start 3 give skip 40, and the outer
            // query returns rows 41 to 60.
            int skip=limit * (start - 1);
            // Numbering rows in the subquery keeps the requested order after the outer filter;
            // ordering the outer query by num restores that order, and LIMIT caps the page size.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_FUNCTION}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        public string GetSelectTopFromBySqlServer(int limit,int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (string.IsNullOrEmpty(orderbytag)||orderbytag.Trim() != "desc")
                orderbytag = "asc";
            if (string.IsNullOrEmpty(orderby)||!DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_FUNCTION_NAME;
            // With limit 0 or less, no top clause is emitted and every row after the skip is
            // returned, while the MySQL form with LIMIT 0 returns none.
            string top= limit > 0 ? $"top {limit}" : "";
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_FUNCTION}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
		
        /// <summary>
        /// The copy keeps the provider, so it can still build queries, and it takes all columns
        /// including the audit ones.
        /// </summary>
        public SecurityFunctionEntity Clone()
        {
            SecurityFunctionEntity dest = GetInstance(ProviderName);
            dest.CopyFrom(this);
            return dest;
        }
        #endregion
    }
}
