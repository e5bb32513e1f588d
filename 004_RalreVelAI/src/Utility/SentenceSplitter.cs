/*
 * Breaks a paragraph into ordered narration and quoted-dialogue pieces, and tests whether text
 * reads as dialogue. A constructor fixes the list of left/right quote pairs, and InitDynamicRegex
 * builds one regex from it that SplitByConfigurableQuotes reuses for every paragraph. IsDialogue
 * works from its own fixed quote list, so custom pairs do not change its result.
 */
using RalreVel.AI.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalreVel.AI.Utility
{
    public class SentenceSplitter
    {
        private readonly List<(string Left, string Right)> _quotePairs;
        private Regex _dynamicQuotePattern; // 动态生成的正则
        private readonly string _endPunctuations = "？！。，；：、……～·";
        // 支持任意数量的引号对
        public SentenceSplitter()
        {
            _quotePairs = new List<(string, string)>
            {
                ("“", "”"),     // 中文双引号
                ("\"", "\""),   // 英文直双引号
                ("〝", "〞"),    // 日式引号
                ("「", "」")     // 单引号（扩展支持）
            };

            InitDynamicRegex();
        }

        // 允许自定义引号对
        public SentenceSplitter(List<(string, string)> customQuotePairs)
        {
            // A null list becomes an empty one, which makes InitDynamicRegex install a fallback
            // pattern instead of an empty alternation.
            _quotePairs = customQuotePairs ?? new List<(string, string)>();
            InitDynamicRegex();
        }

        /// <summary>
        /// 根据当前引号对集合生成动态正则表达式
        /// </summary>
        private void InitDynamicRegex()
        {
            // The fallback ^$ matches only an empty string, and SplitByConfigurableQuotes never
            // passes one because it returns early on blank content; every paragraph then comes
            // back as a single narration piece.
            if (_quotePairs.Count == 0)
            {
                // 无引号时返回永不匹配的正则
                _dynamicQuotePattern = new Regex("^$", RegexOptions.Compiled);
                return;
            }

            // 构建左引号分组（转义特殊字符）
            string leftGroup = string.Join("|", _quotePairs.Select(p => Regex.Escape(p.Left)));
            // 构建右引号分组
            string rightGroup = string.Join("|", _quotePairs.Select(p => Regex.Escape(p.Right)));

            // 完整正则表达式（支持任意引号对）
            string pattern = $@"(?<left>{leftGroup})(?<content>.+?)(?<right>{rightGroup})";

            // Left and right marks are alternated independently, and the lazy content stops at the
            // first right mark of any pair. Singleline lets a quote span line breaks.
            _dynamicQuotePattern = new Regex(pattern, RegexOptions.Compiled | RegexOptions.Singleline);
        }

        /// <summary>
        /// 按可配置引号切分句子（支持混合引号和任意数量的引号对）
        /// </summary>
        public List<AiSentenceEntity> SplitByConfigurableQuotes(AiSentenceEntity aiParagraphEntity)
        {
            if (string.IsNullOrWhiteSpace(aiParagraphEntity.Content))
                return new List<AiSentenceEntity>();

            var segments = new List<AiSentenceEntity>();
            AiSentenceEntity aiSentenceEntity;
            int currentPos = 0;
            int sentenceIndex = 1;
            string text = aiParagraphEntity.Content.Trim();
            // 使用构造时生成的正则替代硬编码模式
            var matches = _dynamicQuotePattern.Matches(text);

            // For 他说：“走吧。”然后离开。 the loop yields 他说： (N, 1) and 走吧。 (Y, 2), then the remainder step
            // adds 然后离开。 (N, 3). The quote marks themselves are dropped.
            foreach (Match match in matches)
            {
                // 提取左右引号
                string matchedLeft = match.Groups["left"].Value;
                string matchedRight = match.Groups["right"].Value;

                // 验证引号对是否在允许列表中
                bool isValidPair = _quotePairs.Any(p => p.Left == matchedLeft && p.Right == matchedRight);
                // A mismatched match such as “ with 」 is skipped without moving currentPos, so its
                // text is folded into the narration before the next accepted quote.
                if (!isValidPair) continue;

                // 添加引号前的内容（旁白）
                string beforeQuote = text.Substring(currentPos, match.Index - currentPos).Trim();
                if (!string.IsNullOrEmpty(beforeQuote))
                {
                    aiSentenceEntity = new AiSentenceEntity();
                    aiSentenceEntity.BookId = aiParagraphEntity.BookId;
                    aiSentenceEntity.ChapterId = aiParagraphEntity.ChapterId;
                    aiSentenceEntity.Content = beforeQuote;
                    // Narration gets DialogueIndc "N" and Status "G", and dialogue gets "Y" and
                    // "P". SentenceIndex numbers all pieces from 1 in text order.
                    aiSentenceEntity.DialogueIndc = "N";
                    aiSentenceEntity.SentenceIndex = sentenceIndex++;
                    aiSentenceEntity.ParagraphId = aiParagraphEntity.ParagraphId;
                    aiSentenceEntity.Status = "G";

                    segments.Add(aiSentenceEntity);
                }

                // 添加引号内容（对话）
                string content = match.Groups["content"].Value.Trim();
                if (!string.IsNullOrEmpty(content))
                {
                    aiSentenceEntity = new AiSentenceEntity();
                    aiSentenceEntity.BookId = aiParagraphEntity.BookId;
                    aiSentenceEntity.ChapterId = aiParagraphEntity.ChapterId;
                    aiSentenceEntity.Content = content;
                    aiSentenceEntity.DialogueIndc = "Y";
                    aiSentenceEntity.SentenceIndex = sentenceIndex++;
                    aiSentenceEntity.ParagraphId = aiParagraphEntity.ParagraphId;
                    aiSentenceEntity.Status = "P";
                    segments.Add(aiSentenceEntity);
                }

                // 更新当前位置（跳过右引号）
                currentPos = match.Index + match.Length;
            }

            // 添加剩余内容（旁白）
            string remaining = text.Substring(currentPos).Trim();
            // Text after the last accepted quote, or the whole paragraph when none matched,
            // becomes a final narration piece.
            if (!string.IsNullOrEmpty(remaining))
            {
                aiSentenceEntity = new AiSentenceEntity();
                aiSentenceEntity.BookId = aiParagraphEntity.BookId;
                aiSentenceEntity.ChapterId = aiParagraphEntity.ChapterId;
                aiSentenceEntity.Content = remaining;
                aiSentenceEntity.DialogueIndc = "N";
                aiSentenceEntity.SentenceIndex = sentenceIndex++;
                aiSentenceEntity.ParagraphId = aiParagraphEntity.ParagraphId;
                aiSentenceEntity.Status = "G";
                segments.Add(aiSentenceEntity);
            }

            return segments;
        }

        /// <summary>
        /// 判断一个字符串是否为对话
        /// </summary>
        public bool IsDialogue(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return false;

            // Full-width spaces become ASCII spaces, and curly, corner and 〝〞 quotes become
            // straight ones, so the patterns below need only " and '.
            string trimmed = text.Trim();

            // 1. 清理文本 - 处理全角空格、特殊字符
            trimmed = Regex.Replace(trimmed, @"　", " "); // 全角空格转半角

            // 2. 归一化引号 - 转换为统一的引号类型
            trimmed = trimmed
                .Replace("“", "\"")
                .Replace("”", "\"")
                .Replace("〝", "\"")
                .Replace("〞", "\"")
                .Replace("「", "\"")
                .Replace("」", "\"")
                .Replace("‘", "'")
                .Replace("’", "'");

            // 3. 匹配双引号结尾的对话模式
            bool hasDialogueQuotes = Regex.IsMatch(trimmed, @""".+?""")
                                   || Regex.IsMatch(trimmed, @"[:：,，]\s*""")
                                   ;

            // 4. 匹配单引号对话（英文小说中使用）
            bool hasSingleQuotes = Regex.IsMatch(trimmed, @"'[^']+'");

            // 5. 排除纯引号行（避免误判）
            bool isPureQuoteLine = Regex.IsMatch(trimmed, @"^\s*[""']{1,2}\s*$");
            // Dialogue needs a non-empty double-quoted span, a colon or comma followed by an
            // opening ", or a single-quoted span, and the line must not consist of only one or two
            // quote marks. For example, 他说：“走。” normalizes to 他说："走。" and matches.
            return (hasDialogueQuotes || hasSingleQuotes) && !isPureQuoteLine;
        }
    }
}
