using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using Newtonsoft.Json;

/// <summary>
/// Unpacks a downloaded disk asset package into the data folder. extractContents is a worker
/// thread's body; the screen polls getExtractPercent and complete.
///
/// The package mirrors the data folder: "Extended Asset/Asset Resource/..." (textures and
/// localization files), "Extended Asset/Asset Content/&lt;bundle&gt;.unity3d" and the package's record
/// "Extended Asset/extendedasset.txt" (versionNumber and the resource and content names it holds,
/// marked true as external). A full package first removes what earlier packages installed; a
/// patch is laid over them. The package's record is then merged into the installed one, which is
/// saved, and the package file is deleted.
/// </summary>
public class ExtendedZipExtract
{
	private string zipPath;
	private bool isFullZip;
	private string dataPath;

	private int numEntries;
	private int numExtracted;

	public volatile bool complete;
	public volatile bool hasError;

	/// <summary>
	/// Built on the main thread, where the data folder's path can be read.
	/// </summary>
	public ExtendedZipExtract(string zipPath, bool isFullZip)
	{
		this.zipPath = zipPath;
		this.isFullZip = isFullZip;
		this.dataPath = Application.persistentDataPath;
	}

	public int getExtractPercent()
	{
		return (numEntries == 0) ? 0 : numExtracted * 100 / numEntries;
	}

	public void extractContents()
	{
		try
		{
			if (isFullZip)
				ExtendedAssetManager.DeleteInstalledExternal(dataPath);

			using (ZipFile zip = ZipFile.Read(zipPath))
			{
				numEntries = zip.Count;
				foreach (ZipEntry entry in zip)
				{
					entry.Extract(dataPath, ExtractExistingFileAction.OverwriteSilently);
					numExtracted++;
				}
			}

			string recordPath = string.Format("{0}/{1}", dataPath, ExtendedAssetManager.DATA_FILE);
			ExtendedAssetManager package = JsonConvert.DeserializeObject<ExtendedAssetManager>(File.ReadAllText(recordPath));
			ExtendedAssetManager installed = ExtendedAssetManager.GetInstance();

			installed.versionNumber = package.versionNumber;
			if (isFullZip)
			{
				// Files of earlier packages are gone, so only the build's own entries stay.
				dropExternal(installed.assetResourceList);
				dropExternal(installed.assetContentList);
			}
			foreach (KeyValuePair<string, bool> item in package.assetResourceList)
				installed.assetResourceList[item.Key] = item.Value;
			foreach (KeyValuePair<string, bool> item in package.assetContentList)
				installed.assetContentList[item.Key] = item.Value;
			installed.saveExtended(dataPath);

			File.Delete(zipPath);
		}
		catch (Exception e)
		{
			Debug.LogError("[ERROR] extractContents\n" + e.Message + "\n" + e.StackTrace);
			hasError = true;
		}
		complete = true;
	}

	private static void dropExternal(Dictionary<string, bool> list)
	{
		foreach (string name in new List<string>(list.Keys))
		{
			if (list[name])
				list.Remove(name);
		}
	}
}
