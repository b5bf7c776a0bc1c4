// Stand-in for Unity's WWW (UnityEngine): a real HTTP GET, done when the object is made; a coroutine
// that yields it goes on at the next frame. The setting WWW_SERVER (e.g. http://127.0.0.1:8000)
// sends every request to that server, keeping the URL's path. A failed request sets error.
using System;
using System.Net.Http;
using System.Text;
using StbImageSharp;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly byte[] bytes;
		public readonly string error;

		public WWW(string url)
		{
			try
			{
				Uri uri = new Uri(url);
				string server = Environment.GetEnvironmentVariable("WWW_SERVER");
				if (!string.IsNullOrEmpty(server)) uri = new Uri(new Uri(server), uri.PathAndQuery);
				using HttpResponseMessage response = client.GetAsync(uri).GetAwaiter().GetResult();
				response.EnsureSuccessStatusCode();
				bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		// Bytes that are no image leave the texture as it is.
		public void LoadImageIntoTexture(Texture2D texture)
		{
			if (bytes == null) return;
			try
			{
				ImageResult image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
				texture.width = image.Width;
				texture.height = image.Height;
			}
			catch (Exception)
			{
			}
		}
	}
}
