using NHibernate.Criterion;
using torsaTo.common.hibernate;
using torsaTo.modules.users.entity;

namespace torsaTo.modules.users.repository
{
    public class SalesRepresentativeRepository : Repository<SalesRepresentative, int>
    {
        /// <summary>
        /// UniqueResult throws if more than one representative shares the ApiId, and returns null
        /// if none does.
        /// </summary>
        public SalesRepresentative FindByApiId(long id)
        {
            using (var session = SessionService.SessionFactory.OpenSession())
            {
                var criteria = session.CreateCriteria("SalesRepresentative");
                criteria.Add(Restrictions.Eq("ApiId", id));
                return criteria.UniqueResult<SalesRepresentative>();
            }
        }
    }
}
