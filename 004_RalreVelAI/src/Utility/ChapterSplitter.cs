/*
 * Cuts a whole novel's text into chapters by scanning it line by line for heading lines, and can
 * write each chapter to a UTF-8 text file. SplitNovelIntoChapters feeds every line to
 * IsChapterTitle. A heading closes the chapter being built and starts a new one, so the heading
 * becomes both the title and the first content line. SaveChaptersToFiles derives each file name
 * from the title through CleanFileName.
 */
using RalreVel.AI.Data;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace RalreVel.AI.Utility
{
    public class ChapterSplitter
    {
        public ChapterSplitter()
        { }

        /// <summary>
        /// 将整本小说文本拆分成章节
        /// </summary>
        public List<AiChapterDisplayData> SplitNovelIntoChapters(string novelText, string chapterPatterns)
        {
            var chapters = new List<AiChapterDisplayData>();

            // 按行拆分
            string[] lines = novelText.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

            StringBuilder currentChapterContent = new StringBuilder();
            string currentChapterTitle = "未命名章节";
            int chapterIndex = 1;

            // Lines come from splitting on both \r and \n with empty entries removed, so blank
            // lines vanish and a CRLF pair never produces an empty line.
            foreach (string line in lines)
            {
                if (IsChapterTitle(line, chapterPatterns))
                {
                    // 如果已经积累了章节内容，先保存之前的章节
                    if (currentChapterContent.Length > 0)
                    {
                        // A heading stores the chapter built so far only if it has content. Text
                        // ahead of the first heading thus becomes chapter 1 under the default
                        // title, while a novel that opens with a heading starts with that heading
                        // as chapter 1.
                        chapters.Add(new AiChapterDisplayData
                        {
                            Title = currentChapterTitle,
                            Content = currentChapterContent.ToString(),
                            ChapterIndex = chapterIndex++
                        });
                        currentChapterContent.Clear();
                    }

                    // 开始新章节
                    currentChapterTitle = line.Trim();
                    currentChapterContent.AppendLine(line.Trim());
                    currentChapterContent.AppendLine(); // 添加空行
                }
                else
                {
                    // 添加到当前章节内容
                    currentChapterContent.AppendLine(line);
                }
            }

            // 添加最后一章
            if (currentChapterContent.Length > 0)
            {
                // The last chapter takes the current index without incrementing; empty text
                // returns an empty list.
                chapters.Add(new AiChapterDisplayData
                {
                    Title = currentChapterTitle,
                    Content = currentChapterContent.ToString(),
                    ChapterIndex = chapterIndex
                });
            }

            return chapters;
        }

        /// <summary>
        /// 判断一行是否是章节标题
        /// </summary>
        private bool IsChapterTitle(string line, string chapterPattern)
        {
            // 去除首尾空白
            string trimmedLine = line.Trim();

            var patterns = new[]
            {
                @"^第\s*[\u4e00-\u9fa50-9]+\s*章",     // 第 xxx 章
                @"^第\s*[0-9]+\s*章",                  // 第 123 章
            };
            // A non-empty caller pattern is appended as a third regex, tried after the built-in
            // ones that look for 第, optional spaces, CJK characters or digits, then 章.
            if (!string.IsNullOrEmpty(chapterPattern))
            {
                System.Array.Resize(ref patterns, patterns.Length + 1);
                patterns[patterns.Length - 1] = chapterPattern;
            }

            foreach (var p in patterns)
            {
                if (Regex.IsMatch(trimmedLine, p, RegexOptions.IgnoreCase))
                {
                    // Any match is rejected when the trimmed line exceeds 20 characters, so "第十二章
                    // 风起" (7 characters) counts as a heading while a long sentence that starts
                    // with 第三章 stays body text.
                    if (trimmedLine.Length > 20) return false;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 将章节保存到文件
        /// </summary>
        public void SaveChaptersToFiles(List<AiChapterDisplayData> chapters, string outputDirectory)
        {
            if (!Directory.Exists(outputDirectory))
            {
                Directory.CreateDirectory(outputDirectory);
            }

            foreach (var chapter in chapters)
            {
                // 清理文件名中的非法字符
                string safeFileName = CleanFileName(chapter.Title) + ".txt";
                // Two chapters with the same cleaned title map to the same path, and the later
                // write replaces the earlier file.
                string filePath = Path.Combine(outputDirectory, safeFileName);

                File.WriteAllText(filePath, chapter.Content, Encoding.UTF8);
            }
        }

        private string CleanFileName(string fileName)
        {
            // 移除文件名中的非法字符
            char[] invalidChars = Path.GetInvalidFileNameChars();
            foreach (char c in invalidChars)
            {
                fileName = fileName.Replace(c, '_');
            }

            // 限制文件名长度
            if (fileName.Length > 100)
            {
                fileName = fileName.Substring(0, 100);
            }

            return fileName;
        }
    }
}
