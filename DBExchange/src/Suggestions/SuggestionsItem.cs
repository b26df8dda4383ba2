/*
 * Holds one suggestion as a display value plus an arbitrary data payload, serialized under the
 * keys value and data. The client's handlers return arrays of these items.
 */
using System.Runtime.Serialization;

namespace DBExchange.Suggestions
{
    [DataContract]
    public class SuggestionsItem
    {
        #region Propertyes
        [DataMember(Name = "value")]
        public string Value { get; set; }
        [DataMember(Name = "data")]
        public object Data { get; set; }
        #endregion
        
        public SuggestionsItem(string value, object data)
        {
            Value = value;
            Data = data;
        }
    }
}
