/*
 * Lists the outcomes a connection test can report, with Success as the zero value.
 */
namespace EVBEBEX.Integration
{
    public enum ConnectionTestResult
    {
        Success = 0,
        None = 1,
        Unauthorized = 2,
        ConnectionError = 3,
        Auth = 4,
        ServerNotResponse = 5,
        ConfigurationError = 6,
        HasErrorMessage = 7,
        ClientUnavailable = 8
    }
}
