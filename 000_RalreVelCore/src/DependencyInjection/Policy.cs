using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.DependencyInjection.Form;
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Policy;

namespace RalreVel.Core.DependencyInjection.Policy
{
    /// <summary>
    /// A code list, registered as a keyed service under its class name.
    /// </summary>
    public interface IPolicy
    {
    }

    public abstract class AbstractPolicy
    {
        protected string[] values = [];

        protected AbstractPolicy(IContext context)
        {
        }

        public virtual string[] GetValues() => values;

        /// <summary>
        /// The display text of a code: the locale row named by the code in the group named after
        /// the policy class.
        /// </summary>
        public virtual string ComposeMessage(string value, string locale)
        {
            var manager = ApplicationServiceContext.ServiceProvider.GetRequiredService<ILocaleMessageManager>();
            return manager.ComposeMessage(GetType().Name, value);
        }
    }
}

namespace RalreVel.Core.Policy
{
    using RalreVel.Core.DependencyInjection.Policy;

    public interface ILocaleMessageManager
    {
        string ComposeMessage(string groupName, string name);
        TableName<string>[] GetDataSource(string groupName);
    }

    public interface ISecurityMasterManager
    {
        string? GetValue(string category, string subcategory, string codeItem);
        void SetSecurityMaster(string category, string subcategory, string codeItem, string value);
    }

    /// <summary>
    /// A code list whose codes and texts are the locale rows of the group Name.
    /// </summary>
    public class LocalePolicy : AbstractPolicy
    {
        private readonly ILocaleMessageManager localeMessageManager;

        public LocalePolicy(IContext context, ILocaleMessageManager localeMessageManager) : base(context)
        {
            this.localeMessageManager = localeMessageManager;
        }

        public string? Name { get; set; }

        public override string[] GetValues() =>
            localeMessageManager.GetDataSource(Name)?.Select(x => x.Value).ToArray() ?? [];

        public override string ComposeMessage(string value, string locale) =>
            localeMessageManager.ComposeMessage(Name, value);
    }
}
