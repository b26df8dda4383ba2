namespace EVBEBEX.Kobra8NetSdk.DataElements
{
    /// <summary>
    /// User class represents the user data model 
    /// </summary>
    public partial class User : DictonaryBuilder
    {
        /// <summary>
        /// Only the text fields are filled; n_abs stays null.
        /// </summary>
        public static User User_Add(string user_name, string user_role, string ph_mobile, string ph_work, string ph_home, string user_adds)
        {
            User user = new User();
            user.fio = user_name;
            user.dolznost = user_role;
            // Mobile goes to phones, work to phonew and home to phoneh; keep this mapping when
            // reordering arguments.
            user.phones = ph_mobile;
            user.phonew = ph_work;
            user.phoneh = ph_home;
            user.address = user_adds;
            return user;
        }
    }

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
        /// Ids are stored as decimal strings, e.g. obj_abs 42 becomes "42"; fields not set here
        /// stay null.
        /// </summary>
        public static UserReferens Referens_Add(int obj_abs, int user_abs, string key_number, string key_password, bool cabinet = false)
        {
            UserReferens referens = new UserReferens();
            referens.n_obj = obj_abs.ToString();
            referens.n_otvl = user_abs.ToString();
            referens.numc = key_number;
            referens.pass = key_password;
            // The cabinet flag is sent as text, "1" for true and "0" for false.
            referens.lk = cabinet ? "1" : "0";
            return referens;
        }
    }
}
