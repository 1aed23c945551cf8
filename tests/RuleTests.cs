/*
 * Covers two parts that need no program fixture: Config loading and saving the config.xml from the
 * build output, and CategoryTreeCheck reporting which categories are ticked.
 */
using System;
using System.IO;
using torsaTo.common;
using torsaTo.modules.products.document;
using torsaTo.webservice.products;
using Xunit;

namespace torsaTo.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ConfigReadsConfigXmlAsTheStartDoesAndSavesIt()
        {
            var config = new Config<ConfigData>();
            // Reads the config.xml that sits next to the test assembly, the same way the program
            // start reads it.
            ConfigData read = config.load(Path.Combine(AppContext.BaseDirectory, "config.xml"));

            Assert.Equal("NHibernate.Dialect.PostgreSQL83Dialect", read.Dialect);
            Assert.Equal("NHibernate.Driver.NpgsqlDriver", read.Driver);
            Assert.Contains("Host=localhost", read.ConnectionDB);

            // Saving to a temp file and loading it again checks the round trip without altering
            // config.xml.
            string copy = Path.GetTempFileName();
            read.Driver = "NHibernate.Driver.SqlClientDriver";
            Assert.True(config.save(copy, read));
            Assert.Equal("NHibernate.Driver.SqlClientDriver", config.load(copy).Driver);
            File.Delete(copy);
        }

        [Fact]
        public void CategoryTreeCheckGivesTicksFromAnywhereInTheTreeParentFirst()
        {
            var tree = new CategoryTreeCheck(new categoryResponse
            {
                id = 1, name = "Odzież", children = new[]
                {
                    new categoryResponse { id = 2, name = "Koszulki", children = new[] { new categoryResponse { id = 5, name = "Polo" } } },
                    new categoryResponse { id = 3, name = "Spodnie" }
                }
            });

            // The ticks arrive out of tree order: a grandchild, then a child, then the root.
            tree.setChecked(new System.Collections.Generic.List<long> { 5, 3, 1 });

            // The result comes in depth-first order, parent before children: root 1, then 5 under
            // node 2, then 3.
            Assert.Equal(new long[] { 1, 5, 3 }, tree.getChecked());
            // Node 2 was not in the list, so it stays unticked even though its child 5 is ticked.
            Assert.False(tree.Children[0].Checked);
        }
    }
}
