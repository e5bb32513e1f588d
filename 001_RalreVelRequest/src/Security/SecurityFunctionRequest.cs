/*
 * Maps the server's security function endpoints onto blocking methods, one POST per call through
 * the shared IServiceRequest. Lookups by a single key or function name pass that string escaped in
 * the query. Search, print and write calls send their argument as the JSON body, and FindMenus
 * sends nothing.
 */
using RalreVel.Core.DependencyInjection.Request;

using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Request.Security;

public class SecurityFunctionRequest : IRequest
{
    private readonly IServiceRequest serviceRequest;
    public SecurityFunctionRequest(IServiceRequest serviceRequest)
    {
        this.serviceRequest = serviceRequest;
    }

    public SecurityFunctionData FindByKey(string key) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionData>($"/SecurityFunction/FindByKey?key={Uri.EscapeDataString(key)}")).GetAwaiter().GetResult();

    public SecurityFunctionResultData FindBySearchCriteria(SecurityFunctionSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionSearchCriteria, SecurityFunctionResultData>("/SecurityFunction/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();

    /// <summary>
    /// Returns the reply untyped as object, so callers must know its shape themselves.
    /// </summary>
    public object PrintBySearchCriteria(SecurityFunctionSearchCriteria criteria) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionSearchCriteria, object>("/SecurityFunction/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();

    public SecurityFunctionData Insert(SecurityFunctionData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionData, SecurityFunctionData>("/SecurityFunction/Insert", data)).GetAwaiter().GetResult();

    public SecurityFunctionData Update(SecurityFunctionData data) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionData, SecurityFunctionData>("/SecurityFunction/Update", data)).GetAwaiter().GetResult();

    /// <summary>
    /// Returns nothing, so the caller sees only completion or an exception rethrown by GetResult.
    /// </summary>
    public void Delete(string key) =>
        Task.Run(() => serviceRequest.PostAsync($"/SecurityFunction/Delete?key={Uri.EscapeDataString(key)}")).GetAwaiter().GetResult();

    public void Deletes(string[] keys) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<string[], object>("/SecurityFunction/Deletes", keys)).GetAwaiter().GetResult();

    /// <summary>
    /// Unlike FindByKey, which returns SecurityFunctionData, this lookup by name returns the entity
    /// type. A null name throws from Uri.EscapeDataString.
    /// </summary>
    public SecurityFunctionEntity FindByFunctionName(string functionName) =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionEntity>($"/SecurityFunction/FindByFunctionName?functionName={Uri.EscapeDataString(functionName)}")).GetAwaiter().GetResult();

    /// <summary>
    /// Posts with only the URL; the interpolated string has no placeholders, so it equals the plain
    /// path.
    /// </summary>
    public SecurityFunctionDisplayData[] FindMenus() =>
        Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionDisplayData[]>($"/SecurityFunction/FindMenus")).GetAwaiter().GetResult();

}
