/*
 * Blocking HTTP GET helpers that return null instead of throwing. getResponseBytes tries up to
 * three times and returns the body of the first 200 OK reply. getResponse makes one attempt with a
 * 20-second timeout and sends the first Set-Cookie it received on later requests.
 */
using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.IO;

public class HTTPRequest
{
	private static string cookie = null;
	
	/// <summary>
	/// Copies the stream into memory in 32 KB chunks until Read returns zero.
	/// </summary>
	private static byte[] ReadFully (Stream stream) 
	{
		byte[] buffer = new byte[32768];
		using (MemoryStream ms = new MemoryStream()) 
		{
			while (true) 
			{
				int read = stream.Read(buffer, 0, buffer.Length);
				if (read <= 0)
				{
					return ms.ToArray();
				}
				ms.Write(buffer, 0, read);
			}
		}
	}	
	
	///<Summary>
	///Obtiene array de bytes a partir de una url (HTTP)
	///</Summary>
	public static byte[] getResponseBytes(string url)
	{
        HttpWebRequest httpWReq = null;
		HttpWebResponse response = null;

		for(int i=0; i<3; i++)
		{
			try 
			{
		        httpWReq = (HttpWebRequest)WebRequest.Create(url);
				httpWReq.MaximumAutomaticRedirections = 2;
        		httpWReq.AllowAutoRedirect = true;
				httpWReq.KeepAlive = true;
		        response = (HttpWebResponse)httpWReq.GetResponse();

		        if(response.StatusCode == HttpStatusCode.OK)
		        {
					Stream dataStream = response.GetResponseStream();
		            byte[] bytes = ReadFully (dataStream);
		            response.Close();
		            return bytes;
		        }
		        else
		        {
		            response.Close();
		        }
			}
			catch(Exception)
			{
			}

			// Cleans up after a failed try. A null request or response only throws into the empty
			// catch before the next attempt.
			try
			{
				httpWReq.Abort();
				response.Close();
			}
			catch(Exception)
			{
			}
		}
		
		return null;
	}
	
	///<Summary>
	///Obtiene string a partir de una url (HTTP)
	///</Summary>
	public static string getResponse(string url)
	{
		try
		{	
			HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(url);
			httpWReq.Timeout = 20000;
			if(!string.IsNullOrEmpty(cookie))
				httpWReq.Headers.Add("Cookie: " + cookie);
			HttpWebResponse response = (HttpWebResponse)httpWReq.GetResponse();
			// While no cookie is held, the header is read from each response, so a reply without
			// one leaves later requests to try again.
			if(string.IsNullOrEmpty(cookie))
				cookie = response.GetResponseHeader("Set-Cookie");
			StreamReader reader = new StreamReader( response.GetResponseStream() );
			string retorno = reader.ReadToEnd();
			reader.Close();
			response.Close();
			return retorno;
		}
		catch(Exception)
		{
		}
		return null;
	}
}
