// Stand-in for the Unity engine's WWW and WWWForm (UnityEngine), for the .NET build: no network; file://
// URLs read files, http(s) URLs go to stand-in servers registered by host name. Done a frame after creation.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static Dictionary<string, Func<string, byte[], byte[]>> servers = new Dictionary<string, Func<string, byte[], byte[]>>(StringComparer.OrdinalIgnoreCase);

		public static void AddServer(string host, Func<string, byte[], byte[]> handler) { servers[host] = handler; }

		readonly int frame;
		byte[] m_bytes;
		string m_error;

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.data) { }
		public WWW(string url, byte[] postData)
		{
			frame = Time.frameCount;
			try
			{
				Uri uri = new Uri(url);
				Func<string, byte[], byte[]> handler;
				if (uri.IsFile)
				{
					// "file:///" + an absolute path gives four slashes: the path is what follows them
					string path = "/" + Uri.UnescapeDataString(url.Substring("file://".Length)).TrimStart('/');
					if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
					else m_error = "Couldn't open file " + path;
				}
				else if (servers.TryGetValue(uri.Host, out handler))
				{
					m_bytes = handler(url, postData);
					if (m_bytes == null) m_error = "404 Not Found";
				}
				else m_error = "Cannot resolve host";
			}
			catch (Exception e) { m_error = e.Message; m_bytes = null; }
		}

		public bool isDone { get { return Time.frameCount > frame; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone && m_bytes != null ? m_bytes : new byte[0]; } }
		public string text { get { return isDone && m_bytes != null ? Encoding.UTF8.GetString(m_bytes) : ""; } }

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

		/// <summary>
		/// Does nothing in this stub, where Unity's Dispose stops a request still in progress and
		/// frees it.
		/// </summary>
		public void Dispose() { }
	}

	// Fields only: url-encoded; with binary data: multipart/form-data with the boundary below.
	public class WWWForm
	{
		/// <summary>
		/// A fixed boundary in this stub, where Unity makes a random one for each form.
		/// </summary>
		const string Boundary = "c4-form-boundary";
		List<string[]> fields = new List<string[]>();
		List<object[]> files = new List<object[]>();

		public void AddField(string fieldName, string value) { fields.Add(new string[] { fieldName, value }); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(new object[] { fieldName, contents, fileName, mimeType ?? "application/octet-stream" });
		}

		public byte[] data
		{
			get
			{
				if (files.Count == 0)
					return Encoding.UTF8.GetBytes(string.Join("&", fields.ConvertAll(f => Uri.EscapeDataString(f[0]) + "=" + Uri.EscapeDataString(f[1] ?? ""))));
				MemoryStream s = new MemoryStream();
				Action<string> w = t => { byte[] b = Encoding.UTF8.GetBytes(t); s.Write(b, 0, b.Length); };
				foreach (string[] f in fields)
					w("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f[0] + "\"\r\n\r\n" + f[1] + "\r\n");
				foreach (object[] f in files)
				{
					w("--" + Boundary + "\r\nContent-Disposition: form-data; name=\"" + f[0] + "\"; filename=\"" + f[2] + "\"\r\nContent-Type: " + f[3] + "\r\n\r\n");
					byte[] b = (byte[])f[1];
					s.Write(b, 0, b.Length);
					w("\r\n");
				}
				w("--" + Boundary + "--\r\n");
				return s.ToArray();
			}
		}
	}
}
