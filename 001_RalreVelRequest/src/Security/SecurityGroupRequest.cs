/*
 * Turns the server's security group endpoints into blocking calls, each posting once through the
 * shared IServiceRequest and waiting for the typed reply. FindByKey, Insert and Update work with
 * SecurityGroupData, while FindAll returns bare entities.
 */
using RalreVel.Core.DependencyInjection.Request;

using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Request.Security;

public class SecurityGroupRequest : IRequest
{
    private readonly IServiceRequest serviceRequest;
    public SecurityGroupRequest(IServiceRequest serviceRequest)
    {
        this.serviceRequest = serviceRequest;
    }

    /// <summary>
    /// The string key is escaped for the query, so "x y" is sent as key=x%20y. A null key throws
    /// before any request is made.
    /// </summary>
    public SecurityGroupData FindByKey(string key) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGroupData>($"/SecurityGroup/FindByKey?key={Uri.EscapeDataString(key)}")).GetAwaiter().GetResult();

    public SecurityGroupEntity[] FindAll() =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGroupEntity[]>("/SecurityGroup/FindAll")).GetAwaiter().GetResult();

    public SecurityGroupResultData FindBySearchCriteria(SecurityGroupSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGroupSearchCriteria, SecurityGroupResultData>("/SecurityGroup/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();

    /// <summary>
    /// The print reply comes back untyped as object.
    /// </summary>
    public object PrintBySearchCriteria(SecurityGroupSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGroupSearchCriteria, object>("/SecurityGroup/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();

    public SecurityGroupData Insert(SecurityGroupData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGroupData, SecurityGroupData>("/SecurityGroup/Insert", data)).GetAwaiter().GetResult();

    public SecurityGroupData Update(SecurityGroupData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityGroupData, SecurityGroupData>("/SecurityGroup/Update", data)).GetAwaiter().GetResult();

    /// <summary>
    /// Deletes one group by its escaped query key; Deletes below sends several keys as a JSON array
    /// in one body instead.
    /// </summary>
    public void Delete(string key) =>
        Task.Run(() => serviceRequest.PostAsync($"/SecurityGroup/Delete?key={Uri.EscapeDataString(key)}")).GetAwaiter().GetResult();

    public void Deletes(string[] keys) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<string[], object>("/SecurityGroup/Deletes", keys)).GetAwaiter().GetResult();

}
