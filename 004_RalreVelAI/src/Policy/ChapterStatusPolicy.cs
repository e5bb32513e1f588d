/*
 * Locale-aware policy holding the chapter status code P. The constructor forwards context and
 * message manager to LocalePolicy, keeps both, and sets Name to the class name.
 */
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Policy;

namespace RalreVel.AI.Policy
{
    public class ChapterStatusPolicy : LocalePolicy, IPolicy
    {
        private readonly IContext context;
        private readonly ILocaleMessageManager localeMessageManager;
        public const string PROCESS = "P";

        public ChapterStatusPolicy(IContext context, ILocaleMessageManager localeMessageManager) : base(context, localeMessageManager)
        {
            this.context = context;
            this.localeMessageManager = localeMessageManager;

            this.Name = typeof(ChapterStatusPolicy).Name;
        }
    }
}
