/*
 * Defines a policy class that extends LocalePolicy and implements IPolicy, and carries string
 * constants naming speech voices. Most constants hold PascalCase keys for the names in their doc
 * comments, and the last four hold the hyphenated names as they are. The constructor passes the
 * context and locale message manager to the base class, keeps its own references to both, and sets
 * Name to the class name.
 */
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Policy;

namespace RalreVel.AI.Policy
{
    public class DeclaimerPolicy : LocalePolicy, IPolicy
    {
        /// <summary>
        /// zh-hk-HiuGaai
        /// </summary>
        public const string ZhHkHiuGaaiNeural = "ZhHkHiuGaaiNeural";


        /// <summary>
        /// zh-hk-HiuMaan
        /// </summary>
        public const string ZhHkHiuMaanNeural = "ZhHkHiuMaanNeural";


        /// <summary>
        /// zh-hk-WanLung
        /// </summary>
        public const string ZhHkWanLungNeural = "ZhHkWanLungNeural";

        /// <summary>
        /// zh-cn-xiaoxiao
        /// </summary>
        public const string ZhCnXiaoxiaoNeural = "ZhCnXiaoxiaoNeural";

        /// <summary>
        /// zh-cn-xiaoyi
        /// </summary>
        public const string ZhCnXiaoyiNeural = "ZhCnXiaoyiNeural";

        /// <summary>
        /// zh-cn-yunjian
        /// </summary>
        public const string ZhCnYunjianNeural = "ZhCnYunjianNeural";

        /// <summary>
        /// zh-cn-yunxi
        /// </summary>
        public const string ZhCnYunxiNeural = "ZhCnYunxiNeural";

        /// <summary>
        /// zh-cn-yunxia
        /// </summary>
        public const string ZhCnYunxiaNeural = "ZhCnYunxiaNeural";

        /// <summary>
        /// zh-cn-yunyang
        /// </summary>
        public const string ZhCnYunyangNeural = "ZhCnYunyangNeural";

        /// <summary>
        /// zh-cn-liaoning-XiaobeiNeural
        /// </summary>
        public const string ZhCnLiaoningXiaobeiNeural = "ZhCnLiaoningXiaobeiNeural";

        /// <summary>
        /// zh-tw-HsiaoChen
        /// </summary>
        public const string ZhTwHsiaoChenNeural = "ZhTwHsiaoChenNeural";

        /// <summary>
        /// zh-tw-YunJhe
        /// </summary>
        public const string ZhTwYunJheNeural = "ZhTwYunJheNeural";

        /// <summary>
        /// zh-tw-HsiaoYu
        /// </summary>
        public const string ZhTwHsiaoYuNeural = "ZhTwHsiaoYuNeural";

        /// <summary>
        /// zh-cn-shaanxi-XiaoniNeural
        /// </summary>
        public const string ZhCnShaanxiXiaoniNeural = "ZhCnShaanxiXiaoniNeural";


        /// <summary>
        /// Unlike the PascalCase keys above, this constant and the three after it hold the
        /// hyphenated name string itself.
        /// </summary>
        public const string VITS_MELO_TTS_ZH_EN = "vits-melo-tts-zh_en";


        /// <summary>
        /// vits-zh-hf-theresa
        /// </summary>
        public const string VITS_ZH_HF_THERESA = "vits-zh-hf-theresa";


        /// <summary>
        /// vits-zh-hf-fanchen-C
        /// </summary>
        public const string VITS_ZH_HF_FANCHEN_C = "vits-zh-hf-fanchen-C";

        /// <summary>
        /// sherpa-onnx-vits-zh-ll
        /// </summary>
        public const string SHERPA_ONNX_VITS_ZH_LL = "sherpa-onnx-vits-zh-ll";

        /// <summary>
        /// Kept alongside the copy passed to the base constructor, so members of this class can
        /// reach the context directly.
        /// </summary>
        private readonly IContext context;

        /// <summary>
        /// Kept for the same reason as context; the same instance also goes to LocalePolicy.
        /// </summary>
        private readonly ILocaleMessageManager localeMessageManager;

        public DeclaimerPolicy(IContext context, ILocaleMessageManager localeMessageManager) : base(context, localeMessageManager)
        {
            this.context = context;
            this.localeMessageManager = localeMessageManager;

            // Name is set to the class name through nameof, so renaming the class changes this
            // value with it.
            Name = nameof(DeclaimerPolicy);
        }
    }
}
