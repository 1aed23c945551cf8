/*
 * Checks two things against the shared program fixture. First, the refresh jobs, run on the
 * fixture's queue, fill the cache under its keys and put clients and orders into the repositories.
 * Second, the API service gets a new session when the shop no longer knows the old one. The first
 * test resets Shop before its jobs run. The second resets it in the middle, so the session it
 * already holds becomes unknown.
 */
using System.Collections.Generic;
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.orders.repository;
using torsaTo.modules.users.repository;
using torsaTo.webservice;
using torsaTo.webservice.products;
using torsaTo.webservice.settings;
using Xunit;

namespace torsaTo.Tests
{
    [Collection("program")]
    public class RefreshTests
    {
        /// <summary>
        /// This fixture is shared by the "program" collection, and xUnit runs classes in one
        /// collection one at a time, so Shop resets here cannot overlap those in SettingsTests.
        /// </summary>
        readonly ProgramFixture program;

        public RefreshTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void RefreshJobsFillTheCacheAndTheDatabase()
        {
            // Resetting first lets the cached values below be checked against a known shop state.
            Shop.Reset();
            // The six jobs of AppCommand.RefreshData, in MainWindow's order.
            var messages = program.RunOnQueue(new GetCategriesTree(), new GetAttributes(), new GetLanguages(),
                new GetCurrencies(), new GetUsers(), new GetOrders());

            ICache cache = Container.GetService<ICache>("cache");
            Assert.Equal(new long?[] { 1, 4 }, cache.get<List<categoryResponse>>("categoriesTree").Select(c => c.id));
            Assert.Contains("M", cache.get<List<attributeType>>("attributes").Single(a => a.name == "rozmiar").values);
            Assert.Equal(new[] { "pl", "en" }, cache.get<List<string>>("languages"));
            Assert.Equal(2, cache.get<List<currency>>("currencies").Count);
            Assert.NotNull(Container.GetService<ClientRepository>("ClientRepository").FindByApiId(72));
            Assert.NotNull(Container.GetService<OrderRepository>("OrderRepository").FindByApiId(52));
            // The final queue message is the one shown after the last job.
            Assert.Equal("Gotowy", messages.Last());
        }

        [Fact]
        public void ApiServiceRenewsAnUnknownSessionOnceAndPassesASecondFailureOn()
        {
            var api = Container.GetService<IApiService>("apiService");
            var settings = Container.GetService<ISettingService>("settingService");
            settings.getPages();
            // The session is read before the reset so it can be compared with the one obtained
            // afterwards.
            string before = api.getTicket().session;
            // A new shop knows none of the sessions handed out before.
            Shop.Reset();

            // This call has to succeed after the reset, which works only if the service renews the
            // rejected session and repeats the request.
            Assert.Single(settings.getPages());
            Assert.NotEqual(before, api.getTicket().session);
            // The session is valid by now, so this failure comes from the unknown coupon. It must
            // reach the caller unchanged, with its own message, rather than causing another
            // renewal.
            var error = Assert.ThrowsAny<System.Exception>(() => settings.getDiscount("BRAKKUPONU12"));
            Assert.Equal("Unknown discount: BRAKKUPONU12", error.Message);
        }
    }
}
