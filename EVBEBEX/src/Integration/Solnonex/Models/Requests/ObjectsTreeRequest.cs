/*
 * Request body carrying the tree grouping type and sort order, serialized as groupType and sort.
 */
using Newtonsoft.Json;

namespace EVBEBEX.Integration.Solnonex.Models.Requests
{
    public class ObjectsTreeRequest
    {
        [JsonProperty("groupType")]
        public int GroupsType { get; set; }
        [JsonProperty("sort")]
        public string SortBy { get; set; }
    }
}
