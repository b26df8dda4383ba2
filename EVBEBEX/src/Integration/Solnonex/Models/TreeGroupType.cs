namespace EVBEBEX.Integration.Solnonex.Models
{
    /// <summary>
    /// Kind of a node of the object tree; only company groups hold objects.
    /// </summary>
    public enum TreeGroupType
    {
        Group = 0,
        Company = 1
    }
}
