/*
 * Exercises the order and settings services on a freshly reset shop. A delivery with normal and
 * cash-on-delivery prices and one payment is saved, found in the list, then deleted. A coupon
 * created without a code gets a generated one, is looked up, paged together with extra coupons,
 * and deleted.
 */
using System;
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice;
using torsaTo.webservice.orders;
using torsaTo.webservice.settings;
using Xunit;

namespace torsaTo.Tests
{
    [Collection("program")]
    public class SettingsTests
    {
        /// <summary>
        /// The fixture is taken only so the collection's program is set up before these tests; it
        /// is not kept.
        /// </summary>
        public SettingsTests(ProgramFixture program) { }

        [Fact]
        public void DeliveryWithCostsAndAPaymentIsSavedListedAndDeleted()
        {
            Shop.Reset();
            var orders = Container.GetService<IOrdersService>("ordersService");
            // The payment id is looked up by name because it comes from shop data.
            long przelew = orders.getPaymnets().Single(p => p.name == "Przelew").id;

            // The delivery is sent with id 0, and the test then uses the id returned in saved.
            deliveryDetails saved = orders.saveDelivery(new createDelivery { id = 0, name = "Poczta", code = "POC", type = "kurier",
                deliveryPrice = new[] { new deliveryCost { threshold = 0, price = 12 } },
                postPayDeliveryPrice = new[] { new deliveryCost { threshold = 0, price = 16 } },
                paymentIds = new[] { przelew } });

            var listed = orders.getDeliveries().Single(d => d.id == saved.id);
            Assert.Equal("Poczta", listed.name);
            Assert.Equal(12, listed.deliveryPrice.Single().price);
            Assert.Equal(16, listed.postPayDeliveryPrice.Single().price);
            Assert.Equal(przelew, listed.payments.Single().id);
            Assert.True(orders.deleteDelivery(saved.id));
            Assert.DoesNotContain(orders.getDeliveries(), d => d.id == saved.id);
        }

        [Fact]
        public void CouponWithoutCodeGetsOneThatIsFoundPagedAndDeleted()
        {
            Shop.Reset();
            var settings = Container.GetService<ISettingService>("settingService");

            discount created = settings.createDiscount(new discount { name = "Jesień", percent = 15, shopId = 1,
                discountRequirementList = new[] { new discountRequirement { type = "PRODUCER", code = "11" } } });

            // No code was given, so the 12 characters here were generated on creation.
            Assert.Equal(12, created.code.Length);
            Assert.Equal("Jesień", settings.getDiscount(created.code).name);
            Assert.ThrowsAny<Exception>(() => settings.getDiscount("BRAKKUPONU12"));
            // One existing coupon plus the created one plus these 25 makes 27. With a page size of
            // 20, for example, page 1 holds 20 and page 2 holds 7.
            Shop.Current.discounts.AddRange(Enumerable.Range(0, 25).Select(i => new discount { name = "d" + i, code = "KOD" + i }));
            Assert.Equal(settingsPortClient.DiscountsPage, settings.getDiscounts(1).Count);
            Assert.Equal(27 - settingsPortClient.DiscountsPage, settings.getDiscounts(2).Count);
            Assert.True(settings.deleteDiscount(created.code));
            // Once deleted, the generated code can no longer be found.
            Assert.ThrowsAny<Exception>(() => settings.getDiscount(created.code));
        }
    }
}
