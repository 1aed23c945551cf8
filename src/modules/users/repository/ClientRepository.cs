using NHibernate.Criterion;
using torsaTo.common.hibernate;
using torsaTo.modules.users.entity;

namespace torsaTo.modules.users.repository
{
    public class ClientRepository : Repository<Client, int>
    {
        /// <summary>
        /// UniqueResult throws if more than one client shares the ApiId, and returns null if none
        /// does.
        /// </summary>
        public Client FindByApiId(long id)
        {
            using (var session = SessionService.SessionFactory.OpenSession())
            {
                var criteria = session.CreateCriteria("Client");
                criteria.Add(Restrictions.Eq("ApiId", id));
                return criteria.UniqueResult<Client>();
            }
        }
    }
}
