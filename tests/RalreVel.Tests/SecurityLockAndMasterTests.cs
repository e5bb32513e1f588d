/*
 * Drives SecurityLockRequest and SecurityMasterRequest as the seeded admin. Each test uses a
 * random record id or master category, so its rows never collide with other tests. The lock test
 * takes one record through every state: held, refused to a second actor, taken over by force,
 * consumed and cleared. The master tests run the insert, update, find and delete cycle over HTTP,
 * then call ISecurityMasterManager from a DI scope in process.
 */
using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.Policy;
using RalreVel.Core.Service;
using RalreVel.Request.Security;
using RalreVel.Security;
using RalreVel.Security.Entity;
using RalreVel.Security.SearchCriteria;

namespace RalreVel.Tests;

/// <summary>
/// Record locks through SecurityLockRequest and master codes through SecurityMasterRequest.
/// </summary>
[Collection("Program")]
public class SecurityLockAndMasterTests(ProgramFixture program)
{
    [Fact]
    public void ALockIsHeldByOneUserUntilItIsConsumedForcedOrCleared()
    {
        var locks = new SecurityLockRequest(program.Request("admin"));
        var record = ProgramFixture.Name("K");

        locks.Lock("Order", record, "amy");
        // Locking again by the actor that already holds the lock is allowed and does not throw.
        locks.Lock("Order", record, "amy");
        // Locks are keyed by entity name and record id. Another actor is refused, but Invoice with
        // the same id counts as unlocked.
        Assert.Equal("已被锁定，请联系管理员。", Assert.Throws<ValidatedException>(() => locks.Lock("Order", record, "bob")).Message);
        Assert.True(locks.IsLocked("Order", record));
        Assert.False(locks.IsLocked("Invoice", record));
        // Only the holder may consume a lock; a different actor gets a ValidatedException.
        Assert.Throws<ValidatedException>(() => locks.ConsumeLock("Order", record, "bob"));

        // Forcing hands the lock to the new actor: the row under the old holder is gone, and
        // consuming it as the new holder releases it.
        locks.ForceLock("Order", record, "bob");
        Assert.Null(locks.FindByKey(new SecurityLockEntityKey { EntityName = "Order", PkeyId = record, LockedByActor = "amy" }));
        locks.ConsumeLock("Order", record, "bob");
        Assert.False(locks.IsLocked("Order", record));

        // ClearLock releases a lock without naming its holder.
        locks.Lock("Order", record, "amy");
        locks.ClearLock("Order", record);
        Assert.False(locks.IsLocked("Order", record));
    }

    [Fact]
    public void AMasterCodeIsInsertedFoundUpdatedAndDeleted()
    {
        var masters = new SecurityMasterRequest(program.Request("admin"));
        var category = ProgramFixture.Name("M");
        var key = new SecurityMasterEntityKey { MasterCategory = category, MasterSubcategory = "Mail", MasterCodeItem = "Host" };
        var row = new SecurityMasterEntity { MasterCategory = category, MasterSubcategory = "Mail", MasterCodeItem = "Host", Value = "a", ValidIndc = "Y" };

        masters.Insert(row);
        // A second code in the same category, used by the count of two and by the value filter.
        masters.Insert(new SecurityMasterEntity { MasterCategory = category, MasterSubcategory = "Mail", MasterCodeItem = "Port", Value = "25" });
        // A duplicate key gets the same zh-cn message that the locale service uses.
        Assert.Equal("记录已存在.", Assert.Throws<ValidatedException>(() => masters.Insert(row)).Message);
        row.Value = "b";
        masters.Update(row);

        Assert.Equal("b", masters.FindByKey(key).Value);
        Assert.Equal(2, masters.FindAll().Count(x => x.MasterCategory == category));
        var found = masters.FindBySearchCriteria(new SecurityMasterSearchCriteria
        {
            Filter = [new FilterItem { Column = "master_category", Value = category }, new FilterItem { Column = "value", Value = "25" }]
        });
        // Both filter items are joined with and, so only the Port row, whose value is 25, matches.
        Assert.Equal((1L, "Port"), (found.Total, found.Datas.Single().MasterCodeItem));

        masters.Delete(key);
        Assert.Null(masters.FindByKey(key));
        // Deletes takes the found rows rather than keys; deleting a key that no longer exists then
        // throws.
        masters.Deletes(found.Datas);
        Assert.DoesNotContain(masters.FindAll(), x => x.MasterCategory == category);
        Assert.Throws<ValidatedException>(() => masters.Delete(key));
    }

    [Fact]
    public void TheMasterManagerKeepsValuesThroughTheMasterService()
    {
        // The manager comes from a DI scope and is called in process, with no HTTP and no token.
        using var scope = program.Services.CreateScope();
        var manager = scope.ServiceProvider.GetRequiredService<ISecurityMasterManager>();
        var category = ProgramFixture.Name("M");

        manager.SetSecurityMaster(category, "Mail", "Host", "mail.example");

        Assert.Equal("mail.example", manager.GetValue(category, "Mail", "Host"));
        // A code that was never set reads as null rather than throwing.
        Assert.Null(manager.GetValue(category, "Mail", "Port"));
    }
}
