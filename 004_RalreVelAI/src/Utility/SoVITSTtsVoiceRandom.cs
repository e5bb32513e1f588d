/*
 * Picks text-to-speech voices at random from the SoVITSTtsVoice enum, with a separate weight for
 * each voice. The static constructor reads each member's Description once and splits it into an
 * age group, a gender and a weight. From these it builds one flat list plus lookups by gender, by
 * age group and by the pair of both. Every public picker selects one of these read-only lists, may
 * filter out one voice, and passes the result to PickRandom. The listing methods return fresh
 * copies of the voices in list order.
 */
using RalreVel.AI.Policy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace RalreVel.AI.Utility
{
    /// <summary>
    /// One parsed enum member: the voice, the text before the full-width bracket as AgeGroup, the
    /// bracket text as Gender, and its pick weight.
    /// </summary>
    public class VoiceEntry
    {
        public SoVITSTtsVoice Voice { get; set; }
        public string AgeGroup { get; set; }
        public string Gender { get; set; }
        /// <summary>
        /// Relative chance within whichever list is drawn from. A weight of 0 means the voice is
        /// skipped whenever another entry in that list has a positive weight.
        /// </summary>
        public int Weight { get; set; }
    }

    public static class SoVITSTtsVoiceRandom
    {
        private static readonly IReadOnlyList<VoiceEntry> _allEntries;
        /// <summary>
        /// Keys are the exact bracket strings, so with the current enum only "男性" and "女性" exist
        /// and any other string misses.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, IReadOnlyList<VoiceEntry>> _byGender;
        /// <summary>
        /// Age groups are keyed without gender, so "老年人" holds both elderly men and elderly women,
        /// while "男中年" and "女中年" are separate keys.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, IReadOnlyList<VoiceEntry>> _byAge;
        private static readonly IReadOnlyDictionary<(string, string), IReadOnlyList<VoiceEntry>> _byGenderAndAge;
        private static readonly Random _random = new Random();

        /// <summary>
        /// Members whose Description is missing, or lacks a full-width "（" before "）", are left out
        /// entirely, so they can never be picked or listed.
        /// </summary>
        static SoVITSTtsVoiceRandom()
        {
            var enumType = typeof(SoVITSTtsVoice);
            var voices = Enum.GetValues(enumType).Cast<SoVITSTtsVoice>();

            var list = new List<VoiceEntry>();
            foreach (var v in voices)
            {
                var field = enumType.GetField(v.ToString());
                var attr = field?.GetCustomAttribute<DescriptionAttribute>();
                if (attr == null) continue;

                var desc = attr.Description;
                var left = desc.IndexOf('（');
                var right = desc.IndexOf('）');
                if (left < 0 || right < 0 || right <= left) continue;

                var age = desc.Substring(0, left).Trim();
                var gender = desc.Substring(left + 1, right - left - 1).Trim();

                // 权重：取描述中两个固定数字之后的数字，没有或解析失败时为 50
                var weight = 50;
                // The weight is the optional field after the two fixed numbers. "-2-1-80"
                // gives 80, while "-1-0" and "-3-2" have no weight field and keep the default
                // of 50. A dash at the very end also keeps the default of 50.
                var fields = desc.Substring(right + 1).Split('-');
                var lastDash = desc.LastIndexOf('-');
                // "男青年（男性）-6-19-0" splits into four fields, so its weight becomes 0. A non-numeric
                // or out-of-range tail fails TryParse and keeps 50.
                if (fields.Length >= 4 && lastDash >= 0 && lastDash < desc.Length - 1)
                {
                    var val = desc.Substring(lastDash + 1);
                    if (int.TryParse(val, out var n))
                        weight = n;
                }

                list.Add(new VoiceEntry
                {
                    Voice = v,
                    AgeGroup = age,
                    Gender = gender,
                    Weight = weight
                });
            }

            // Order follows Enum.GetValues, which sorts by underlying value and here matches
            // declaration order. GroupBy keeps that order inside each group, so the cumulative
            // ranges in PickRandom follow it too.
            _allEntries = list.AsReadOnly();

            _byGender = _allEntries
                .GroupBy(e => e.Gender)
                .ToDictionary(g => g.Key, g => (IReadOnlyList<VoiceEntry>)g.ToList().AsReadOnly());

            _byAge = _allEntries
                .GroupBy(e => e.AgeGroup)
                .ToDictionary(g => g.Key, g => (IReadOnlyList<VoiceEntry>)g.ToList().AsReadOnly());

            _byGenderAndAge = _allEntries
                .GroupBy(e => (e.Gender, e.AgeGroup))
                .ToDictionary(
                    g => g.Key,
                    g => (IReadOnlyList<VoiceEntry>)g.ToList().AsReadOnly());
        }

        /// <summary>
        /// Cumulative-weight draw. With weights 50, 80 and 0 the total is 130 and r falls in
        /// 0..129: r 0–49 returns the first entry, 50–129 the second, and the third is never
        /// chosen. If the weights sum to zero or less, every entry gets an equal chance instead.
        /// </summary>
        private static SoVITSTtsVoice PickRandom(IReadOnlyList<VoiceEntry> entries)
        {
            if (entries == null || entries.Count == 0)
                throw new InvalidOperationException("没有可用的音色");

            var total = entries.Sum(e => e.Weight);
            if (total <= 0)
                return entries[_random.Next(entries.Count)].Voice;

            var r = _random.Next(total);
            var acc = 0;
            foreach (var e in entries)
            {
                acc += e.Weight;
                if (r < acc)
                    return e.Voice;
            }

            // Fallback return after the cumulative loop.
            return entries.Last().Voice;
        }

        public static SoVITSTtsVoice GetRandom() => PickRandom(_allEntries);
        /// <summary>
        /// Both gender shortcuts depend on the literal bracket text, so changing "男性" or "女性" in
        /// the Descriptions makes them throw.
        /// </summary>
        public static SoVITSTtsVoice GetRandomMale() => _byGender.TryGetValue("男性", out var m)
            ? PickRandom(m) : throw new InvalidOperationException("没有男性音色");
        public static SoVITSTtsVoice GetRandomFemale() => _byGender.TryGetValue("女性", out var f)
            ? PickRandom(f) : throw new InvalidOperationException("没有女性音色");

        public static SoVITSTtsVoice GetRandomByGender(string gender) =>
            _byGender.TryGetValue(gender, out var list)
                ? PickRandom(list)
                : throw new ArgumentException($"未知性别: {gender}");

        /// <summary>
        /// GetRandomByAge("老年人") draws from all ten elderly voices of both genders.
        /// </summary>
        public static SoVITSTtsVoice GetRandomByAge(string ageGroup) =>
            _byAge.TryGetValue(ageGroup, out var list)
                ? PickRandom(list)
                : throw new ArgumentException($"未知年龄段: {ageGroup}");

        public static SoVITSTtsVoice GetRandomByGenderAndAge(string gender, string ageGroup)
        {
            var key = (gender, ageGroup);
            return _byGenderAndAge.TryGetValue(key, out var list)
                ? PickRandom(list)
                : throw new ArgumentException($"未找到性别 '{gender}' 和年龄段 '{ageGroup}' 的组合");
        }

        /// <summary>
        /// Unlike "老年人", the middle-aged, young and child age-group strings carry a gender prefix,
        /// so each pair here matches exactly one group.
        /// </summary>
        public static SoVITSTtsVoice GetRandomElderlyMale() => GetRandomByGenderAndAge("男性", "老年人");
        public static SoVITSTtsVoice GetRandomElderlyFemale() => GetRandomByGenderAndAge("女性", "老年人");
        public static SoVITSTtsVoice GetRandomMiddleAgedMale() => GetRandomByGenderAndAge("男性", "男中年");
        public static SoVITSTtsVoice GetRandomMiddleAgedFemale() => GetRandomByGenderAndAge("女性", "女中年");
        public static SoVITSTtsVoice GetRandomYoungMale() => GetRandomByGenderAndAge("男性", "男青年");
        public static SoVITSTtsVoice GetRandomYoungFemale() => GetRandomByGenderAndAge("女性", "女青年");
        public static SoVITSTtsVoice GetRandomChildMale() => GetRandomByGenderAndAge("男性", "男儿童");
        public static SoVITSTtsVoice GetRandomChildFemale() => GetRandomByGenderAndAge("女性", "女儿童");

        /// <summary>
        /// Excluding a voice that is not male leaves the full male list. The filtered list is empty
        /// only if no male voice remains.
        /// </summary>
        public static SoVITSTtsVoice GetRandomMaleExclude(SoVITSTtsVoice exclude)
        {
            if (_byGender.TryGetValue("男性", out var all))
            {
                var filtered = all.Where(e => e.Voice != exclude).ToList();
                if (filtered.Count == 0)
                    throw new InvalidOperationException("排除后没有可用的男性音色");
                return PickRandom(filtered);
            }
            throw new InvalidOperationException("没有男性音色");
        }

        public static SoVITSTtsVoice GetRandomFemaleExclude(SoVITSTtsVoice exclude)
        {
            if (_byGender.TryGetValue("女性", out var all))
            {
                var filtered = all.Where(e => e.Voice != exclude).ToList();
                if (filtered.Count == 0)
                    throw new InvalidOperationException("排除后没有可用的女性音色");
                return PickRandom(filtered);
            }
            throw new InvalidOperationException("没有女性音色");
        }

        /// <summary>
        /// Filters by enum value, so the remaining entries keep their weights relative to each
        /// other.
        /// </summary>
        public static SoVITSTtsVoice GetRandomExclude(SoVITSTtsVoice exclude)
        {
            var filtered = _allEntries.Where(e => e.Voice != exclude).ToList();
            if (filtered.Count == 0)
                throw new InvalidOperationException("排除后没有可用的音色");
            return PickRandom(filtered);
        }

        public static IReadOnlyList<SoVITSTtsVoice> GetAllVoices() => _allEntries.Select(e => e.Voice).ToList().AsReadOnly();
        /// <summary>
        /// These listing methods use the indexer, so an unknown key throws KeyNotFoundException,
        /// whereas the pickers throw ArgumentException or InvalidOperationException. Each call
        /// builds a new list.
        /// </summary>
        public static IReadOnlyList<SoVITSTtsVoice> GetMaleVoices() => _byGender["男性"].Select(e => e.Voice).ToList().AsReadOnly();
        public static IReadOnlyList<SoVITSTtsVoice> GetFemaleVoices() => _byGender["女性"].Select(e => e.Voice).ToList().AsReadOnly();
        public static IReadOnlyList<SoVITSTtsVoice> GetVoicesByAge(string ageGroup) => _byAge[ageGroup].Select(e => e.Voice).ToList().AsReadOnly();
        public static IReadOnlyList<SoVITSTtsVoice> GetVoicesByGenderAndAge(string gender, string ageGroup) =>
            _byGenderAndAge[(gender, ageGroup)].Select(e => e.Voice).ToList().AsReadOnly();
    }
}
