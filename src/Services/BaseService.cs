using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Synolin.Models;
using Newtonsoft.Json;

namespace Synolin.Services
{
    /// <summary>
    /// Sends a request and reads the reply as an ApiResponse. Any failure (no server, an HTTP error or
    /// a reply that is not the envelope) gives null, which every caller shows as "Something went wrong".
    /// </summary>
    public abstract class BaseService
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        protected Task<ApiResponse<T>> GetAsync<T>(string url, Dictionary<string, string> headers = null)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Get, url), headers);
        }

        protected Task<ApiResponse<T>> PostAsync<T>(string url, object body, Dictionary<string, string> headers = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")
            };
            return SendAsync<T>(request, headers);
        }

        protected async Task<TReply> ReadAsync<TReply>(HttpRequestMessage request, Dictionary<string, string> headers = null) where TReply : class
        {
            try
            {
                if (headers != null)
                {
                    // A null value, such as a guest's AuthKey, is left out.
                    foreach (var header in headers)
                    {
                        if (header.Value != null)
                            request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (var response = await client.SendAsync(request))
                {
                    if (!response.IsSuccessStatusCode)
                        return null;
                    return JsonConvert.DeserializeObject<TReply>(await response.Content.ReadAsStringAsync());
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        async Task<ApiResponse<T>> SendAsync<T>(HttpRequestMessage request, Dictionary<string, string> headers)
        {
            var reply = await ReadAsync<ApiResponse<T>>(request, headers);
            // Every envelope carries a code; a reply without one is not the server's.
            return reply?.Code == 0 ? null : reply;
        }
    }
}
