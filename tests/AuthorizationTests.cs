using torsaTo.common;
using torsaTo.modules.authorization.entity;
using torsaTo.modules.authorization.repository;
using torsaTo.modules.authorization.services;
using Xunit;

namespace torsaTo.Tests
{
    [Collection("program")]
    public class AuthorizationTests
    {
        [Fact]
        public void AuthorizeAcceptsOnlyAStoredLoginAndPassword()
        {
            string login = "anna" + System.Guid.NewGuid().ToString("N");
            Container.GetService<UserRepository>("UserRepository").save(new User { Login = login, Password = "tajne" });
            var workItem = Container.GetService<IAuthorizationWorkItem>("authorizationWorkItem");

            Assert.True(workItem.authorize(login, "tajne"));
            Assert.False(workItem.authorize(login, "inne"));
            Assert.False(workItem.authorize("jan", "tajne"));
        }
    }
}
