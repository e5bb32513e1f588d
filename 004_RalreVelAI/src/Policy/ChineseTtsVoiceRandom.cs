/*
 * Picks Chinese text-to-speech voices at random from ChineseTtsVoice, with a bias toward the first
 * five entries of the list it draws from. GetRandom works on the whole enum directly. The female,
 * male and exclusion variants build a list and pass it to GetWeightedRandom, which holds the same
 * bias logic. Order in _allMales and _allFemales matters, because the first five entries of each
 * are the favoured ones. All methods share one static Random instance.
 */
namespace RalreVel.AI.Policy
{
    public static class ChineseTtsVoiceRandom
    {
        /// <summary>
        /// A single instance is shared so that quick successive calls draw from one sequence.
        /// </summary>
        private static readonly Random _random = new();

        private static ChineseTtsVoice Default = ChineseTtsVoice.Sherpa2;

        /// <summary>
        /// These two are the voices GetRandomExclude removes from the full enum list.
        /// </summary>
        private static ChineseTtsVoice DefaultFemale = ChineseTtsVoice.Sherpa0;
        private static ChineseTtsVoice DefaultMale = ChineseTtsVoice.Sherpa4;

        /// <summary>
        /// 所有男声列表
        /// </summary>
        private static readonly List<ChineseTtsVoice> _allMales = new()
        {
            ChineseTtsVoice.Sherpa4, ChineseTtsVoice.Sherpa3, ChineseTtsVoice.Sherpa1,
            ChineseTtsVoice.Aaishe10, ChineseTtsVoice.Aaishe15, ChineseTtsVoice.Fanchen10,
             ChineseTtsVoice.Fanchen110, ChineseTtsVoice.Fanchen15
        };

        /// <summary>
        /// 所有女声列表
        /// </summary>
        private static readonly List<ChineseTtsVoice> _allFemales = new()
        {
            ChineseTtsVoice.Sherpa0,ChineseTtsVoice.Sherpa2, ChineseTtsVoice.Aaishe6,
            ChineseTtsVoice.Aaishe14, ChineseTtsVoice.Aaishe18,
            ChineseTtsVoice.Aaishe1, ChineseTtsVoice.Fanchen6,
            ChineseTtsVoice.Fanchen2, ChineseTtsVoice.Fanchen14,
            ChineseTtsVoice.Fanchen20,ChineseTtsVoice.Fanchen36,
            ChineseTtsVoice.Melo,ChineseTtsVoice.Eula, ChineseTtsVoice.Theresa
        };

        /// <summary>
        /// 从所有中文声线中随机选择一个。
        /// 概率倾向于枚举中的前 5 个声线。
        /// </summary>
        /// <param name="percentage">期望的概率比例（0-100），越高越倾向于前 5 个声线。</param>
        /// <returns>随机选取的目标 ChineseTtsVoice。</returns>
        public static ChineseTtsVoice GetRandom(int percentage = 80)
        {
            // Enum.GetValues returns the values sorted by their underlying numbers, so "first
            // five" means the five lowest-valued voices, whatever order the names are declared in.
            var list = Enum.GetValues(typeof(ChineseTtsVoice)).Cast<ChineseTtsVoice>().ToList();
            int total = list.Count;

            // Out-of-range input is clamped. -10 behaves as 0, which gives a purely uniform pick,
            // and 150 behaves as 100, which always picks from the first five.
            percentage = Math.Clamp(percentage, 0, 100);

            // An enum with no values would return Sherpa0 here rather than index an empty list.
            if (total == 0) return ChineseTtsVoice.Sherpa0;

            const int topN = 5; // 倾向集合中取前 5 类
            var preferred = list.Take(topN).ToList();

            var ratio = percentage / 100.0;

            // NextDouble is in [0,1), so a ratio of 1.0 always takes this branch and 0.0 never
            // does. The fallback branch draws from the full list, including the first five, so
            // each of them gets percentage/500 + (1-ratio)/total.
            if (_random.NextDouble() < ratio && preferred.Any())
            {
                // 倾向取值
                return preferred[_random.Next(preferred.Count)];
            }
            else
            {
                // 纯随机（全局）
                return list[_random.Next(list.Count)];
            }
        }
        /// <summary>
        /// 随机获取一个女声
        /// </summary>
        /// <param name="weightPercentage">倾向于列表前几个女声的概率</param>
        /// <returns></returns>
        public static ChineseTtsVoice GetRandomFemale(int weightPercentage = 80)
        {
            // With 14 females and the default 80, each of the first five gets about 0.16 + 0.2/14
            // ≈ 17.4%, and each of the other nine about 1.4%.
            return GetWeightedRandom(_allFemales, weightPercentage);
        }

        /// <summary>
        /// With 8 males and the default 80, each of the first five gets 0.16 + 0.2/8 = 18.5%, and
        /// each of the last three 2.5%.
        /// </summary>
        public static ChineseTtsVoice GetRandomMale(int weightPercentage = 80)
        {
            return GetWeightedRandom(_allMales, weightPercentage);
        }


        /// <summary>
        /// 获取随机男声（排除指定男声）
        /// </summary>
        /// <param name="weightPercentage">概率</param>
        /// <param name="excludeVoice">排除的声线，默认是 Sherpa4</param>
        public static ChineseTtsVoice GetRandomMaleExclude(
            int weightPercentage = 80,
            ChineseTtsVoice excludeVoice = ChineseTtsVoice.Sherpa4)
        {
            // Removing a voice shifts the favoured group. With the default Sherpa4 removed, the
            // first five become Sherpa3, Sherpa1, Aaishe10, Aaishe15 and Fanchen10. A voice not in
            // the list leaves it unchanged.
            var males = _allMales.Where(m => m != excludeVoice).ToList();
            return GetWeightedRandom(males, weightPercentage);
        }

        /// <summary>
        /// 获取随机女声（排除指定女声）
        /// </summary>
        /// <param name="weightPercentage">概率</param>
        /// <param name="excludeVoice">排除的声线，默认是 Sherpa0</param>
        public static ChineseTtsVoice GetRandomFemaleExclude(
            int weightPercentage = 80,
            ChineseTtsVoice excludeVoice = ChineseTtsVoice.Sherpa0)
        {
            // With the default Sherpa0 removed, the favoured five become Sherpa2, Aaishe6,
            // Aaishe14, Aaishe18 and Aaishe1.
            var females = _allFemales.Where(f => f != excludeVoice).ToList();
            return GetWeightedRandom(females, weightPercentage);
        }

        /// <summary>
        /// 获取随机中文Tts声线（排除默认女声和默认男声）
        /// </summary>
        /// <param name="weightPercentage">概率</param>
        /// <returns></returns>
        public static ChineseTtsVoice GetRandomExclude(int weightPercentage = 80)
        {
            // The list starts sorted by underlying value, as in GetRandom, and the removal below
            // keeps that order for the bias.
            var voices = Enum.GetValues(typeof(ChineseTtsVoice)).Cast<ChineseTtsVoice>().ToList();

            // 排除 Female 和 Male
            voices = voices.Where(f => f != DefaultFemale && f != DefaultMale).ToList();

            // The first five of the reduced list are favoured, so removing a low-valued voice
            // pulls the next one into the favoured group.
            return GetWeightedRandom(voices, weightPercentage);
        }

        /// <summary>
        /// 权重随机算法：支持倾向选择列表前几个声线。
        /// </summary>
        private static ChineseTtsVoice GetWeightedRandom(List<ChineseTtsVoice> list, int percentage)
        {
            // Null or empty input returns Sherpa0, which can happen in principle when an exclusion
            // removes every entry.
            if (list == null || list.Count == 0) return ChineseTtsVoice.Sherpa0;

            // Clamping keeps the threshold in [0,1], so NextDouble compares against a valid
            // probability.
            percentage = Math.Clamp(percentage, 0, 100);
            const int topN = 5;
            var preferred = list.Take(topN).ToList();

            // 按概率倾向选列表前 topN 个
            if (_random.NextDouble() < percentage / 100.0 && preferred.Any())
            {
                // The pick is uniform within the favoured group. Lists shorter than five make the
                // whole list the favoured group.
                return preferred[_random.Next(preferred.Count)];
            }

            // 否则全局随机
            return list[_random.Next(list.Count)];
        }
    }
}
