/*
 * A settings work item contract for payments, deliveries, discounts, producers and categories, as
 * used by a settings screen.
 */
using torsaTo.webservice.orders;
using torsaTo.webservice.products;
using torsaTo.webservice.settings;
using System;
using System.Collections.Generic;

namespace torsaTo.modules.settings.services
{
    public interface ISettingsWorkItem
    {
        List<tinyPayment> getPaymnets();
        List<deliveryDetails> getDeliveries();

        /// <summary>
        /// Saving or deleting a delivery returns a list of deliveries rather than the single item.
        /// </summary>
        List<deliveryDetails> saveDelivery(deliveryDetails delivery);
        List<deliveryDetails> deleteDelivery(deliveryDetails delivery);

        List<discount> getDiscounts(int page);
        discount getDiscount(String code);
        discount createDiscount(discount dis);
        /// <summary>
        /// Discounts are fetched and removed by their code, and removal reports success as a
        /// boolean.
        /// </summary>
        Boolean removeDiscount(String code);

        List<producer> getProducers();
        IList<categoryResponse> getCategories();
    }
}
