/*
 * Guesses a gender label from a Chinese personal name by looking its characters up in fixed sets.
 * PredictGender trims the name and strips a one- or two-character surname. It then sends a
 * one-character given name to a direct lookup and a longer one to a scoring pass, and IsMale maps
 * the label to a nullable bool. Results are "Male", "Female", "Unknown" or, from the scoring pass,
 * an empty string. The sets are HashSets filled by collection initializers, so characters listed
 * more than once are stored once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalreVel.AI.Utility
{
    public static class NameGenderPredictor
    {
        public static string PredictGender(string name)
        {
            // Length is checked before trimming, so " 王" passes, trims to one character, and
            // leaves an empty given name that reaches the scoring pass and returns an empty
            // string.
            if (string.IsNullOrWhiteSpace(name) || name.Length < 2)
                return "Unknown";

            name = name.Trim();
            var (surname, givenName) = SplitSurnameAndName(name);

            // 单字名
            if (givenName.Length == 1)
                return PredictSingleWordName(givenName);

            // 多字名
            return PredictMultiWordName(givenName);
        }

        /// <summary>
        /// 分离姓氏和名字
        /// </summary>
        private static (string surname, string givenName) SplitSurnameAndName(string name)
        {
            // 检查复姓
            if (name.Length >= 3)
            {
                // Compound surnames are tried only for names of three or more characters: "欧阳锋"
                // splits into 欧阳 and 锋, but a two-character "司马" splits into 司 and 马.
                string possibleSurname = name.Substring(0, 2);
                if (CompoundSurnames.Contains(possibleSurname))
                {
                    return (possibleSurname, name.Substring(2));
                }
            }

            // 默认单姓
            return (name[0].ToString(), name.Substring(1));
        }

        /// <summary>
        /// 预测单字名
        /// </summary>
        private static string PredictSingleWordName(string word)
        {
            // MaleWords is checked first, so a character in both sets would count as male; a
            // character in neither set gives "Unknown".
            if (MaleWords.Contains(word)) return "Male";
            if (FemaleWords.Contains(word)) return "Female";
            return "Unknown";
        }

        /// <summary>
        /// 预测多字名
        /// </summary>
        private static string PredictMultiWordName(string givenName)
        {
            // 统计评分
            int maleScore = 0;
            int femaleScore = 0;

            // 字面评分
            var characters = givenName.ToCharArray().Select(c => c.ToString()).ToList();

            // Each listed character adds 10 to its gender's score, neutral characters add nothing,
            // and unlisted characters add 1 to the male score. Gender sets are tested before
            // NeutralWords, so characters such as 宇 or 晨 that are in both still score for their
            // gender.
            foreach (var character in characters)
            {
                if (MaleWords.Contains(character))
                    maleScore += 10;
                else if (FemaleWords.Contains(character))
                    femaleScore += 10;
                else if (NeutralWords.Contains(character))
                    continue;
                else
                    maleScore += 1;
            }

            // 重叠字模式识别 - 女性普遍有偏好
            if (givenName.Length >= 2 && givenName[0] == givenName[1])
            {
                // The length guard keeps an empty given name from indexing out of range. A doubled
                // listed female character such as 婷婷 returns Female before any comparison, while
                // doubled male characters get no special case.
                string repeatedChar = givenName[0].ToString();
                if (FemaleRepeatWords.Contains(repeatedChar) || FemaleWords.Contains(repeatedChar))
                {
                    return "Female";
                }
            }

            // 判断性别
            bool hasMaleChars = characters.Any(c => MaleWords.Contains(c));
            bool hasFemaleChars = characters.Any(c => FemaleWords.Contains(c));
            string gender = "";

            // Presence of listed characters decides first, and scores break the tie only when both
            // or neither gender appear. 梓萱 is Female even though 梓 adds 1 male. 志丽 ties 10 to 10
            // and yields an empty string, and two unlisted characters score 2 to 0 and give Male.
            if (hasMaleChars && !hasFemaleChars)
                gender = "Male";
            else if (hasFemaleChars && !hasMaleChars)
                gender = "Female";
            else if (maleScore > femaleScore)
                gender = "Male";
            else if (femaleScore > maleScore)
                gender = "Female";
            else
                gender = "";

            return gender;
        }

        /// <summary>
        /// 判断是否为男性
        /// </summary>
        public static bool? IsMale(string name)
        {
            // Both "Unknown" and the empty string from the scoring pass map to null.
            string gender = PredictGender(name);
            return gender switch
            {
                "Male" => true,
                "Female" => false,
                _ => null
            };
        }

        #region 字典定义

        // 男性常用字
        private static readonly HashSet<string> MaleWords = new HashSet<string>
        {
            "伟", "强", "磊", "军", "杰", "波", "浩", "鑫", "毅", "峰", "勇", "辉",
            "亮", "明", "龙", "超", "阳", "刚", "健", "凯", "宇", "鹏", "洋", "帆",
            "彬", "华", "斌", "睿", "轩", "辰", "豪", "天", "泽", "弘", "彦", "钧",
            "锋", "钢", "权", "松", "林", "森", "山", "石", "坚",  "彪", "虎", "威",
            "武", "振", "国", "建", "世", "文", "立", "志", "德", "光", "成", "永"
        };

        // 女性常用字
        private static readonly HashSet<string> FemaleWords = new HashSet<string>
        {
            // 传统意象字
            "婷", "敏", "静", "娜", "丽", "艳", "燕", "丹", "琳", "薇", "芳", "莉",
            "颖", "雪", "雯", "佳", "怡", "琪", "倩", "茹", "雅", "萱", "欣", "璐",
            "雨", "晨", "菲", "悦", "妍", "汐", "蕾", "珊", "美", "环", "玲", "芝",
            "萍", "霞", "月", "晶", "爽", "妮", "媛", "瑶", "沁", "蓉", "菁", "岚",
            "柔", "妙", "姿", "惠", "淑", "芬", "娣",  "梅", "桂", "虹", "巧", "兮",
            "芷", "筠", "绾", "卿", "婵", "嫣", "婉", "娴", "黛", "凝", "盈", "妤",
            "婕", "姝", "娆", "湄", "沂", "璇", "缨", "珞", "璎", "婳", "琀", "滢",

            // 花草植物类
            "茉", "莉", "苒", "荞", "菡", "莞", "莞", "荨", "蕊", "馨", "菱", "薰",
            "薇", "菲", "芸", "芊", "茉", "芮", "芩", "滢", "汐", "潼", "洛", "溪",
            "涵", "柔", "媚", "婉", "娇", "恬", "忆", "念", "惜", "怜", "依", "伊",

            // 自然景象类
            "尹", "允", "韵", "筠", "云", "霓", "霏", "霖", "霜", "露", "灵", "幻",
            "梦", "幻", "眠", "思", "念", "情", "愫", "瑶", "瑾", "琪", "琳", "琅",
            "璇", "璋", "璧", "玲", "珑", "珈", "珊", "瑚", "琦", "璇", "莹", "瑶",
            "琼", "瑛", "瑜", "珂", "玥", "玲", "珍", "珠", "环", "佩", "琮", "琬",
            "琰", "花", "卉", "芍", "药", "茉", "莉", "兰", "梅", "荷", "菊", "桂",
            "萱", "蓉", "芸", "芷", "芮", "菁", "菲", "莎", "茉", "莉", "莲", "樱",
            "桃", "杏", "梨", "莓", "苗", "芝", "萍", "彩", "虹", "霞", "霓", "雯",
            "云", "露", "雪", "霜", "月", "星", "晨", "曦", "汐", "溪", "洛", "沁",
            "涵", "清", "滢", "秀", "英", "兰", "凤", "梅", "莲", "菊", "桂", "香",
            "玉", "金", "银", "玲", "珍", "珠", "凤", "霞", "翠", "玉", "红", "绿",
            "青", "碧", "彩", "香", "巧", "美", "倩", "爱", "惠", "熙", "恩", "智",
            "允", "妍", "智", "雅", "琳", "娜", "熙", "妍", "汐", "恩", "智", "允", "真",
            "率", "妍", "智", "孝", "琳",

            // 性格气质类
            "雅", "茜", "妮", "娜", "莎", "玛", "莉", "娅", "妮", "娴", "婉", "婧",
            "妤", "婕", "婵", "嫣", "婷", "媛", "妙", "姿", "媚", "婉", "娇", "恬",
            "静", "安", "宁", "怡", "悦", "晗", "惜", "梦", "若", "兮", "凝",
            "霜", "雪", "月", "秋", "夏", "冬", "春", "秋", "烟", "寒", "影", "幽",
            "灵", "韵", "音", "舞", "羽", "衣", "念", "思",
            "情", "柔", "依", "诺"
        };

        // 中性字
        private static readonly HashSet<string> NeutralWords = new HashSet<string>
        {
            "文", "一", "子", "中", "嘉", "乐", "晨", "雨", "泽", "宇", "宁", "安",
            "旭", "然", "新", "天", "景", "恒", "俊", "恩"
        };

        // 重叠字
        private static readonly HashSet<string> FemaleRepeatWords = new HashSet<string>()
        {
            "婷", "丽", "莉", "芳", "菲", "佳", "静", "敏", "燕", "琳"
        };

        // 复姓
        private static readonly HashSet<string> CompoundSurnames = new HashSet<string>
        {
            "欧阳", "太史", "端木", "上官", "司马", "东方", "独孤", "南宫", "万俟",
            "闻人", "夏侯", "诸葛", "尉迟", "公羊", "赫连", "澹台", "皇甫", "宗政",
            "濮阳", "公冶", "太叔", "申屠", "公孙", "慕容"
        };

        #endregion
    }
}
