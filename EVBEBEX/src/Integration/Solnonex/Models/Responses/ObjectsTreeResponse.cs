/*
 * Response node of a recursive tree: each node has a group type, child groups of the same shape
 * and its own objects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EVBEBEX.Integration.Solnonex.Models.Responses
{
    public class ObjectsTreeResponse
    {
        [JsonProperty("groupType")]
        public int GroupType { get; set; }

        [JsonProperty("objsGroups")]
        public List<ObjectsTreeResponse> ObjectGroups { get; set; }

        [JsonProperty("objs")]
        public List<Models.ObjectModel> Objects { get; set; }
    }
}
