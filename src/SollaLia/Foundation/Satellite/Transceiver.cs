/*
 * Sends a UTF-8 body by HTTP POST as application/json and reads the whole response as text, either
 * blocking or through a callback. Both forms report 0 with the body on success, and a nonzero
 * status with a message on failure. GetUnixTimeStep gives a timestamp in whole seconds, and
 * GetSHA1 gives a lowercase hex SHA-1 of concatenated values. The class keeps no state between
 * calls.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Security.Cryptography;

namespace SollaLia.Foundation.Satellite
{
    internal class Transceiver
    {
        /// <summary>
        /// status is 0 on success, otherwise a WebExceptionStatus value or an HTTP status code.
        /// receiveData is the response body or an error message.
        /// </summary>
        public delegate void ConnectResult(int status, string receiveData);

        public Transceiver()
        { }

        /// <summary>
        /// Connect server synchronously.
        /// </summary>
        /// <param name="receiveData">Receive data from server.</param>
        /// <param name="postURL">Target URL.</param>
        /// <param name="postData">Post data.</param>
        /// <returns>
        /// Return 0 if success, otherwise return the web exception status.
        /// </returns>
        public int ConnectMagSatellite(out string receiveData
                                      , string postURL
                                      , string postData)
        {
            ScreenLogDebug(postData);

            // Create runs outside the try, so an invalid URL throws to the caller instead of
            // producing a status code.
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(postURL);
            Byte[] byteArray = new UTF8Encoding().GetBytes(postData);

            request.Method = "POST";
            request.ContentType = "application/json";

            try
            {
                // The body is written and the stream closed before GetResponse, which completes
                // the request.
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(byteArray, 0, byteArray.Length);
                }

                string data = null;

                // HttpWebRequest throws WebException for an HTTP error status. Such responses
                // therefore end in the catch with WebExceptionStatus.ProtocolError, not the HTTP
                // code.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    data = streamReader.ReadToEnd();
                }
                response.Close();

                receiveData = data;
                ScreenLogDebug(receiveData);
                return 0;
            }
            catch (WebException e)
            {
                // The message takes the place of the body, so callers must check the return value
                // before treating receiveData as a response body.
                receiveData = System.Convert.ToString(e.Message);
                return (int)e.Status;
            }
        }

        /// <summary>
        /// Connect server asynchronously.
        /// </summary>
        /// <param name="postURL">Target URL.</param>
        /// <param name="postData">Post data.</param>
        /// <param name="callback">Callback function.</param>
        public void ConnectMagSatelliteAsync(string postURL
                                            , string postData
                                            , ConnectResult callback)
        {
            HttpWebRequest request
                = (HttpWebRequest)HttpWebRequest.Create(postURL);
            Byte[] byteArray = new UTF8Encoding().GetBytes(postData);

            request.Method = "POST";
            request.ContentType = "application/json";


            try
            {
                // Writing the body is still synchronous and only the wait for the response is
                // asynchronous. A connection failure here therefore reaches the callback on the
                // calling thread.
                using (Stream s = request.GetRequestStream())
                {
                    s.Write(byteArray, 0, byteArray.Length);
                }

                // The request is passed as the state object and recovered inside the callback to
                // call EndGetResponse.
                request.BeginGetResponse(new AsyncCallback((result) =>
                {
                    HttpWebRequest r = result.AsyncState as HttpWebRequest;
                    // This runs on a thread-pool thread, outside the surrounding try: a failed
                    // connection or an error status is reported here as in the synchronous call.
                    HttpWebResponse response;
                    try
                    {
                        response = r.EndGetResponse(result) as HttpWebResponse;
                    }
                    catch (WebException e)
                    {
                        callback((int)e.Status, Convert.ToString(e.Message));
                        return;
                    }
                    // Status 0 is reserved for 200 OK. Any other status that did not throw is
                    // passed on as its HTTP code with the status description.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        callback((int)response.StatusCode
                                 , response.StatusDescription);
                    }
                    else
                    {
                        string data = null;
                        using (var streamReader = new StreamReader(response.GetResponseStream()))
                        {
                            data = streamReader.ReadToEnd();
                        }
                        response.Close();
                        callback(0, data);
                    }
                }), request);
            }
            catch (WebException e)
            {
                callback((int)e.Status, Convert.ToString(e.Message));
            }
        }

        public long GetUnixTimeStep()
        {
            // Subtracts a fixed tick offset from the current UTC ticks. A tick is 100 ns, so
            // dividing by 10,000,000 gives whole seconds, with any fraction truncated.
            return (System.DateTime.Now.ToUniversalTime().Ticks - 621355968000000000L) / 10000000;
        }

        public string GetSHA1(params object[] list)
        {
            string combineString = string.Empty;

            // Values are joined with no separator, so GetSHA1(12, "ab") hashes "12ab".
            for (int i = 0; i < list.Length; i++)
            {
                combineString += list[i].ToString();
            }
            
            SHA1 sha = new SHA1CryptoServiceProvider();
            // ASCII encoding replaces each non-ASCII character with '?' before hashing.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(combineString);
            sha.ComputeHash(bytes);
            byte[] result = sha.Hash;
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            foreach (byte b in result)
            {
                // "x2" writes each byte as two lowercase hex digits, giving 40 characters for the
                // 20-byte SHA-1 hash.
                strBuilder.Append(b.ToString("x2"));
            }

            return strBuilder.ToString();
        }

        private void ScreenLogInfo(string message)
        {
        }

        private void ScreenLogDebug(string message)
        {
        }
    }
}
