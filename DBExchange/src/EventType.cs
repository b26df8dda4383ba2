/*
 * Enumerates event outcomes, with None as the default zero value.
 */
namespace DBExchange
{
    public enum EventType
    {
        None,
        Error,
        Succes
    }
}
