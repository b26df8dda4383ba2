namespace EVBEBEX.AndromedaNetSdk.Models
{
    /// <summary>
    /// A zone of a site.
    /// </summary>
    public class ZoneObject
    {
        public int? ZoneNumber { get; set; }
        public string ZoneDesc { get; set; }
    }
}
