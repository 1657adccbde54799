using System.Net.NetworkInformation;
using System.Text;

namespace EvroLio.Utils.Webs;

/// <summary> 網路連線基本工具 </summary>
public class WebUtilsBase
{
    public static bool IsNetworkAvailable() => NetworkInterface.GetIsNetworkAvailable();

    /// <summary>
    /// When the environment variable OPENDATA_URL is set (e.g. http://127.0.0.1:5080), a request
    /// for https://HOST/PATH?QUERY goes to OPENDATA_URL/HOST/PATH?QUERY (the open-data stand-in,
    /// stubs/OpenData). Unset, or for any other address, the url is returned unchanged.
    /// </summary>
    public static string MapOpenDataUrl(string url)
    {
        const string https = "https://";
        string baseUrl = Environment.GetEnvironmentVariable("OPENDATA_URL");
        if (string.IsNullOrWhiteSpace(baseUrl) || url == null || !url.StartsWith(https, StringComparison.OrdinalIgnoreCase))
        {
            return url;
        }
        return baseUrl.Trim().TrimEnd('/') + "/" + url.Substring(https.Length);
    }
}

/// <summary> 讀取結果, Content 為內文 </summary>
public class HttpStringResult
{
    public string Content { get; set; } = string.Empty;
}

/// <summary> 以 HttpClient 進行 Get / Post </summary>
public class HttpClientAsyncs : WebUtilsBase
{
    protected static HttpClient Client { get; } = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

    /// <summary> Http Get; 失敗時 Content 為空字串 </summary>
    public async Task<HttpStringResult> GetStringAsync(string url)
    {
        var result = new HttpStringResult();
        try
        {
            result.Content = await Client.GetStringAsync(MapOpenDataUrl(url));
        }
        catch (Exception ex)
        {
            DebugGeter.Get.WriteLine(ex.Message);
        }
        return result;
    }

    /// <summary> 以 application/json 內文 Http Post; 失敗時傳回空字串 </summary>
    public async Task<string> PostJsonAsync(string url, string jsonContent = null)
    {
        try
        {
            using var content = new StringContent(jsonContent ?? string.Empty, Encoding.UTF8, "application/json");
            using var response = await Client.PostAsync(MapOpenDataUrl(url), content);
            return await response.Content.ReadAsStringAsync();
        }
        catch (Exception ex)
        {
            DebugGeter.Get.WriteLine(ex.Message);
            return string.Empty;
        }
    }
}

/// <summary> 讀取網址內文 </summary>
public class WebUtils : HttpClientAsyncs
{
    public async Task<string> ReadStringAsync(string url) => (await GetStringAsync(url)).Content;

    /// <summary> Http Get, 可取消; 失敗時傳回空字串 </summary>
    public async Task<string> ReadStringAsync(string url, CancellationToken token)
    {
        try
        {
            return await Client.GetStringAsync(MapOpenDataUrl(url), token);
        }
        catch (Exception ex)
        {
            DebugGeter.Get.WriteLine(ex.Message);
            return string.Empty;
        }
    }

    /// <summary> 讀取位元組, 以 encoding 轉成文字; 失敗時傳回空字串 </summary>
    public async Task<string> ReadByteArrayToStringAsync(string url, Encoding encoding)
    {
        try
        {
            return encoding.GetString(await Client.GetByteArrayAsync(MapOpenDataUrl(url)));
        }
        catch (Exception ex)
        {
            DebugGeter.Get.WriteLine(ex.Message);
            return string.Empty;
        }
    }
}
