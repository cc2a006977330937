// Stand-in for the Unity engine: textures with real pixels, sprites, and WWW downloads.
// Pixel rows run from the bottom, each width long, as in Unity. Images are decoded with StbImageSharp
// and JPEGs written with StbImageWriteSharp; http:// goes through HttpClient in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	/// <summary>
	/// Texture2D keeps its pixels as a Color array that LoadImage and EncodeToJPG flip between
	/// Unity's bottom-up rows and the top-down rows of the stb libraries. WWW wraps either a
	/// running HTTP task or an already finished file read, and its results block on that task.
	/// </summary>
	public enum TextureFormat
	{
		RGB24 = 3,
		ARGB32 = 5
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		/// <summary>
		/// The format, mipmap and linear arguments are ignored and pixels stay float Colors, unlike
		/// Unity, which stores the given format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height)
		{
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color[w * h];
		}

		public Color[] GetPixels()
		{
			return (Color[])pixels.Clone();
		}

		public Color GetPixel(int x, int y)
		{
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, width, height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
		}

		/// <summary>
		/// Does nothing here, since pixels are read straight from the array; Unity uploads the
		/// changes to the GPU.
		/// </summary>
		public void Apply()
		{
		}

		/// <summary>Reads a blank (black) screen of Screen.width x Screen.height.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
				{
					int sx = (int)source.x + i, sy = (int)source.y + j, dx = destX + i, dy = destY + j;
					if (sx >= 0 && sy >= 0 && sx < Screen.width && sy < Screen.height && dx < width && dy < height)
						pixels[dy * width + dx] = Color.black;
				}
		}

		public byte[] EncodeToJPG()
		{
			return EncodeToJPG(75);
		}

		public byte[] EncodeToJPG(int quality)
		{
			var data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = ToByte(c.r);
					data[i + 1] = ToByte(c.g);
					data[i + 2] = ToByte(c.b);
					data[i + 3] = ToByte(c.a);
				}
			using (var ms = new MemoryStream())
			{
				new ImageWriter().WriteJpg(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
				return ms.ToArray();
			}
		}

		static byte ToByte(float f)
		{
			return (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255);
		}

		/// <summary>Replaces size and pixels with the decoded image (PNG, JPEG...).</summary>
		internal bool LoadImage(byte[] bytes)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = (y * width + x) * 4;
					var d = image.Data;
					pixels[(height - 1 - y) * width + x] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
				}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return Create(texture, rect, pivot);
		}
	}

	public class WWWForm
	{
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			var part = new ByteArrayContent(contents);
			part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
			content.Add(part, fieldName, fileName);
		}
	}

	/// <summary>
	/// http:// in the background (GET, or POST of a WWWForm as multipart/form-data); file:// with any
	/// number of slashes and plain paths are read from disk at once.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<(byte[], string)> task;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			if (url.StartsWith("http://") || url.StartsWith("https://"))
				task = Fetch(url, form);
			else
				task = Task.FromResult(ReadFile(url));
		}

		static async Task<(byte[], string)> Fetch(string url, WWWForm form)
		{
			try
			{
				var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.content);
				var body = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) return (body, (int)response.StatusCode + " " + response.ReasonPhrase);
				return (body, null);
			}
			catch (Exception e)
			{
				return (new byte[0], e.Message);
			}
		}

		static (byte[], string) ReadFile(string url)
		{
			string path = url;
			if (path.StartsWith("file:")) path = "/" + path.Substring(5).TrimStart('/');
			try
			{
				return (File.ReadAllBytes(path), null);
			}
			catch (Exception e)
			{
				return (new byte[0], e.Message);
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
		}

		public byte[] bytes
		{
			get { return task.Result.Item1; }
		}

		public string error
		{
			get { return task.Result.Item2; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get
			{
				var tex = new Texture2D(2, 2);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			tex.LoadImage(bytes);
		}

		public void Dispose()
		{
		}
	}
}
