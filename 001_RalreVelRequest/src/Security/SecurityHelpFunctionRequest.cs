/*
 * Wraps the SecurityHelpFunction service endpoints as blocking methods. Each one builds a route
 * under /SecurityHelpFunction, sends it through the injected IServiceRequest and waits for the
 * typed reply. String arguments travel escaped in the query string of a bodiless POST, while data
 * and criteria objects travel as the JSON body. Besides help functions, the same route prefix also
 * serves feature groups, keyed by group code, and a list of function name options. The class keeps
 * no state of its own beyond the shared service request.
 */
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Data;
using RalreVel.Core.DependencyInjection.Request;
using System.Threading.Tasks;

namespace RalreVel.Request.Security
{
	public class SecurityHelpFunctionRequest : IRequest
	{
		/// <summary>
		/// Injected transport used by every method, so the class itself only picks the route and
		/// the request and reply types.
		/// </summary>
		private readonly IServiceRequest serviceRequest;
		public SecurityHelpFunctionRequest(IServiceRequest serviceRequest)
		{
			this.serviceRequest = serviceRequest;
		}

		public SecurityHelpFunctionData FindByKey(string key)
		{
			// Task.Run moves the async call onto a pool thread before blocking on it, so a caller
			// on a context-bound thread does not deadlock waiting for a continuation that needs
			// that same thread. GetResult rethrows the original exception rather than an
			// AggregateException. EscapeDataString keeps a key such as "a&b" from splitting the
			// query by sending "a%26b". A null key throws NullReferenceException before any
			// request is made.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionData>("/SecurityHelpFunction/FindByKey?key=" + Uri.EscapeDataString(key.ToString()))).GetAwaiter().GetResult();
		}
		public SecurityHelpFunctionData FindAll()
		{
			// Sends no argument, so the route alone selects the call, and the reply is read as a
			// single SecurityHelpFunctionData.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionData>("/SecurityHelpFunction/FindAll")).GetAwaiter().GetResult();
		}
		public SecurityHelpFunctionResultData FindBySearchCriteria(SecurityHelpFunctionSearchCriteria criteria)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionSearchCriteria, SecurityHelpFunctionResultData>("/SecurityHelpFunction/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public SecurityHelpFunctionResultData FindFeatureBySearchCriteria(SecurityHelpFunctionSearchCriteria criteria)
		{
			// Uses the same criteria type and result type as FindBySearchCriteria and differs only
			// in route, so which rows come back is decided by the server.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionSearchCriteria, SecurityHelpFunctionResultData>("/SecurityHelpFunction/FindFeatureBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public SecurityHelpFunctionData Insert(SecurityHelpFunctionData data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionData, SecurityHelpFunctionData>("/SecurityHelpFunction/Insert", data)).GetAwaiter().GetResult();
		}
		public SecurityHelpFunctionData Update(SecurityHelpFunctionData data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionData, SecurityHelpFunctionData>("/SecurityHelpFunction/Update", data)).GetAwaiter().GetResult();
		}
		public void Delete(string key)
		{
			// Uses PostAsync because no reply is read. The method returns only after the server
			// call finishes, or throws.
			Task.Run(async () => await serviceRequest.PostAsync("/SecurityHelpFunction/Delete?key=" + Uri.EscapeDataString(key.ToString()))).GetAwaiter().GetResult();
		}
		public SecurityHelpFunctionData FindByFunctionName(string functionName)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionData>("/SecurityHelpFunction/FindByFunctionName?functionName=" + Uri.EscapeDataString(functionName.ToString()))).GetAwaiter().GetResult();
		}
		public SecurityHelpFunctionData SaveFunction(SecurityHelpFunctionData data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFunctionData, SecurityHelpFunctionData>("/SecurityHelpFunction/SaveFunction", data)).GetAwaiter().GetResult();
		}
		public void DeleteByFunctionName(string functionName)
		{
			Task.Run(async () => await serviceRequest.PostAsync("/SecurityHelpFunction/DeleteByFunctionName?functionName=" + Uri.EscapeDataString(functionName.ToString()))).GetAwaiter().GetResult();
		}
		public SecurityHelpFeatureData FindByGroupCode(string groupCode)
		{
			// Returns feature group data rather than function data, even though the route sits
			// under /SecurityHelpFunction. The group code is escaped like the other query values.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFeatureData>("/SecurityHelpFunction/FindByGroupCode?groupCode=" + Uri.EscapeDataString(groupCode.ToString()))).GetAwaiter().GetResult();
		}
		public SecurityHelpFeatureData SaveFeatureGroup(SecurityHelpFeatureData data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityHelpFeatureData, SecurityHelpFeatureData>("/SecurityHelpFunction/SaveFeatureGroup", data)).GetAwaiter().GetResult();
		}
		public void DeleteByGroupCode(string groupCode)
		{
			Task.Run(async () => await serviceRequest.PostAsync("/SecurityHelpFunction/DeleteByGroupCode?groupCode=" + Uri.EscapeDataString(groupCode.ToString()))).GetAwaiter().GetResult();
		}
		public SecurityFunctionDisplayData[] FindFunctionNameOptions()
		{
			// Reads the reply as an array of display entries, one per option the server sends
			// back.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityFunctionDisplayData[]>("/SecurityHelpFunction/FindFunctionNameOptions")).GetAwaiter().GetResult();
		}
    }
}
