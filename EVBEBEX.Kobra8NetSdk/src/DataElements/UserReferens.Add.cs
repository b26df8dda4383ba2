/*
 * Builds a UserReferens entry that links a user to an object by key number and password, storing
 * every value as a string.
 */
namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    /// <summary>
    /// UserReferens class represents the referens table of a user
    /// </summary>
    public partial class UserReferens : DictonaryBuilder
    {
        public string p_d { get; set; }
        public string crc { get; set; }
        public string r_dt { get; set; }
        public string dost { get; set; }
        public string user { get; set; }
        public string stat { get; set; }
        public string pass { get; set; }

        /// <summary>
        /// Converts the numeric ids with ToString and maps cabinet to "1" or "0"; e.g. (12, 7,
        /// "A1", "pw", true) gives n_obj "12", n_otvl "7", lk "1". p_d, crc, r_dt, dost, user and
        /// stat are not set here.
        /// </summary>
        public static UserReferens Referens_Add(int obj_abs, int user_abs, string key_number, string key_password, bool cabinet = false)
        {
            UserReferens referens = new UserReferens();
            referens.n_obj = obj_abs.ToString();
            referens.n_otvl = user_abs.ToString();
            referens.numc = key_number;
            referens.pass = key_password;
            referens.lk = cabinet ? "1" : "0";
            return referens;
        }
    }
}
