namespace EVBEBEX.AndromedaNetSdk.Models
{
    /// <summary>
    /// A section of a site.
    /// </summary>
    public class PartObject
    {
        public int? PartNumber { get; set; }
        public string PartDesc { get; set; }
    }
}
