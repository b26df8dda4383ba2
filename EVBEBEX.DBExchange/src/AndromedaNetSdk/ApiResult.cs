namespace EVBEBEX.AndromedaNetSdk
{
    /// <summary>
    /// Outcome of one Andromeda call; a successful call with data is an ApiResult&lt;T&gt;.
    /// </summary>
    public class ApiResult
    {
        public enum ResultType
        {
            OK,
            Unauthorized,
            NotFound,
            Error,
            ConnectionError
        }

        public ResultType Type { get; set; }

        public string Message { get; set; }
    }

    public class ApiResult<T> : ApiResult
    {
        public T Data { get; set; }
    }
}
