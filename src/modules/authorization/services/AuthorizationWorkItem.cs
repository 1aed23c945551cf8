/*
 * Reports whether a stored user matches the login and password, fetching UserRepository from
 * Container on each call; an unknown login or wrong password gives false.
 */
using torsaTo.common;
using torsaTo.modules.authorization.repository;
using torsaTo.modules.authorization.entity;

namespace torsaTo.modules.authorization.services
{
    public class AuthorizationWorkItem : IAuthorizationWorkItem
	{
        public bool authorize(string login, string password) {
			UserRepository repository = Container.GetService<UserRepository>("UserRepository");
			User user = repository.FindByLoginAndPassword(login, password);
			return user != null;
		}
	}
}
