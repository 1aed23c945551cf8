/*
 * Runs GetOrders and ChangeOrderStatus on the program's queue against the in-memory Shop. It
 * checks the orders in the local database through OrderRepository and checks how GetOrders uses
 * its stored sync point. Orders 51 and 52 come from Shop.Reset; the last test touches only the
 * database.
 */
using System;
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.dataSource.model;
using torsaTo.modules.orders.entity;
using torsaTo.modules.orders.repository;
using torsaTo.webservice;
using torsaTo.webservice.orders;
using Xunit;

namespace torsaTo.Tests
{
    [Collection("program")]
    public class OrderTests
    {
        readonly ProgramFixture program;
        readonly OrderRepository orders = Container.GetService<OrderRepository>("OrderRepository");

        public OrderTests(ProgramFixture program)
        {
            this.program = program;
        }

        [Fact]
        public void GetOrdersStoresOrdersAndChangeOrderStatusChangesThemHereAndOnTheService()
        {
            Shop.Reset();
            program.RunOnQueue(new GetOrders());

            var order = orders.FindByApiId(51);
            Assert.Equal("Nowe", order.OrderStatus.Name);
            Assert.Equal("Warszawa", order.DeliveryAddress.City);
            Assert.Equal("Nowak Sp. z o.o.", order.Company.Name);
            Assert.Equal("Kurier", order.Delivery);

            // Wysłane is looked up among the local order statuses, which the fixture's seed.sql
            // fills.
            var sent = Container.GetService<OrderStatusRepository>("OrderStatusRepository").findByName("Wysłane");
            program.RunOnQueue(new ChangeOrderStatus(order.Id, sent));

            Assert.Equal("Wysłane", orders.FindByApiId(51).OrderStatus.Name);
            // On the service the order keeps its status by id; 4 is the id this setup expects for
            // Wysłane.
            Assert.Equal(4, Shop.Current.orders.Single(o => o.data.id == 51).data.status.id);
        }

        [Fact]
        public void GetOrdersAsksFrom2000FirstThenFromTheDateItStored()
        {
            Shop.Reset();
            program.ForgetSyncPoint(UpdateSettingType.Order);
            // A run whose fetch fails stores no sync point: the next run asks from 2000 again.
            Shop.Current.orders.Add(null);
            program.RunOnQueue(new GetOrders());
            // The null is taken out right after the failing run, so only that run fails. The next
            // run must still ask from 2000, since no sync point was stored.
            Shop.Current.orders.Remove(null);
            var early = Shop.Current.orders.Single(o => o.data.id == 52);
            // Only a run that asks from 2000 reaches a modified date of 2000-01-02; a run from the
            // stored sync point does not.
            early.modified = new DateTime(2000, 1, 2);
            early.data.amount = 111;

            program.RunOnQueue(new GetOrders());

            Assert.Equal(111, orders.FindByApiId(52).Amount);
            var next = program.SyncPointSevenDaysBack(UpdateSettingType.Order);

            // Changed before the stored date: not asked for again; changed after it: stored.
            early.data.amount = 222;
            // Order 53 is modified one hour after the stored sync point, so the third run fetches
            // it. Its status, id 9 named Nieznany, must end up as a null OrderStatus, while the
            // order itself is still stored with its amount of 50.
            Shop.Current.orders.Add(new Changed<tinyOrder> { modified = next.AddHours(1), data = new tinyOrder
            {
                id = 53, added = DateTime.Now, amount = 50, status = new status { id = 9, name = "Nieznany" }
            } });
            program.RunOnQueue(new GetOrders());

            Assert.Equal(111, orders.FindByApiId(52).Amount);
            var unknownStatus = orders.FindByApiId(53);
            Assert.Equal(50, unknownStatus.Amount);
            Assert.Null(unknownStatus.OrderStatus);
        }

        [Fact]
        public void ChangeOrderStatusLeavesTheOrderAloneWhenTheServiceRefuses()
        {
            Shop.Reset();
            program.RunOnQueue(new GetOrders());
            var order = orders.FindByApiId(52);
            // With order 52 gone from the Shop, the service refuses the change. The local status
            // must stay W realizacji, the status fetched by GetOrders.
            Shop.Current.orders.RemoveAll(o => o.data.id == 52);

            var sent = Container.GetService<OrderStatusRepository>("OrderStatusRepository").findByName("Wysłane");
            program.RunOnQueue(new ChangeOrderStatus(order.Id, sent));

            Assert.Equal("W realizacji", orders.FindByApiId(52).OrderStatus.Name);
        }

        [Fact]
        public void DeletingAnOrderKeepsTheStatusThatOtherOrdersHave()
        {
            var statuses = Container.GetService<OrderStatusRepository>("OrderStatusRepository");
            // Both orders point at the same status found by name. Removing the first order must
            // leave that status readable through the second.
            Order first = orders.save(new Order { Added = DateTime.Now, Delivery = "", Payment = "", OrderStatus = statuses.findByName("Nowe") });
            Order second = orders.save(new Order { Added = DateTime.Now, Delivery = "", Payment = "", OrderStatus = statuses.findByName("Nowe") });

            orders.remove(first);

            Assert.Null(orders.find(first.Id));
            Assert.Equal("Nowe", orders.find(second.Id).OrderStatus.Name);
        }
    }
}
