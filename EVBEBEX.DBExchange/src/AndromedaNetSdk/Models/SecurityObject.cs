namespace EVBEBEX.AndromedaNetSdk.Models
{
    /// <summary>
    /// A guarded site; AccountNumber is its number on the monitoring console.
    /// </summary>
    public class SecurityObject
    {
        public string Id { get; set; }
        public int? AccountNumber { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string TypeName { get; set; }
    }
}
