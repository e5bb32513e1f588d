/*
 * Maps the security_group_permission_dependent table. Each row holds a group name, a permission
 * name, a dependent detail name and four indicator columns for view, create, amend and delete,
 * plus created and updated audit columns. GetInstance fixes the provider name, and the three
 * overridden query methods route on it to MySQL or SQL Server string builders. These produce a
 * plain select, a count, or one page numbered by row_number(). Paging checks the order column
 * against DB_NAME_FIELDS and the direction against 'desc', then appends the caller's filter text
 * unchanged. CopyFrom and Clone move column values between instances, and copying the audit
 * columns is optional.
 */
using System;
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System.ComponentModel.DataAnnotations.Schema;
namespace RalreVel.Security.Entity
{
    /// <summary>
    /// The key type is supplied as the generic argument of EntityBase, and no property in this
    /// class carries a [Key] attribute.
    /// </summary>
    [TypeScript]
    [Table("security_group_permission_dependent")]
    public  class SecurityGroupPermissionDependentEntity:EntityBase<SecurityGroupPermissionDependentEntityKey>
    {

            /// <summary>
            /// Each string equals the name of a property below, unlike the DB_ constants that
            /// follow, which hold column names.
            /// </summary>
            public  const  string CREATED_DATETIME="CreatedDatetime";
            public  const  string CREATED_BY="CreatedBy";
            public  const  string UPDATED_DATETIME="UpdatedDatetime";
            public  const  string UPDATED_BY="UpdatedBy";
            public  const  string GROUP_NAME="GroupName";
            public  const  string PERMISSION_NAME="PermissionName";
            public  const  string DEPENDENT_DETAIL_NAME="DependentDetailName";
            public  const  string VIEW_INDC="ViewIndc";
            public  const  string CREATE_INDC="CreateIndc";
            public  const  string AMEND_INDC="AmendIndc";
            public  const  string DELETE_INDC="DeleteIndc";

            public  const string DB_NAME_SECURITY_GROUP_PERMISSION_DEPENDENT = "security_group_permission_dependent";
            /// <summary>
            /// Eleven column names in table order. The paged builders splice this into both select
            /// lists and split it on commas to check the order column, while the two literal select
            /// strings below repeat it by hand.
            /// </summary>
            public  const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,group_name,permission_name,dependent_detail_name,view_indc,create_indc,amend_indc,delete_indc";
            public  const string DB_CREATED_DATETIME= "created_datetime";
            public  const string DB_CREATED_BY= "created_by";
            public  const string DB_UPDATED_DATETIME= "updated_datetime";
            public  const string DB_UPDATED_BY= "updated_by";
            public  const string DB_GROUP_NAME= "group_name";
            public  const string DB_PERMISSION_NAME= "permission_name";
            public  const string DB_DEPENDENT_DETAIL_NAME= "dependent_detail_name";
            public  const string DB_VIEW_INDC= "view_indc";
            public  const string DB_CREATE_INDC= "create_indc";
            public  const string DB_AMEND_INDC= "amend_indc";
            public  const string DB_DELETE_INDC= "delete_indc";


		/// <summary>
        /// create instance
        /// </summary>
		public SecurityGroupPermissionDependentEntity()
		{
		}
        #region db fields

                /// <summary>
                /// 数据创建时间
                /// </summary>
                [Column("created_datetime")]
                public System.DateTime CreatedDatetime { get; set; }

                /// <summary>
                /// 创建人
                /// </summary>
                [Column("created_by")]
                public string CreatedBy { get; set; }

                /// <summary>
                /// 数据更新时间
                /// </summary>
                [Column("updated_datetime")]
                public System.DateTime UpdatedDatetime { get; set; }

                /// <summary>
                /// 更新人
                /// </summary>
                [Column("updated_by")]
                public string UpdatedBy { get; set; }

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
                /// 依赖关系明细
                /// </summary>
                [Column("dependent_detail_name")]
                public string DependentDetailName { get; set; }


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

        #endregion

        #region static method

        /// <summary>
        /// static method to create instance
        /// </summary>
		public static SecurityGroupPermissionDependentEntity GetInstance(string providerName)
        {
            // ProviderName is private and assigned only in this initializer, so any instance that
            // calls GetSelectFrom, GetSelectCountFrom or GetSelectTopFrom has to come from here.
            return new SecurityGroupPermissionDependentEntity(){ ProviderName = providerName };
        }
        #endregion

        #region clone & copy
        /// <summary>
        /// copy from 
        /// </summary>
        public virtual void CopyFrom(SecurityGroupPermissionDependentEntity source)
        {
            // This overload always passes true, so the audit columns are copied too.
            CopyFrom(source,true);
        }

        /// <summary>
        /// copy from 
        /// </summary>
        public virtual void CopyFrom(SecurityGroupPermissionDependentEntity source, bool includeSystemFields)
        {
            // The check runs before any assignment, so a null source throws and this instance
            // keeps every value it had.
            if (source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");

            }

            // The columns other than the four audit fields are copied here whatever
            // includeSystemFields is.
            this.GroupName = source.GroupName;
            this.PermissionName = source.PermissionName;
            this.DependentDetailName = source.DependentDetailName;
            this.ViewIndc = source.ViewIndc;
            this.CreateIndc = source.CreateIndc;
            this.AmendIndc = source.AmendIndc;
            this.DeleteIndc = source.DeleteIndc;

            // With false, the four audit values on this instance are left as they were, so copying
            // does not overwrite who created or last updated the row.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }

        }


        #endregion

        #region SQL方言方法
        /// <summary>
        /// All three dispatching methods read this with case-sensitive Contains. CopyFrom does not
        /// copy it, so an instance keeps its own provider after values are copied into it.
        /// </summary>
        private string ProviderName { get; set; }
        /// <summary>
        /// This returns the unfiltered select for the provider. A name containing 'MySql' takes the
        /// MySQL branch even if it also contains 'SqlServer'.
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
           // This is reached when the name holds neither substring, and the exception message
           // includes the name.
           throw new NotSupportedException("不支持的数据库提供程序:" + ProviderName);

        }
        public  string GetSelectFromByMySql()
        {
            return @" select created_datetime,created_by,updated_datetime,updated_by,group_name,permission_name,dependent_detail_name,view_indc,create_indc,amend_indc,delete_indc from security_group_permission_dependent   ";
        }
        public  string GetSelectFromByBySqlServer()
        {
            // The with(nolock) hint lets SQL Server read without shared locks, so the result may
            // include uncommitted changes. The MySQL form has no such hint.
            return @" select created_datetime,created_by,updated_datetime,updated_by,group_name,permission_name,dependent_detail_name,view_indc,create_indc,amend_indc,delete_indc from security_group_permission_dependent  with(nolock) ";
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
           // The caller's filter follows 'where 1=1 ' directly. An empty or null sqlWhere counts
           // every row, and a non-empty one must start with a connective such as 'and' to stay
           // valid SQL.
           return " select count(*) from security_group_permission_dependent   where 1=1 " + sqlWhere;
        }
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
           return " select count(*) from security_group_permission_dependent  with(nolock) where 1=1 " + sqlWhere;
        }
        /// <summary>
        /// limit and start are passed through unchanged. Both builders treat start as a 1-based
        /// page number and limit as the page size.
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
            // 'desc' is kept only on an exact match after trimming, so '', null, 'asc' and 'DESC'
            // all turn into 'asc'.
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc" )orderbytag="asc";
            // For example, 'permission_name' passes, but 'PermissionName' is not in the split list
            // and is replaced by group_name. The match is exact, so callers must pass the
            // snake_case column name.
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)orderby=DB_GROUP_NAME;
            // Rows to skip. For limit 25 and start 2 this is 25, so rows 26 to 50 come back. start
            // 0 gives a negative skip, and rows are returned from the first one.
            var skip= limit * (start - 1);

            // row_number() numbers the filtered rows in the requested order, and LIMIT cuts one
            // page after skip. The window function needs MySQL 8 or later.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION_DEPENDENT}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        /// <summary>
        /// This is the SQL Server variant: the same row_number() numbering over the table read
        /// with(nolock), with top standing in for LIMIT.
        /// </summary>
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc" )orderbytag="asc";
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0)orderby=DB_GROUP_NAME;

            // top is left out when limit is zero or negative. For limit 0 the skip below is also
            // 0, so every filtered row is returned.
            string top= (limit>0?$"top {limit}":"");

            // The outer query orders by num, so the requested order survives. Example: limit 50
            // and start 3 give top 50 with num > 100, which is rows 101 to 150.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_GROUP_PERMISSION_DEPENDENT}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion

        /// <summary>
        /// Copies field values into an instance made by GetInstance with this entity's provider
        /// name.
        /// </summary>
        public SecurityGroupPermissionDependentEntity Clone()
        {
            // The copy shares the provider name and, through the one-argument CopyFrom, all eleven
            // column values including the audit fields.
            SecurityGroupPermissionDependentEntity newClassInstance = GetInstance(ProviderName);
            newClassInstance.CopyFrom(this);
            return newClassInstance;
        }
    }

}
