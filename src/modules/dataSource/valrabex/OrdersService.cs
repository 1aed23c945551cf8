/*
 * Adapts IOrdersService to the orders web service client. Each public method hands a private api
 * method and its argument to IApiService.callMethod. Each private method builds the request,
 * attaches a ticket whose session comes from apiService.getTicket() and calls ordersPortClient.
 * Array results from the client are converted to lists. The client is created once per service
 * instance and reused by every call.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.orders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.dataSource.valrabex
{
    public class OrdersService : IOrdersService
    {
        private IApiService apiService;
        private ordersPortClient client;

        public OrdersService()
        {
            apiService = Container.GetService<IApiService>("apiService");
            client = new ordersPortClient();
        }

        /// <summary>
        /// date goes into the request's from field, and the GetOrders job passes its stored sync
        /// point here.
        /// </summary>
        public List<tinyOrder> GetOrders(DateTime date)
        {
            return apiService.callMethod(getOrdersFromApi, date);
        }

        /// <summary>
        /// id is the remote order id and status is the remote status id. The result is the
        /// response's successful flag, which decides whether ChangeOrderStatus saves the status
        /// locally.
        /// </summary>
        public bool ChangeStatus(long id, long status)
        {
            changeStatusOrderRequest request = new changeStatusOrderRequest();
            request.orderId = id;
            request.newStatusId = status;

            return apiService.callMethod(changeStatusApi,request).successful;
        }

        public List<tinyPayment> getPaymnets()
        {
            return apiService.callMethod(getPaymnetsApi);
        }

        public List<deliveryDetails> getDeliveries()
        {
            return apiService.callMethod(getDeliveriesApi);
        }

        public deliveryDetails saveDelivery(createDelivery delivery)
        {
            return apiService.callMethod(saveDeliveryApi, delivery);
        }
        public bool deleteDelivery(long id)
        {
            return apiService.callMethod(deleteDeliveryApi, id);
        }


        #region api methods

        /// <summary>
        /// Each private api method creates a new ticket and reads the session at call time, so a
        /// call made through callMethod uses whatever session getTicket returns at that moment.
        /// </summary>
        private List<tinyOrder> getOrdersFromApi(DateTime date)
        {
            getOrdersRequest request = new getOrdersRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            request.from = date;

            return client.getOrders(request).ToList();
        }

        /// <summary>
        /// The ticket is set on the request built by ChangeStatus, so the caller's request object
        /// is changed as well.
        /// </summary>
        private changeStatusOrderResponse changeStatusApi(changeStatusOrderRequest request)
        {
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.changeStatusOrder(request);
        }

        private List<tinyPayment> getPaymnetsApi()
        {
            getPaymentsRequest request = new getPaymentsRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.getPayments(request).ToList();
        }

        private List<deliveryDetails> getDeliveriesApi()
        {
            getDeliveriesRequest request = new getDeliveriesRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.getDeliveries(request).ToList();

        }

        private deliveryDetails getDeliveryApi(long id)
        {
            getDeliveryRequest request = new getDeliveryRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            request.id = id;

            return client.getDelivery(request).delivery;
        }

        /// <summary>
        /// Returns the delivery from the response, and saveDelivery gives that object back to its
        /// caller.
        /// </summary>
        private deliveryDetails saveDeliveryApi(createDelivery delivery)
        {
            saveDeliveryRequest request = new saveDeliveryRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            request.delivery = delivery;

            return client.saveDelivery(request).delivery;
        }

        private bool deleteDeliveryApi(long id)
        {
            deleteDeliveryRequest request = new deleteDeliveryRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            request.id = id;


            return client.deleteDelivery(request).result;
        }

        #endregion
    }
}
