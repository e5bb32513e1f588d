/*
 * Wraps the "/SecurityUser" endpoints in blocking methods. Each method starts the async POST with
 * Task.Run and waits on it with GetAwaiter().GetResult(), so exceptions reach the caller
 * unwrapped. Lookups by staff id, key or local name put an escaped string in the query, while user
 * data and key lists go as JSON bodies.
 */
using RalreVel.Core.DependencyInjection.Request;
using RalreVel.Core.Service;
using RalreVel.Security.Data;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;
using System.Threading.Tasks;

namespace RalreVel.Request.Security
{
    public class SecurityUserRequest : IRequest
    {
        private readonly IServiceRequest serviceRequest;
        public SecurityUserRequest(IServiceRequest serviceRequest)
        {
            this.serviceRequest = serviceRequest;
        }
        /// <summary>
        /// The parameter is escaped into the "staffid" query value, and the reply is read as a
        /// single entity rather than SecurityUserData.
        /// </summary>
        public SecurityUserEntity FindByStaffId(string staffid)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityUserEntity>("/SecurityUser/FindByStaffId" + "?staffid=" + Uri.EscapeDataString(staffid))).GetAwaiter().GetResult();
        }
        public SecurityUserData FindByKey(string key)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityUserData>("/SecurityUser/FindByKey" + "?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }
        /// <summary>
        /// Sends no body or query and reads the reply as an array of entities.
        /// </summary>
        public SecurityUserEntity[] FindAll()
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityUserEntity[]>("/SecurityUser/FindAll")).GetAwaiter().GetResult();
        }
        public SecurityUserResultData FindBySearchCriteria(SecurityUserSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityUserSearchCriteria, SecurityUserResultData>("/SecurityUser/FindBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public object PrintBySearchCriteria(SecurityUserSearchCriteria criteria)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityUserSearchCriteria, object>("/SecurityUser/PrintBySearchCriteria", criteria)).GetAwaiter().GetResult();
        }
        public SecurityUserData Insert(SecurityUserData data)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityUserData, SecurityUserData>("/SecurityUser/Insert", data)).GetAwaiter().GetResult();
        }
        public SecurityUserData Update(SecurityUserData data)
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityUserData, SecurityUserData>("/SecurityUser/Update", data)).GetAwaiter().GetResult();
        }
        public void Delete(string key)
        {
            Task.Run(() => serviceRequest.PostAsync("/SecurityUser/Delete" + "?key=" + Uri.EscapeDataString(key))).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The keys go as a JSON string array in the body, so they are not URL-escaped. The request
        /// is also not split by count, and the reply is discarded.
        /// </summary>
        public void Deletes(string[] keys)
        {
            Task.Run(() => serviceRequest.PostAsJsonAsync<string[], object>("/SecurityUser/Deletes", keys)).GetAwaiter().GetResult();
        }
        /// <summary>
        /// No user name is passed from here even though the endpoint name mentions one. The request
        /// carries neither a body nor a query.
        /// </summary>
        public SecurityFunctionResultData FindMenuByUsername()
        {
            return Task.Run(() => serviceRequest.PostAsJsonAsync<SecurityFunctionResultData>("/SecurityUser/FindMenuByUsername")).GetAwaiter().GetResult();
        }
        /// <summary>
        /// The escaped local name is the only data sent. PostAsync returns nothing, and the method
        /// blocks until the server has replied.
        /// </summary>
        public void UpdateLocalName(string localName)
        {
            Task.Run(() => serviceRequest.PostAsync("/SecurityUser/UpdateLocalName" + "?localName=" + Uri.EscapeDataString(localName))).GetAwaiter().GetResult();
        }
    }
}
