/*
 * Declares the base class that modules derive from, the level enum and attribute that rank them,
 * and two plain settings classes: one for WebAuthn's Origin and RpId, one for a stored
 * credential's id and public key.
 */
using Microsoft.Extensions.DependencyInjection;

namespace RalreVel.Core.Application.Builders
{
    public class RalreVelBuilder
    {
    }
}

namespace RalreVel.Core.Application.Packs
{
    using RalreVel.Core.Application.Builders;

    public enum PackLevel
    {
        /// <summary>
        /// The values step by 100, and the int constructor of PackLevelAttribute casts any number
        /// straight to this enum, so 150 gives a level with no name.
        /// </summary>
        BusinessDataAccess = 100,
        Business = 200,
        Service = 300
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class PackLevelAttribute : Attribute
    {
        public PackLevelAttribute(int level)
        {
            Level = (PackLevel)level;
        }

        public PackLevelAttribute(PackLevel level)
        {
            Level = level;
        }

        public PackLevel Level { get; }
    }

    /// <summary>
    /// A module; the program calls AddServices of each in Level, then Order, order.
    /// </summary>
    public abstract class RalreVelPack
    {
        public virtual PackLevel Level => PackLevel.Business;
        public virtual int Order => 0;

        public virtual IServiceCollection AddServices(IServiceCollection services, RalreVelBuilder builder)
        {
            // The base adds nothing and hands back the same collection, so a pack overrides this
            // only when it registers services.
            return services;
        }
    }
}

namespace RalreVel.Core.Application.Options
{
    public class WebAuthnOptions
    {
        public string? Origin { get; set; }
        public string? RpId { get; set; }
    }

    public class StoredBiometricCredential
    {
        public byte[]? CredentialId { get; set; }
        public byte[]? PublicKey { get; set; }
    }
}
