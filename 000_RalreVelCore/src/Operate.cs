namespace RalreVel
{
    /// <summary>
    /// The operations a permission check names. Retrieve is the zero value, so default(Operate)
    /// checks the permission name alone.
    /// </summary>
    public enum Operate
    {
        Retrieve = 0,
        View,
        Create,
        Amend,
        Delete,
        Read,
        Query,
        Get,
        Browse,
        Insert,
        Add,
        Post,
        Update,
        Edit,
        Modify,
        Put,
        Write,
        Remove,
        Print,
        Export,
        Forbidden
    }
}
