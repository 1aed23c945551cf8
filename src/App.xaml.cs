using System;
using System.IO;
using System.Windows;
using torsaTo.common;

namespace torsaTo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Reads config.xml beside the program into Settings before the main window opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            ConfigData config = new Config<ConfigData>().load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config.xml"));
            Settings.CONNECTIONDB = config.ConnectionDB;
            Settings.DIALECT = config.Dialect;
            Settings.DRIVER = config.Driver;
            base.OnStartup(e);
        }
    }
}
