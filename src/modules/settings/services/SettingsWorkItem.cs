/*
 * Serves the settings screens: it creates their SettingsPage and forwards each request to a
 * service taken from the container. Those requests cover payments and deliveries, discounts,
 * producers and the category tree kept in the cache. Delivery save and delete each return the
 * delivery list loaded again from the orders service, so callers get the current state after every
 * change.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.valrabex;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.settings.views;
using torsaTo.webservice.orders;
using torsaTo.webservice.products;
using torsaTo.webservice.settings;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.settings.services
{
    public class SettingsWorkItem : WorkItem, ISettingsWorkItem
    {
        private ICache cache;
        private IOrdersService ordersService;
        private ISettingService settingService;
        private ProducerService producerService;

        /// <summary>
        /// Resolves the four services by their container names once, when the work item is built.
        /// </summary>
        public SettingsWorkItem(SetContent method) : base(method)
        {
            ordersService = Container.GetService<IOrdersService>("ordersService");
            settingService = Container.GetService<ISettingService>("settingService");
            cache = Container.GetService<ICache>("cache");
            producerService = Container.GetService<ProducerService>("producerService");
        }

        /// <summary>
        /// The page is given this work item, and its pages call the methods below through it.
        /// </summary>
        protected override void initialize()
        {
            panel = new SettingsPage(this);
        }

        protected override void setParam(object param)
        {

        }

        protected override void onSetPanel()
        {

        }

        public List<tinyPayment> getPaymnets()
		{
			return ordersService.getPaymnets();
		}

		public List<deliveryDetails> getDeliveries()
		{
			return ordersService.getDeliveries();
		}

        /// <summary>
        /// Copies the delivery into a createDelivery request and sends only the payment ids; the
        /// delivery takes the id the service gave it, and the list reloaded from the service is
        /// returned.
        /// </summary>
        public List<deliveryDetails> saveDelivery(deliveryDetails delivery)
        {
            var request = new createDelivery();
            request.id = delivery.id;
            request.name = delivery.name;
            request.code = delivery.code;
            request.type = delivery.type;
            request.deliveryPrice = delivery.deliveryPrice;
            request.postPayDeliveryPrice = delivery.postPayDeliveryPrice;
            request.paymentIds = delivery.payments.ToList().Select(p => p.id).ToArray();
            delivery.id = ordersService.saveDelivery(request).id;

            return getDeliveries();
        }

        /// <summary>
        /// Deletes by id and returns the delivery list read again from the service.
        /// </summary>
        public List<deliveryDetails> deleteDelivery(deliveryDetails delivery)
        {
            ordersService.deleteDelivery(delivery.id);

            return getDeliveries();
        }

        /// <summary>
        /// Reads the tree stored in the cache under the key categoriesTree; nothing here loads it
        /// from a service.
        /// </summary>
        public IList<categoryResponse> getCategories()
        {
            return cache.get<List<categoryResponse>>("categoriesTree");
        }

        public List<producer> getProducers()
        {
            return producerService.getList();
        }

        public List<discount> getDiscounts(int page)
        {
            return settingService.getDiscounts(page);
        }

        public discount getDiscount(string code)
        {
            return settingService.getDiscount(code);
        }

        /// <summary>
        /// Sets shopId to 1 on the given object before sending it, overwriting any value the caller
        /// set.
        /// </summary>
        public discount createDiscount(discount dis)
        {
            dis.shopId = 1;
            return settingService.createDiscount(dis);
        }

        public bool removeDiscount(string code)
        {
            return settingService.deleteDiscount(code);
        }
    }
}
