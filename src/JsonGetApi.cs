using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LitJson;

/// <summary>
/// One GET of a JSON document with a time limit. Get starts the request in the background; the
/// callback then receives the result and the parsed document (null unless SUCCESS). The callback
/// runs on the thread that finished the request, not necessarily the main thread.
/// </summary>
public class JsonGetApi
{
	public enum Result
	{
		SUCCESS,
		TIMEOUT,
		NETWORK_ERROR,
		HTTP_ERROR,
		PARSE_ERROR
	}

	/// <summary>
	/// Lines describing the request, filled only in debug mode. Written before the callback runs.
	/// </summary>
	public List<string> m_DebugMessages = new List<string>();

	private static readonly HttpClient s_Client = new HttpClient() { Timeout = Timeout.InfiniteTimeSpan };

	private string m_Url;
	private Action<Result, JsonData> m_Callback;
	private float m_Timeout;
	private bool m_Debug;

	public JsonGetApi(string a_Url, Action<Result, JsonData> a_Callback, float a_Timeout, bool a_Debug)
	{
		m_Url = a_Url;
		m_Callback = a_Callback;
		m_Timeout = a_Timeout;
		m_Debug = a_Debug;
	}

	/// <summary>
	/// Starts the request; returns at once.
	/// </summary>
	public void Get()
	{
		Task.Run(Request);
	}

	private async Task Request()
	{
		Result result;
		JsonData data = null;
		Log("GET " + m_Url + " (timeout " + m_Timeout + " s)");

		using (CancellationTokenSource timeout = new CancellationTokenSource(TimeSpan.FromSeconds(Math.Max(0f, m_Timeout))))
		{
			try
			{
				using (HttpResponseMessage response = await s_Client.GetAsync(m_Url, timeout.Token).ConfigureAwait(false))
				{
					Log("Status " + (int)response.StatusCode + " " + response.ReasonPhrase);
					if (!response.IsSuccessStatusCode)
					{
						result = Result.HTTP_ERROR;
					}
					else
					{
						string text = await response.Content.ReadAsStringAsync(timeout.Token).ConfigureAwait(false);
						Log("Received " + text.Length + " characters");
						try
						{
							data = JsonMapper.ToObject(text);
							result = Result.SUCCESS;
						}
						catch (Exception e)
						{
							Log("Parse error : " + e.Message);
							result = Result.PARSE_ERROR;
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				Log("Timed out after " + m_Timeout + " s");
				result = Result.TIMEOUT;
			}
			catch (Exception e)
			{
				Log("Request failed : " + e.Message);
				result = Result.NETWORK_ERROR;
			}
		}

		if (m_Callback != null)
		{
			m_Callback(result, result == Result.SUCCESS ? data : null);
		}
	}

	private void Log(string a_Message)
	{
		if (m_Debug)
		{
			lock (m_DebugMessages)
			{
				m_DebugMessages.Add(a_Message);
			}
		}
	}
}
