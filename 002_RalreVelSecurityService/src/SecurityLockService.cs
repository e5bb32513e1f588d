/*
 * Keeps edit locks on records as security_lock rows keyed by entity name, record key and holder.
 * Lock takes or renews a lock and refuses when another holder has one; ForceLock leaves the caller
 * as the only holder, ConsumeLock removes only the caller's own rows, and ClearLock removes every
 * row. IsLocked reports any row for the record whoever holds it. The plain FindByKey, Insert,
 * Update and Delete work on the full three-part key, so the rows of different holders for one
 * record are separate.
 */
using RalreVel.Core.DatabaseAccessor;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.Service;
using RalreVel.Security.Entity;
using RalreVel.Security.Policy;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Security.Service;

/// <summary>
/// 记录锁服务: a row of security_lock says that LockedByActor edits the record PkeyId of
/// EntityName.
/// </summary>
public class SecurityLockService : ISecurityLockService
{
    private readonly IApplicationService service;
    private IRepository<SecurityLockEntity> repository;

    public SecurityLockService(IApplicationService service)
    {
        this.service = service;
        repository = service.GetRepository<IRepository<SecurityLockEntity>>();
    }

    [PermissionOperate("SecurityLock", Operate.View)]
    public SecurityLockEntity FindByKey(SecurityLockEntityKey key)
    {
        // All three parts must match, so a lock on the same record by another holder is not found.
        return repository.DetachedEntities.Where(x => x.EntityName == key.EntityName && x.PkeyId == key.PkeyId
            && x.LockedByActor == key.LockedByActor).FirstOrDefault();
    }

    [PermissionOperate("SecurityLock", Operate.Create)]
    [UnitOfWork]
    public SecurityLockEntity Insert(SecurityLockEntity data)
    {
        // Only a row with the same holder counts as a duplicate; another holder's lock on the
        // record does not block the insert.
        if (FindByKey(Key(data)) != null) throw new ValidatedException("记录已存在.");
        repository.InsertNow(data);
        return data;
    }

    [PermissionOperate("SecurityLock", Operate.Amend)]
    [UnitOfWork]
    public SecurityLockEntity Update(SecurityLockEntity data)
    {
        var entity = FindByKey(Key(data));
        if (entity == null) throw new ValidatedException("记录不存在.");
        // The stored row found by the key is written back and returned; data supplies only the
        // key.
        repository.UpdateNow(entity);
        return entity;
    }

    [PermissionOperate("SecurityLock", Operate.Delete)]
    [UnitOfWork]
    public void Delete(SecurityLockEntityKey key)
    {
        var entity = FindByKey(key);
        if (entity == null) throw new ValidatedException("记录不存在.");
        repository.DeleteNow(entity);
    }

    /// <summary>
    /// True while anyone, the caller included, holds a lock on the record.
    /// </summary>
    [PermissionOperate("SecurityLock", Operate.View)]
    public bool IsLocked(string entityName, string key)
    {
        // The holder is ignored, so callers see their own lock as locked.
        return repository.DetachedEntities.Any(x => x.EntityName == entityName && x.PkeyId == key);
    }

    /// <summary>
    /// Takes the lock, or renews the user's own; another user's lock refuses it.
    /// </summary>
    [PermissionOperate("SecurityLock", Operate.Create)]
    [UnitOfWork]
    public void Lock(string entityName, string key, string username)
    {
        var locks = Locks(entityName, key);
        // A row from any other holder refuses the call with the LOCKED text of the policy in the
        // request's locale.
        if (locks.Any(x => x.LockedByActor != username))
            throw new ValidatedException(service.ServiceProvider.GetRequiredKeyedService<SecurityMessagePolicy>("SecurityMessagePolicy")
                .ComposeMessage(SecurityMessagePolicy.LOCKED, service.Locale));
        // The caller's own rows are written back to renew them; when there are none, a new row is
        // inserted.
        if (locks.Length > 0)
            repository.UpdateNow(locks);
        else
            repository.InsertNow(new SecurityLockEntity { EntityName = entityName, PkeyId = key, LockedByActor = username });
    }

    /// <summary>
    /// Takes the lock from whoever holds it.
    /// </summary>
    [PermissionOperate("SecurityLock", Operate.Amend)]
    [UnitOfWork]
    public void ForceLock(string entityName, string key, string username)
    {
        // Every holder's rows are deleted before the caller's row is inserted, so afterwards the
        // caller is the only holder.
        repository.DeleteNow(Locks(entityName, key));
        repository.InsertNow(new SecurityLockEntity { EntityName = entityName, PkeyId = key, LockedByActor = username });
    }

    /// <summary>
    /// Releases the user's lock once the record is saved; without it the save is refused.
    /// </summary>
    [PermissionOperate("SecurityLock", Operate.Delete)]
    [UnitOfWork]
    public void ConsumeLock(string entityName, string key, string username)
    {
        // Only the caller's rows are deleted; another holder's lock on the record stays.
        var locks = Locks(entityName, key).Where(x => x.LockedByActor == username).ToArray();
        // Refused when the caller holds no lock, for example after another user's ForceLock has
        // taken it.
        if (locks.Length == 0) throw new ValidatedException("记录不存在.");
        repository.DeleteNow(locks);
    }

    [PermissionOperate("SecurityLock", Operate.Delete)]
    [UnitOfWork]
    public void ClearLock(string entityName, string key)
    {
        // Removes every holder's rows; a record with no lock passes without error.
        repository.DeleteNow(Locks(entityName, key));
    }

    private SecurityLockEntity[] Locks(string entityName, string key)
    {
        return repository.DetachedEntities.Where(x => x.EntityName == entityName && x.PkeyId == key).ToArray();
    }

    private static SecurityLockEntityKey Key(SecurityLockEntity data)
    {
        return new SecurityLockEntityKey { EntityName = data.EntityName, PkeyId = data.PkeyId, LockedByActor = data.LockedByActor };
    }
}
