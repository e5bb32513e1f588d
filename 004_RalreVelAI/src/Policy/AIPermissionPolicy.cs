/*
 * String constants naming permission areas for AI sentences, books, book and chapter persons,
 * chapters, paragraphs, and DMS files and folders; each value repeats its field name.
 */
namespace RalreVel.AI.Policy
{
    public class AIPermissionPolicy
    {
        public const string AiSentence = "AiSentence";
        public const string AiBook = "AiBook";
        public const string AiBookPerson = "AiBookPerson";
        public const string AiChapter = "AiChapter";
        public const string AiChapterPerson = "AiChapterPerson";
        public const string AiParagraph = "AiParagraph";
        public const string DmsFile = "DmsFile";
        public const string DmsFolder = "DmsFolder";
    }
}
