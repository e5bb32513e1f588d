/*
 * Declares a publisher contract extending IEventPublisher with one Publish method taking
 * EventData.
 */
using RalreVel.Core.DependencyInjection.EventBuses;

namespace RalreVel.Security.Publisher
{
    public interface ISecurityUserRegisterPublisher: IEventPublisher
    {
        void Publish(EventData eventData);
    }
}
