/*
 * Read model for the security_group_permission_dependent_view view. It carries group and
 * permission names, the four view, create, amend and delete indicators, a dependent detail name,
 * two description columns and a dependent column, with no audit fields. In the three overridden
 * query methods, the provider name set by GetInstance decides whether the MySQL or SQL Server
 * builder produces the select, count or paged statement text. Paged queries restrict the order
 * column to DB_NAME_FIELDS and the direction to asc or desc before splicing the caller's filter
 * after where 1=1. CopyFrom and Clone copy all ten columns between instances.
 */
using System;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System.ComponentModel.DataAnnotations.Schema;
namespace RalreVel.Security.Entity
{
    [TypeScript]
    [Table("security_group_permission_dependent_view")]
    public  class SecurityGroupPermissionDependentViewEntity:ViewEntityBase
    {

            /// <summary>
            /// Property-name constants for the ten view columns. No audit-field names appear,
            /// because this entity declares none.
            /// </summary>
            public  const  string GROUP_NAME="GroupName";
            public  const  string PERMISSION_NAME="PermissionName";
            public  const  string VIEW_INDC="ViewIndc";
            public  const  string CREATE_INDC="CreateIndc";
            public  const  string AMEND_INDC="AmendIndc";
            public  const  string DELETE_INDC="DeleteIndc";
            public  const  string DEPENDENT_DETAIL_NAME="DependentDetailName";
            public  const  string PERMISSION_DESCRIPTION="PermissionDescription";
            public  const  string DEPENDENT_DETAIL_DESCRIPTION="DependentDetailDescription";
            public  const  string DEPENDENT="Dependent";

            public  const string DB_NAME_SECURITY_GROUP_PERMISSION_DEPENDENT_VIEW = "security_group_permission_dependent_view";
            /// <summary>
            /// Ten column names in the view's select order. group_name comes first and is also the
            /// fallback order column in both paged builders.
            /// </summary>
            public  const string DB_NAME_FIELDS = "group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent_detail_name,permission_description,dependent_detail_description,dependent";
            public  const string DB_GROUP_NAME= "group_name";
            public  const string DB_PERMISSION_NAME= "permission_name";
            public  const string DB_VIEW_INDC= "view_indc";
            public  const string DB_CREATE_INDC= "create_indc";
            public  const string DB_AMEND_INDC= "amend_indc";
            public  const string DB_DELETE_INDC= "delete_indc";
            public  const string DB_DEPENDENT_DETAIL_NAME= "dependent_detail_name";
            public  const string DB_PERMISSION_DESCRIPTION= "permission_description";
            public  const string DB_DEPENDENT_DETAIL_DESCRIPTION= "dependent_detail_description";
            public  const string DB_DEPENDENT= "dependent";


		/// <summary>
        /// create instance
        /// </summary>
		public SecurityGroupPermissionDependentViewEntity()
		{
		}
        #region db fields

                /// <summary>
                /// 用户组
                /// </summary>
                [Column("group_name")]
                public string GroupName { get; set; }


                /// <summary>
                /// 权限
                /// </summary>
                [Column("permission_name")]
                public string PermissionName { get; set; }


                /// <summary>
                /// 查看权限标识
                /// </summary>
                [Column("view_indc")]
                public string ViewIndc { get; set; }


                /// <summary>
                /// 创建权限标识
                /// </summary>
                [Column("create_indc")]
                public string CreateIndc { get; set; }


                /// <summary>
                /// 修改权限标识
                /// </summary>
                [Column("amend_indc")]
                public string AmendIndc { get; set; }


                /// <summary>
                /// 删除权限标识
                /// </summary>
                [Column("delete_indc")]
                public string DeleteIndc { get; set; }


                /// <summary>
                /// 依赖关系明细
                /// </summary>
                [Column("dependent_detail_name")]
                public string DependentDetailName { get; set; }


                /// <summary>
                /// 权限
                /// </summary>
                [Column("permission_description")]
                public string PermissionDescription { get; set; }


                /// <summary>
                /// 依赖关系明细
                /// </summary>
                [Column("dependent_detail_description")]
                public string DependentDetailDescription { get; set; }


                /// <summary>
                /// 依赖关系
                /// </summary>
                [Column("dependent")]
                public string Dependent { get; set; }

        #endregion

        #region static method

        /// <summary>
        /// static method to create instance
        /// </summary>
		public static SecurityGroupPermissionDependentViewEntity GetInstance(string providerName)
        {
            // This initializer is the only assignment of ProviderName, so instances used for
            // querying must be made here rather than with the public constructor.
            return new SecurityGroupPermissionDependentViewEntity(){ ProviderName = providerName };
        }
        #endregion

        #region clone & copy
        /// <summary>
        /// copy from 
        /// </summary>
        public virtual void CopyFrom(SecurityGroupPermissionDependentViewEntity source)
        {
            // This passes true, though for this view the flag changes nothing.
            CopyFrom(source,true);
        }

        /// <summary>
        /// copy from 
        /// </summary>
        public virtual void CopyFrom(SecurityGroupPermissionDependentViewEntity source, bool includeSystemFields)
        {
            // A null source throws before any column is written, so this instance is left as it
            // was.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");

            }

            // All ten columns are copied unconditionally, since this entity has no audit columns
            // to hold back.
            this.GroupName = source.GroupName;
            this.PermissionName = source.PermissionName;
            this.ViewIndc = source.ViewIndc;
            this.CreateIndc = source.CreateIndc;
            this.AmendIndc = source.AmendIndc;
            this.DeleteIndc = source.DeleteIndc;
            this.DependentDetailName = source.DependentDetailName;
            this.PermissionDescription = source.PermissionDescription;
            this.DependentDetailDescription = source.DependentDetailDescription;
            this.Dependent = source.Dependent;

            // The branch is empty, so true and false give the same result for this entity.
            if (includeSystemFields)
            {
            }

        }


        #endregion

        #region SQL方言方法
        /// <summary>
        /// This is private, and CopyFrom does not copy it. An instance therefore keeps its own
        /// provider even after taking values from one made for a different database.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// 'MySql' is tested first and 'SqlServer' second with case-sensitive Contains, and
        /// NotSupportedException is thrown when neither matches.
        /// </summary>
        public override string GetSelectFrom()
        {
           if (ProviderName.Contains("MySql"))
    	   {
    	    	return GetSelectFromByMySql ( );
    	   }
           if (ProviderName.Contains("SqlServer"))
           {
               return GetSelectFromByBySqlServer();
           }
           throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);

        }
        public  string GetSelectFromByMySql()
        {
            // This literal select list mirrors DB_NAME_FIELDS. Adding a view column means editing
            // this string, the SQL Server one and the constant.
            return @" select group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent_detail_name,permission_description,dependent_detail_description,dependent from security_group_permission_dependent_view   ";
        }
        public  string GetSelectFromByBySqlServer()
        {
            // The SQL Server form adds the with(nolock) hint to the view reference; the MySQL form
            // has none.
            return @" select group_name,permission_name,view_indc,create_indc,amend_indc,delete_indc,dependent_detail_name,permission_description,dependent_detail_description,dependent from security_group_permission_dependent_view  with(nolock) ";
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
            else{
                        throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);
                }
        }
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
           // The filter text is appended after 'where 1=1 ', so an empty string counts the whole
           // view, and a non-empty one should begin with a connective such as 'and'.
           return " select count(*) from security_group_permission_dependent_view   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
           return " select count(*) from security_group_permission_dependent_view  with(nolock) where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// This routes limit, start, order column, direction and filter unchanged to the matching
        /// builder.
        /// </summary>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if (ProviderName.Contains("MySql"))
                {
                    return GetSelectTopFromByMySql(limit, start,orderby ,orderbytag, sqlWhere);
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
            // The direction becomes 'asc' unless the trimmed tag is exactly 'desc', so upper-case
            // 'DESC' also becomes 'asc'.
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc" )orderbytag="asc";
            // An order column outside the ten names, such as 'Dependent' in property casing, is
            // replaced by group_name.
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)orderby=DB_GROUP_NAME;
            // This counts the rows before the page. For limit 10 and start 4 the skip is 30, so
            // rows numbered 31 to 40 are returned, and start 1 gives 0.
            var skip= limit * (start - 1);

            // row_number() numbers the filtered view rows in the requested order, and LIMIT takes
            // one page after skip. The window function needs MySQL 8 or later.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION_DEPENDENT_VIEW}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        /// <summary>
        /// This mirrors the MySQL builder, but it caps the page with top over the view read
        /// with(nolock) instead of using LIMIT.
        /// </summary>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc" )orderbytag="asc";
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)orderby=DB_GROUP_NAME;

            // A positive limit gives 'top n'. Zero or less gives an empty string and no cap on the
            // rows.
            string top= (limit>0?$"top {limit}":"");

            // The outer order by num keeps the inner row_number() order. For limit 15 and start 2
            // the query is top 15 with num > 15, so rows 16 to 30 come back.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION_DEPENDENT_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion

        /// <summary>
        /// Copies field values into an instance made by GetInstance with this entity's provider
        /// name.
        /// </summary>
        public SecurityGroupPermissionDependentViewEntity Clone()
        {
            // The copy is built through GetInstance so it keeps the provider name, then filled by
            // CopyFrom with all ten columns.
            SecurityGroupPermissionDependentViewEntity newClassInstance = GetInstance(ProviderName);
            newClassInstance.CopyFrom(this);
            return newClassInstance;
        }
    }

}
