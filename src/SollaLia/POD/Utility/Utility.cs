using System.Text;
using System.Security.Cryptography;

namespace SollaLia.POD.Utility {

	public static class Utility
	{
		/// <summary>
		/// Returns 32 lowercase hex characters. The input is encoded as UTF-8, so equal text gives
		/// the same hash on every platform.
		/// </summary>
		public static string GetMD5(string data)
		{
			MD5 md5 = MD5.Create();
			
			return GetMd5Hash(md5, data);
		}
		
		static string GetMd5Hash(MD5 md5Hash, string input)
		{
			// Convert the input string to a byte array and compute the hash.
			byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
			
			// Create a new Stringbuilder to collect the bytes
			// and create a string.
			StringBuilder sBuilder = new StringBuilder();
			
			// Loop through each byte of the hashed data 
			// and format each one as a hexadecimal string.
			for (int i = 0; i < data.Length; i++)
			{
				sBuilder.Append(data[i].ToString("x2"));
			}
			
			// Return the hexadecimal string.
			return sBuilder.ToString();
		}

		public static long GetUnixTimeStep()
		{
			// Same epoch offset as Transceiver: ticks since the Unix epoch divided by 10,000,000
			// give whole seconds.
			long stepSecTime = (System.DateTime.Now.ToUniversalTime ().Ticks - 621355968000000000L) / 10000000;
			return stepSecTime;
		}
		
		/// <summary>
		/// Like Transceiver.GetSHA1, arguments are joined without a separator and ASCII-encoded, so
		/// non-ASCII characters hash as '?'.
		/// </summary>
		public static string GetSHA1(params object[] list)
		{
			string seed = string.Empty;
			for (int i = 0; i < list.Length; ++i)
			{
				seed += list[i].ToString();
			}
			
			SHA1 sha1 = new SHA1CryptoServiceProvider();
			byte[] sha1Data = Encoding.ASCII.GetBytes(seed);
			sha1.ComputeHash(sha1Data);
			
			// Extract the hash value.
			byte[] sha1Hash = sha1.Hash;
			
			// Convert to string.
			StringBuilder sb = new StringBuilder();
			
			foreach (byte i in sha1Hash)
			{
				sb.Append(i.ToString("x2"));			
			}
			
			return sb.ToString();
		}
	}
}
