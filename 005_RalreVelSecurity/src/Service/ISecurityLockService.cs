/*
 * Declares record locking keyed by entity name and key string. IsLocked reports the state; Lock,
 * ForceLock and ConsumeLock also take the acting username, while ClearLock takes none.
 */
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Security.Service
{
    public interface ISecurityLockService : IServiceBase<SecurityLockEntity, SecurityLockEntityKey, SecurityLockSearchCriteria>
    {
        bool IsLocked(string entityName, string key);
        void Lock(string entityName, string key, string username);
        void ForceLock(string entityName, string key, string username);
        void ConsumeLock(string entityName, string key, string username);
        void ClearLock(string entityName, string key);
    }
}
