/*
 * Maps the OrderStatuses table as a database-generated id and a required name, which
 * OrderStatusRepository.findByName matches on and the order panel offers as choices.
 */
using NHibernate.Mapping.Attributes;

namespace torsaTo.modules.orders.entity
{
    [Class(Table = "OrderStatuses")]
    public class OrderStatus
    {
        private int _id = 0;
        [Id(Name = "Id"), Generator(1, Class = "native")]
        public virtual int Id
        {
            get { return _id; }
            protected set { this._id = value; }
        }

        [Property(NotNull = true)]
        public virtual string Name { get; set; }
    }
}
