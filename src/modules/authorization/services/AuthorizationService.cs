/*
 * Two authorization contracts: one opens and reports whether the user is authorized, the other
 * checks a login and password.
 */
using System;
using System.Windows;

namespace torsaTo.modules.authorization.services
{
    public interface IAuthorization
    {
        void open();
        Boolean isAuthorized();
    }
    public interface IAuthorizationWorkItem
    {
        bool authorize(String login, String password);
    }
}
