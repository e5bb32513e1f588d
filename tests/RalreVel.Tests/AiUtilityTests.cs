using RalreVel.AI.Data;
using RalreVel.AI.Policy;
using RalreVel.AI.Utility;

namespace RalreVel.Tests;

public class AiUtilityTests
{
    [Fact]
    public void ChapterSplitterCutsAtTitleLines()
    {
        // Text before the first title becomes an unnamed first chapter. Numerals in characters and
        // digits with spaces are both titles.
        var text = "序言一行\n第一章 出发\n他走了。\n第 2 章 归来\n他回来了。";

        var chapters = new ChapterSplitter().SplitNovelIntoChapters(text, null);

        Assert.Equal(["未命名章节", "第一章 出发", "第 2 章 归来"], chapters.Select(x => x.Title));
        Assert.Equal([1, 2, 3], chapters.Select(x => x.ChapterIndex));
        // The title line stays at the head of its chapter's content.
        Assert.StartsWith("第一章 出发", chapters[1].Content);
        Assert.Contains("他走了。", chapters[1].Content);
    }

    [Fact]
    public void ChapterSplitterTakesTheCallersPatternAndSkipsLongTitles()
    {
        var text = "Chapter 1\none\n第一章这一行写得太长了所以它是正文而不是一个章节的标题\nCHAPTER 2\ntwo";

        // The caller's pattern replaces the default one and matches regardless of case, so
        // "CHAPTER 2" is a title. The overlong line is body text of chapter 1.
        var chapters = new ChapterSplitter().SplitNovelIntoChapters(text, @"^chapter\s+\d+");

        Assert.Equal(["Chapter 1", "CHAPTER 2"], chapters.Select(x => x.Title));
        Assert.Contains("第一章这一行", chapters[0].Content);
    }

    [Fact]
    public void ParagraphsSplitIntoNarrationAndDialogue()
    {
        var data = new AiBookData
        {
            AiChapters =
            [
                new AiChapterDisplayData { BookId = "B1", ChapterId = 1, Content = "他说：“你好。”然后走了。\r\n\r\n天黑了。" },
                new AiChapterDisplayData { BookId = "B1", ChapterId = 2, Content = "  " },
            ]
        };

        new ParagraphSplitter().PackParagraphs(data);

        // Quoted speech becomes its own sentence without the quote marks. The blank line starts
        // paragraph 2, and SentenceIndex restarts in each paragraph.
        Assert.Equal(["他说：", "你好。", "然后走了。", "天黑了。"], data.AiSentences.Select(x => x.Content));
        Assert.Equal(["N", "Y", "N", "N"], data.AiSentences.Select(x => x.DialogueIndc));
        Assert.Equal([1L, 1L, 1L, 2L], data.AiSentences.Select(x => x.ParagraphId));
        Assert.Equal([1, 2, 3, 1], data.AiSentences.Select(x => x.SentenceIndex));
        // The whitespace-only chapter 2 adds no sentences.
        Assert.All(data.AiSentences, x => Assert.Equal(1, x.ChapterId));
    }

    [Fact]
    public void SentenceSplitterKeepsOnlyConfiguredQuotePairs()
    {
        var splitter = new SentenceSplitter([("「", "」")]);

        var sentences = splitter.SplitByConfigurableQuotes(new AI.Entity.AiSentenceEntity { Content = "甲「乙」“丙”" });

        // Only the configured pair splits; the other quotes stay inside the sentence with their
        // marks.
        Assert.Equal(["甲", "乙", "“丙”"], sentences.Select(x => x.Content));
        // IsDialogue still knows the curly quotes and needs text between them.
        Assert.True(splitter.IsDialogue("她问：“谁？”"));
        Assert.False(splitter.IsDialogue("“”"));
        Assert.False(splitter.IsDialogue("没有引号的一句话。"));
    }

    /// <summary>
    /// A two-character given name can give an empty string, which is not the "Unknown" a
    /// one-character name gives.
    /// </summary>
    [Theory]
    [InlineData("李强", "Male")]
    [InlineData("赵伟芳", "")]
    [InlineData("欧阳娜娜", "Female")]
    [InlineData("张", "Unknown")]
    public void NameGenderPredictorReadsTheGivenName(string name, string gender)
    {
        Assert.Equal(gender, NameGenderPredictor.PredictGender(name));
    }

    [Fact]
    public void VoicePickerStaysInTheAskedGroup()
    {
        var males = SoVITSTtsVoiceRandom.GetVoicesByGenderAndAge("男性", "老年人");

        for (var i = 0; i < 20; i++)
            Assert.Contains(SoVITSTtsVoiceRandom.GetRandomElderlyMale(), males);
        // The excluded voice is never the one returned.
        Assert.NotEqual(males[0], SoVITSTtsVoiceRandom.GetRandomMaleExclude(males[0]));
        Assert.Empty(SoVITSTtsVoiceRandom.GetMaleVoices().Intersect(SoVITSTtsVoiceRandom.GetFemaleVoices()));
        // A gender outside the known ones throws.
        Assert.Throws<ArgumentException>(() => SoVITSTtsVoiceRandom.GetRandomByGender("未知"));
    }
}
