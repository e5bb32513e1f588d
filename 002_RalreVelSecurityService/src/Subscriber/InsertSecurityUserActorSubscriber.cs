/*
 * Handles a user registration event by immediately inserting a row that links the registered
 * user's name to the fixed actor "SecurityUserBaseActor".
 */
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.EventBuses;
using RalreVel.Core.Policy;
using RalreVel.Security.Entity;
using RalreVel.Security.Subscriber;

namespace RalreVel.Security.Service.Subscriber
{
    public class InsertSecurityUserActorSubscriber : ISecurityUserRegisterSubscriber
    {
        private readonly IApplicationService service;

        public InsertSecurityUserActorSubscriber(IApplicationService service)
        {
            this.service = service;
        }

        public void Handle(EventData eventData)
        {
            var repository = service.GetRepository<IRepository<SecurityUserActorEntity>>();
            var insertEntity = new SecurityUserActorEntity();
            // The event source must be a SecurityUserEntity. Any other source throws
            // InvalidCastException before anything is written, which also stops the publisher's
            // loop.
            insertEntity.UserName = ((SecurityUserEntity)eventData.EventSource).UserName;
            insertEntity.ActorName = "SecurityUserBaseActor";
            repository.InsertNow(insertEntity);
        }
    }
}
