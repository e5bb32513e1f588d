/*
 * Maps one row of family_tree_children_map, which ties a person id, a children id and a spouse id
 * within a tree id, with a relation type, remark and integer sort order, and builds SQL text for
 * reading that table. As in the other entities, GetInstance stores a provider name that the three
 * SQL methods test: a name containing "MySql" selects the MySql builder, otherwise "SqlServer"
 * selects the with(nolock) builder, and any other name throws NotSupportedException. CopyFrom and
 * Clone duplicate field values, and the created/updated fields are copied only on request.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Authorization;

namespace RalreVel.Master.Entity
{
    /// <summary>
    /// 家族谱系关系表
    /// 说    明：实体类
    /// </summary>
    [TypeScript()]
    [Table("family_tree_children_map")]
    public class FamilyTreeChildrenMapEntity: EntityBase<FamilyTreeChildrenMapEntityKey>
    {
        #region 成员变量
        /// <summary>
        /// Each property-name constant equals the C# property name it stands for, for example
        /// "ChildrenId" for ChildrenId.
        /// </summary>
        public const string CHILDREN_ID = "ChildrenId";
        public const string CREATED_BY = "CreatedBy";
        public const string CREATED_DATETIME = "CreatedDatetime";
        public const string ORDERBY = "Orderby";
        public const string PERSON_ID = "PersonId";
        public const string RELATION_TYPE = "RelationType";
        public const string REMARK = "Remark";
        public const string SPOUSE_ID = "SpouseId";
        public const string TREE_ID = "TreeId";
        public const string UPDATED_BY = "UpdatedBy";
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// 数据库的表或视图的名称
        /// </summary>
        public const string DB_NAME_FAMILY_TREE_CHILDREN_MAP = "family_tree_children_map";
        /// <summary>
        /// 数据库的字段名列表
        /// </summary>
        public const string DB_NAME_FIELDS = "children_id,created_by,created_datetime,orderby,person_id,relation_type,remark,spouse_id,tree_id,updated_by,updated_datetime";
        /// <summary>
        /// Each column constant equals the [Column] name of the matching property and one
        /// comma-separated entry of DB_NAME_FIELDS; the paging builders accept a sort column only
        /// if it matches one of those entries.
        /// </summary>
        public const string DB_CHILDREN_ID = "children_id";
        public const string DB_CREATED_BY = "created_by";
        public const string DB_CREATED_DATETIME = "created_datetime";
        public const string DB_ORDERBY = "orderby";
        public const string DB_PERSON_ID = "person_id";
        public const string DB_RELATION_TYPE = "relation_type";
        public const string DB_REMARK = "remark";
        public const string DB_SPOUSE_ID = "spouse_id";
        public const string DB_TREE_ID = "tree_id";
        public const string DB_UPDATED_BY = "updated_by";
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        #endregion

        #region 属性成员
        [Column("children_id")]
        public string ChildrenId {get; set;}
        [Column("created_by")]
        public string CreatedBy {get; set;}
        [Column("created_datetime")]
        public DateTime CreatedDatetime {get; set;}
        /// <summary>
        /// An int, so it is 0 on a new instance, unlike the string columns, which start as null.
        /// </summary>
        [Column("orderby")]
        public int Orderby {get; set;}
        [Column("person_id")]
        public string PersonId {get; set;}
        [Column("relation_type")]
        public string RelationType {get; set;}
        [Column("remark")]
        public string Remark {get; set;}
        [Column("spouse_id")]
        public string SpouseId {get; set;}
        [Column("tree_id")]
        public string TreeId {get; set;}
        [Column("updated_by")]
        public string UpdatedBy {get; set;}
        [Column("updated_datetime")]
        public DateTime UpdatedDatetime {get; set;}

        /// <summary>
        /// Set only by GetInstance or Clone; left null by the parameterless constructor, and on
        /// such an instance the SQL methods throw NullReferenceException at the Contains call.
        /// </summary>
        private string ProviderName{get;set;}
        #endregion

        #region 对象实例
        /// <summary>
        /// 创建默认实例
        /// </summary>
        public FamilyTreeChildrenMapEntity()
        {
        }
        /// <summary>
        /// 创建指定数据库实例
        /// </summary>
        /// <var name="providerName">指定数据库类型。通过DatabaseProvider.GetProviderName()获取。</param>
        public static FamilyTreeChildrenMapEntity GetInstance(string providerName)
        {
            // This is the only assignment of the provider name, so it is the way to get an
            // instance that can build SQL.
            return new FamilyTreeChildrenMapEntity(){ProviderName = providerName};
        }

        /// <summary>
        /// 复制参数指定实例的内容拷贝到当前实例中。
        /// </summary>
        /// <var name="source">源实例，从此实例中复制内容到当前实例中。</param>
        public virtual void CopyFrom(FamilyTreeChildrenMapEntity source)
        {
            // The one-argument form always copies the system fields.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 复制参数指定实例的内容拷贝到当前实例中。
        /// </summary>
        /// <var name="source">源实例，从此实例中复制内容到当前实例中。</param>
        /// <var name="includeSystemFields">是否包含系统字段</param>
        public virtual void CopyFrom(FamilyTreeChildrenMapEntity source, bool includeSystemFields)
        {
            // A null source throws before any field is written, so this instance is left
            // unchanged.
            if(source == null)
            {
                throw new System.NullReferenceException("Source entity is null.");
            }
            // The three id columns, sort order, relation type, remark and tree id are always
            // copied, so the target describes the same link as the source.
            this.ChildrenId = source.ChildrenId;
            this.Orderby = source.Orderby;
            this.PersonId = source.PersonId;
            this.RelationType = source.RelationType;
            this.Remark = source.Remark;
            this.SpouseId = source.SpouseId;
            this.TreeId = source.TreeId;

            // When false, the target keeps its own CreatedBy, CreatedDatetime, UpdatedBy and
            // UpdatedDatetime.
            if(includeSystemFields)
            {
                this.CreatedBy = source.CreatedBy;
                this.CreatedDatetime = source.CreatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
            }
        }
        #endregion

        #region 数据库SQL
        /// <summary>
        /// 查询数据的基础Sql语句
        /// </summary>
        public override string GetSelectFrom()
        {
            // This is an ordinal, case-sensitive substring test with MySql checked first, so a
            // name containing "mysql" in lowercase matches neither branch and throws.
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectFromByMySql();
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectFromByBySqlServer();
            }
            else {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectFromByMySql()
        {
            // Lists the eleven columns in DB_NAME_FIELDS order, with no WHERE clause.
            return " select children_id,created_by,created_datetime,orderby,person_id,relation_type,remark,spouse_id,tree_id,updated_by,updated_datetime from family_tree_children_map   ";
        }
        
        public string GetSelectFromByBySqlServer()
        {
            // Same as the MySql text with the with(nolock) hint, so reads take no shared locks and
            // may see uncommitted rows.
            return " select children_id,created_by,created_datetime,orderby,person_id,relation_type,remark,spouse_id,tree_id,updated_by,updated_datetime from family_tree_children_map  with(nolock) ";
        }

        /// <summary>
        /// 查询符合条件的记录总数
        /// </summary>
        /// <var name="sqlWhere">条件</param>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectCountFromByMySql(sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectCountFromBySqlServer(sqlWhere);
            }
            else {
                 throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectCountFromByMySql(string sqlWhere)
        {
            // sqlWhere follows "where 1=1" verbatim and must start with a connective such as
            // "and"; empty or null counts all rows.
            return " select count(*) from family_tree_children_map   where 1=1 " + sqlWhere;
        }
        
        public string GetSelectCountFromBySqlServer(string sqlWhere)
        {
            return " select count(*) from family_tree_children_map  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// 查询前N条数据
        /// </summary>
        /// <var name="limit">查询结果的记录数</param>
        /// <var name="start">查询结果的起始位置编号，数值起始为1</param>
        /// <var name="orderby">排序的字段名，如Code。</param>
        /// <var name="orderbytag">排序方式，asc表示升序，desc表示降序。</param>
        /// <var name="sqlWhere">条件</param>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(ProviderName.Contains("MySql"))
            {
                return GetSelectTopFromByMySql(limit, start, orderby, orderbytag, sqlWhere);
            }
            else if(ProviderName.Contains("SqlServer"))
            {
                return GetSelectTopFromBySqlServer(limit, start, orderby, orderbytag, sqlWhere);
            }
            else {
                throw new System.NotSupportedException("不支持的数据库提供程序:" + ProviderName);
            }
        }
        
        public string GetSelectTopFromByMySql(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only a trimmed, lowercase "desc" sorts descending; anything else, including null,
            // becomes "asc".
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // A sort column that is not exactly one DB_NAME_FIELDS entry, such as "ChildrenId",
            // falls back to children_id.
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_CHILDREN_ID;
            // 1-based page. With limit 10 and start 1, skip is 0, and the first ten numbered rows
            // are kept.
            int skip = limit * (start - 1);
            // Rows are numbered after sqlWhere filters them; "num> skip" drops earlier pages and
            // LIMIT keeps one page, so LIMIT 0 yields nothing.
            return $" select {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_CHILDREN_MAP}   where 1=1 {sqlWhere} ) a where num> {skip} order by num LIMIT {limit} ";
        }
        
        public string GetSelectTopFromBySqlServer(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            if(string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            if(string.IsNullOrEmpty(orderby) || Array.IndexOf(DB_NAME_FIELDS.Split(','), orderby) < 0) orderby = DB_CHILDREN_ID;
            // For limit 0 or below there is no TOP; with limit 0 the bound below is "num> 0", so
            // all filtered rows are returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // With limit 10 and start 2 the bound is "num> 10" and top 10 keeps row numbers 11 to
            // 20, in the chosen order through "order by num".
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_FAMILY_TREE_CHILDREN_MAP}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 获取当前实体的深表副本。
        /// </summary>
        public FamilyTreeChildrenMapEntity Clone()
        {
            // The copy gets the same provider name, so its SQL methods take the same branch.
            FamilyTreeChildrenMapEntity entity = GetInstance(ProviderName);
            // Copies every column, including the system fields.
            entity.CopyFrom(this);
            return entity;
        }
        #endregion
    }
}
