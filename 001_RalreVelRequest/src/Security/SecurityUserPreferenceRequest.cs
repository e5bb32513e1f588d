/*
 * Client for the SecurityUserPreference endpoints that blocks on each call made through the
 * injected IServiceRequest. A preference is addressed by a SecurityUserPreferenceEntityKey sent as
 * JSON and saved as a whole entity, and Insert and Update return the entity read from the server's
 * reply.
 */
using RalreVel.Security.Entity;
using RalreVel.Security;
using RalreVel.Security.SearchCriteria;
using RalreVel.Core.DependencyInjection.Request;
using System.Threading.Tasks;

namespace RalreVel.Request.Security
{
	public class SecurityUserPreferenceRequest : IRequest
	{
		private readonly IServiceRequest serviceRequest;
		public SecurityUserPreferenceRequest(IServiceRequest serviceRequest)
		{
			this.serviceRequest = serviceRequest;
		}

		public SecurityUserPreferenceEntity FindByKey(SecurityUserPreferenceEntityKey key)
		{
			// Task.Run with GetResult blocks the caller until the reply arrives, and any exception
			// from the call comes back unwrapped.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityUserPreferenceEntityKey, SecurityUserPreferenceEntity>("/SecurityUserPreference/FindByKey", key)).GetAwaiter().GetResult();
		}
		public SecurityUserPreferenceEntity[] FindBySearchCriteria(SecurityUserPreferenceSearchCriteria criteria)
		{
			// Unlike the search calls of the other clients in this namespace, the reply is a bare
			// entity array with no result wrapper around it.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityUserPreferenceSearchCriteria, SecurityUserPreferenceEntity[]>("/SecurityUserPreference/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public object PrintBySearchCriteria(SecurityUserPreferenceSearchCriteria criteria)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityUserPreferenceSearchCriteria, object>("/SecurityUserPreference/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public SecurityUserPreferenceEntity Insert(SecurityUserPreferenceEntity data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityUserPreferenceEntity, SecurityUserPreferenceEntity>("/SecurityUserPreference/Insert", data)).GetAwaiter().GetResult();
		}
		public SecurityUserPreferenceEntity Update(SecurityUserPreferenceEntity data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityUserPreferenceEntity, SecurityUserPreferenceEntity>("/SecurityUserPreference/Update", data)).GetAwaiter().GetResult();
		}
		public void Delete(SecurityUserPreferenceEntityKey key)
		{
			// Sends the key as a JSON body and discards the reply, which is typed object, so the
			// only sign of failure is an exception from the service request.
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityUserPreferenceEntityKey, object>("/SecurityUserPreference/Delete", key)).GetAwaiter().GetResult();
		}
    }
}
