/*
 * Shows a sign-in panel first, then a shell where a group list filters a fixed module catalog and
 * a detail pane describes the chosen module. Sign-in and sign-out both go through one API client
 * held by the window, and each switches visibility between the login panel and the shell grid.
 * Choosing a group refills the module list and selects its first entry, which in turn fills the
 * detail pane. The web button opens the browser at a path derived from the selected module's key.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
namespace QUARILIX.Desktop;

/// <summary>
/// Key decides web routing, and Group must equal a navigation item's text exactly for the module to
/// be listed.
/// </summary>
public sealed record DesktopModule(string Key,string Title,string Group,string Subtitle);
/// <summary>
/// Catalog order is display order within each group: for example "Chats" yields five modules, "Me"
/// eleven, and "Studio" and "Business" one each. Two entries share the title "Live" but have
/// different keys.
/// </summary>
public static class QuarilixDesktopModules {public static readonly IReadOnlyList<DesktopModule> All=new List<DesktopModule>(){new("chat","Chat","Chats","Private messaging, media, contacts and realtime."),new("calls","Calls","Chats","Voice and video calls, rooms and handoff."),new("groups","Groups","Chats","Groups with roles, topics and moderation."),new("communities","Communities","Chats","Communities, events and channels."),new("channels","Channels","Chats","Broadcast and discussion channels."),new("social","Live","Social","Visual and creator experiences. Native desktop integration pending."),new("yniplus","Plus","Social","Short posts and conversations in a separate feed."),new("video","Video","Social","Short video and creator discovery."),new("live","Live","Social","Live video and audio."),new("friends","Friends","Social","Friends, followers and circles."),new("pages","Pages","Social","Brands, organizations and creator pages."),new("search","Search","Discover","Search across authorized QUARILIX entities."),new("map","Map","Discover","Places, people, events and privacy-first location."),new("local","Local","Discover","Nearby people, places, events and services."),new("market","Market","Discover","Trusted marketplace for goods and services."),new("events","Events","Discover","RSVP, tickets, reminders and live."),new("jobs","Jobs","Discover","Jobs, companies and verification."),new("creators","Creators","Discover","Creator discovery and profiles."),new("music","Music","Discover","Music, audio and creator sound."),new("food","Food","Discover","Restaurants, grocery, pickup and delivery."),new("ai","AI","Discover","Permission-aware AI assistance."),new("translate","Translate","Discover","Text, voice and media translation."),new("studio","Studio","Studio","Photo, video and audio creation."),new("business","Business","Business","Shared inbox, CRM, catalog and analytics."),new("pay","Pay","Me","Wallet, QR and merchant payments where permitted."),new("cloud","Cloud","Me","Files, saved content, sync and projects."),new("mail","Mail","Me","Universal inbox and future hosted mail."),new("browser","Browser","Me","Private browser with AI and translation."),new("profile","Profile","Me","Quarilix ID profile and account contexts."),new("devices","Devices","Me","Sessions and trusted devices."),new("privacy","Privacy","Me","Visibility and permissions."),new("security","Security","Me","Passkeys, recovery and alerts."),new("family","Family","Me","Family and teen safety."),new("calendar","Calendar","Me","Shared events, tasks and scheduling."),new("settings","Settings","Me","Language, notifications, storage and account.")};}
public partial class MainWindow : Window
{
    /// <summary>
    /// One client lives as long as the window, so the bearer token set at sign-in stays on it for
    /// later calls, including sign-out.
    /// </summary>
    private readonly QuarilixDesktopApi _api=new();
    /// <summary>
    /// Setting index 0 after the XAML is built raises the navigation handler, so the module list is
    /// filled before the user does anything.
    /// </summary>
    public MainWindow(){InitializeComponent();PrimaryNavigation.SelectedIndex=0;}
    /// <summary>
    /// The button stays disabled during the request so a second click cannot start another sign-in,
    /// and finally re-enables it whatever the outcome. Every failure, whether network or rejected
    /// credentials, shows the same message. The password box is cleared only on success.
    /// </summary>
    private async void Login_Click(object sender,RoutedEventArgs e){LoginError.Text="";LoginButton.IsEnabled=false;LoginButton.Content="Signing in…";try{var session=await _api.SignInAsync(LoginInput.Text.Trim(),PasswordInput.Password);Title="QuarilixOne · @"+session.Account.Username;PasswordInput.Clear();LoginPanel.Visibility=Visibility.Collapsed;ShellGrid.Visibility=Visibility.Visible;}catch(Exception){LoginError.Text="Could not sign in. Check your Quarilix ID, username/email, password and network connection.";}finally{LoginButton.IsEnabled=true;LoginButton.Content="Sign in";}}
    /// <summary>
    /// The null check skips selection events raised while the XAML is still loading, before
    /// ModuleList exists. Modules are matched by comparing Group with the navigation item's content
    /// text.
    /// </summary>
    private void PrimaryNavigation_Changed(object sender,SelectionChangedEventArgs e){if(ModuleList==null||PrimaryNavigation.SelectedItem is not ListBoxItem item)return;var group=item.Content?.ToString();ModuleList.ItemsSource=QuarilixDesktopModules.All.Where(module=>module.Group==group).ToList();ModuleList.SelectedIndex=0;}
    /// <summary>
    /// Same loading guard, and it also returns when the list is replaced, because SelectedItem is
    /// then null.
    /// </summary>
    private void ModuleList_Changed(object sender,SelectionChangedEventArgs e){if(DetailTitle==null||ModuleList.SelectedItem is not DesktopModule module)return;DetailTitle.Text=module.Title;DetailDescription.Text=module.Subtitle+" Native desktop integration is not available yet. Open this service in the Web App.";}
    /// <summary>
    /// Only three keys map to a web path. Any other module, or no selection, leaves the path empty
    /// and opens the web app root. UseShellExecute lets the OS hand the URL to the default browser.
    /// </summary>
    private void OpenWeb_Click(object sender,RoutedEventArgs e){var key=(ModuleList.SelectedItem as DesktopModule)?.Key;var path=key=="social"?"ynilive":key=="yniplus"?"yniplus":key=="chat"?"chat":"";Process.Start(new ProcessStartInfo("https://webapp.example/app/"+path){UseShellExecute=true});}
    /// <summary>
    /// Logout errors are ignored so the UI always returns to the login panel. The client still
    /// drops its token, because SignOutAsync clears it in finally.
    /// </summary>
    private async void SignOut_Click(object sender,RoutedEventArgs e){try{await _api.SignOutAsync();}catch{} ShellGrid.Visibility=Visibility.Collapsed;LoginPanel.Visibility=Visibility.Visible;PasswordInput.Clear();Title="QuarilixOne";}
}
