using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace EVBEBEX.Integration.Rest
{
    public class ApiResult : IDisposable
    {

        //
        // Resumen:
        //     Gets or sets the status code of the HTTP response.
        //
        // Valores devueltos:
        //     The HTTP response status code.
        public HttpStatusCode HttpStatus { get; set; }

        // Resumen:
        //     Gets or sets the status code of the HTTP response.
        //
        // Valores devueltos:
        //     The HTTP response status code.
        public int HttpCode { get; set; }

        //
        // Resumen:
        //     Returns a value that indicates whether the HTTP response was successful.
        //
        // Valores devueltos:
        //     true if System.Net.Http.HttpResponseMessage.StatusCode is in the range 200-299;
        //     otherwise, false.
        public bool Succes { get; set; }

        //
        // Resumen:
        //     Gets or sets the reason phrase which typically is sent by servers together with
        //     the status code.
        //
        // Valores devueltos:
        //     The reason phrase sent by the server.
        public string Message { get; set; }

        //
        // Resumen:
        //     Gets or sets the HTTP response message returned by the server.
        //
        // Valores devueltos:
        //     The HTTP response message.
        public HttpResponseMessage Response { get; set; }

        public async Task<T> Read<T>()
            where T : class
        {
            try
            {
                if (this.Response != null)
                {
                    // ReadAsAsync picks a formatter from the content type, so a body the
                    // formatters cannot read ends up in the catch below.
                    return await Response.Content.ReadAsAsync<T>();
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                // A read failure overwrites any message passed to Build; callers see a null result
                // and the reason in Message.
                this.Message = ex.Message;
                return null;
            }
        }

        public async Task<string> Read()
        {
            try
            {
                // Unlike Read<T>, there is no null check here: a null Response throws inside the
                // try, so the result is null and Message holds the exception text.
                return await this.Response.Content.ReadAsStringAsync();
            }
            catch (Exception ex)
            {
                this.Message = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// With a null response, HttpStatus falls back to InternalServerError while HttpCode
        /// becomes 0 and Succes false, so callers can tell "no response" apart by HttpCode.
        /// </summary>
        public static ApiResult Build(HttpResponseMessage httpResponse, string errorMessage = null)
            => new ApiResult()
            {
                HttpStatus = httpResponse?.StatusCode ?? HttpStatusCode.InternalServerError,
                HttpCode = (int)(httpResponse?.StatusCode ?? 0),
                Response = httpResponse,
                Succes = httpResponse?.IsSuccessStatusCode ?? false,
                Message = errorMessage
            };


        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// Only the explicit Dispose path releases the response; the finalizer passes false and
        /// touches no managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    try
                    {
                        if (this.Response != null)
                            Response?.Dispose();
                    }
                    finally
                    {
                        // Message is cleared even if disposing the response throws.
                        Message = null;
                    }

                    Response = null;

                }

                // Set after the release so repeated Dispose calls do nothing.
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~ApiResult()
        {
            Dispose(false);
        }
        #endregion
    }
}
