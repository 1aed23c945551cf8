// Stand-in for the orders part of the shop's SOAP web service and its generated client: the data
// classes with the members torsaTo uses, and ordersPortClient, whose operations work on the
// in-memory Shop.
using System;
using System.Linq;

namespace torsaTo.webservice.orders
{
    public class ticket { public string session { get; set; } }

    public class status
    {
        public long id { get; set; }
        public string name { get; set; }
    }

    public class address
    {
        public string name { get; set; }
        public string surname { get; set; }
        public string street { get; set; }
        public string flat { get; set; }
        public string postcode { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string phone { get; set; }
    }

    public class company
    {
        public string name { get; set; }
        public string nip { get; set; }
        public address address { get; set; }
    }

    public class tinyPayment
    {
        public long id { get; set; }
        public string name { get; set; }
    }

    public class payment { public long id { get; set; } }

    public class tinyDelivery { public string name { get; set; } }

    public class tinyOrder
    {
        public long id { get; set; }
        public DateTime added { get; set; }
        public double amount { get; set; }
        public double deliveryCost { get; set; }
        public double discount { get; set; }
        public status status { get; set; }
        public tinyDelivery delivery { get; set; }
        public tinyPayment payment { get; set; }
        public address deliveryAddress { get; set; }
        public company company { get; set; }
    }

    public class deliveryCost
    {
        public double threshold { get; set; }
        public double price { get; set; }
    }

    public class deliveryDetails
    {
        public long id { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string type { get; set; }
        public deliveryCost[] deliveryPrice { get; set; }
        public deliveryCost[] postPayDeliveryPrice { get; set; }
        public payment[] payments { get; set; }
    }

    public class createDelivery
    {
        public long id { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string type { get; set; }
        public deliveryCost[] deliveryPrice { get; set; }
        public deliveryCost[] postPayDeliveryPrice { get; set; }
        public long[] paymentIds { get; set; }
    }

    public class getOrdersRequest { public ticket ticket { get; set; } public DateTime from { get; set; } }
    public class changeStatusOrderRequest { public ticket ticket { get; set; } public long orderId { get; set; } public long newStatusId { get; set; } }
    public class changeStatusOrderResponse { public bool successful { get; set; } }
    public class getPaymentsRequest { public ticket ticket { get; set; } }
    public class getDeliveriesRequest { public ticket ticket { get; set; } }
    public class getDeliveryRequest { public ticket ticket { get; set; } public long id { get; set; } }
    public class getDeliveryResponse { public deliveryDetails delivery { get; set; } }
    public class saveDeliveryRequest { public ticket ticket { get; set; } public createDelivery delivery { get; set; } }
    public class saveDeliveryResponse { public deliveryDetails delivery { get; set; } }
    public class deleteDeliveryRequest { public ticket ticket { get; set; } public long id { get; set; } }
    public class deleteDeliveryResponse { public bool result { get; set; } }

    public class ordersPortClient
    {
        /// <summary>The orders changed since from.</summary>
        public tinyOrder[] getOrders(getOrdersRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                Shop.Copy(shop.orders.Where(o => o.modified >= request.from).Select(o => o.data).ToArray()));
        }

        public changeStatusOrderResponse changeStatusOrder(changeStatusOrderRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                var order = shop.orders.Find(o => o.data.id == request.orderId);
                var newStatus = shop.statuses.Find(s => s.id == request.newStatusId);
                if (order == null || newStatus == null) return new changeStatusOrderResponse { successful = false };
                order.data.status = Shop.Copy(newStatus);
                order.modified = DateTime.Now;
                return new changeStatusOrderResponse { successful = true };
            });
        }

        public tinyPayment[] getPayments(getPaymentsRequest request)
        {
            return Shop.Run(request.ticket.session, shop => Shop.Copy(shop.payments).ToArray());
        }

        public deliveryDetails[] getDeliveries(getDeliveriesRequest request)
        {
            return Shop.Run(request.ticket.session, shop => Shop.Copy(shop.deliveries).ToArray());
        }

        public getDeliveryResponse getDelivery(getDeliveryRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                new getDeliveryResponse { delivery = Shop.Copy(shop.deliveries.Find(d => d.id == request.id)) });
        }

        /// <summary>Id 0 creates a delivery; the payments are taken by id.</summary>
        public saveDeliveryResponse saveDelivery(saveDeliveryRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
            {
                createDelivery sent = request.delivery;
                deliveryDetails stored = shop.deliveries.Find(d => d.id == sent.id && sent.id != 0);
                if (stored == null)
                {
                    stored = new deliveryDetails { id = shop.NextId() };
                    shop.deliveries.Add(stored);
                }
                stored.name = sent.name;
                stored.code = sent.code;
                stored.type = sent.type;
                stored.deliveryPrice = Shop.Copy(sent.deliveryPrice);
                stored.postPayDeliveryPrice = Shop.Copy(sent.postPayDeliveryPrice);
                stored.payments = (sent.paymentIds ?? new long[0]).Where(id => shop.payments.Exists(p => p.id == id))
                    .Select(id => new payment { id = id }).ToArray();
                return new saveDeliveryResponse { delivery = Shop.Copy(stored) };
            });
        }

        public deleteDeliveryResponse deleteDelivery(deleteDeliveryRequest request)
        {
            return Shop.Run(request.ticket.session, shop =>
                new deleteDeliveryResponse { result = shop.deliveries.RemoveAll(d => d.id == request.id) > 0 });
        }
    }
}
