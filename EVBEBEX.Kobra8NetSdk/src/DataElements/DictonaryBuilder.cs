/*
 * Turns the public properties of an inheriting data class into a list of one-entry name-to-text
 * maps, which the SDK sends as query fields; null properties are left out.
 */
using System.Collections.Generic;

namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public abstract class DictonaryBuilder
    {
        public List<Dictionary<string, string>> GetDictonary()
        {
            List<Dictionary<string, string>> keyValues = new List<Dictionary<string, string>>();

            try
            {
                // GetType() reads the runtime subclass, so the subclass's properties are listed;
                // any exception inside the try returns the entries gathered before it.
                var objProps = GetType().GetProperties();
                foreach (var prop in objProps)
                {
                    var propName = prop.Name;
                    var val = prop.GetValue(this, null);

                    if (val != null)
                    {
                        keyValues.Add(new Dictionary<string, string>()
                        {
                            { propName, val.ToString() }
                        });
                    }
                }
            }
            catch
            {

            }

            return keyValues;
        }
    }
}
