/*
 * Client for the SecurityPermission endpoints, where each method blocks on one POST through the
 * injected IServiceRequest. A single permission is addressed by a string key placed in the query
 * string and escaped with Uri.EscapeDataString, while records and search criteria go as JSON
 * bodies. Three search calls share the same criteria and result types and differ only in route.
 * Deletes sends an array of keys as one JSON body instead of one request per key.
 */
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Data;
using RalreVel.Core.DependencyInjection.Request;
using System.Threading.Tasks;

namespace RalreVel.Request.Security
{
	public class SecurityPermissionRequest : IRequest
	{
		private readonly IServiceRequest serviceRequest;
		public SecurityPermissionRequest(IServiceRequest serviceRequest)
		{
			this.serviceRequest = serviceRequest;
		}

		public SecurityPermissionData FindByKey(string key)
		{
			// A null key throws NullReferenceException from ToString.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityPermissionData>("/SecurityPermission/FindByKey?key=" + Uri.EscapeDataString(key.ToString()))).GetAwaiter().GetResult();
		}
		public SecurityPermissionResultData FindBySearchCriteria(SecurityPermissionSearchCriteria criteria)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityPermissionSearchCriteria, SecurityPermissionResultData>("/SecurityPermission/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public SecurityPermissionResultData FindDependentBySearchCriteria(SecurityPermissionSearchCriteria criteria)
		{
			// FindDependentBySearchCriteria and FindDependentsBySearchCriteria take and return the
			// same types as FindBySearchCriteria. The route alone tells the server which search to
			// run.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityPermissionSearchCriteria, SecurityPermissionResultData>("/SecurityPermission/FindDependentBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public SecurityPermissionResultData FindDependentsBySearchCriteria(SecurityPermissionSearchCriteria criteria)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityPermissionSearchCriteria, SecurityPermissionResultData>("/SecurityPermission/FindDependentsBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public object PrintBySearchCriteria(SecurityPermissionSearchCriteria criteria)
		{
			// Reads the reply as object, so the caller must handle the shape of the printed
			// output.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityPermissionSearchCriteria, object>("/SecurityPermission/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public SecurityPermissionData Insert(SecurityPermissionData data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityPermissionData, SecurityPermissionData>("/SecurityPermission/Insert", data)).GetAwaiter().GetResult();
		}
		public SecurityPermissionData Update(SecurityPermissionData data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityPermissionData, SecurityPermissionData>("/SecurityPermission/Update", data)).GetAwaiter().GetResult();
		}
		public void Delete(string key)
		{
			// Sends a bodiless POST with the key in the query string. For the key "x y", the route
			// ends in key=x%20y. A null key throws before any request is made.
			Task.Run(async () => await serviceRequest.PostAsync("/SecurityPermission/Delete?key=" + Uri.EscapeDataString(key.ToString()))).GetAwaiter().GetResult();
		}
		public void Deletes(string[] keys)
		{
			// Unlike Delete, the keys are not escaped into the URL but serialized as a JSON string
			// array, so an empty array still makes one call.
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<string[], object>("/SecurityPermission/Deletes", keys)).GetAwaiter().GetResult();
		}
    }
}
