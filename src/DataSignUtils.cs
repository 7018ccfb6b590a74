/*
 * Signs a payload by Base64-encoding it, taking HMAC-SHA256 of that Base64 text as lowercase hex,
 * and returning Base64(hex) + "." + Base64(data).
 */
using System;
using System.Security.Cryptography;
using System.Text;

public class DataSignUtils
{
	static HMACSHA256 hmac;

	public static string getHMAC (string data_string)
	{
		// The HMAC instance is built on the first call and reused by later calls, so the key is
		// fixed for the process.
		if (hmac == null)
			hmac = new HMACSHA256 (UTF8Encoding.UTF8.GetBytes ("YOUR_HMAC_KEY")); 
		return BitConverter.ToString (hmac.ComputeHash (UTF8Encoding.UTF8.GetBytes (data_string))).ToLower ().Replace ("-", string.Empty);
	}


	public static string ToBase64(string plain)
	{
		return Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(plain));
	}


	public static string getSignedRequest (string rawdata)
	{
		
		string data64 = ToBase64 (rawdata);
		string hmac64 = ToBase64 (getHMAC (data64));
		string signedRequest = hmac64 + "." + data64;
		return signedRequest;
	}
}
