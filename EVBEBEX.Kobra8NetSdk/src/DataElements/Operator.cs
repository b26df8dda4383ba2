/*
 * Record for one entry of the list GetServiceUsers reads from the server.
 */
namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public class Operator : DictonaryBuilder
    {
        public string n_abs { get; set; }
        public string name { get; set; }
        public string who { get; set; }
    }
}
