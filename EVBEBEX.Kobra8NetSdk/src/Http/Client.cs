/*
 * Performs one HTTP GET or POST with a fresh WebClient per call and folds every outcome into a
 * RequestResult, so callers check Success instead of catching exceptions.
 */
using System;
using System.Net;

namespace EVBEBEX.Kobra8NetSdk.Http
{
    public class Client
    {
        public RequestResult RequestGet(string url)
        {
            try
            {
                using (var webcl = new WebClient())
                {
                    // DownloadString returns the whole response body as text; the using block
                    // disposes the client before the result leaves.
                    return RequestResult.BuildSuccess(webcl.DownloadString(url));
                }
            }
            catch (WebException wex)
            {
                return RequestResult.BuildError(wex.Message);
            }
            catch (Exception ex)
            {
                return RequestResult.BuildError(ex.Message);
            }
        }

        public RequestResult RequestPost(string url, string data)
        {
            try
            {
                using (var webcl = new WebClient())
                {
                    // UploadString sends data as the request body with the POST method.
                    return RequestResult.BuildSuccess(webcl.UploadString(url, data));
                }
            }
            catch (WebException wex)
            {
                return RequestResult.BuildError(wex.Message);
            }
            catch (Exception ex)
            {
                return RequestResult.BuildError(ex.Message);
            }
        }
    }
}
