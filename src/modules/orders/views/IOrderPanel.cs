/*
 * An order panel contract: fill the panel with orders, and hold the list of statuses it offers.
 */
using torsaTo.modules.orders.entity;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace torsaTo.modules.orders.views
{
    public interface IOrderPanel
    {
        void fillOrders(IList<Order> orders);
        List<OrderStatus> OrderStatuses { get; set; }
    }
}
