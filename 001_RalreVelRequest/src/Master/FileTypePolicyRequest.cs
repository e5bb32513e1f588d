/*
 * Fetches select options from the server's FileTypePolicy route through the injected
 * IServiceRequest, blocking until they arrive; the blank flag is appended to the query as bool
 * text, True or False.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;

namespace RalreVel.Request.Master
{
    public class FileTypePolicyRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;

        public FileTypePolicyRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }

        public SelectOption[] FindSelectOption(bool blank)
        {
            return Task.Run(() =>
                serviceRequest.PostAsJsonAsync<SelectOption[]>(
                    "/FileTypePolicy/FindSelectOption?blank=" + blank)).GetAwaiter().GetResult();
        }
    }
}
