/*
 * Backs the order panel. It takes its repositories and the job queue from the service container
 * when constructed, and builds an OrderPanel as its view. Each time the panel is shown, it loads
 * every status and every order, newest first, into the panel. A status change picked on the panel
 * is not written to the database here; it is queued as a ChangeOrderStatus job that carries the
 * order id and the new status.
 */
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.orders.entity;
using torsaTo.modules.orders.repository;
using torsaTo.modules.orders.views;

namespace torsaTo.modules.orders.services
{
    public class OrderPanelWorkItem : WorkItem, IOrderPanelWorkItem
    {
        private OrderRepository orderRepository;
        private OrderStatusRepository orderStatusRepository;
        private IQueue queue;

        public OrderPanelWorkItem(SetContent method)
            : base(method)
        {
            this.orderRepository = Container.GetService<OrderRepository>("OrderRepository");
            this.orderStatusRepository = Container.GetService<OrderStatusRepository>("OrderStatusRepository");
            this.queue = Container.GetService<IQueue>("queue");
        }

        private IOrderPanel OrderPanel
        {
            // Casts the base panel field, which holds an OrderPanel only after initialize has run.
            get { return (IOrderPanel) this.panel; }
        }

        protected override void initialize()
        {
            this.panel = new OrderPanel(this);
        }

        protected override void setParam(object param)
        {
        }

        protected override void onSetPanel()
        {
            this.OrderPanel.OrderStatuses = orderStatusRepository.findAll().ToList();
            this.OrderPanel.fillOrders(this.orderRepository.FindAllOrderByAdded());
        }

        public void ChangeStatus(int orderId, OrderStatus status)
        {
            queue.Enqueue(new ChangeOrderStatus(orderId, status));
        }
    }
}
