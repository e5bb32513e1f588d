/*
 * Wraps the server's locale endpoints in blocking calls, each sending one request through the
 * shared IServiceRequest and waiting for the deserialized reply. Most calls post a JSON body,
 * while FindAll and Copy use GET. FindSelectOption first packs its two arguments into a small body
 * object.
 */
using RalreVel.Core.DependencyInjection.Request;

using RalreVel.Core.Service;

using RalreVel.Security;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Request.Security;

public class LocaleRequest : IRequest
{
    private readonly IServiceRequest serviceRequest;
    public LocaleRequest(IServiceRequest serviceRequest)
    {
        this.serviceRequest = serviceRequest;
    }

    public LocaleEntity[] FindAll() =>
        Task.Run(() => serviceRequest.GetAsync<LocaleEntity[]>("/Locale/FindAll")).GetAwaiter().GetResult();

    /// <summary>
    /// The endpoint takes one JSON body, so groupName and blank are bundled into
    /// FindSelectOptionCompositionData2 instead of being sent as query parameters.
    /// </summary>
    public SelectOption[] FindSelectOption(string groupName, bool blank)
    {
        var compositionData = new FindSelectOptionCompositionData2
        {
            groupName = groupName,
            blank = blank,
        };

        return Task.Run(() => serviceRequest.PostAsJsonAsync<FindSelectOptionCompositionData2, SelectOption[]>("/Locale/FindSelectOption", compositionData)).GetAwaiter().GetResult();
    }

    public LocaleResultData FindBySearchCriteria(LocaleSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LocaleSearchCriteria, LocaleResultData>("/Locale/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();

    public LocaleEntity FindByKey(LocaleEntityKey key) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LocaleEntityKey, LocaleEntity>("/Locale/FindByKey", key)).GetAwaiter().GetResult();

    public LocaleEntity Insert(LocaleEntity data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LocaleEntity, LocaleEntity>("/Locale/Insert", data)).GetAwaiter().GetResult();

    public LocaleEntity Update(LocaleEntity data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LocaleEntity, LocaleEntity>("/Locale/Update", data)).GetAwaiter().GetResult();

    /// <summary>
    /// The reply is read as object and discarded, so the caller learns only whether the call
    /// completed or threw; Delete below works the same way.
    /// </summary>
    public void UpdateLocaleData(LocaleData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LocaleData, object>("/Locale/UpdateLocaleData", data)).GetAwaiter().GetResult();

    public void Delete(LocaleEntityKey key) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<LocaleEntityKey, object>("/Locale/Delete", key)).GetAwaiter().GetResult();

    /// <summary>
    /// Sends a GET with no arguments and returns the reply untyped as object.
    /// </summary>
    public object Copy() =>
        Task.Run(() => serviceRequest.GetAsync<object>("/Locale/Copy")).GetAwaiter().GetResult();

    /// <summary>
    /// Body type used only by FindSelectOption; it holds just the two values passed in.
    /// </summary>
    public class FindSelectOptionCompositionData2
    {
        public string groupName { get; set; }
        public bool blank { get; set; }
    }

}
