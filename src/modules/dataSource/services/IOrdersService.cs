/*
 * An orders contract: tiny orders for a date and status changes by numeric ids. Payments are only
 * listed, while deliveries are listed, saved from a create request, or deleted by id.
 */
using torsaTo.webservice.orders;
using System;
using System.Collections.Generic;

namespace torsaTo.modules.dataSource.services
{
    public interface IOrdersService
    {
        List<tinyOrder> GetOrders(DateTime date);
        bool ChangeStatus(long id, long status);

        List<tinyPayment> getPaymnets();
        List<deliveryDetails> getDeliveries();
        deliveryDetails saveDelivery(createDelivery delivery);
        bool deleteDelivery(long id);
    }
}
