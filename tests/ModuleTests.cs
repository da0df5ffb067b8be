using System.Xml.Linq;
using QUARILIX.Desktop;
using Xunit;

namespace QUARILIX.Desktop.Tests;

public class ModuleTests
{
    /// <summary>
    /// The navigation items are read from MainWindow.xaml itself, so a renamed item or a module
    /// whose Group matches no item fails here.
    /// </summary>
    [Fact]
    public void EveryModuleAppearsUnderOneNavigationItem()
    {
        var navigation=XDocument.Load(Path.Combine(AppContext.BaseDirectory,"MainWindow.xaml")).Descendants().Single(e=>(string?)e.Attribute(XName.Get("Name","http://schemas.microsoft.com/winfx/2006/xaml"))=="PrimaryNavigation");
        var items=navigation.Elements().Select(e=>(string?)e.Attribute("Content")).ToList();
        Assert.Equal(6,items.Count);
        Assert.All(QuarilixDesktopModules.All,module=>Assert.Contains(module.Group,items));
        Assert.All(items,item=>Assert.Contains(QuarilixDesktopModules.All,module=>module.Group==item));
        Assert.Equal(QuarilixDesktopModules.All.Count,QuarilixDesktopModules.All.Select(module=>module.Key).Distinct().Count());
    }
}
