/*
 * Client for the SecurityLock endpoints that turns each call into a blocking POST through the
 * injected IServiceRequest. Lock rows are read and written as whole entities, and lookups and
 * deletes send a SecurityLockEntityKey as JSON. IsLocked, Lock, ForceLock, ConsumeLock and
 * ClearLock take an entity name and a key, plus a username for three of them. They pack these
 * arguments into a small nested class so that they go as one JSON body. Of these lock operations,
 * only IsLocked returns a value.
 */
using RalreVel.Security.Entity;
using RalreVel.Security;
using RalreVel.Core.DependencyInjection.Request;
using System.Threading.Tasks;

namespace RalreVel.Request.Security
{
	public class SecurityLockRequest : IRequest
	{
		private readonly IServiceRequest serviceRequest;
		public SecurityLockRequest(IServiceRequest serviceRequest)
		{
			this.serviceRequest = serviceRequest;
		}

		public SecurityLockEntity FindByKey(SecurityLockEntityKey key)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityLockEntityKey, SecurityLockEntity>("/SecurityLock/FindByKey", key)).GetAwaiter().GetResult();
		}
		public SecurityLockEntity Insert(SecurityLockEntity data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityLockEntity, SecurityLockEntity>("/SecurityLock/Insert", data)).GetAwaiter().GetResult();
		}
		public SecurityLockEntity Update(SecurityLockEntity data)
		{
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityLockEntity, SecurityLockEntity>("/SecurityLock/Update", data)).GetAwaiter().GetResult();
		}
		public void Delete(SecurityLockEntityKey key)
		{
			// Types the reply as object and drops it. This keeps the call on the two-type
			// PostAsJsonAsync overload, which sends the key as a JSON body rather than in the
			// query string.
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<SecurityLockEntityKey, object>("/SecurityLock/Delete", key)).GetAwaiter().GetResult();
		}

		/// <summary>
		/// Body for IsLocked. It carries both arguments as one object because the post takes a
		/// single body.
		/// </summary>
		public class IsLockedCompositionData2
		{
			public string entityName {get;set;}
			public string key {get;set;}
		}
		public bool IsLocked(string entityName, string key)
		{
			var compositionData = new IsLockedCompositionData2
			{
				entityName = entityName,
				key = key
			};
			// Deserializes the server's answer straight to bool, so the lock state is whatever the
			// endpoint reports for this entity name and key pair.
			return Task.Run(async () => await serviceRequest.PostAsJsonAsync<IsLockedCompositionData2, bool>("/SecurityLock/IsLocked", compositionData)).GetAwaiter().GetResult();
		}
		/// <summary>
		/// Has the same shape as ForceLockCompositionData3 and ConsumeLockCompositionData3. Each
		/// operation has its own body type, so changing one leaves the others alone.
		/// </summary>
		public class LockCompositionData3
		{
			public string entityName {get;set;}
			public string key {get;set;}
			public string username {get;set;}
		}
		public void Lock(string entityName, string key, string username)
		{
			var compositionData = new LockCompositionData3
			{
				entityName = entityName,
				key = key,
				username = username
			};
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<LockCompositionData3, object>("/SecurityLock/Lock", compositionData)).GetAwaiter().GetResult();
		}
		public class ForceLockCompositionData3
		{
			public string entityName {get;set;}
			public string key {get;set;}
			public string username {get;set;}
		}
		public void ForceLock(string entityName, string key, string username)
		{
			var compositionData = new ForceLockCompositionData3
			{
				entityName = entityName,
				key = key,
				username = username
			};
			// Sends the same three fields as Lock to a different route. Any difference in how an
			// existing lock is treated lies with the server.
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<ForceLockCompositionData3, object>("/SecurityLock/ForceLock", compositionData)).GetAwaiter().GetResult();
		}
		public class ConsumeLockCompositionData3
		{
			public string entityName {get;set;}
			public string key {get;set;}
			public string username {get;set;}
		}
		public void ConsumeLock(string entityName, string key, string username)
		{
			var compositionData = new ConsumeLockCompositionData3
			{
				entityName = entityName,
				key = key,
				username = username
			};
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<ConsumeLockCompositionData3, object>("/SecurityLock/ConsumeLock", compositionData)).GetAwaiter().GetResult();
		}
		public class ClearLockCompositionData2
		{
			public string entityName {get;set;}
			public string key {get;set;}
		}
		/// <summary>
		/// Takes no username, so the body holds only the entity name and the key.
		/// </summary>
		public void ClearLock(string entityName, string key)
		{
			var compositionData = new ClearLockCompositionData2
			{
				entityName = entityName,
				key = key
			};
			Task.Run(async () => await serviceRequest.PostAsJsonAsync<ClearLockCompositionData2, object>("/SecurityLock/ClearLock", compositionData)).GetAwaiter().GetResult();
		}
    }
}
