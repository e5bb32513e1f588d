/*
 * Client for the SecurityMaster endpoints, where each method blocks on one call through the
 * injected IServiceRequest. Single records are addressed by SecurityMasterEntityKey or sent as
 * whole entities, searches send SecurityMasterSearchCriteria, and Deletes sends a whole array in
 * one request.
 */
using RalreVel.Security.Entity;
using RalreVel.Security;
using RalreVel.Security.SearchCriteria;
using RalreVel.Security.Data;
using RalreVel.Core.DependencyInjection.Request;
using System.Threading.Tasks;

namespace RalreVel.Request.Security
{
	public class SecurityMasterRequest : IRequest
	{
		private readonly IServiceRequest serviceRequest;
		public SecurityMasterRequest(IServiceRequest serviceRequest)
		{
			this.serviceRequest = serviceRequest;
		}

		public SecurityMasterEntity FindByKey(SecurityMasterEntityKey key)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityMasterEntityKey, SecurityMasterEntity>("/SecurityMaster/FindByKey", key)).GetAwaiter().GetResult();
		}
		public SecurityMasterEntity[] FindAll()
		{
			// Uses GetAsync, unlike every other call in this class. It sends no body and reads the
			// reply as an array of entities.
			return Task.Run(async () => await serviceRequest.GetAsync<SecurityMasterEntity[]>("/SecurityMaster/FindAll")).GetAwaiter().GetResult();
		}
		public SecurityMasterResultData FindBySearchCriteria(SecurityMasterSearchCriteria criteria)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityMasterSearchCriteria, SecurityMasterResultData>("/SecurityMaster/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public object PrintBySearchCriteria(SecurityMasterSearchCriteria criteria)
		{
			// Reads the print result as plain object, so its shape is left to the server and the
			// caller must cast or inspect it.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityMasterSearchCriteria, object>("/SecurityMaster/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
		}
		public SecurityMasterEntity Insert(SecurityMasterEntity data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityMasterEntity, SecurityMasterEntity>("/SecurityMaster/Insert", data)).GetAwaiter().GetResult();
		}
		public SecurityMasterEntity Update(SecurityMasterEntity data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityMasterEntity, SecurityMasterEntity>("/SecurityMaster/Update", data)).GetAwaiter().GetResult();
		}
		public void Delete(SecurityMasterEntityKey key)
		{
			// Sends the key as a JSON body, not as a query value, and drops the reply.
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityMasterEntityKey, object>("/SecurityMaster/Delete", key)).GetAwaiter().GetResult();
		}
		public void Deletes(SecurityMasterEntity[] datas)
		{
			// Takes full entities rather than keys. The whole array goes as one JSON body, so one
			// call covers every row instead of one Delete per row.
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityMasterEntity[], object>("/SecurityMaster/Deletes", datas)).GetAwaiter().GetResult();
		}
    }
}
