/*
 * Carries the outcome of a web call as a success flag, a message and a raw response string, and
 * can deserialize that response as JSON into a reference type. A failed deserialization stores the
 * exception text in Message.
 */
namespace EVBEBEX.Integration.Http
{
    using System;
    using Newtonsoft.Json;

    public class WebResult : IDisposable
    {
        public bool Succes { get; set; }

        public string Message { get; set; }

        public string Response { get; set; }

        public static WebResult Build(bool success, string result = null, string error = null)
        {
            return new WebResult
            {
                Succes = success,
                Response = result,
                Message = error
            };
        }

        public bool TryRead<T>(out T value) where T : class
        {
            value = default(T);

            try
            {
                if (!string.IsNullOrWhiteSpace(this.Response))
                {
                    value = JsonConvert.DeserializeObject<T>(this.Response);
                }

                // True only for a non-null result; an empty response or the JSON literal null
                // yields false and leaves Message untouched.
                return value != null;
            }
            catch (Exception ex)
            {
                this.Message = ex.Message;
                return false;
            }
        }

        #region Disposable

        private bool _disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                // Clears only the two strings, and the finalizer path does the same.
                this.Message = null;
                this.Response = null;

                this._disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        ~WebResult()
        {
            this.Dispose(disposing: false);
        }
        #endregion Disposable
    }

}
