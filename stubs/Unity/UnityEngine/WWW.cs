// Stand-in for UnityEngine.WWW (Unity 4 API): a real HTTP request through HttpClient, GET for a URL
// alone and POST for form data, running in the background while the game polls isDone (a coroutine
// may yield it). error is null on success, the status line ("404 Not Found") for an HTTP error, and
// "couldn't connect to host" when the server cannot be reached. InitWWW starts a request afresh,
// as the constructors do, and may be called again on a used WWW.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient();

		string m_Url;
		volatile bool m_Done;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url)
		{
			m_Url = url;
			Begin(new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, WWWForm form)
		{
			InitWWW(url, form.data, new string[0]);
		}

		/// <summary>
		/// Posts postData to url as a form, with the headers given as name, value pairs (an entry
		/// without its value is left out); the WWW's earlier result is dropped.
		/// </summary>
		public void InitWWW(string url, byte[] postData, string[] iHeaders)
		{
			m_Url = url;
			m_Done = false;
			m_Error = null;
			m_Bytes = new byte[0];
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			ByteArrayContent content = new ByteArrayContent(postData);
			content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			for (int i = 0; i + 1 < iHeaders.Length; i += 2)
			{
				if (!request.Headers.TryAddWithoutValidation(iHeaders[i], iHeaders[i + 1]))
				{
					content.Headers.Remove(iHeaders[i]);
					content.Headers.TryAddWithoutValidation(iHeaders[i], iHeaders[i + 1]);
				}
			}
			request.Content = content;
			Begin(request);
		}

		void Begin(HttpRequestMessage request)
		{
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await s_Client.SendAsync(request))
					{
						byte[] body = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
						m_Bytes = body;
					}
				}
				catch (Exception e)
				{
					m_Error = e is HttpRequestException ? "couldn't connect to host" : e.Message;
				}
				finally
				{
					m_Done = true;
				}
			});
		}

		public string url
		{
			get { return m_Url; }
		}

		public bool isDone
		{
			get { return m_Done; }
		}

		public float progress
		{
			get { return m_Done ? 1f : 0f; }
		}

		public string error
		{
			get { return m_Done ? m_Error : null; }
		}

		public byte[] bytes
		{
			get { return m_Done ? m_Bytes : new byte[0]; }
		}

		public string text
		{
			get { return System.Text.Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get { return new Texture2D(2, 2); }
		}

		public void Dispose()
		{
		}
	}
}
