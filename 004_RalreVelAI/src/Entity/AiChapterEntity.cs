/*
 * Maps the ai_chapter table to an entity keyed by AiChapterEntityKey. It holds column-name
 * constants, a copy routine and builders for SQL Server query text. Clone makes a new instance and
 * runs the full CopyFrom on it. The one-argument CopyFrom passes to the two-argument form with
 * system fields included, so every copy goes through one method. The query builders only return
 * strings: callers append their own filter text after a where 1=1 clause and run the SQL
 * elsewhere. GetSelectTopFrom takes its column list and table name from the constants, while
 * GetSelectFrom and GetSelectCountFrom repeat them as literals.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace RalreVel.AI.Entity
{
    /// <summary>
    /// 书籍章节表 
    /// </summary>
    [TypeScript]
    [Table("ai_chapter")]
    public class AiChapterEntity : EntityBase<AiChapterEntityKey>
    {
        #region ***自动生成代码***  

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
        /// 修改人
        /// </summary>		
        public const string UPDATED_BY = "UpdatedBy";

        /// <summary>
        /// 书籍ID
        /// </summary>		
        public const string BOOK_ID = "BookId";

        /// <summary>
        /// 章节唯一标识 	
        /// </summary>		
        public const string CHAPTER_ID = "ChapterId";

        /// <summary>
        /// 章节序号 
        /// </summary>		
        public const string CHAPTER_INDEX = "ChapterIndex";

        /// <summary>
        /// 章节标题（可为空，如篇幅较短或无标题）
        /// </summary>		
        public const string TITLE = "Title";

        /// <summary>
        /// 状态（如：待处理、已校对、有错字、已发布等）
        /// </summary>		
        public const string STATUS = "Status";


        /// <summary>
        /// 数据库表名
        /// </summary>
        public const string DB_NAME_AI_CHAPTER = "ai_chapter";

        /// <summary>
        /// 数据库表全部字段,逗号分隔
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,book_id,chapter_id,chapter_index,title,status";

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
        /// 修改人
        /// </summary>		
        public const string DB_UPDATED_BY = "updated_by";

        /// <summary>
        /// 书籍ID
        /// </summary>		
        public const string DB_BOOK_ID = "book_id";

        /// <summary>
        /// 章节唯一标识 	
        /// </summary>		
        public const string DB_CHAPTER_ID = "chapter_id";

        /// <summary>
        /// 章节序号 
        /// </summary>		
        public const string DB_CHAPTER_INDEX = "chapter_index";

        /// <summary>
        /// 章节标题（可为空，如篇幅较短或无标题）
        /// </summary>		
        public const string DB_TITLE = "title";

        /// <summary>
        /// 状态（如：待处理、已校对、有错字、已发布等）
        /// </summary>		
        public const string DB_STATUS = "status";

        /// <summary>
        /// 构造方法
        /// </summary>
        public AiChapterEntity() { }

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
        /// 书籍ID
        /// </summary>
        [Column("book_id")]
        public string BookId { get; set; }

        /// <summary>
        /// 章节唯一标识 	
        /// </summary>
        [Column("chapter_id")]
        public int ChapterId { get; set; }

        /// <summary>
        /// 章节序号 
        /// </summary>
        [Column("chapter_index")]
        public int ChapterIndex { get; set; }

        /// <summary>
        /// 章节标题（可为空，如篇幅较短或无标题）
        /// </summary>
        [Column("title")]
        public string Title { get; set; }

        /// <summary>
        /// 状态（如：待处理、已校对、有错字、已发布等）
        /// </summary>
        [Column("status")]
        public string Status { get; set; }


        /// <summary>
        /// 获取实例
        /// </summary>
        /// <returns></returns>
        public static AiChapterEntity GetInstance()
        {
            // Returns a new instance with every property at its default: strings null, ints zero,
            // DateTime values DateTime.MinValue.
            return new AiChapterEntity();
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        public virtual void CopyFrom(AiChapterEntity source)
        {
            // Passing true copies the audit columns as well, so this overload gives an exact
            // field-for-field copy.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        /// <param name="includeSystemFields">是否拷贝系统字段</param>
        public virtual void CopyFrom(AiChapterEntity source, bool includeSystemFields)
        {
            // A null source fails with an explicit NullReferenceException before any field is
            // written, so the target is never left half-copied.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The business fields are copied on every call. They include ChapterId and
            // ChapterIndex, so the target takes the source's identifying values too.
            this.BookId = source.BookId;
            this.ChapterId = source.ChapterId;
            this.ChapterIndex = source.ChapterIndex;
            this.Title = source.Title;
            this.Status = source.Status;

            // With false, the target keeps its own created/updated values. This lets a caller take
            // content from one record without overwriting the audit trail of another.
            if (includeSystemFields)
            {
                this.CreatedDatetime = source.CreatedDatetime;
                this.CreatedBy = source.CreatedBy;
                this.UpdatedDatetime = source.UpdatedDatetime;
                this.UpdatedBy = source.UpdatedBy;
            }
        }

        /// <summary>
        /// 获取查询SQL语句
        /// </summary>
        /// <returns></returns>
        public override string GetSelectFrom()
        {
            // The column order here matches DB_NAME_FIELDS, so adding or renaming a column means
            // editing both places. with(nolock) lets the read ignore locks held by other
            // transactions, so it may see uncommitted rows.
            return " select created_datetime,created_by,updated_datetime,updated_by,book_id,chapter_id,chapter_index,title,status from ai_chapter  with(nolock) ";
        }

        /// <summary>
        /// 获取查询记录数SQL语句
        /// </summary>
        /// <param name="sqlWhere">查询条件，不要加where</param>
        /// <returns></returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // The where 1=1 lets sqlWhere be appended as-is when it starts with "and ...". An
            // empty sqlWhere counts every row in the table.
            return " select count(*) from ai_chapter  with(nolock) where 1=1 " + sqlWhere;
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
            // Only the exact value "desc" after trimming keeps descending order. Null, empty,
            // "asc", "DESC" or anything else becomes "asc".
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The name is accepted if it occurs anywhere in the comma-separated field string;
            // otherwise ordering falls back to book_id.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_BOOK_ID;
            // A limit of zero or less drops the top clause. With no top and a row filter of num >
            // 0 or lower, every matching row is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // row_number numbers the filtered rows in sort order, and the outer query skips
            // limit*(start-1) of them. Example: limit 20, start 3 gives num > 40 with top 20,
            // which is rows 41–60. With start 1 the filter is num > 0, the first page.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_AI_CHAPTER}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public AiChapterEntity Clone()
        {
            // The copy goes through CopyFrom(this) with system fields included, so the clone
            // carries the same ChapterId, BookId and audit values as the original.
            AiChapterEntity entity = new AiChapterEntity();
            entity.CopyFrom(this);
            return entity;
        }

        #endregion
    }
}
