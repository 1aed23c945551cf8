/*
 * Changes an order's status on the remote orders service and, when the service reports success,
 * copies the new status onto the local order and saves it. The order is looked up by its local id.
 * The remote call uses the order's ApiId and the status's Id. Message keeps the text from
 * beforeAction unless an exception is caught, in which case it holds that exception's message.
 */
using System;
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.orders.entity;
using torsaTo.modules.orders.repository;

namespace torsaTo.modules.dataSource.jobs
{
    class ChangeOrderStatus : IJob
    {
        private string _message;

        private OrderRepository orderRepository;
        private IOrdersService ordersService;

        private int orderId;
        private OrderStatus status;

        public ChangeOrderStatus(int orderId, OrderStatus status)
        {
            this.orderId = orderId;
            this.status = status;

            orderRepository = Container.GetService<OrderRepository>("OrderRepository");
            ordersService = Container.GetService<IOrdersService>("ordersService");
        }

        public void beforeAction()
        {
            _message = "Zmiana statusu zamówiena";
        }

        public void runAction()
        {
            try
            {
                Order order = orderRepository.find(orderId);
                if(order != null)
                {
                    // A null status makes status.Id throw here, and the message of that exception
                    // becomes Message.
                    if (ordersService.ChangeStatus(order.ApiId, status.Id)) {
                        order.OrderStatus = status;
                        orderRepository.save(order);
                    }
                }

            }
            catch (Exception e)
            {
                _message = e.Message;
            }

        }

        public void afterAction()
        {
           
        }

        public string Message
        {
            get
            {
                return _message;
            }

        }
    }
}
