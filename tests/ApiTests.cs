/*
 * Runs the in-memory sign-in server on a loopback port and drives the desktop client against it
 * over HTTP. The class fixture starts the server once for the test class and sets QUARILIX_API_URL
 * to its bound address before the tests run; disposal stops it. Each test builds a fresh client.
 */
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using QUARILIX.AuthApi;
using QUARILIX.Desktop;
using Xunit;

namespace QUARILIX.Desktop.Tests;

/// <summary>
/// Starts the sign-in stand-in on a free loopback port and points QUARILIX_API_URL at it, as a user would.
/// </summary>
public sealed class AuthServerFixture : IAsyncLifetime
{
    /// <summary>
    /// Port 0 lets the OS pick a free port, so the real address exists only after StartAsync, which
    /// is why InitializeAsync reads Urls afterwards.
    /// </summary>
    private readonly WebApplication _app=AuthApiServer.Build(["--urls","http://127.0.0.1:0"]);
    public async Task InitializeAsync(){await _app.StartAsync();Environment.SetEnvironmentVariable("QUARILIX_API_URL",_app.Urls.First());}
    public async Task DisposeAsync()=>await _app.DisposeAsync();
}

public class ApiTests : IClassFixture<AuthServerFixture>
{
    [Fact]
    public async Task SignInKeepsTheSessionForTheCurrentAccount()
    {
        var api=new QuarilixDesktopApi();
        var session=await api.SignInAsync("ada","ada-pass-1");
        Assert.False(string.IsNullOrEmpty(session.Token));
        Assert.Equal(new QuarilixDesktopAccount("1","QX-1001","ada","ada@example.com","Ada Lovelace"),session.Account);
        // The server answers /me only for a token it issued, so equality shows the sign-in token
        // was kept and sent.
        Assert.Equal(session.Account,await api.MeAsync());
    }

    [Fact]
    public async Task WrongPasswordThrowsAndKeepsNoToken()
    {
        var api=new QuarilixDesktopApi();
        // Grace's identifier matches her account, but Ada's password fails the check, so the
        // server returns 401.
        await Assert.ThrowsAsync<HttpRequestException>(()=>api.SignInAsync("grace@example.com","ada-pass-1"));
        await Assert.ThrowsAsync<HttpRequestException>(()=>api.MeAsync());
    }

    [Fact]
    public async Task SignOutEndsTheSession()
    {
        var api=new QuarilixDesktopApi();
        await api.SignInAsync("grace@example.com","grace-pass-2");
        await api.SignOutAsync();
        // Logout removed the token from the server's table, so /me now returns 401.
        await Assert.ThrowsAsync<HttpRequestException>(()=>api.MeAsync());
    }
}
