/*
 * Changes a client's user level on the remote user service and stores in the local client the
 * level that the service sends back. The UserLevel value is cast to int for the request, and the
 * returned level is cast back to UserLevel. As a result, the local value follows the service's
 * answer rather than the requested level. Errors end up in Message instead of propagating.
 */
using torsaTo.common;
using System;
using torsaTo.modules.users.entity;
using torsaTo.modules.users.repository;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.users.model;

namespace torsaTo.modules.dataSource.jobs
{
    public class ChangeStatus : IJob
    {
        private string _message;

        private ClientRepository clientRepository;
        private IUserService userService;

        private int clientId;
        private UserLevel status;

        public ChangeStatus(int clientId, UserLevel status)
        {
            this.clientId = clientId;
            this.status = status;

            clientRepository = Container.GetService<ClientRepository>("ClientRepository");
            userService = Container.GetService<IUserService>("userService");
        }

        public void beforeAction()
        {
            _message = "Zmiana statusu użytkownika";
        }

        public void runAction()
        {
            try
            {
                Client client = clientRepository.find(clientId);
                if (client != null)
                {
                   webservice.users.user newUser = userService.changeStatus(client.ApiId, (int) status);
                    // level is nullable. If the service returns no level, Value throws, the client
                    // is not saved and the exception text becomes Message.
                    client.UserLevel = (UserLevel)newUser.level.Value;
                    clientRepository.save(client);
                }
            }
            catch (Exception e)
            {
                _message = e.Message;
            }
        }

        public void afterAction()
        {

        }

        public string Message
        {
            get
            {
                return _message;
            }
        }


    }
}
