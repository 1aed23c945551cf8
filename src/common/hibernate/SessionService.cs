/*
 * Owns the NHibernate configuration, built once on first use, plus one shared session and at most
 * one open transaction on it. The configuration takes its connection values from Settings, maps
 * the attribute-mapped classes in this assembly and updates the database schema. Repository uses
 * SessionFactory for per-call sessions and Session for shared work bracketed by BeginTransaction,
 * then Commit or Rollback, then CloseSession.
 */
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Mapping.Attributes;
using NHibernate.Tool.hbm2ddl;
using System.IO;
using System.Reflection;

namespace torsaTo.common.hibernate
{
    public class SessionService
    {
        Configuration cfg;
        ISession currentSession;
        ITransaction transaction;

        public ISessionFactory SessionFactory
        {
            get
            {
                // Each read builds a new session factory from the cached configuration.
                return GetConfiguration().BuildSessionFactory();
            }
        }

        public ISession Session
        {
            get
            {
                if (currentSession == null)
                {
                    currentSession = SessionFactory.OpenSession();
                }
                return currentSession;
            }
        }

        public void BeginTransaction()
        {
            // A second call while a transaction is open is ignored, so nested callers share the
            // outer transaction.
            if (transaction == null)
            {
                transaction = Session.BeginTransaction();
            }
        }

        public void Commit()
        {
            if (transaction != null)
            {
                transaction.Commit();
                transaction = null;
            }
        }

        public void Rollback()
        {
            if (transaction != null)
            {
                transaction.Rollback();
                transaction = null;
            }
        }

        public void CloseSession() {
            // Pending work is committed before the shared session closes; the next Session read
            // opens a new one.
            Commit();
            if (currentSession != null)
            {
                currentSession.Close();
                currentSession = null;
            }
        }

        private Configuration GetConfiguration()
        {
            if (cfg == null)
            {
                cfg = new Configuration();
                cfg.SetProperty("connection.provider", "NHibernate.Connection.DriverConnectionProvider");
                cfg.SetProperty("dialect", Settings.DIALECT);
                cfg.SetProperty("connection.driver_class", Settings.DRIVER);
                // set connection string
                cfg.SetProperty("connection.connection_string", Settings.CONNECTIONDB);
                cfg.SetProperty("show_sql", "false");
                Mapping();
                UpdateSchema();
            }
            return cfg;
        }

        private void Mapping()
        {
            var stream = new MemoryStream();
            // HbmSerializer writes hbm XML from the mapping attributes, such as those on User, and
            // Validate has it checked.
            HbmSerializer.Default.Validate = true;
            HbmSerializer.Default.Serialize(stream, Assembly.GetExecutingAssembly());
            // Rewound so AddInputStream reads the mapping from its start.
            stream.Position = 0;
            cfg.AddInputStream(stream);
            stream.Close();
        }

        private void UpdateSchema()
        {
            // The first flag prints the DDL to the console and the second applies it, so building
            // the configuration alters the database schema.
            new SchemaUpdate(cfg).Execute(true, true);
        }
    }
}
