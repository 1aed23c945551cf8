/*
 * Looks up a status by name in a session opened and closed for each call. It returns null when no
 * status has that name and throws if several do.
 */
using NHibernate.Criterion;
using torsaTo.common.hibernate;
using torsaTo.modules.orders.entity;

namespace torsaTo.modules.orders.repository
{
    public class OrderStatusRepository : Repository<OrderStatus, int>
    {
        public OrderStatus findByName(string status)
        {
            using (var session = SessionService.SessionFactory.OpenSession())
            {
                var criteria = session.CreateCriteria("OrderStatus");
                criteria.Add(Restrictions.Eq("Name", status));
                return criteria.UniqueResult<OrderStatus>();
            }
        }
    }
}
