namespace RalreVel.Core
{
    /// <summary>
    /// A code with its display text.
    /// </summary>
    public class TableName<T>
    {
        public T Value { get; set; }
        public string? DisplayName { get; set; }
    }
}
