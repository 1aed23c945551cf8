/*
 * Maps one row of the Orders table for NHibernate, with each property a required column and the
 * three references loaded by join together with the order. The id is assigned by the database on
 * insert. ApiId is the key that OrderRepository.FindByApiId uses to find an order.
 */
using System;
using System.Linq;
using NHibernate.Mapping.Attributes;
using torsaTo.modules.users.entity;

namespace torsaTo.modules.orders.entity
{
    [Class(Table = "Orders")]
    public class Order
    {
        /// <summary>
        /// Stays 0 until the first save gives the row a database id; the protected setter leaves
        /// setting it to NHibernate.
        /// </summary>
        private int _id = 0;
        [Id(Name = "Id"), Generator(1, Class = "native")]
        public virtual int Id
        {
            get { return _id; }
            protected set { this._id = value; }
        }

        [Property(NotNull = true)]
        public virtual long ApiId { get; set; }

        [Property(NotNull = true)]
        public virtual DateTime Added { get; set; }


        [Property(NotNull = true)]
        public virtual double Amount { get; set; }

        [Property(NotNull = true)] public virtual double DeliveryCost { get; set; }

        [Property(NotNull = true)]
        public virtual double Discount { get; set; }

        [Property(NotNull = true)]
        public virtual string Delivery { get; set; }

        [Property(NotNull = true)]
        public virtual string Payment { get; set; }

        /// <summary>
        /// Joined on load. Other orders share the status row, so saving an order saves it and
        /// deleting an order leaves it.
        /// </summary>
        [ManyToOne(Column = "OrderStatusId", Fetch = FetchMode.Join, Cascade = "save-update", NotNull = false)]
        public virtual OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// With Cascade ALL, saving, updating or deleting the order does the same to its address
        /// row, and to its company row below.
        /// </summary>
        [ManyToOne(Column = "DeliveryAddressId", Fetch = FetchMode.Join, Cascade = "ALL", NotNull = false)]
        public virtual Address DeliveryAddress { get; set; }

        [ManyToOne(Column = "CompanyId", Fetch = FetchMode.Join, Cascade = "ALL", NotNull = false)]
        public virtual Company Company { get; set; }
    }
}
