/*
 * Posts JSON bodies over HTTP with HttpWebRequest, either blocking or with a callback, and reports
 * an integer status plus either the response text or an error message. Status 0
 * (WebExceptionStatus.Success) means the body was read; other values are the failing
 * WebExceptionStatus or, in the async path, an HTTP status code. A static constructor registers
 * ValidateServerCertificate with ServicePointManager, which applies to every request in the
 * process once the class is first used. Two helpers return Unix time in seconds and a SHA-1 hex
 * digest.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

namespace SollaLia.POD.Utility
{
    internal partial class Transceiver
    {
		public delegate void ConnectResult(int status, string receiveData);

        public Transceiver()
        {
		}

		static Transceiver()
		{
			ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateServerCertificate);
		}

		public int ConnectSync(out string receiveData, string postURL, string postData)
		{
			// WebRequest.Create runs outside the try, so a malformed URL throws to the caller
			// instead of returning a status.
			HttpWebRequest request = WebRequest.Create (postURL) as HttpWebRequest;

			byte[] data = (new UTF8Encoding()).GetBytes(postData);
			request.Method = "POST";
			request.ContentType = "application/json";

			try
			{
				using (Stream stream = request.GetRequestStream())
				{
					stream.Write(data, 0, data.Length);
				}

				// HTTP error responses such as 404 surface as a WebException with status
				// ProtocolError and are reported by the catch below.
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();

				string reqAnswerJson = null;

				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				{
					reqAnswerJson = reader.ReadToEnd();
				}

				response.Close();

				int errorCode = (int)WebExceptionStatus.Success;
				receiveData = reqAnswerJson;
				return errorCode;
			}
			catch (WebException we)
			{
				int errorCode = (int)we.Status;
				receiveData = we.Message;
				return errorCode;
			}


		}

        public void ConnectAsync(string postURL, string postData, ConnectResult callback)
        {
            HttpWebRequest request = WebRequest.Create(postURL) as HttpWebRequest;

            byte[] data = (new UTF8Encoding()).GetBytes(postData);
            request.Method = "POST";
            request.ContentType = "application/json";

            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }

                // The body is written synchronously above, and only the response is awaited. The
                // lambda runs on whichever thread completes the request, so callback may not run
                // on the caller's thread.
                request.BeginGetResponse((result) =>
                {
                    HttpWebRequest req = result.AsyncState as HttpWebRequest;
                    HttpWebResponse response;
                    try
                    {
                        response = req.EndGetResponse(result) as HttpWebResponse;
                    }
                    catch (WebException responseException)
                    {
                        if (null != callback)
                        {
                            callback((int)responseException.Status, responseException.Message);
                        }
                        return;
                    }

                    // Success codes other than 200 reach this branch: 201 Created passes 201 and
                    // its description. Callers therefore see HTTP codes and WebExceptionStatus
                    // values in the same parameter.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        if (null != callback)
                        {
                            callback((int)response.StatusCode, response.StatusDescription);
                        }
                    }
                    else
                    {					
						string reqAnswerJson = null;

						using (StreamReader reader = new StreamReader(response.GetResponseStream()))
						{
							reqAnswerJson = reader.ReadToEnd();
						}

						response.Close();

						if (null != callback)
						{
						    callback((int)WebExceptionStatus.Success, reqAnswerJson); // <- JSON 을 받습니다.
                    	}
                    }
                }, request);
            }
            catch (WebException we)
            {
                if (null != callback)
                {
                    callback((int)we.Status, we.Message);
                }
            }
        }

		private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			if (sslPolicyErrors == SslPolicyErrors.None)
			{
				return true;
			}
			
			// 더 이상 유효하지 않은 인증서는 확인이 안되므로 일단 임의의 서버의 인증서 해시값과 비교해서 검사를 한다.
			if (certificate.GetCertHashString() == "D5F171BBA3EF0603A84A97361B85014E25EEB730")
			{
				return true;
			}

			// A name mismatch or a missing certificate is rejected outright, but only after the
			// hash check above.
			if ((sslPolicyErrors & (SslPolicyErrors.RemoteCertificateNameMismatch | SslPolicyErrors.RemoteCertificateNotAvailable)) != 0)
			{
				return false;
			}
			
			bool isVerifyGo = true;
			// Each chain status other than OfflineRevocation triggers a rebuild with online
			// revocation checks on non-root certificates and a one-minute fetch timeout, and any
			// failed build rejects. An empty status list, or one holding only OfflineRevocation
			// entries, returns true.
			for (int index = 0; index < chain.ChainStatus.Length; index++)
			{
				if (chain.ChainStatus[index].Status == X509ChainStatusFlags.OfflineRevocation)
				{
					continue;
				}
				
				chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;
				chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
				chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan (0, 1, 0);
				chain.ChainPolicy.VerificationFlags = X509VerificationFlags.NoFlag;
				bool chainIsValid = chain.Build ((X509Certificate2)certificate);
				if (!chainIsValid)
				{
					isVerifyGo = false;
				}			
			}
			
			return isVerifyGo; // return true 로 하게 되면 모든 인증서를 유효하다고 판단하기에 위험할 수 있음.
		}

		public long GetUnixTimeStep()
		{
			// 621355968000000000 is the tick count of the Unix epoch, and one tick is 100 ns.
			// Dividing by 10,000,000 therefore gives whole seconds, truncated.
			long stepSecTime = (DateTime.Now.ToUniversalTime ().Ticks - 621355968000000000L) / 10000000;
			return stepSecTime;
		}

		public string GetSHA1(params object[] list)
		{
			string seed = string.Empty;
			// Arguments are joined with no separator, so GetSHA1("a", 1) and GetSHA1("a1") give
			// the same digest. A null argument throws.
			for (int i = 0; i < list.Length; ++i)
			{
				seed += list[i].ToString();
			}
			
			SHA1 sha1 = new SHA1CryptoServiceProvider();
			// ASCII encoding replaces non-ASCII characters with '?', so such inputs hash as if
			// they contained '?'.
			byte[] sha1Data = Encoding.ASCII.GetBytes(seed);
			sha1.ComputeHash(sha1Data);
			
			// hash 값을 꺼냄.
			byte[] sha1Hash = sha1.Hash;
			
			// 문자열로 변경.
			StringBuilder sb = new StringBuilder();
			
			// Produces 40 lowercase hex characters from the 20-byte hash.
			foreach (byte i in sha1Hash)
			{
				sb.Append(i.ToString("x2"));
			}
			
			return sb.ToString();
		}

		private void ScreenLogInfo(string message)
		{
		}
		
		private void ScreenLogDebug(string message)
		{
		}
    }
}
