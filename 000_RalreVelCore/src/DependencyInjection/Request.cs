using System.Net;
using System.Text;
using Newtonsoft.Json;
using RalreVel.Core.Service;

namespace RalreVel.Core.DependencyInjection.Request
{
    /// <summary>
    /// A client class of the back end's services.
    /// </summary>
    public interface IRequest
    {
    }

    public interface IServiceRequest
    {
        Task<TResult> PostAsJsonAsync<TRequest, TResult>(string url, TRequest body);
        Task<TResult> PostAsJsonAsync<TResult>(string url);
        Task PostAsync(string url);
        Task<TResult> GetAsync<TResult>(string url);
    }

    /// <summary>
    /// Calls the back end over an HttpClient whose BaseAddress is the program's URL, with JSON
    /// bodies and results. A 400 answer throws ValidatedException with the server's message; a
    /// file that is not JSON comes back as its bytes.
    /// </summary>
    public class ServiceRequest : IServiceRequest
    {
        private readonly HttpClient client;

        public ServiceRequest(HttpClient client)
        {
            this.client = client;
        }

        public async Task<TResult> PostAsJsonAsync<TRequest, TResult>(string url, TRequest body)
        {
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return await Read<TResult>(await client.PostAsync(url, content));
        }

        public async Task<TResult> PostAsJsonAsync<TResult>(string url)
        {
            return await Read<TResult>(await client.PostAsync(url, null));
        }

        public async Task PostAsync(string url)
        {
            await Read<object>(await client.PostAsync(url, null));
        }

        public async Task<TResult> GetAsync<TResult>(string url)
        {
            return await Read<TResult>(await client.GetAsync(url));
        }

        private static async Task<TResult> Read<TResult>(HttpResponseMessage response)
        {
            using (response)
            {
                if (response.StatusCode == HttpStatusCode.BadRequest)
                    throw new ValidatedException(await response.Content.ReadAsStringAsync());
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException($"{(int)response.StatusCode} {response.ReasonPhrase}: {await response.Content.ReadAsStringAsync()}",
                        null, response.StatusCode);
                var mediaType = response.Content.Headers.ContentType?.MediaType;
                if (mediaType != null && !mediaType.Contains("json") && typeof(TResult).IsAssignableFrom(typeof(byte[])))
                    return (TResult)(object)await response.Content.ReadAsByteArrayAsync();
                var text = await response.Content.ReadAsStringAsync();
                return string.IsNullOrEmpty(text) ? default : JsonConvert.DeserializeObject<TResult>(text);
            }
        }
    }

    /// <summary>
    /// The signed-in user's context for one request.
    /// </summary>
    public interface IContext
    {
        string GetCulture();
        object GetPermissionInfo();
    }

    /// <summary>
    /// The context of a request: its culture, and the permission information that the given
    /// function builds the first time it is asked for.
    /// </summary>
    public class LoginContext : IContext
    {
        private readonly Func<object> permissionInfo;
        private readonly string culture;
        private object? info;

        public LoginContext(string culture, Func<object> permissionInfo)
        {
            this.culture = culture;
            this.permissionInfo = permissionInfo;
        }

        public string GetCulture() => culture;

        public object GetPermissionInfo() => info ??= permissionInfo();
    }
}
