/*
 * Five status values, implicitly numbered 0 through 4.
 */
namespace EVBEBEX.Integration.Solnonex.Models
{
    public enum ObjectStatusType
    {
        /// <summary>
        /// Zero, hence the default value.
        /// </summary>
        NotServiced,
        Serviced,
        Service,
        Disabled,
        Control,
    }
}
