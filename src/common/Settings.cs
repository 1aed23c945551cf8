/*
 * Static, writable defaults; SessionService reads the three connection fields once, when it first
 * builds its NHibernate configuration, so later changes do not reach it.
 */
namespace torsaTo.common
{
    public class Settings
    {
        public static string DEFAULT_LANGUAGE = "pl";
        public static string DEFAULT_CURRENCY = "PLN";

        public static string CONNECTIONDB = "Data Source=dbhost.example;Initial Catalog=evvenor;Trusted_Connection=Yes";
        public static string DIALECT = "NHibernate.Dialect.MsSql2008Dialect";
        public static string DRIVER = "NHibernate.Driver.SqlClientDriver";
        public Settings() { }
    }
}
