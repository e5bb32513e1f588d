/*
 * Maps rows of the security_table_description_view view to objects. The view's columns are named
 * for each field's table, name, type, length, scale, nullability, default, key, identity and
 * description. The class also builds SELECT, COUNT and paged SELECT text for the view. It keeps no
 * provider name, and each of its three query methods returns one fixed form; the paged form uses
 * the top keyword. DB_NAME_FIELDS lists all seventeen columns, is shared by the three queries and
 * screens the sort column, which defaults to table_name. CopyFrom copies every column, and Clone
 * fills a fresh instance through it.
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace RalreVel.Security.Entity
{
    /// <summary>
    /// 实体类 SecurityTableDescriptionViewEntity 。
    /// </summary>
    [Core.Authorization.TypeScript]
    [Table("security_table_description_view")]
    public class SecurityTableDescriptionViewEntity : ViewEntityBase
    {
        /// <summary>
        /// Needs no setup: with no provider name to store, instances from this constructor can
        /// build queries directly.
        /// </summary>
        public SecurityTableDescriptionViewEntity()
        {

        }

        #region property

        /// <summary>
        /// Property-name constants: each value equals the name of the matching C# property, unlike
        /// the DB_ constants further down that hold column names.
        /// </summary>
        public const string TABLE_NAME = "TableName";
        public const string FIELD_NAME = "FieldName";
        public const string TYPE_NAME = "TypeName";
        public const string TYPE_OF_NAME = "TypeOfName";
        public const string MAX_LENGTH = "MaxLength";
        public const string SCALE = "Scale";
        public const string IS_NULL_ABLE = "IsNullAble";
        public const string FIELD_DEFAULT_VALUE = "FieldDefaultValue";
        public const string XTYPE = "Xtype";
        public const string FIND_BY = "FindBy";
        public const string OPERATION = "Operation";
        public const string PK = "Pk";
        public const string PK_NAME = "PkName";
        public const string IS_IDENTITY = "IsIdentity";
        public const string COLID = "Colid";
        public const string DESCRIPTION = "Description";
        public const string DESCRIPTION_ID = "DescriptionId";
        /// <summary>
        /// [Column] ties each property to its view column; the query text is built from
        /// DB_NAME_FIELDS instead, so both must be changed together.
        /// </summary>
        [Column("table_name")]
        public string TableName { get; set; }
        [Column("field_name")]
        public string FieldName { get; set; }
        [Column("type_name")]
        public string TypeName { get; set; }
        [Column("type_of_name")]
        public string TypeOfName { get; set; }
        [Column("max_length")]
        public int MaxLength { get; set; }
        [Column("scale")]
        public int Scale { get; set; }
        [Column("is_null_able")]
        public string IsNullAble { get; set; }
        [Column("field_default_value")]
        public string FieldDefaultValue { get; set; }
        [Column("xtype")]
        public string Xtype { get; set; }
        [Column("find_by")]
        public int FindBy { get; set; }
        [Column("operation")]
        public int Operation { get; set; }
        [Column("pk")]
        public int Pk { get; set; }
        [Column("pk_name")]
        public string PkName { get; set; }
        [Column("is_identity")]
        public int IsIdentity { get; set; }
        [Column("colid")]
        public int Colid { get; set; }
        [Column("description")]
        public string Description { get; set; }
        [Column("description_id")]
        public int DescriptionId { get; set; }

        #endregion

        #region method

        /// <summary>
        /// 实例一个实体。
        /// </summary>
        public static SecurityTableDescriptionViewEntity GetInstance()
        {
            // Takes no provider argument and returns an instance equivalent to one from the public
            // constructor.
            return new SecurityTableDescriptionViewEntity()
            {
            };
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityTableDescriptionViewEntity source)
        {
            // Delegates with includeSystemFields true.
            this.CopyFrom(source, true);
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        public virtual void CopyFrom(SecurityTableDescriptionViewEntity source, bool includeSystemFields)
        {
            // A null source throws before any assignment, leaving the target unchanged.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }
            // Copies all seventeen columns, ints by value and strings by reference.
            this.TableName = source.TableName;
            this.FieldName = source.FieldName;
            this.TypeName = source.TypeName;
            this.TypeOfName = source.TypeOfName;
            this.MaxLength = source.MaxLength;
            this.Scale = source.Scale;
            this.IsNullAble = source.IsNullAble;
            this.FieldDefaultValue = source.FieldDefaultValue;
            this.Xtype = source.Xtype;
            this.FindBy = source.FindBy;
            this.Operation = source.Operation;
            this.Pk = source.Pk;
            this.PkName = source.PkName;
            this.IsIdentity = source.IsIdentity;
            this.Colid = source.Colid;
            this.Description = source.Description;
            this.DescriptionId = source.DescriptionId;
            if (includeSystemFields)
            {
            }
        }

        /// <summary>
        /// 获取要执行的sql语句。
        /// </summary>
        /// <returns>string。</returns>
        public override string GetSelectFrom()
        {
            // Fixed select head with no provider branch and no lock hint.
            string sqlSelect = " select " + DB_NAME_FIELDS + " from security_table_description_view   ";
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的总件数 sql 语句。
        /// </summary>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // where 1=1 lets sqlWhere be empty or begin with a connective, such as " and pk = 1".
            string sqlSelect = " select count(*) from security_table_description_view   where 1=1 " + sqlWhere;
            return sqlSelect;
        }

        /// <summary>
        /// 根据条件获取要执行的带分页 sql 语句。
        /// </summary>
        /// <param name="limit">最大件数处理,可以为0。</param>
        /// <param name="start">起始页面，从1开始,不可为0。</param>
        /// <param name="orderby">需以order by 形式组装，可以为空</param>
        /// <param name="orderbytag">ENUM客户端自定义排序，asc or desc</param>
        /// <param name="sqlWhere">用户设定条件。</param>
        /// <returns>string。</returns>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only a value that trims to desc keeps descending order; anything else, including
            // DESC or null, becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // Sorting falls back to table_name when orderby is empty or not found as text inside
            // DB_NAME_FIELDS.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_TABLE_NAME;
            // top appears only for a positive limit; limit 0 returns every filtered row.
            string top = limit > 0 ? $"top {limit}" : "";
            // Rows are numbered in derived table a, and the outer query keeps num above limit *
            // (start - 1): limit 50 and start 2 skip 50 and return rows 51 to 100, with num left
            // out of the columns.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_SECURITY_TABLE_DESCRIPTION_VIEW}   where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制出一个实体。
        /// </summary>
        /// <returns>SecurityTableDescriptionViewEntity。</returns>
        public SecurityTableDescriptionViewEntity Clone()
        {
            // Built with the constructor since there is no provider name to carry over.
            SecurityTableDescriptionViewEntity x = new SecurityTableDescriptionViewEntity();
            // Goes through the true overload, so every column reaches the clone.
            x.CopyFrom(this);
            return x;
        }

        /// <summary>
        /// 数据表名。
        /// </summary>
        public const string DB_NAME_SECURITY_TABLE_DESCRIPTION_VIEW = "security_table_description_view";

        /// <summary>
        /// 数据表所有字段
        /// </summary>
        public const string DB_NAME_FIELDS = "table_name,field_name,type_name,type_of_name,max_length,scale,is_null_able,field_default_value,xtype,find_by,operation,pk,pk_name,is_identity,colid,description,description_id";

        /// <summary>
        /// Column-name constants; each matches a [Column] attribute above and an entry in
        /// DB_NAME_FIELDS.
        /// </summary>
        public const string DB_TABLE_NAME = "table_name";

        public const string DB_FIELD_NAME = "field_name";

        public const string DB_TYPE_NAME = "type_name";

        public const string DB_TYPE_OF_NAME = "type_of_name";

        public const string DB_MAX_LENGTH = "max_length";

        public const string DB_SCALE = "scale";

        public const string DB_IS_NULL_ABLE = "is_null_able";

        public const string DB_FIELD_DEFAULT_VALUE = "field_default_value";

        public const string DB_XTYPE = "xtype";

        public const string DB_FIND_BY = "find_by";

        public const string DB_OPERATION = "operation";

        public const string DB_PK = "pk";

        public const string DB_PK_NAME = "pk_name";

        public const string DB_IS_IDENTITY = "is_identity";

        public const string DB_COLID = "colid";

        public const string DB_DESCRIPTION = "description";

        public const string DB_DESCRIPTION_ID = "description_id";


        #endregion
    }
}
