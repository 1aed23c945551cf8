using NHibernate.Criterion;
using torsaTo.common.hibernate;
using torsaTo.modules.authorization.entity;

namespace torsaTo.modules.authorization.repository
{
    public class UserRepository : Repository<User, int>
    {
        public User FindByLoginAndPassword(string login, string password)
        {
            using (var session = SessionService.SessionFactory.OpenSession())
            {
                var criteria = session.CreateCriteria("User");
                criteria.Add(Restrictions.Eq("Login", login));
                criteria.Add(Restrictions.Eq("Password", password));
                return criteria.UniqueResult<User>();
            }
        }

    }

}
