/*
 * Supplies the culture codes zh-cn and en as a policy that is resolved as a keyed service and can
 * test a code for zh-cn.
 */
using RalreVel.Core.DependencyInjection.Request;

using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.DependencyInjection.Policy;
using RalreVel.Core.DependencyInjection.Form;

namespace RalreVel.Security.Policy
{
    public class CulturePolicy : AbstractPolicy, IPolicy
    {
        public const string ZH_CN = "zh-cn";
        public const string EN = "en";

        public static CulturePolicy instance;

        public CulturePolicy(IContext context) : base(context)
        {
            // The inherited values get both supported codes, zh-cn first.
            values = new string[] { ZH_CN, EN };
        }

        public static CulturePolicy GetInstance()
        {
            // Resolves again on each call and overwrites the shared static field.
            instance = ApplicationServiceContext.ServiceProvider.GetKeyedService<CulturePolicy>(typeof(CulturePolicy).Name);

            return instance;
        }

        public static bool IsZhcn(string value)
        {
            // Case-sensitive: "zh-CN" gives false.
            return value == ZH_CN;
        }
    }
}
