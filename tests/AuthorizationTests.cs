/*
 * Checks the authorization work item against a login row written straight into PostgreSQL, and
 * checks the user repository's save and find with one group attached. Both tests make their logins
 * unique with a new Guid, so they can run again on the same database.
 */
using System.Collections.Generic;
using Npgsql;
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
            // The "N" format writes the Guid as 32 hex digits without hyphens, so each run gets a
            // login that no earlier run stored.
            string login = "anna" + System.Guid.NewGuid().ToString("N");
            // The first login as the README adds it: the password's bcrypt hash.
            using (var connection = new NpgsqlConnection(Settings.CONNECTIONDB))
            {
                connection.Open();
                // crypt with gen_salt('bf') comes from pgcrypto and stores a salted bcrypt hash.
                // authorize must therefore check the password against that hash, not against plain
                // text.
                var insert = new NpgsqlCommand("INSERT INTO Users (Login, Password) VALUES (@login, crypt(@password, gen_salt('bf')))", connection);
                insert.Parameters.AddWithValue("login", login);
                insert.Parameters.AddWithValue("password", "tajne");
                insert.ExecuteNonQuery();
            }
            var workItem = Container.GetService<IAuthorizationWorkItem>("authorizationWorkItem");

            Assert.True(workItem.authorize(login, "tajne"));
            Assert.False(workItem.authorize(login, "inne"));
            Assert.False(workItem.authorize("jan", "tajne"));
        }

        [Fact]
        public void UserFoundByIdKeepsItsGroupsReadable()
        {
            var users = Container.GetService<UserRepository>("UserRepository");
            var user = users.save(new User { Login = "ola" + System.Guid.NewGuid().ToString("N"), Password = "-",
                Groups = new List<UserGroup> { new UserGroup { Name = "sklep" } } });

            // Assert.Single fails unless exactly one group came back, and it returns that group.
            // Reading its Name must work on the user that find has already returned.
            Assert.Equal("sklep", Assert.Single(users.find(user.Id).Groups).Name);
        }
    }
}
