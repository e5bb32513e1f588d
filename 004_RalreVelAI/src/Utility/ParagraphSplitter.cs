/*
 * Turns chapter text into sentence entities for a whole book. PackParagraphs walks the book's
 * chapters and lets SplitChapterIntoParagraphs replace data.AiSentences with one chapter's
 * sentences on each call. It then gathers those arrays into one book-wide array. Each paragraph is
 * cut into narration and dialogue pieces by SentenceSplitter.
 */
using RalreVel.AI.Data;
using RalreVel.AI.Entity;
using System.Collections.Generic;
using System.Linq;

namespace RalreVel.AI.Utility
{
    public class ParagraphSplitter
    {
        public ParagraphSplitter()
        { }

        public void PackParagraphs(AiBookData data)
        {
            // With no chapters the method returns before touching AiSentences, so any existing
            // array is left in place.
            if (data.AiChapters == null || data.AiChapters.Length == 0) return;

            var bookSentences = new List<AiSentenceEntity>();

            foreach (var aiChapter in data.AiChapters)
            {
                SplitChapterIntoParagraphs(data, aiChapter);

                if (data.AiSentences == null || data.AiSentences.Length == 0) continue;
                // The copy must happen right after each call, because the next chapter's call
                // resets AiSentences to null first.
                bookSentences.AddRange(data.AiSentences);
            }

            data.AiSentences = bookSentences.ToArray();
        }

        /// <summary>
        /// 按换行符为章节内容分段
        /// AiBook = AiBook - AiChapter - AiParagraph; Content saved;
        /// </summary>
        public AiBookData SplitChapterIntoParagraphs(AiBookData data, AiChapterDisplayData aiChapter)
        {
            data.AiSentences = null;

            // 拆分，把空行去掉
            var allSentences = new List<AiSentenceEntity>();

            if (string.IsNullOrWhiteSpace(aiChapter.Content)) return data;

            // Paragraphs are split only on CRLF, trimmed, and dropped when blank; text with bare
            // \n breaks stays one paragraph.
            var paragraphs = aiChapter.Content.Split("\r\n")
                     .Select(p => p.Trim())                                                 // 比 forEach 更简洁
                     .Where(p => !string.IsNullOrWhiteSpace(p))
                     .ToList();

            // 保存句子，同时把行分段
            var sentenceSplitter = new SentenceSplitter();
            int seq = 1;
            foreach (var paragraph in paragraphs)
            {
                if (ValidText(paragraph) == false) continue;

                var aiParagraph = new AiSentenceEntity();

                aiParagraph.Content = paragraph;
                aiParagraph.BookId = aiChapter.BookId;
                aiParagraph.ChapterId = aiChapter.ChapterId;

                // ParagraphId counts kept paragraphs from 1 within each chapter. The paragraph
                // entity is never stored itself; each fragment copies its ids.
                aiParagraph.ParagraphId = seq++;
                aiParagraph.DialogueIndc = sentenceSplitter.IsDialogue(paragraph) ? "Y" : "N";

                // Extract sentence from paragraph
                // 所有加刮号的地方，都能丰富人物描述
                var fragments = sentenceSplitter.SplitByConfigurableQuotes(aiParagraph);

                if (fragments != null && fragments.Count() > 0)
                    allSentences.AddRange(fragments);
            }

            data.AiSentences = allSentences.ToArray();

            return data;
        }

        private bool ValidText(string text)
        {
            if (string.IsNullOrWhiteSpace(text.Trim())) return false;
            return true;
        }


    }
}
