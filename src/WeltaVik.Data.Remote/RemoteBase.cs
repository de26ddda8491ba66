/*
 * Gives derived remote classes the service root URL and JSON GET helpers that create a new
 * HttpClient per call, read the body as text and deserialize it with FromJson. The authenticated
 * overload's client comes from GetClient, which adds no-cache, a bearer token and any extra
 * headers.
 */
using WeltaVik.Common.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace WeltaVik.Data.Remote
{
	public abstract class RemoteBase
	{
		protected string BaseUrl
		{
			// Read on each access, so the environment variable, when non-empty, overrides the
			// default, and a change to it applies to the next URL built.
			get
			{
				var apiUrl = System.Environment.GetEnvironmentVariable("WELTAVIK_API_URL");
				if (!string.IsNullOrEmpty(apiUrl))
				{
					return apiUrl;
				}
				return "https://api.vaultservice.example/v1";
			}
		}
		private const string AUTHORIZATION = "Authorization";
		private const string BEARER = "Bearer";
		
		protected async Task<T> GetJsonAsync<T>(string url, string token, Dictionary<string, object> headers = null, int timeoutInSeconds = 300)
		{
			var client = GetClient(token, headers, timeoutInSeconds);
			var response = await client.GetAsync(url);
			var json = await response?.Content?.ReadAsStringAsync();
			return json.FromJson<T>();
		}
		
		protected async Task<T> GetJsonAsync<T>(string url)
		{
			var client = new HttpClient();
			var response = await client.GetAsync(url);
			var json = await response?.Content?.ReadAsStringAsync();
			return json.FromJson<T>();
		}

		private HttpClient GetClient(string token, Dictionary<string, object> headers = null, int timeoutInSeconds = 300)
		{
			var client = new HttpClient();

			// Only values under 300 are applied: 60 gives a 60-second timeout, while 300 or more
			// keeps HttpClient's own default.
			if (timeoutInSeconds < 300)
			{
				client.Timeout = System.TimeSpan.FromSeconds(timeoutInSeconds);
			}
			
			client.DefaultRequestHeaders.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue
			{
				NoCache = true
			};
			
			client.DefaultRequestHeaders.Add(AUTHORIZATION, $"{BEARER} {token}");
			
			if (headers != null)
			{
				headers.ToList()?.ForEach(x =>
				{
					client.DefaultRequestHeaders.Add(x.Key, x.Value?.ToString());
				});
			}

			return client;
		}
	}
}
