/*
 * Delivers a user registration event to every subscriber registered for it, resolving them from
 * the service provider on each publish.
 */
using System.Collections.Generic;
using RalreVel.Core.DatabaseAccessor.Entity;
using RalreVel.Core.DependencyInjection.EventBuses;
using RalreVel.Security.Publisher;
using RalreVel.Security.Subscriber;
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Security.Service.Publisher
{
    public class SecurityUserRegisterPublisher : ISecurityUserRegisterPublisher
    {
        private readonly IApplicationService service;

        public SecurityUserRegisterPublisher(IApplicationService service)
        {
            this.service = service;
        }

        public void Publish(EventData eventData)
        {
            IEnumerable<ISecurityUserRegisterSubscriber> subscribers = service.ServiceProvider.GetServices<ISecurityUserRegisterSubscriber>();
            // Subscribers run synchronously, one after another, in the order the container returns
            // them. An exception from one stops the remaining ones and propagates to the caller of
            // Publish.
            foreach (var subscriber in subscribers)
            {
                subscriber.Handle(eventData);
            }
        }
    }
}
