/*
 * Data record for the otvls table that AddUserReferens sends and both GetUserReferens overloads
 * read; n_obj is the field the per-object overload filters on.
 */
namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    public partial class UserReferens:DictonaryBuilder
    {
        public string n_obj { get; set; }
        public string n_abs { get; set; }
        public string n_otvl { get; set; }
        public string numc { get; set; }
        public string lk { get; set; }
        public string v_dl { get; set; }
        public string pdu { get; set; }
        public string isearch { get; set; }
        public string icount { get; set; }
        public string idirect { get; set; }
    }
}
