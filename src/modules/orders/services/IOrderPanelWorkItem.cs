using torsaTo.modules.orders.entity;
using torsaTo.modules.orders.model;

namespace torsaTo.modules.orders.services
{
    public interface IOrderPanelWorkItem
    {
        /// <summary>
        /// Order ids are int here but long in IOrdersService.
        /// </summary>
        void ChangeStatus(int orderId, OrderStatus status);
    }
}
