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
                // Password holds the password's bcrypt hash, which the entered password is checked
                // against; a value that is no such hash matches no password.
                User user = criteria.UniqueResult<User>();
                try
                {
                    return user != null && BCrypt.Net.BCrypt.Verify(password, user.Password) ? user : null;
                }
                catch (BCrypt.Net.SaltParseException)
                {
                    return null;
                }
            }
        }

    }

}
