using System.Windows;

namespace QUARILIX.Desktop;

public partial class App : Application { }
