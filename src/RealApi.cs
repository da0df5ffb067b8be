/*
 * Wraps HTTP calls to the account API. Sign-in posts the credentials and, on success, stores the
 * returned token as the default bearer header for later calls such as the account lookup and
 * logout. Sign-out clears that header even if the server call fails.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json.Serialization;

namespace QUARILIX.Desktop;

/// <summary>
/// The HTTP JSON helpers use web defaults, so camelCase names match without attributes; only the
/// two snake_case fields need explicit names.
/// </summary>
public sealed record QuarilixDesktopAccount(string Id,[property:JsonPropertyName("quarilix_id")]string QuarilixId,string Username,string Email,[property:JsonPropertyName("display_name")]string DisplayName);
public sealed record QuarilixDesktopSession(string Token,QuarilixDesktopAccount Account);
public sealed class QuarilixDesktopApi
{
    private readonly HttpClient _http; private string? _token;
    /// <summary>
    /// An environment variable can override the base address. The 18-second timeout applies to
    /// every request on this client.
    /// </summary>
    public QuarilixDesktopApi(HttpClient? http=null){_http=http??new();_http.Timeout=TimeSpan.FromSeconds(18);_http.BaseAddress=new Uri(Environment.GetEnvironmentVariable("QUARILIX_API_URL")??"https://api.messaging.example");}
    /// <summary>
    /// A null or blank token removes the Authorization header instead of sending an empty bearer
    /// value.
    /// </summary>
    public void SetToken(string? token){_token=token;_http.DefaultRequestHeaders.Authorization=string.IsNullOrWhiteSpace(token)?null:new AuthenticationHeaderValue("Bearer",token);}
    /// <summary>
    /// A non-success status throws before parsing, and a JSON null body throws too, so the token is
    /// set only from a parsed session.
    /// </summary>
    public async Task<QuarilixDesktopSession> SignInAsync(string identifier,string password,CancellationToken cancellationToken=default){using var response=await _http.PostAsJsonAsync("/v1/auth/sign-in",new{identifier,password},cancellationToken);response.EnsureSuccessStatusCode();var session=await response.Content.ReadFromJsonAsync<QuarilixDesktopSession>(cancellationToken)??throw new InvalidOperationException("Empty sign-in response.");SetToken(session.Token);return session;}
    public async Task<QuarilixDesktopAccount> MeAsync(CancellationToken cancellationToken=default)=>await _http.GetFromJsonAsync<QuarilixDesktopAccount>("/v1/auth/me",cancellationToken)??throw new InvalidOperationException("Empty account response.");
    /// <summary>
    /// Finally clears the token on both success and failure while still letting any exception
    /// propagate.
    /// </summary>
    public async Task SignOutAsync(CancellationToken cancellationToken=default){try{using var response=await _http.PostAsync("/v1/auth/logout",null,cancellationToken);response.EnsureSuccessStatusCode();}finally{SetToken(null);}}
}
