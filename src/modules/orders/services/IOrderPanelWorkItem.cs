/*
 * A work item contract that changes one order's status, given an int order id.
 */
using torsaTo.modules.orders.entity;

namespace torsaTo.modules.orders.services
{
    public interface IOrderPanelWorkItem
    {
        void ChangeStatus(int orderId, OrderStatus status);
    }
}
