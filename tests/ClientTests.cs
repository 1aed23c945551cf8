/*
 * Runs the user jobs on the program's queue against the in-memory Shop and checks the users 71 and
 * 72 in two places: in the local database through ClientRepository, and on the Shop itself. Most
 * tests first call Shop.Reset, so the Shop's users are in their initial state. RunOnQueue blocks
 * until the queue is idle, so the asserts that follow it see the jobs' finished work.
 */
using System;
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.dataSource.model;
using torsaTo.modules.users.entity;
using torsaTo.modules.users.model;
using torsaTo.modules.users.repository;
using torsaTo.webservice;
using torsaTo.webservice.users;
using Xunit;

namespace torsaTo.Tests
{
    [Collection("program")]
    public class ClientTests
    {
        readonly ProgramFixture program;
        /// <summary>
        /// This initializer runs when xUnit constructs the test class. That is after the collection
        /// fixture has initialized Container, so the repository can already be resolved.
        /// </summary>
        readonly ClientRepository clients = Container.GetService<ClientRepository>("ClientRepository");

        public ClientTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void GetUsersStoresClientsAndEachChangeJobChangesTheClientHereAndOnTheService()
        {
            Shop.Reset();
            program.RunOnQueue(new GetUsers());

            var client = clients.FindByApiId(71);
            Assert.Equal("OPT-71", client.OptimaCode);
            Assert.True(client.AbroadPrice);
            Assert.Equal(UserLevel.ACTIVE, client.UserLevel);
            Assert.Equal("Ewa", client.SalesRepresentative.Name);
            Assert.Equal("Nowak Sp. z o.o.", client.Company.Name);
            var piotr = Container.GetService<SalesRepresentativeRepository>("SalesRepresentativeRepository").FindByApiId(62);

            // The jobs are given local ids (client.Id, piotr.Id). The checks below look on the
            // Shop under the API ids 71 and 62.
            program.RunOnQueue(
                new ChangeStatus(client.Id, UserLevel.SUSPENDED),
                new ChangeUserDiscount(client.Id, 15),
                new ChangeUserZeusId(client.Id, "OPT-NEW"),
                new ChangeUserAbroadPrice(client.Id, false),
                new BindSalesRepresentative(client.Id, piotr.Id));

            client = clients.FindByApiId(71);
            Assert.Equal(UserLevel.SUSPENDED, client.UserLevel);
            Assert.Equal(15, client.Discount);
            Assert.Equal("OPT-NEW", client.OptimaCode);
            Assert.False(client.AbroadPrice);
            Assert.Equal("Piotr", client.SalesRepresentative.Name);
            var shop = Shop.Current;
            user onService = shop.users.Single(u => u.data.id == 71).data;
            Assert.Equal((int)UserLevel.SUSPENDED, onService.level);
            Assert.Equal(15, onService.discount);
            // The Zeus id and the abroad price are kept on the service as user settings of the
            // types OptimaCode and AbroadPrice; the flag is kept as the string "false". Single
            // also proves that each type has exactly one setting for user 71.
            Assert.Equal("OPT-NEW", shop.userSettings.Single(s => s.userId == 71 && s.type == "OptimaCode").data.settings);
            Assert.Equal("false", shop.userSettings.Single(s => s.userId == 71 && s.type == "AbroadPrice").data.settings);
            Assert.Equal(62, shop.userSalesRepresentative[71]);
        }

        [Fact]
        public void GetUsersAsksFrom2000FirstThenFromTheDateItStored()
        {
            Shop.Reset();
            program.ForgetSyncPoint(UpdateSettingType.Users);
            var early = Shop.Current.users.Single(u => u.data.id == 72);
            // The Shop's getUsers returns the users whose modified date is at or after the date
            // asked for. A modified date of 2000-01-02 is therefore reached by a run that asks
            // from 2000, and not by one that asks from a sync point seven days back.
            early.modified = new DateTime(2000, 1, 2);
            // A run that fails on a user without a discount stores no sync point: the next run
            // asks from 2000 again.
            early.data.discount = null;
            program.RunOnQueue(new GetUsers());
            // The discount is restored so that the second run succeeds. The new email is what
            // shows that this run fetched user 72.
            early.data.discount = 0;
            early.data.email = "jan@one.example";

            program.RunOnQueue(new GetUsers());

            Assert.Equal("jan@one.example", clients.FindByApiId(72).Email);
            // next lies within the five minutes before now minus seven days, as the fixture
            // asserts.
            var next = program.SyncPointSevenDaysBack(UpdateSettingType.Users);

            // User 72 keeps its 2000-01-02 date, which is before next, so the third run must not
            // fetch this email. User 71 is set one hour after next, so its new email must arrive.
            early.data.email = "jan@two.example";
            var late = Shop.Current.users.Single(u => u.data.id == 71);
            late.modified = next.AddHours(1);
            late.data.email = "anna@two.example";
            program.RunOnQueue(new GetUsers());

            Assert.Equal("jan@one.example", clients.FindByApiId(72).Email);
            Assert.Equal("anna@two.example", clients.FindByApiId(71).Email);
        }

        [Fact]
        public void JobWhoseServiceCallThrowsReportsItAndChangesNothing()
        {
            Shop.Reset();
            program.RunOnQueue(new GetUsers());
            var client = clients.FindByApiId(72);
            // With user 72 gone from the Shop, the service's changeDiscount throws
            // InvalidOperationException with "Unknown user: 72". The job must report that text as
            // its Message and leave the local discount at its fetched 0.
            Shop.Current.users.RemoveAll(u => u.data.id == 72);

            var job = new ChangeUserDiscount(client.Id, 30);
            program.RunOnQueue(job);

            Assert.Equal("Unknown user: 72", job.Message);
            Assert.Equal(0, clients.FindByApiId(72).Discount);
        }

        [Fact]
        public void DeletingAClientKeepsTheSalesRepresentativeThatOtherClientsHave()
        {
            // The same representative instance is set on both clients. Removing the first client
            // must not take the representative away from the second. This test touches only the
            // database, so it does not reset the Shop.
            var representative = new SalesRepresentative { Email = "rafal@one.example", Name = "Rafał", LastName = "Lis", Phone = "600" };
            Client first = clients.save(new Client { Email = "a@one.example", Added = DateTime.Now, SalesRepresentative = representative });
            Client second = clients.save(new Client { Email = "b@one.example", Added = DateTime.Now, SalesRepresentative = representative });

            clients.remove(first);

            Assert.Null(clients.find(first.Id));
            Assert.Equal("Rafał", clients.find(second.Id).SalesRepresentative.Name);
        }
    }
}
