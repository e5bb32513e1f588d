using System.Reflection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using RalreVel.Core.DatabaseAccessor.Entity;

namespace RalreVel.Core.DependencyInjection.Form
{
    /// <summary>
    /// The program's services, set at start: within a request, that request's own.
    /// </summary>
    public static class ApplicationServiceContext
    {
        private static IServiceProvider? root;

        public static IServiceProvider ServiceProvider =>
            root!.GetService<IHttpContextAccessor>()?.HttpContext?.RequestServices ?? root;

        public static void Configure(IServiceProvider serviceProvider)
        {
            root = serviceProvider;
        }
    }
}

namespace RalreVel.Core.DependencyInjection.EventBuses
{
    public class EventData
    {
        public EventData(object eventSource)
        {
            EventSource = eventSource;
        }

        public object EventSource { get; }
    }

    public interface IEventPublisher
    {
    }

    public interface IEventSubscriber
    {
    }
}

namespace RalreVel.Core.DependencyInjection.EFCore
{
    /// <summary>
    /// Adds one module's entities to the model.
    /// </summary>
    public interface IMasterRegistEntityType<TBuilder>
    {
        void RegistEntity(TBuilder builder);
    }

    public static class RegistEntityHelper
    {
        /// <summary>
        /// Adds every entity class of the assembly that has a [Table]; one without a [Key] is keyless
        /// until the module's RegistKeys gives it a key.
        /// </summary>
        public static void AddMasterEntityType(ModelBuilder builder, string assemblyName)
        {
            var types = Assembly.Load(assemblyName).GetTypes().Where(x => !x.IsAbstract
                && typeof(ViewEntityBase).IsAssignableFrom(x)
                && x.GetCustomAttribute<System.ComponentModel.DataAnnotations.Schema.TableAttribute>(false) != null);
            foreach (var type in types)
            {
                var entity = builder.Entity(type);
                if (!type.GetProperties().Any(x => x.GetCustomAttribute<System.ComponentModel.DataAnnotations.KeyAttribute>() != null))
                    entity.HasNoKey();
            }
        }
    }
}
