/*
 * Wraps the JSON "persons" array so it deserializes into a list of UserModel.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using EVBEBEX.Integration.Solnonex.Models;

namespace Envelopes
{
    internal class PersonsEnvelope
    {
        [JsonProperty("persons")]
        public List<UserModel> Persons;
    }
}
