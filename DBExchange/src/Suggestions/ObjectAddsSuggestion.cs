/*
 * Holds one suggestion record that is serialized by data contract under the keys number, name and
 * adds. The constructor folds an optional city into the adds text.
 */
using System.Runtime.Serialization;

namespace DBExchange.Suggestions
{
    [DataContract]
    public class ObjectAddsSuggestion
    {
        #region Propertyes
        [DataMember(Name = "number")]
        public string Number { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "adds")]
        public object Adds { get; set; }
        #endregion
        
        public ObjectAddsSuggestion(string number, string name, string adds, string city = null)
        {
            Number = number;
            Name = name;
            // A non-blank city is prefixed and commas and spaces are trimmed from both ends. For
            // example, city "Kazan" with adds "" gives "Kazan, " and then "Kazan". A blank city
            // leaves adds as passed, even null.
            Adds = string.IsNullOrWhiteSpace(city)
                ? adds
                : (city + ", " + adds).Trim(',', ' ');
        }
    }
}
