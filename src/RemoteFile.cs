using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;

/// <summary>
/// Download of one remote file to a local path over HTTP. The file grows on disk while it
/// downloads, so its size shows the progress; a partial file left by an earlier try is continued
/// with a range request. The transfer runs on a worker thread and Download waits for it.
/// </summary>
public class RemoteFile
{
	private const int BUFFER_SIZE = 65536;

	private static readonly HttpClient Client = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };

	private string mRemoteFile;
	private string mLocalFile;

	public bool mHadError;

	public RemoteFile(string remoteFile, string localFile)
	{
		mRemoteFile = remoteFile;
		mLocalFile = localFile;
		mHadError = false;
	}

	/// <summary>
	/// Content length from a HEAD request; 0 or less when the file is missing or the server cannot
	/// be reached.
	/// </summary>
	public static long GetRemoteFileSize(string url)
	{
		try
		{
			using (HttpResponseMessage response = Client.Send(new HttpRequestMessage(HttpMethod.Head, url)))
			{
				if (!response.IsSuccessStatusCode)
					return 0;
				return response.Content.Headers.ContentLength ?? -1;
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("Remote file size failed [" + url + "] " + e.Message);
			return 0;
		}
	}

	public static long GetLocalFileSize(string path)
	{
		return File.Exists(path) ? new FileInfo(path).Length : 0;
	}

	public IEnumerator Download()
	{
		mHadError = false;
		Thread thread = new Thread(downloadFile);
		thread.Start();
		while (thread.IsAlive)
			yield return null;
	}

	/// <summary>
	/// A local file larger than the remote one is stale and starts over; one of the same size is
	/// already complete.
	/// </summary>
	private void downloadFile()
	{
		try
		{
			long remoteSize = GetRemoteFileSize(mRemoteFile);
			long localSize = GetLocalFileSize(mLocalFile);
			if (localSize > remoteSize)
				localSize = 0;
			else if (localSize == remoteSize && remoteSize > 0)
				return;

			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, mRemoteFile);
			if (localSize > 0)
				request.Headers.Range = new RangeHeaderValue(localSize, null);

			using (HttpResponseMessage response = Client.Send(request, HttpCompletionOption.ResponseHeadersRead))
			{
				response.EnsureSuccessStatusCode();
				bool append = localSize > 0 && response.StatusCode == HttpStatusCode.PartialContent;

				using (Stream input = response.Content.ReadAsStream())
				using (FileStream output = new FileStream(mLocalFile, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read))
				{
					byte[] buffer = new byte[BUFFER_SIZE];
					int read;
					while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
						output.Write(buffer, 0, read);
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogError("Remote file download failed [" + mRemoteFile + "] " + e.Message);
			mHadError = true;
		}
	}
}
