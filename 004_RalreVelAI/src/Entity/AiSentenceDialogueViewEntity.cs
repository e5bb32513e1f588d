/*
 * Maps rows of the ai_sentence_dialogue_view view onto a flat set of properties and builds the SQL
 * Server text used to read them. Each property is bound to a view column by its Column attribute.
 * Two sets of string constants repeat those names, once as C# property names and once as column
 * names, for code that refers to fields by name. The three ViewEntityBase overrides return whole
 * statements: a plain select, a count, and a paged select built around a row_number subquery, the
 * last two appending a caller-supplied filter after a fixed "where 1=1". CopyFrom assigns all
 * fifteen properties from another instance, with the four audit fields optional, and Clone relies
 * on it.
 */
using RalreVel.Core.Authorization;
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Linq.Expressions;

namespace RalreVel.AI.Entity
{
    /// <summary>
    /// Table:ai_sentence_dialogue_view
    /// </summary>
    [Table("ai_sentence_dialogue_view")]
    [TypeScript]
    public class AiSentenceDialogueViewEntity : ViewEntityBase
    {

        #region Model
        /// <summary>
        /// Leaves every property at its type default: zero for the ids and SentenceIndex,
        /// default(DateTime) for both timestamps and null for each string, so nothing holds a real
        /// value until a reader or caller assigns it.
        /// </summary>
        public AiSentenceDialogueViewEntity()
        {
        }
        #endregion



        #region properties

        /// <summary>
        /// field:created_datetime
        /// </summary>
        [Column("created_datetime")]
        public System.DateTime CreatedDatetime
        {
            // One of four audit properties, with CreatedBy, UpdatedDatetime and UpdatedBy, that
            // CopyFrom leaves untouched when includeSystemFields is false.
            get;
            set;
        }
        /// <summary>
        /// field:created_by
        /// </summary>
        [Column("created_by")]
        public String CreatedBy
        {
            get;
            set;
        }
        /// <summary>
        /// field:updated_datetime
        /// </summary>
        [Column("updated_datetime")]
        public System.DateTime UpdatedDatetime
        {
            get;
            set;
        }
        /// <summary>
        /// field:updated_by
        /// </summary>
        [Column("updated_by")]
        public String UpdatedBy
        {
            get;
            set;
        }
        /// <summary>
        /// field:sentence_id
        /// </summary>
        [Column("sentence_id")]
        public Int64 SentenceId
        {
            // Int64 here while ChapterId and SentenceIndex are Int32, so a value read from this
            // property needs a range check before it is stored in an int.
            get;
            set;
        }
        /// <summary>
        /// field:chapter_id
        /// </summary>
        [Column("chapter_id")]
        public Int32 ChapterId
        {
            get;
            set;
        }
        /// <summary>
        /// field:content
        /// </summary>
        [Column("content")]
        public String Content
        {
            get;
            set;
        }
        /// <summary>
        /// field:status
        /// </summary>
        [Column("status")]
        public String Status
        {
            get;
            set;
        }
        /// <summary>
        /// field:book_id
        /// </summary>
        [Column("book_id")]
        public String BookId
        {
            get;
            set;
        }
        /// <summary>
        /// field:paragraph_id
        /// </summary>
        [Column("paragraph_id")]
        public Int64 ParagraphId
        {
            get;
            set;
        }
        /// <summary>
        /// field:sentence_index
        /// </summary>
        [Column("sentence_index")]
        public Int32 SentenceIndex
        {
            get;
            set;
        }
        /// <summary>
        /// field:dialogue_indc
        /// </summary>
        [Column("dialogue_indc")]
        public String DialogueIndc
        {
            get;
            set;
        }
        /// <summary>
        /// field:person_name
        /// </summary>
        [Column("person_name")]
        public String PersonName
        {
            get;
            set;
        }
        /// <summary>
        /// field:gender
        /// </summary>
        [Column("gender")]
        public String Gender
        {
            get;
            set;
        }
        /// <summary>
        /// field:sentiment
        /// </summary>
        [Column("sentiment")]
        public String Sentiment
        {
            get;
            set;
        }
        #endregion


        #region Method

        /// <summary>
        /// get new entity
        /// </summary>
        public static AiSentenceDialogueViewEntity GetInstance()
        {
            // Returns a new object on every call, the same as calling the public constructor; no
            // instance is cached or shared between callers.
            return new AiSentenceDialogueViewEntity();
        }

        /// <summary>
        /// copy value
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyFrom(AiSentenceDialogueViewEntity source)
        {
            // Forwards with includeSystemFields set to true, so a plain CopyFrom also overwrites
            // this object's created and updated stamps with the source's.
            CopyFrom(source, true);
        }

        /// <summary>
        /// copy value
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyFrom(AiSentenceDialogueViewEntity source, Boolean includeSystemFields)
        {

            // Casting to Object forces a reference comparison and bypasses any == overload on
            // entity types; a null source throws before any assignment, so this instance is left
            // exactly as it was.
            if ((Object)source == null)
            {
                throw new NullReferenceException("Source entity is null.");
            }

            // The eleven non-audit properties are assigned unconditionally, SentenceId included,
            // so afterwards this object describes the same sentence as the source.
            SentenceId = source.SentenceId;
            ChapterId = source.ChapterId;
            Content = source.Content;
            Status = source.Status;
            BookId = source.BookId;
            ParagraphId = source.ParagraphId;
            SentenceIndex = source.SentenceIndex;
            DialogueIndc = source.DialogueIndc;
            PersonName = source.PersonName;
            Gender = source.Gender;
            Sentiment = source.Sentiment;
            // With false, the created and updated values already on this object survive; for
            // example, copying fresh content into an object read earlier keeps that object's own
            // audit stamps.
            if (includeSystemFields)
            {
                CreatedDatetime = source.CreatedDatetime;
                CreatedBy = source.CreatedBy;
                UpdatedDatetime = source.UpdatedDatetime;
                UpdatedBy = source.UpdatedBy;
            }

        }

        /// <summary>
        /// property:CreatedDatetime
        /// </summary>
        public const string CREATED_DATETIME = "CreatedDatetime";
        /// <summary>
        /// property:CreatedBy
        /// </summary>
        public const string CREATED_BY = "CreatedBy";
        /// <summary>
        /// property:UpdatedDatetime
        /// </summary>
        public const string UPDATED_DATETIME = "UpdatedDatetime";
        /// <summary>
        /// property:UpdatedBy
        /// </summary>
        public const string UPDATED_BY = "UpdatedBy";
        /// <summary>
        /// property:SentenceId
        /// </summary>
        public const string SENTENCE_ID = "SentenceId";
        /// <summary>
        /// property:ChapterId
        /// </summary>
        public const string CHAPTER_ID = "ChapterId";
        /// <summary>
        /// property:Content
        /// </summary>
        public const string CONTENT = "Content";
        /// <summary>
        /// property:Status
        /// </summary>
        public const string STATUS = "Status";
        /// <summary>
        /// property:BookId
        /// </summary>
        public const string BOOK_ID = "BookId";
        /// <summary>
        /// property:ParagraphId
        /// </summary>
        public const string PARAGRAPH_ID = "ParagraphId";
        /// <summary>
        /// property:SentenceIndex
        /// </summary>
        public const string SENTENCE_INDEX = "SentenceIndex";
        /// <summary>
        /// property:DialogueIndc
        /// </summary>
        public const string DIALOGUE_INDC = "DialogueIndc";
        /// <summary>
        /// property:PersonName
        /// </summary>
        public const string PERSON_NAME = "PersonName";
        /// <summary>
        /// property:Gender
        /// </summary>
        public const string GENDER = "Gender";
        /// <summary>
        /// property:Sentiment
        /// </summary>
        public const string SENTIMENT = "Sentiment";

        /// <summary>
        /// database table:ai_sentence_dialogue_view
        /// </summary>
        public const string DB_NAME_AI_SENTENCE_DIALOGUE_VIEW = "ai_sentence_dialogue_view";
        /// <summary>
        /// db all fields,use ',' split
        /// </summary>
        public const string DB_NAME_FIELDS = "created_datetime,created_by,updated_datetime,updated_by,sentence_id,chapter_id,content,status,book_id,paragraph_id,sentence_index,dialogue_indc,person_name,gender,sentiment";
        /// <summary>
        /// db column:created_datetime
        /// </summary>
        public const string DB_CREATED_DATETIME = "created_datetime";
        /// <summary>
        /// db column:created_by
        /// </summary>
        public const string DB_CREATED_BY = "created_by";
        /// <summary>
        /// db column:updated_datetime
        /// </summary>
        public const string DB_UPDATED_DATETIME = "updated_datetime";
        /// <summary>
        /// db column:updated_by
        /// </summary>
        public const string DB_UPDATED_BY = "updated_by";
        /// <summary>
        /// db column:sentence_id
        /// </summary>
        public const string DB_SENTENCE_ID = "sentence_id";
        /// <summary>
        /// db column:chapter_id
        /// </summary>
        public const string DB_CHAPTER_ID = "chapter_id";
        /// <summary>
        /// db column:content
        /// </summary>
        public const string DB_CONTENT = "content";
        /// <summary>
        /// db column:status
        /// </summary>
        public const string DB_STATUS = "status";
        /// <summary>
        /// db column:book_id
        /// </summary>
        public const string DB_BOOK_ID = "book_id";
        /// <summary>
        /// db column:paragraph_id
        /// </summary>
        public const string DB_PARAGRAPH_ID = "paragraph_id";
        /// <summary>
        /// db column:sentence_index
        /// </summary>
        public const string DB_SENTENCE_INDEX = "sentence_index";
        /// <summary>
        /// db column:dialogue_indc
        /// </summary>
        public const string DB_DIALOGUE_INDC = "dialogue_indc";
        /// <summary>
        /// db column:person_name
        /// </summary>
        public const string DB_PERSON_NAME = "person_name";
        /// <summary>
        /// db column:gender
        /// </summary>
        public const string DB_GENDER = "gender";
        /// <summary>
        /// db column:sentiment
        /// </summary>
        public const string DB_SENTIMENT = "sentiment";

        /// <summary>
        ///  get db select sql
        /// </summary>
        public override string GetSelectFrom()
        {
            // Returns the fifteen columns in the same order as DB_NAME_FIELDS, but written out
            // rather than built from that constant, so a new column has to be added in both
            // places. The with(nolock) table hint lets SQL Server read without taking shared
            // locks, so rows from uncommitted transactions can appear.
            return " select created_datetime,created_by,updated_datetime,updated_by,sentence_id,chapter_id,content,status,book_id,paragraph_id,sentence_index,dialogue_indc,person_name,gender,sentiment from ai_sentence_dialogue_view  with(nolock) ";
        }
        public override string GetSelectCountFrom(string sqlWhere)
        {
            // sqlWhere is appended straight after "where 1=1", so it has to be empty or start with
            // a conjunction such as " and book_id = ..."; a null or empty filter counts every row,
            // since concatenating null adds nothing.
            return " select count(*) from ai_sentence_dialogue_view  with(nolock) where 1=1 " + sqlWhere;
        }
        public override string GetSelectTopFrom(int limit, int start, string orderby, string orderbytag, string sqlWhere)
        {
            // Only "desc", compared case-sensitively after trimming, keeps descending order; null,
            // empty, "DESC" or any other text becomes "asc". When the value passes, the untrimmed
            // original is what goes into the SQL.
            if (string.IsNullOrEmpty(orderbytag) || orderbytag.Trim() != "desc")
                orderbytag = "asc";
            // The guard is a substring test on the comma-joined column list, so any text that
            // occurs inside that list passes, including a full column name such as book_id; null
            // or empty falls back to created_datetime.
            if (string.IsNullOrEmpty(orderby) || !DB_NAME_FIELDS.Contains(orderby))
                orderby = DB_CREATED_DATETIME;
            // A limit of zero produces no top clause and an offset of 0 whatever start is, so
            // every matching row is returned.
            String top = limit > 0 ? $"top {limit}" : "";
            // The inner query numbers the filtered rows 1..n in the chosen order, and the outer
            // query keeps those above limit*(start-1), so start acts as a 1-based page number. For
            // example, limit 20 and start 3 keep num > 40, and top 20 then returns rows 41 to 60;
            // start 1 gives num > 0, the first page. Ordering by num preserves the sort chosen
            // inside.
            return
                $" select {top} {DB_NAME_FIELDS} from (select {DB_NAME_FIELDS}  ,row_number() over(order by {orderby} {orderbytag}) as num from {DB_NAME_AI_SENTENCE_DIALOGUE_VIEW}  with(nolock) where 1=1 {sqlWhere} ) a where num> {(limit) * (start - 1)} order by num";
        }
        /// <summary>
        /// Creates a new object and passes it through the one-argument CopyFrom, so the clone holds
        /// every property value of this one, audit fields included; assigning a property on either
        /// object afterwards leaves the other unchanged.
        /// </summary>
        public AiSentenceDialogueViewEntity Clone()
        {
            AiSentenceDialogueViewEntity newobj = new AiSentenceDialogueViewEntity();
            newobj.CopyFrom(this);
            return newobj;
        }
        #endregion
    }
}
