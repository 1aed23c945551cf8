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
            Container.GetService<UserRepository>("UserRepository").save(new User { Login = "anna", Password = "tajne" });
            var workItem = Container.GetService<IAuthorizationWorkItem>("authorizationWorkItem");

            Assert.True(workItem.authorize("anna", "tajne"));
            Assert.False(workItem.authorize("anna", "inne"));
            Assert.False(workItem.authorize("jan", "tajne"));
        }
    }
}
