/*
 * Exposes the server's security actor endpoints as blocking methods, each issuing one POST through
 * the shared IServiceRequest and waiting on its result. A single string key goes in the escaped
 * query string. Criteria, records and key arrays go in the JSON body.
 */
using RalreVel.Core.DependencyInjection.Request;

using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Request.Security;

public class SecurityActorRequest : IRequest
{
    private readonly IServiceRequest serviceRequest;
    public SecurityActorRequest(IServiceRequest serviceRequest)
    {
        this.serviceRequest = serviceRequest;
    }

    /// <summary>
    /// Uri.EscapeDataString keeps a key such as "a&amp;b" as one value ("a%26b"). A null key throws
    /// inside the task, and GetResult rethrows it.
    /// </summary>
    public SecurityActorData FindByKey(string key) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityActorData>($"/SecurityActor/FindByKey?key={Uri.EscapeDataString(key)}")).GetAwaiter().GetResult();

    /// <summary>
    /// Posts with only a URL and reads the reply as an array of entities.
    /// </summary>
    public SecurityActorEntity[] FindAll() =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityActorEntity[]>("/SecurityActor/FindAll")).GetAwaiter().GetResult();

    public SecurityActorEntity[] FindAllByNoPermission() =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityActorEntity[]>("/SecurityActor/FindAllByNoPermission")).GetAwaiter().GetResult();

    public SecurityActorResultData FindBySearchCriteria(SecurityActorSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityActorSearchCriteria, SecurityActorResultData>("/SecurityActor/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();

    public object PrintBySearchCriteria(SecurityActorSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityActorSearchCriteria, object>("/SecurityActor/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();

    public SecurityActorData Insert(SecurityActorData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityActorData, SecurityActorData>("/SecurityActor/Insert", data)).GetAwaiter().GetResult();

    public SecurityActorData Update(SecurityActorData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityActorData, SecurityActorData>("/SecurityActor/Update", data)).GetAwaiter().GetResult();

    public void Delete(string key) =>
        Task.Run(() => serviceRequest.PostAsync($"/SecurityActor/Delete?key={Uri.EscapeDataString(key)}")).GetAwaiter().GetResult();

    /// <summary>
    /// Sends all keys in one request body rather than calling Delete once per key; the reply is
    /// read as object and dropped.
    /// </summary>
    public void Deletes(string[] keys) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<string[], object>("/SecurityActor/Deletes", keys)).GetAwaiter().GetResult();

}
