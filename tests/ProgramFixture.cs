using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Npgsql;
using torsaTo.common;
using torsaTo.common.hibernate;
using torsaTo.modules.dataSource.model;
using torsaTo.modules.dataSource.repository;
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
        readonly List<string> messages = new List<string>();

        public ProgramFixture()
        {
            ConfigData config = new Config<ConfigData>().load(Path.Combine(AppContext.BaseDirectory, "config.xml"));
            Settings.CONNECTIONDB = config.ConnectionDB;
            Settings.DIALECT = config.Dialect;
            Settings.DRIVER = config.Driver;
            try
            {
                Container.Initialize(null, m => { lock (messages) messages.Add(m); }, () => { }, () => { });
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

        /// <summary>
        /// Enqueues the jobs on the program's queue and waits until it is idle again; gives the
        /// messages that the queue reported meanwhile.
        /// </summary>
        public List<string> RunOnQueue(params IJob[] jobs)
        {
            IQueue queue = Container.GetService<IQueue>("queue");
            lock (messages) messages.Clear();
            foreach (IJob job in jobs) queue.Enqueue(job);
            for (int i = 0; i < 600; i++)
            {
                lock (messages)
                {
                    // Each job reports twice; "Gotowy" comes when the queue is empty again.
                    if (queue.Count == 0 && messages.Count >= 2 * jobs.Length && messages.Last() == "Gotowy")
                        return messages.ToList();
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("The queue did not finish its jobs");
        }

        /// <summary>Removes the stored sync point of GetUsers or GetOrders: their next run is a first run.</summary>
        public void ForgetSyncPoint(UpdateSettingType type)
        {
            var settings = Container.GetService<UpdateSettingRepository>("UpdateSettingRepository");
            var stored = settings.FindByUpdateSettingType(type);
            if (stored != null) settings.remove(stored);
        }

        /// <summary>The stored sync point, which a run puts seven days back.</summary>
        public DateTime SyncPointSevenDaysBack(UpdateSettingType type)
        {
            DateTime next = Container.GetService<UpdateSettingRepository>("UpdateSettingRepository").FindByUpdateSettingType(type).LastDate;
            Assert.InRange(next, DateTime.Now.AddDays(-7).AddMinutes(-5), DateTime.Now.AddDays(-7));
            return next;
        }

        public void Dispose()
        {
            Container.GetService<IQueue>("queue").End();
        }
    }

    [CollectionDefinition("program")]
    public class ProgramCollection : ICollectionFixture<ProgramFixture> { }
}
