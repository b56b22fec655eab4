// Stand-in for Unity's WWW. A file:// address reads the file; a missing file gives an error and no
// bytes. An http(s) address is read from the folder that the setting UNITY_WWW_ROOT names, as
// <folder>/<host>/<path>, standing in for that server on this machine; without the setting, or with
// it empty, it fails as an unreachable server does. Pictures are not decoded: LoadImageIntoTexture
// leaves the texture blank, named after the picture it stands for.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW
	{
		public byte[] bytes = new byte[0];
		public string error;
		readonly string url;

		public WWW(string url)
		{
			this.url = url;
			string path = null;
			if (url.StartsWith("file://"))
			{
				path = "/" + url.Substring("file://".Length).TrimStart('/');
			}
			else if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == "http" || uri.Scheme == "https"))
			{
				string root = Environment.GetEnvironmentVariable("UNITY_WWW_ROOT");
				if (string.IsNullOrEmpty(root)) { error = "Cannot resolve destination host"; return; }
				path = Path.Combine(Path.GetFullPath(root), uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
			}
			if (path != null && File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = path == null ? "Unsupported URL" : "404 Not Found";
		}

		public bool isDone { get { return true; } }

		public void LoadImageIntoTexture(Texture2D texture) { texture.name = Path.GetFileNameWithoutExtension(url); }
	}
}
