namespace RalreVel.Core.Authorization
{
    /// <summary>
    /// Marks a class for the TypeScript model generator; it does nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum)]
    public class TypeScriptAttribute : Attribute
    {
    }

    /// <summary>
    /// The access token and the refresh token that sign-in hands out.
    /// </summary>
    public class JwtInfo
    {
        public string? AccessToken { get; set; }
        public string? RefreshToken { get; set; }
    }
}
