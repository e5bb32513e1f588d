using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace RalreVel.AI.Entity
{
    /// <summary>
    /// 书籍元数据表 
    /// </summary>
    [TypeScript]
    [Table("ai_book")]
    public class AiBookEntity : EntityBase<string>
    {
        #region ***自动生成代码***  

        /// <summary>
        /// AbpUser表主键关联
        /// </summary>		
        public const string FILE_ID = "FileId";

        /// <summary>
        /// 书籍状态（0-待拆分；1-拆分中；2-拆分完成；3-拆分异常；）
        /// </summary>		
        public const string STATUS = "Status";

        /// <summary>
        /// 修改人
        /// </summary>		
        public const string UPDATED_BY = "UpdatedBy";

        /// <summary>
        /// 书籍ID() 	
        /// </summary>		
        public const string BOOK_ID = "BookId";

        /// <summary>
        /// 书籍标题
        /// </summary>		
        public const string TITLE = "Title";

        /// <summary>
        /// 作者
        /// </summary>		
        public const string AUTHOR = "Author";

        /// <summary>
        /// 简介
        /// </summary>		
        public const string DESCRIPTION = "Description";

        /// <summary>
        /// 书籍类型
        /// </summary>		
        public const string BOOK_TYPE = "BookType";

        /// <summary>
        /// 创建时间
        /// </summary>		
        public const string CREATED_DATETIME = "CreatedDatetime";

        /// <summary>
        /// 创建人
        /// </summary>		
        public const string CREATED_BY = "CreatedBy";

        /// <summary>
        /// 修改时间
        /// </summary>		
        public const string UPDATED_DATETIME = "UpdatedDatetime";


        /// <summary>
        /// 数据库表名
        /// </summary>
        public const string DB_NAME_AI_BOOK = "ai_book";

        /// <summary>
        /// 数据库表全部字段,逗号分隔
        /// </summary>
        public const string DB_NAME_FIELDS = "file_id,status,updated_by,book_id,title,author,description,book_type,created_datetime,created_by,updated_datetime";

        /// <summary>
        /// AbpUser表主键关联
        /// </summary>		
        public const string DB_FILE_ID = "file_id";

        /// <summary>
        /// 书籍状态（0-待拆分；1-拆分中；2-拆分完成；3-拆分异常；）
        /// </summary>		
        public const string DB_STATUS = "status";

        /// <summary>
        /// 修改人
        /// </summary>		
        public const string DB_UPDATED_BY = "updated_by";

        /// <summary>
        /// 书籍ID() 	
        /// </summary>		
        public const string DB_BOOK_ID = "book_id";

        /// <summary>
        /// 书籍标题
        /// </summary>		
        public const string DB_TITLE = "title";

        /// <summary>
        /// 作者
        /// </summary>		
        public const string DB_AUTHOR = "author";

        /// <summary>
        /// 简介
        /// </summary>		
        public const string DB_DESCRIPTION = "description";

        /// <summary>
        /// 书籍类型
        /// </summary>		
        public const string DB_BOOK_TYPE = "book_type";

        /// <summary>
        /// 创建时间
        /// </summary>		
        public const string DB_CREATED_DATETIME = "created_datetime";

        /// <summary>
        /// 创建人
        /// </summary>		
        public const string DB_CREATED_BY = "created_by";

        /// <summary>
        /// 修改时间
        /// </summary>		
        public const string DB_UPDATED_DATETIME = "updated_datetime";

        /// <summary>
        /// 构造方法
        /// </summary>
        public AiBookEntity() { }

        /// <summary>
        /// AbpUser表主键关联
        /// </summary>
        [Column("file_id")]
        public int FileId { get; set; }

        /// <summary>
        /// 书籍状态（0-待拆分；1-拆分中；2-拆分完成；3-拆分异常；）
        /// </summary>
        [Column("status")]
        public string Status { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy { get; set; }

        /// <summary>
        /// 书籍ID() 	
        /// </summary>
        [Key]
        [Column("book_id")]
        public string BookId { get; set; }

        /// <summary>
        /// 书籍标题
        /// </summary>
        [Column("title")]
        public string Title { get; set; }

        /// <summary>
        /// 作者
        /// </summary>
        [Column("author")]
        public string Author { get; set; }

        /// <summary>
        /// 简介
        /// </summary>
        [Column("description")]
        public string Description { get; set; }

        /// <summary>
        /// 书籍类型
        /// </summary>
        [Column("book_type")]
        public string BookType { get; set; }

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
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static AiBookEntity GetInstance()
        {
            return new AiBookEntity();
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        public virtual void CopyFrom(AiBookEntity source)
        {
            // The one-argument overload always copies the audit fields as well.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        /// <param name="includeSystemFields">是否拷贝系统字段</param>
        public virtual void CopyFrom(AiBookEntity source, bool includeSystemFields)
        {
            // A null source throws before any field is written, so this instance is left
            // unchanged.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The key BookId and all business fields are always copied, whatever
            // includeSystemFields says.
            this.FileId = source.FileId;
            this.Status = source.Status;
            this.BookId = source.BookId;
            this.Title = source.Title;
            this.Author = source.Author;
            this.Description = source.Description;
            this.BookType = source.BookType;

            // When false, UpdatedBy, CreatedBy and both timestamps keep this instance's own
            // values. Here UpdatedBy counts as a system field.
            if (includeSystemFields)
            {
                this.UpdatedBy = source.UpdatedBy;
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
            }
        }

        /// <summary>
        /// 获取查询SQL语句
        /// </summary>
        /// <returns></returns>
        public override string GetSelectFrom()
        {
            // The column list matches DB_NAME_FIELDS in the same order. with(nolock) is a SQL
            // Server hint: the read takes no shared locks and can return uncommitted rows.
            return " select file_id,status,updated_by,book_id,title,author,description,book_type,created_datetime,created_by,updated_datetime from ai_book  with(nolock) ";
        }

        /// <summary>
        /// 获取查询记录数SQL语句
        /// </summary>
        /// <param name="sqlWhere">查询条件，不要加where</param>
        /// <returns></returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // where 1=1 lets sqlWhere be empty or begin with "and ..."; the text is appended
            // exactly as given.
            return " select count(*) from ai_book  with(nolock) where 1=1 " + sqlWhere;
        }

        /// <summary>
        /// 获取查询前几条记录SQL语句
        /// </summary>
        /// <param name="limit">要查前几条记录数</param>
        /// <param name="start">页面索引</param>
        /// <param name="orderby">排序字段名，操作时字段名用小写</param>
        /// <param name="orderbytag">排序，asc-升序，desc-降序</param>
        /// <param name="sqlWhere">查询条件，不要加where</param>
        /// <returns></returns>
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only a lowercase "desc" after trimming sorts descending. Null, empty, "DESC" or any
            // other text becomes asc.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // orderby falls back to book_id when it is empty or is not found within
            // DB_NAME_FIELDS.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_BOOK_ID;
            // A limit of 0 or less drops the top clause, so no row cap applies.
            string top = limit > 0 ? $"top {limit}" : "";
            // start is 1-based, and rows numbered above limit*(start-1) are kept. For example,
            // limit 20 and start 3 give rows 41-60. With limit 0 the offset is 0 and every row
            // comes back.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_AI_BOOK}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public AiBookEntity Clone()
        {
            // Clone goes through the one-argument CopyFrom, so system fields are copied too.
            AiBookEntity entity = new AiBookEntity();
            entity.CopyFrom(this);
            return entity;
        }

        #endregion
    }
}
