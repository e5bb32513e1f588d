/*
 * Declares an event-bus subscriber whose Handle method receives the published EventData.
 */
using RalreVel.Core.DependencyInjection.EventBuses;

namespace RalreVel.Security.Subscriber
{
    public interface ISecurityUserRegisterSubscriber : IEventSubscriber
    {
        void Handle(EventData eventData);
    }
}
