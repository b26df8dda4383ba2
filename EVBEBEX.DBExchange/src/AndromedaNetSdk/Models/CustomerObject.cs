namespace EVBEBEX.AndromedaNetSdk.Models
{
    /// <summary>
    /// A responsible person of a site; UserNumber is the user's key number.
    /// </summary>
    public class CustomerObject
    {
        public int? UserNumber { get; set; }
        public string ObjCustName { get; set; }
        public string ObjCustTitle { get; set; }
        public string ObjCustAddress { get; set; }
        public string ObjCustPhone1 { get; set; }
        public string ObjCustPhone2 { get; set; }
    }
}
