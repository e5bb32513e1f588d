/*
 * Fetches yes/no select options from "/YesNoPolicy" with a blocking POST that runs on the thread
 * pool.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;
using System.Threading.Tasks;

namespace RalreVel.Request.Security
{
    public class YesNoPolicyRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;
        public YesNoPolicyRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }
        /// <summary>
        /// Concatenating a bool gives "True" or "False", so FindSelectOption(true) posts to
        /// "/YesNoPolicy/FindSelectOption?blank=True".
        /// </summary>
        public SelectOption[] FindSelectOption(bool blank)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SelectOption[]>("/YesNoPolicy/FindSelectOption" + "?blank=" + blank)).GetAwaiter().GetResult();
        }
    }
}
