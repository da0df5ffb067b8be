// Stand-in for the API's sign-in endpoints (/v1/auth/sign-in, /v1/auth/me, /v1/auth/logout), which
// can't be had here. Two accounts are held in memory; a token lives until logout or until the process ends.
using System.Collections.Concurrent;
using System.Security.Cryptography;

namespace QUARILIX.AuthApi;

public sealed record StubAccount(string Id,string QuarilixId,string Username,string Email,string DisplayName,string Password);
public sealed record SignInRequest(string? Identifier,string? Password);
public static class AuthApiServer
{
    public static readonly IReadOnlyList<StubAccount> Accounts=[new("1","QX-1001","ada","ada@example.com","Ada Lovelace","ada-pass-1"),new("2","QX-1002","grace","grace@example.com","Grace Hopper","grace-pass-2")];
    /// <summary>
    /// Builds the server on the addresses that --urls gives; every instance has its own tokens.
    /// </summary>
    public static WebApplication Build(string[] args)
    {
        var app=WebApplication.CreateBuilder(args).Build();var tokens=new ConcurrentDictionary<string,StubAccount>();
        static object View(StubAccount a)=>new{id=a.Id,quarilix_id=a.QuarilixId,username=a.Username,email=a.Email,display_name=a.DisplayName};
        static string Bearer(HttpRequest request){var value=request.Headers.Authorization.ToString();return value.StartsWith("Bearer ",StringComparison.Ordinal)?value[7..]:"";}
        app.MapPost("/v1/auth/sign-in",(SignInRequest body)=>{var account=Accounts.FirstOrDefault(a=>!string.IsNullOrEmpty(body.Identifier)&&(body.Identifier==a.QuarilixId||body.Identifier==a.Username||body.Identifier==a.Email));if(account==null||body.Password!=account.Password)return Results.Unauthorized();var token=Convert.ToHexString(RandomNumberGenerator.GetBytes(32));tokens[token]=account;return Results.Json(new{token,account=View(account)});});
        app.MapGet("/v1/auth/me",(HttpRequest request)=>tokens.TryGetValue(Bearer(request),out var account)?Results.Json(View(account)):Results.Unauthorized());
        app.MapPost("/v1/auth/logout",(HttpRequest request)=>tokens.TryRemove(Bearer(request),out _)?Results.NoContent():Results.Unauthorized());
        return app;
    }
    public static void Main(string[] args)=>Build(args).Run();
}
