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

}
