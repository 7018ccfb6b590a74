using System.Collections;
using System.IO;
using System.Threading;

/// <summary>
/// Keeps one small remote file (a downloaded texture) current on disk: initialize compares it with
/// the remote one on a worker thread, and Download fetches it anew when it is outdated.
/// </summary>
public class RemoteFileThread
{
	private string mRemoteFile;
	private string mLocalFile;

	/// <summary>
	/// True when the remote file exists and the local copy is missing or of another size.
	/// </summary>
	public bool IsOutdated { get; private set; }

	public IEnumerator initialize(string remoteFile, string localFile)
	{
		mRemoteFile = remoteFile;
		mLocalFile = localFile;

		Thread thread = new Thread(checkOutdated);
		thread.Start();
		while (thread.IsAlive)
			yield return null;
	}

	/// <summary>
	/// The outdated copy is dropped first, so the download does not continue it.
	/// </summary>
	public IEnumerator Download()
	{
		if (File.Exists(mLocalFile))
			File.Delete(mLocalFile);

		IEnumerator download = new RemoteFile(mRemoteFile, mLocalFile).Download();
		while (download.MoveNext())
			yield return download.Current;
	}

	private void checkOutdated()
	{
		long remoteSize = RemoteFile.GetRemoteFileSize(mRemoteFile);
		IsOutdated = remoteSize > 0 && remoteSize != RemoteFile.GetLocalFileSize(mLocalFile);
	}
}
