using RalreVel.Core.DependencyInjection.Form;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;
using Microsoft.Extensions.DependencyInjection;
using System.ComponentModel;
using System.Web;

namespace RalreVel.AI.Policy
{
    /// <summary>
    /// Exposes the voice codes as string constants and as the policy's value set. Each constant's
    /// text equals an enum member name of SoVITSTtsVoice, so a code can be mapped back by name.
    /// </summary>
    public class SoVITSTtsVoicePolicy : AbstractPolicy, IPolicy
    {
        /// <summary>
        /// The values list decides which codes this policy offers. It is written by hand, so any
        /// code left out here is not offered even if a matching constant and enum member exist.
        /// </summary>
        public SoVITSTtsVoicePolicy(IContext context) : base(context)
        {
            // Grouped by gender, then by age band, in the same order as the enum declarations.
            values = [

                OLD_MAN1,   //老年人（男性）
                OLD_MAN2,   //老年人（男性）
                OLD_MAN3,   //老年人（男性）
                OLD_MAN4,   //老年人（男性）
                OLD_MAN5,   //老年人（男性）
                OLD_MAN6,   //老年人（男性）
                OLD_MAN7,   //老年人（男性）

                MIDDLE_AGED_MAN1,   //男中年（男性）
                MIDDLE_AGED_MAN2,   //男中年（男性）
                MIDDLE_AGED_MAN3,   //男中年（男性）
                MIDDLE_AGED_MAN4,   //男中年（男性）
                MIDDLE_AGED_MAN5,   //男中年（男性）
                MIDDLE_AGED_MAN6,   //男中年（男性）
                MIDDLE_AGED_MAN7,   //男中年（男性）

                YOUNG_MALE1,        //男青年（男性）
                YOUNG_MALE2,        //男青年（男性）
                YOUNG_MALE3,        //男青年（男性）
                YOUNG_MALE4,        //男青年（男性）
                YOUNG_MALE5,        //男青年（男性）
                YOUNG_MALE6,        //男青年（男性）
                YOUNG_MALE7,        //男青年（男性）

                MALE_CHILD1,        //男儿童（男性）
                MALE_CHILD2,        //男儿童（男性）
                MALE_CHILD3,        //男儿童（男性）
                MALE_CHILD4,        //男儿童（男性）

                ELDERLY_FEMALE1,        //老年人（女性）
                ELDERLY_FEMALE2,        //老年人（女性）
                ELDERLY_FEMALE3,        //老年人（女性）

                MIDDLE_AGED_FEMALE1,    //女中年（女性）
                MIDDLE_AGED_FEMALE2,    //女中年（女性）
                MIDDLE_AGED_FEMALE3,    //女中年（女性）
                MIDDLE_AGED_FEMALE4,    //女中年（女性）
                MIDDLE_AGED_FEMALE5,    //女中年（女性）
                MIDDLE_AGED_FEMALE6,    //女中年（女性）
                MIDDLE_AGED_FEMALE7,    //女中年（女性）

                YOUNG_FEMALE1,    //女青年（女性）
                YOUNG_FEMALE2,    //女青年（女性）
                YOUNG_FEMALE3,    //女青年（女性）
                YOUNG_FEMALE4,    //女青年（女性）
                YOUNG_FEMALE5,    //女青年（女性）
                YOUNG_FEMALE6,    //女青年（女性）
                YOUNG_FEMALE7,    //女青年（女性）

                FEMALE_CHILD1,    //女儿童（女性）
                FEMALE_CHILD2,    //女儿童（女性）
                FEMALE_CHILD3,    //女儿童（女性）
                FEMALE_CHILD4,    //女儿童（女性）
            ];
        }

        // ==================== MALE ==================================
        public const string OLD_MAN1 = "OLD_MAN1";   //老年人（男性）
        /// <summary>
        /// Constant text must match the enum member name exactly for a name-based mapping to work.
        /// </summary>
        public const string OLD_MAN2 = "OLD_MAN2";   //老年人（男性）
        public const string OLD_MAN3 = "OLD_MAN3";   //老年人（男性）
        public const string OLD_MAN4 = "OLD_MAN4";   //老年人（男性）
        public const string OLD_MAN5 = "OLD_MAN5";   //老年人（男性）
        public const string OLD_MAN6 = "OLD_MAN6";   //老年人（男性）
        public const string OLD_MAN7 = "OLD_MAN7";   //老年人（男性）

        /// <summary>
        /// Middle-aged male codes. The age text "男中年" already encodes the gender.
        /// </summary>
        public const string MIDDLE_AGED_MAN1 = "MIDDLE_AGED_MAN1";   //男中年（男性）
        public const string MIDDLE_AGED_MAN2 = "MIDDLE_AGED_MAN2";   //男中年（男性）
        public const string MIDDLE_AGED_MAN3 = "MIDDLE_AGED_MAN3";   //男中年（男性）
        public const string MIDDLE_AGED_MAN4 = "MIDDLE_AGED_MAN4";   //男中年（男性）
        public const string MIDDLE_AGED_MAN5 = "MIDDLE_AGED_MAN5";   //男中年（男性）
        public const string MIDDLE_AGED_MAN6 = "MIDDLE_AGED_MAN6";   //男中年（男性）
        public const string MIDDLE_AGED_MAN7 = "MIDDLE_AGED_MAN7";   //男中年（男性）

        /// <summary>
        /// Young male codes. They correspond to the "男青年" age group in the enum Descriptions.
        /// </summary>
        public const string YOUNG_MALE1 = "YOUNG_MALE1";        //男青年（男性）
        public const string YOUNG_MALE2 = "YOUNG_MALE2";        //男青年（男性）
        public const string YOUNG_MALE3 = "YOUNG_MALE3";        //男青年（男性）
        public const string YOUNG_MALE4 = "YOUNG_MALE4";        //男青年（男性）
        public const string YOUNG_MALE5 = "YOUNG_MALE5";        //男青年（男性）
        public const string YOUNG_MALE6 = "YOUNG_MALE6";        //男青年（男性）
        public const string YOUNG_MALE7 = "YOUNG_MALE7";        //男青年（男性）

        /// <summary>
        /// Male child codes. They correspond to the "男儿童" age group in the enum Descriptions.
        /// </summary>
        public const string MALE_CHILD1 = "MALE_CHILD1";        //男儿童（男性）
        public const string MALE_CHILD2 = "MALE_CHILD2";        //男儿童（男性）
        public const string MALE_CHILD3 = "MALE_CHILD3";        //男儿童（男性）
        public const string MALE_CHILD4 = "MALE_CHILD4";        //男儿童（男性）

        // ==================== FEMALE ==================================
        public const string ELDERLY_FEMALE1 = "ELDERLY_FEMALE1";        //老年人（女性）
        /// <summary>
        /// Elderly female codes. They share the age label "老年人" with the elderly male codes.
        /// </summary>
        public const string ELDERLY_FEMALE2 = "ELDERLY_FEMALE2";        //老年人（女性）
        public const string ELDERLY_FEMALE3 = "ELDERLY_FEMALE3";        //老年人（女性）

        /// <summary>
        /// Middle-aged female codes, numbered 1 to 7.
        /// </summary>
        public const string MIDDLE_AGED_FEMALE1 = "MIDDLE_AGED_FEMALE1";    //女中年（女性）
        public const string MIDDLE_AGED_FEMALE2 = "MIDDLE_AGED_FEMALE2";    //女中年（女性）
        public const string MIDDLE_AGED_FEMALE3 = "MIDDLE_AGED_FEMALE3";    //女中年（女性）
        public const string MIDDLE_AGED_FEMALE4 = "MIDDLE_AGED_FEMALE4";    //女中年（女性）
        public const string MIDDLE_AGED_FEMALE5 = "MIDDLE_AGED_FEMALE5";    //女中年（女性）
        public const string MIDDLE_AGED_FEMALE6 = "MIDDLE_AGED_FEMALE6";    //女中年（女性）
        public const string MIDDLE_AGED_FEMALE7 = "MIDDLE_AGED_FEMALE7";    //女中年（女性）

        /// <summary>
        /// Young female codes, numbered 1 to 7.
        /// </summary>
        public const string YOUNG_FEMALE1 = "YOUNG_FEMALE1";    //女青年（女性）
        public const string YOUNG_FEMALE2 = "YOUNG_FEMALE2";    //女青年（女性）
        public const string YOUNG_FEMALE3 = "YOUNG_FEMALE3";    //女青年（女性）
        public const string YOUNG_FEMALE4 = "YOUNG_FEMALE4";    //女青年（女性）
        public const string YOUNG_FEMALE5 = "YOUNG_FEMALE5";    //女青年（女性）
        public const string YOUNG_FEMALE6 = "YOUNG_FEMALE6";    //女青年（女性）
        public const string YOUNG_FEMALE7 = "YOUNG_FEMALE7";    //女青年（女性）

        /// <summary>
        /// Female child codes, numbered 1 to 4.
        /// </summary>
        public const string FEMALE_CHILD1 = "FEMALE_CHILD1";    //女儿童（女性）
        public const string FEMALE_CHILD2 = "FEMALE_CHILD2";    //女儿童（女性）
        public const string FEMALE_CHILD3 = "FEMALE_CHILD3";    //女儿童（女性）
        public const string FEMALE_CHILD4 = "FEMALE_CHILD4";    //女儿童（女性）

        /// <summary>
        /// Overwritten on every GetInstance call. It holds whatever the last resolve returned,
        /// which is null if the keyed service was not registered.
        /// </summary>
        public static SoVITSTtsVoicePolicy instance;
        public static SoVITSTtsVoicePolicy GetInstance()
        {
            // Resolved by key, using the class name as the key, so the registration must use that
            // same string key. GetKeyedService returns null rather than throwing when nothing
            // matches.
            instance = ApplicationServiceContext.ServiceProvider.GetKeyedService<SoVITSTtsVoicePolicy>(typeof(SoVITSTtsVoicePolicy).Name);
            return instance;
        }

    }

    /// <summary>
    /// Each Description drives SoVITSTtsVoiceRandom. The text before "（" is the age group, the
    /// bracket text is the gender, and a third number after the two fixed ones is the pick weight,
    /// 50 when it is absent. The bracket characters must stay full-width.
    /// </summary>
    public enum SoVITSTtsVoice
    {
        // ==================== MALE ==================================
        [Description("老年人（男性）-1-0")]
        OLD_MAN1,   //老年人（男性）
        /// <summary>
        /// Ends in "-80", so the weight is 80. Entries without a fourth part keep the default
        /// weight of 50.
        /// </summary>
        [Description("老年人（男性）-2-1-80")]
        OLD_MAN2,   //老年人（男性）
        [Description("老年人（男性）-3-2")]
        OLD_MAN3,   //老年人（男性）
        [Description("老年人（男性）-4-3")]
        OLD_MAN4,   //老年人（男性）
        [Description("老年人（男性）-5-4-80")]
        OLD_MAN5,   //老年人（男性）
        [Description("老年人（男性）-6-5")]
        OLD_MAN6,   //老年人（男性）
        [Description("老年人（男性）-7-6")]
        OLD_MAN7,   //老年人（男性）

        [Description("男中年（男性）-1-7")]
        MIDDLE_AGED_MAN1,   //男中年（男性）
        [Description("男中年（男性）-2-8")]
        MIDDLE_AGED_MAN2,   //男中年（男性）
        [Description("男中年（男性）-3-9-80")]
        MIDDLE_AGED_MAN3,   //男中年（男性）
        [Description("男中年（男性）-4-10")]
        MIDDLE_AGED_MAN4,   //男中年（男性）
        [Description("男中年（男性）-5-11-80")]
        MIDDLE_AGED_MAN5,   //男中年（男性）
        [Description("男中年（男性）-6-12")]
        MIDDLE_AGED_MAN6,   //男中年（男性）
        [Description("男中年（男性）-7-13-80")]
        MIDDLE_AGED_MAN7,   //男中年（男性）

        [Description("男青年（男性）-1-14")]
        YOUNG_MALE1,        //男青年（男性）
        [Description("男青年（男性）-2-15-80")]
        YOUNG_MALE2,        //男青年（男性）
        [Description("男青年（男性）-3-16")]
        YOUNG_MALE3,        //男青年（男性）
        [Description("男青年（男性）-4-17")]
        YOUNG_MALE4,        //男青年（男性）
        [Description("男青年（男性）-5-18")]
        YOUNG_MALE5,        //男青年（男性）
        /// <summary>
        /// The trailing "-0" sets the weight to 0, so this voice is only picked when every voice in
        /// its group weighs 0.
        /// </summary>
        [Description("男青年（男性）-6-19-0")]
        YOUNG_MALE6,        //男青年（男性）
        [Description("男青年（男性）-7-20-80")]
        YOUNG_MALE7,        //男青年（男性）

        [Description("男儿童（男性）-1-21-80")]
        MALE_CHILD1,        //男儿童（男性）
        [Description("男儿童（男性）-2-22")]
        MALE_CHILD2,        //男儿童（男性）
        [Description("男儿童（男性）-3-23-80")]
        MALE_CHILD3,        //男儿童（男性）
        [Description("男儿童（男性）-4-24")]
        MALE_CHILD4,        //男儿童（男性）

        // ==================== FEMALE ==================================
        [Description("老年人（女性）-1-25-80")]
        ELDERLY_FEMALE1,        //老年人（女性）
        [Description("老年人（女性）-2-26")]
        ELDERLY_FEMALE2,        //老年人（女性）
        [Description("老年人（女性）-3-27-80")]
        ELDERLY_FEMALE3,        //老年人（女性）

        [Description("女中年（女性）-1-28")]
        MIDDLE_AGED_FEMALE1,    //女中年（女性）
        [Description("女中年（女性）-2-29")]
        MIDDLE_AGED_FEMALE2,    //女中年（女性）
        [Description("女中年（女性）-3-30-80")]
        MIDDLE_AGED_FEMALE3,    //女中年（女性）
        [Description("女中年（女性）-4-31")]
        MIDDLE_AGED_FEMALE4,    //女中年（女性）
        [Description("女中年（女性）-5-32-80")]
        MIDDLE_AGED_FEMALE5,    //女中年（女性）
        [Description("女中年（女性）-6-33")]
        MIDDLE_AGED_FEMALE6,    //女中年（女性）
        [Description("女中年（女性）-7-34")]
        MIDDLE_AGED_FEMALE7,    //女中年（女性）

        [Description("女青年（女性）-1-35-80")]
        YOUNG_FEMALE1,    //女青年（女性）
        [Description("女青年（女性）-2-36")]
        YOUNG_FEMALE2,    //女青年（女性）
        [Description("女青年（女性）-3-37")]
        YOUNG_FEMALE3,    //女青年（女性）
        [Description("女青年（女性）-4-38")]
        YOUNG_FEMALE4,    //女青年（女性）
        [Description("女青年（女性）-5-39")]
        YOUNG_FEMALE5,    //女青年（女性）
        [Description("女青年（女性）-6-40")]
        YOUNG_FEMALE6,    //女青年（女性）
        [Description("女青年（女性）-7-41-80")]
        YOUNG_FEMALE7,    //女青年（女性）

        [Description("女儿童（女性）-1-42-80")]
        FEMALE_CHILD1,    //女儿童（女性）
        [Description("女儿童（女性）-2-43")]
        FEMALE_CHILD2,    //女儿童（女性）
        [Description("女儿童（女性）-3-44")]
        FEMALE_CHILD3,    //女儿童（女性）
        /// <summary>
        /// This is the last member and has no trailing comma. Its weight is 80.
        /// </summary>
        [Description("女儿童（女性）-4-45-80")]
        FEMALE_CHILD4    //女儿童（女性）
    }
}
