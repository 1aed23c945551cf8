/*
 * Reads orders with NHibernate criteria queries. Each query opens its own session from the shared
 * factory and closes it before returning, so the returned entities are no longer attached to a
 * session.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate.Criterion;
using torsaTo.common.hibernate;
using torsaTo.modules.orders.entity;
using Order = torsaTo.modules.orders.entity.Order;

namespace torsaTo.modules.orders.repository
{
    public class OrderRepository : Repository<Order, int>
    {
        public Order FindByApiId(long id)
        {
            using (var session = SessionService.SessionFactory.OpenSession())
            {
                var criteria = session.CreateCriteria("Order");
                criteria.Add(Restrictions.Eq("ApiId", id));
                // UniqueResult gives null when no order has this ApiId and throws if more than one
                // does.
                return criteria.UniqueResult<Order>();
            }
        }

        public List<Order> FindAllOrderByAdded()
        {
            using (var session = SessionService.SessionFactory.OpenSession())
            {
                var criteria = session.CreateCriteria("Order");
                criteria.AddOrder(NHibernate.Criterion.Order.Desc("Added"));
                // Newest first; ToList copies the results while the session is still open.
                return criteria.List<Order>().ToList();
            }
        }
    }
}
