/*
 * Caches remote video files in the persistent data folder under names derived from their URL. A
 * download is written to a temporary file and renamed on success. The callback receives true for a
 * fresh download and false when the file was already cached. Before each download, the oldest
 * prefixed files beyond the cache limit are deleted.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using UnityEngine;
using System.Text;

public class DownloadManager
{
	public static string PREFIX = "vdad_";
	public static string TMP = ".tmp";
	public static int MAX_CACHE_NUM = 20;
	
	private string localFile;
	private Action<bool> onCompletedAction;
	private string url;

	public void DownloadFile(string url, Action<bool> onCompletedAction)
	{
		if (string.IsNullOrEmpty(url)) return;

		this.url = url;
		localFile = GetLocalFile(url);

		this.onCompletedAction = onCompletedAction;

		if (File.Exists(localFile))
		{
			NotifyCompleted(false);
			return;
		}

		DeleteOldFiles();
		DoDownload();
		
		PlatformUtils.ReportEvent(FloatVideoAd.CATE, FloatVideoAd.ACT_DOWNLOAD_VIDEO, string.Empty);
	}

	private void DoDownload()
	{
		WebClient myWebClient = new WebClient();
		myWebClient.DownloadFileCompleted += OnDownloadCompleted;
		myWebClient.DownloadFileCompleted += (sender, e) => myWebClient.Dispose();
		// Writing to the .tmp name means a partly downloaded file is never taken for a cached one
		// by File.Exists.
		myWebClient.DownloadFileAsync(new Uri(url), localFile + TMP);
	}

	public void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		// A failed download leaves only the .tmp file and does not call the callback.
		if (e == null || e.Error == null)
		{
			File.Move(localFile + TMP, localFile);
			NotifyCompleted(true);
		}
	}

	public static string GetLocalFile(string url)
	{
		// A URL ending in video.mp4 becomes PREFIX plus the Base64 of the whole URL plus .mp4, so
		// one URL always maps to the same file.
		var suffix = Path.GetExtension(url);
		var bytes = Encoding.UTF8.GetBytes(url);
		// '/' is a Base64 digit but a folder separator in a path, so it becomes '_'.
		var str = Convert.ToBase64String(bytes).Replace('/', '_');
		return Application.persistentDataPath + "/" + PREFIX + str + suffix;
	}
	
	public static bool IsFileExit(string url)
	{
		var file = GetLocalFile(url);
		return File.Exists(file);
	}

	public void NotifyCompleted(bool isDownload)
	{
		if (onCompletedAction != null)
		{
			onCompletedAction(isDownload);
		}
	}

	public void DeleteOldFiles()
	{
		//delete old video files

		var di = new DirectoryInfo(Application.persistentDataPath);
		var fileInfos = di.GetFiles(PREFIX + "*");

		// With 23 matching files and a limit of 20, the three with the oldest write times are
		// deleted; .tmp files match the prefix too.
		if (fileInfos.Length > MAX_CACHE_NUM)
		{
			var files = from f in fileInfos orderby f.LastWriteTime select f;
			var count = fileInfos.Length - MAX_CACHE_NUM;
			var enumerator = files.GetEnumerator();
			for (var i = 0; i < count; i++)
			{
				if (enumerator.MoveNext()) enumerator.Current.Delete();
			}
		}
	}
}
