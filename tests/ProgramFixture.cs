using System;
using System.IO;
using Npgsql;
using torsaTo.common;
using torsaTo.common.hibernate;
using torsaTo.webservice;
using Xunit;

namespace torsaTo.Tests
{
    /// <summary>
    /// Joins the program as MainWindow and App do: config.xml into Settings, then
    /// Container.Initialize. The shop of the web-service stand-in starts from its sample data and the
    /// database from db/seed.sql.
    /// </summary>
    public class ProgramFixture : IDisposable
    {
        public string Message;

        public ProgramFixture()
        {
            ConfigData config = new Config<ConfigData>().load(Path.Combine(AppContext.BaseDirectory, "config.xml"));
            Settings.CONNECTIONDB = config.ConnectionDB;
            Settings.DIALECT = config.Dialect;
            Settings.DRIVER = config.Driver;
            try
            {
                Container.Initialize(null, m => Message = m, () => { }, () => { });
            }
            catch (FileNotFoundException)
            {
                // The first work item's view needs WPF (PresentationFramework), which Linux lacks;
                // the cache, queue, repositories and services are registered before it.
            }
            Shop.Reset();
            // The first session factory creates the tables; the seed fills the order statuses.
            Container.GetService<SessionService>("SessionService").SessionFactory.Dispose();
            using (var connection = new NpgsqlConnection(Settings.CONNECTIONDB))
            {
                connection.Open();
                new NpgsqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.sql")), connection).ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            Container.GetService<IQueue>("queue").End();
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}
