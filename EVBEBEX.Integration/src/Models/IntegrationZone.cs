/*
 * Holds one zone's values with no behavior; its three identifiers are typed object, so they accept
 * any value.
 */
namespace EVBEBEX.Integration.Models
{
    public class IntegrationZone
    {
        public object Id { get; set; }
        public object ObjectId { get; set; }
        public object PartId { get; set; }
        public int Number { get; set; }
        public int PartNumber { get; set; }
        public string Name { get; set; }
    }
}
