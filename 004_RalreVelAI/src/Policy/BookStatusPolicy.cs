/*
 * Locale-aware policy holding the single-letter book status codes D, S and C. Its constructor
 * hands the context and message manager to LocalePolicy, keeps its own references to both, and
 * sets Name from the class type.
 */
using RalreVel.Core;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Policy;

namespace RalreVel.AI.Policy
{
    public class BookStatusPolicy : LocalePolicy, IPolicy
    {
        private readonly IContext context;
        private readonly ILocaleMessageManager localeMessageManager;

        public const string DRAFT = "D";
        public const string SUBMIT = "S";
        public const string COMPLETED = "C";

        public BookStatusPolicy(IContext context, ILocaleMessageManager localeMessageManager) : base(context, localeMessageManager)
        {
            this.context = context;
            this.localeMessageManager = localeMessageManager;

            this.Name = typeof(BookStatusPolicy).Name;
        }
    }
}
