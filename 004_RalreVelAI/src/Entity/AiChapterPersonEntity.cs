/*
 * Maps the ai_chapter_person table, whose rows tie a sentence, placed by book, chapter, paragraph
 * and sentence index, to a person name and mapping. The key is a database-generated long PersonId.
 * Like the other entity classes, it offers column-name constants, a copy routine with an optional
 * audit-field group, and builders for SQL Server query strings. Clone and the one-argument
 * CopyFrom both end in the two-argument CopyFrom. The SELECT builders leave filtering to
 * caller-supplied text appended after where 1=1. The count builder uses the same filter text, so a
 * count and a page built from one sqlWhere describe the same row set.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace RalreVel.AI.Entity
{
    /// <summary>
    /// 章节人工关系表 
    /// </summary>
    [TypeScript]
    [Table("ai_chapter_person")]
    public class AiChapterPersonEntity : EntityBase<long>
    {
        #region ***自动生成代码***  

        /// <summary>
        /// 对话（如果此句是对话，值填Y）
        /// </summary>		
        public const string DIALOGUE_INDC = "DialogueIndc";

        /// <summary>
        /// 顺序标识
        /// </summary>		
        public const string ORDER_INDEX = "OrderIndex";

        /// <summary>
        /// 人物名称
        /// </summary>		
        public const string PERSON_NAME = "PersonName";

        /// <summary>
        /// 人物映射
        /// </summary>		
        public const string PERSON_MAPPING = "PersonMapping";

        /// <summary>
        /// 修改人
        /// </summary>		
        public const string UPDATED_BY = "UpdatedBy";

        /// <summary>
        /// 人物ID 	
        /// </summary>		
        public const string PERSON_ID = "PersonId";

        /// <summary>
        /// 书籍ID
        /// </summary>		
        public const string BOOK_ID = "BookId";

        /// <summary>
        /// 章节ID
        /// </summary>		
        public const string CHAPTER_ID = "ChapterId";

        /// <summary>
        /// 段序号
        /// </summary>		
        public const string PARAGRAPH_INDEX = "ParagraphIndex";

        /// <summary>
        /// 句子序号
        /// </summary>		
        public const string SENTENCE_INDEX = "SentenceIndex";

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
        public const string DB_NAME_AI_CHAPTER_PERSON = "ai_chapter_person";

        /// <summary>
        /// 数据库表全部字段,逗号分隔
        /// </summary>
        public const string DB_NAME_FIELDS = "dialogue_indc,order_index,person_name,person_mapping,updated_by,person_id,book_id,chapter_id,paragraph_index,sentence_index,created_datetime,created_by,updated_datetime";

        /// <summary>
        /// 对话（如果此句是对话，值填Y）
        /// </summary>		
        public const string DB_DIALOGUE_INDC = "dialogue_indc";

        /// <summary>
        /// 顺序标识
        /// </summary>		
        public const string DB_ORDER_INDEX = "order_index";

        /// <summary>
        /// 人物名称
        /// </summary>		
        public const string DB_PERSON_NAME = "person_name";

        /// <summary>
        /// 人物映射
        /// </summary>		
        public const string DB_PERSON_MAPPING = "person_mapping";

        /// <summary>
        /// 修改人
        /// </summary>		
        public const string DB_UPDATED_BY = "updated_by";

        /// <summary>
        /// 人物ID 	
        /// </summary>		
        public const string DB_PERSON_ID = "person_id";

        /// <summary>
        /// 书籍ID
        /// </summary>		
        public const string DB_BOOK_ID = "book_id";

        /// <summary>
        /// 章节ID
        /// </summary>		
        public const string DB_CHAPTER_ID = "chapter_id";

        /// <summary>
        /// 段序号
        /// </summary>		
        public const string DB_PARAGRAPH_INDEX = "paragraph_index";

        /// <summary>
        /// 句子序号
        /// </summary>		
        public const string DB_SENTENCE_INDEX = "sentence_index";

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
        public AiChapterPersonEntity() { }

        /// <summary>
        /// 对话（如果此句是对话，值填Y）
        /// </summary>
        [Column("dialogue_indc")]
        public string DialogueIndc { get; set; }

        /// <summary>
        /// 顺序标识
        /// </summary>
        [Column("order_index")]
        public int OrderIndex { get; set; }

        /// <summary>
        /// 人物名称
        /// </summary>
        [Column("person_name")]
        public string PersonName { get; set; }

        /// <summary>
        /// 人物映射
        /// </summary>
        [Column("person_mapping")]
        public string PersonMapping { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        [Column("updated_by")]
        public string UpdatedBy { get; set; }

        /// <summary>
        /// 人物ID 	
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("person_id")]
        public long PersonId { get; set; }

        /// <summary>
        /// 书籍ID
        /// </summary>
        [Column("book_id")]
        public string BookId { get; set; }

        /// <summary>
        /// 章节ID
        /// </summary>
        [Column("chapter_id")]
        public int ChapterId { get; set; }

        /// <summary>
        /// 段序号
        /// </summary>
        [Column("paragraph_index")]
        public long ParagraphIndex { get; set; }

        /// <summary>
        /// 句子序号
        /// </summary>
        [Column("sentence_index")]
        public int SentenceIndex { get; set; }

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
        public static AiChapterPersonEntity GetInstance()
        {
            // Returns an empty instance: PersonId, ChapterId and the index fields are zero,
            // strings null, and dates DateTime.MinValue.
            return new AiChapterPersonEntity();
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        public virtual void CopyFrom(AiChapterPersonEntity source)
        {
            // Passing true means this overload copies every mapped property, audit fields
            // included.
            CopyFrom(source, true);
        }

        /// <summary>
        /// 拷贝对象
        /// </summary>
        /// <param name="source">数据源</param>
        /// <param name="includeSystemFields">是否拷贝系统字段</param>
        public virtual void CopyFrom(AiChapterPersonEntity source, bool includeSystemFields)
        {
            // A null source throws before any assignment, so a failed call leaves the target
            // unchanged.
            if (source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // DialogueIndc is copied as the raw string. Whatever marker the source holds,
            // including null, carries over unchanged.
            this.DialogueIndc = source.DialogueIndc;
            this.OrderIndex = source.OrderIndex;
            this.PersonName = source.PersonName;
            this.PersonMapping = source.PersonMapping;
            // PersonId is the identity key, yet it is copied here too. A copy used as a new insert
            // would carry the source's key unless the caller resets it.
            this.PersonId = source.PersonId;
            this.BookId = source.BookId;
            this.ChapterId = source.ChapterId;
            // ParagraphIndex is a long while SentenceIndex and ChapterId are int, so a change to
            // one of these columns' database types must also change its property type.
            this.ParagraphIndex = source.ParagraphIndex;
            this.SentenceIndex = source.SentenceIndex;

            // With false, UpdatedBy is left alone along with the created and updated dates and
            // creator. In this class UpdatedBy sits in the audit group even though it is declared
            // among the business fields.
            if (includeSystemFields)
            {
                // These four lines are the only ones the flag controls. Every other mapped
                // property was set unconditionally above.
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
            // The column order matches DB_NAME_FIELDS, which GetSelectTopFrom uses. A schema
            // change needs both strings updated in step. with(nolock) allows reads of uncommitted
            // data.
            return " select dialogue_indc,order_index,person_name,person_mapping,updated_by,person_id,book_id,chapter_id,paragraph_index,sentence_index,created_datetime,created_by,updated_datetime from ai_chapter_person  with(nolock) ";
        }

        /// <summary>
        /// 获取查询记录数SQL语句
        /// </summary>
        /// <param name="sqlWhere">查询条件，不要加where</param>
        /// <returns></returns>
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // An empty sqlWhere counts the whole table. A non-empty one must start with a
            // connective such as "and" to follow 1=1 correctly.
            return " select count(*) from ai_chapter_person  with(nolock) where 1=1 " + sqlWhere;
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
            // Any value whose trimmed form is not exactly lowercase "desc" becomes "asc", so null
            // and mixed-case input give ascending order.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc") orderbytag = "asc";
            // The default sort key here is person_id, the identity column, which gives a stable
            // order when the caller names no known column.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby)) orderby = DB_PERSON_ID;
            // With a positive limit, top caps the page size. With zero or a negative limit, every
            // row past the offset is returned.
            string top = limit > 0 ? $"top {limit}" : "";
            // The offset is limit*(start-1) rows. Example: limit 50, start 2 gives num > 50, top
            // 50, which is rows 51–100. start 0 with limit 50 gives num > -50, which still yields
            // the first 50 rows.
            return $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_AI_CHAPTER_PERSON}  with(nolock) where 1=1 {sqlWhere} ) a where num> {limit * (start - 1)} order by num";
        }

        /// <summary>
        /// 复制对象
        /// </summary>
        /// <returns></returns>
        public AiChapterPersonEntity Clone()
        {
            // The clone is filled through the full CopyFrom, so it holds the same PersonId as the
            // original.
            AiChapterPersonEntity entity = new AiChapterPersonEntity();
            entity.CopyFrom(this);
            return entity;
        }

        #endregion
    }
}
