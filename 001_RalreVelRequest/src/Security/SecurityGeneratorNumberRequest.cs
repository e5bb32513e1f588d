/*
 * Gives blocking access to the server's generator number records, keyed by int, with one POST per
 * call through the shared IServiceRequest. The class has no FindAll or bulk delete. Insert and
 * Update send and return the entity type itself.
 */
using RalreVel.Core.DependencyInjection.Request;

using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Request.Security;

public class SecurityGeneratorNumberRequest : IRequest
{
    private readonly IServiceRequest serviceRequest;
    public SecurityGeneratorNumberRequest(IServiceRequest serviceRequest)
    {
        this.serviceRequest = serviceRequest;
    }

    /// <summary>
    /// The int key is formatted straight into the query without escaping; for example, key 42 gives
    /// /SecurityGeneratorNumber/FindByKey?key=42.
    /// </summary>
    public SecurityGeneratorNumberEntity FindByKey(int key) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGeneratorNumberEntity>($"/SecurityGeneratorNumber/FindByKey?key={key}")).GetAwaiter().GetResult();

    public SecurityGeneratorNumberResultData FindBySearchCriteria(SecurityGeneratorNumberSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGeneratorNumberSearchCriteria, SecurityGeneratorNumberResultData>("/SecurityGeneratorNumber/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();

    public object PrintBySearchCriteria(SecurityGeneratorNumberSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGeneratorNumberSearchCriteria, object>("/SecurityGeneratorNumber/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();

    public SecurityGeneratorNumberEntity Insert(SecurityGeneratorNumberEntity data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGeneratorNumberEntity, SecurityGeneratorNumberEntity>("/SecurityGeneratorNumber/Insert", data)).GetAwaiter().GetResult();

    public SecurityGeneratorNumberEntity Update(SecurityGeneratorNumberEntity data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGeneratorNumberEntity, SecurityGeneratorNumberEntity>("/SecurityGeneratorNumber/Update", data)).GetAwaiter().GetResult();

    /// <summary>
    /// Passes the key the same way and discards any reply, so only a thrown exception signals
    /// failure.
    /// </summary>
    public void Delete(int key) =>
        Task.Run(() => serviceRequest.PostAsync($"/SecurityGeneratorNumber/Delete?key={key}")).GetAwaiter().GetResult();

}
