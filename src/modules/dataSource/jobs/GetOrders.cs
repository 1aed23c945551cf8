/*
 * Pulls orders from the remote orders service, starting at the stored sync point, and upserts each
 * one into the local database together with its status, delivery address and company. runAction
 * asks getLastTime for the start date, which also prepares the next sync point in nextSyncPoint.
 * It then passes every returned tinyOrder to updateOrder and finally saves the prepared point.
 * Orders are matched by ApiId, so an order fetched again in a later run updates its existing row
 * instead of adding a new one. Null remote text fields are stored as empty strings.
 */
using System;
using torsaTo.common;
using torsaTo.modules.dataSource.entity;
using torsaTo.modules.dataSource.model;
using torsaTo.modules.dataSource.repository;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.orders;
using torsaTo.modules.orders.entity;
using torsaTo.modules.orders.repository;
using torsaTo.modules.orders.model;
using torsaTo.webservice.orders;
using torsaTo.modules.users.entity;

namespace torsaTo.modules.dataSource.jobs
{
    public class GetOrders : IJob
    {
        private string _message;

        private UpdateSettingRepository updateSettingRepository;
        private OrderRepository orderRepository;
        private OrderStatusRepository orderStatusRepository;
        private IOrdersService orderService;
        /// <summary>
        /// This field carries the setting from getLastTime to the save in runAction. getLastTime
        /// must run first in each run so that the field holds the setting for the current run.
        /// </summary>
        private UpdateSetting nextSyncPoint;

        public GetOrders()
        {
            updateSettingRepository = Container.GetService<UpdateSettingRepository>("UpdateSettingRepository");
            orderRepository = Container.GetService<OrderRepository>("OrderRepository");
            orderStatusRepository = Container.GetService<OrderStatusRepository>("OrderStatusRepository");
            orderService = Container.GetService<IOrdersService>("ordersService");
        }

        public void beforeAction()
        {
            _message = "Aktualizacja zamówień";
        }

        public void runAction()
        {
            try
            {
                // The next sync point is saved only after every order is saved. If the fetch or
                // a save throws, the next run asks again from the old point.
                DateTime lastActualizationTime = getLastTime();
                // Orders after the one that throws are not processed in this run.
                orderService.GetOrders(lastActualizationTime).ForEach(
                    o => updateOrder(o));
                updateSettingRepository.save(nextSyncPoint);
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


        #region private methods

        /// <summary>
        /// Returns the stored sync point and moves it to seven days before now, for runAction to
        /// save. Each run therefore asks again for the last week. For example, a run on the 20th
        /// stores the 13th. The first run, with no saved setting, fetches from 2000-01-01.
        /// </summary>
        private DateTime getLastTime()
        {
            DateTime returnDate = DateTime.Parse("2000-01-01");
            UpdateSetting setting = updateSettingRepository.FindByUpdateSettingType(UpdateSettingType.Order);
            if(setting == null)
            {
                setting = new UpdateSetting();
                setting.UpdateSettingType = UpdateSettingType.Order;
            }
            else
            {
                returnDate = setting.LastDate;
            }

            setting.LastDate = DateTime.Now.AddDays(-7);
            nextSyncPoint = setting;

            return returnDate;
        }

        /// <summary>
        /// Finds the local order with the same ApiId, or creates one, and overwrites its totals,
        /// status, delivery and payment names, delivery address and company from the remote order
        /// before saving it.
        /// </summary>
        private void updateOrder(tinyOrder order)
        {
            Order entity = orderRepository.FindByApiId(order.id);
            if (entity == null)
            {
                entity = new Order();
                entity.ApiId = order.id;
            }

            entity.Added = order.added;
            entity.Amount = order.amount;
            entity.DeliveryCost = order.deliveryCost;
            entity.Discount = order.discount;

            // With no remote status, an existing order keeps its stored status and a new order
            // gets none.
            if (order.status != null)
            {
                entity.OrderStatus = orderStatusRepository.findByName(order.status.name);
            }

            // Only the names of delivery and payment are kept, and a missing one becomes an empty
            // string.
            entity.Delivery = order.delivery != null?order.delivery.name:"";
            entity.Payment = order.payment != null ? order.payment.name : "";

            // fillAddress and fillCompany write into existing objects. For that reason, both
            // objects are created first when the order has none, and existing ones are updated in
            // place.
            if (entity.DeliveryAddress == null) entity.DeliveryAddress = new users.entity.Address();
            if (entity.Company == null) entity.Company =  new users.entity.Company();

            fillAddress(order.deliveryAddress, entity.DeliveryAddress);
            fillCompany(order.company, entity.Company);


            orderRepository.save(entity);
        }

        private orders.model.OrderStatus getStatus(string status)
        {
            return orders.model.OrderStatus.New;
        }

        /// <summary>
        /// Copies a remote company onto the entity and treats a null company as one whose fields
        /// are all empty. Only name, nip and address are read from the remote company, so KRS,
        /// REGON and DocumentUrl are set to empty strings on every call.
        /// </summary>
        private void fillCompany(company company, Company entity)
        {
            if(company == null)
            {
                company = new company();
            }

            entity.Name = company.name == null?"":company.name;
            entity.NIP = company.nip == null ? "" : company.nip;
            entity.KRS = "";
            entity.REGON = "";
            entity.DocumentUrl = "";

            if (entity.Address == null)
            {
                entity.Address = new users.entity.Address();
            }

            fillAddress(company.address, entity.Address);
        }

        /// <summary>
        /// Copies the eight address fields, mapping surname to LastName, postcode to Zip and
        /// country to CountryIso. Each null field becomes an empty string, and a null address
        /// empties every field.
        /// </summary>
        private void fillAddress(address addressApi, users.entity.Address entity)
        {
            if(addressApi == null)
            {
                addressApi = new address();
            }

            entity.Name = addressApi.name == null? "" : addressApi.name;
            entity.LastName = addressApi.surname == null? "" : addressApi.surname;
            entity.Street = addressApi.street == null ? "" : addressApi.street;
            entity.Flat = addressApi.flat == null ? "" : addressApi.flat;
            entity.Zip = addressApi.postcode == null ? "" : addressApi.postcode;
            entity.City = addressApi.city == null ? "" : addressApi.city;
            entity.CountryIso = addressApi.country == null ? "" : addressApi.country;
            entity.Phone = addressApi.phone == null ? "" : addressApi.phone;
        }

        #endregion
    }
}
