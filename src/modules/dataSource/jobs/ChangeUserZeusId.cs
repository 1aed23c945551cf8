/*
 * Sets a client's code on the remote user service and copies the value the service stores back
 * into the local client's OptimaCode. UserService.changeZeusId writes it under the "OptimaCode"
 * settings type and targets the client's existing setting of that type when one exists. The client
 * is found by its local id and addressed remotely by its ApiId. Any exception is caught, and its
 * message becomes Message.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.users.entity;
using torsaTo.modules.users.repository;
using System;

namespace torsaTo.modules.dataSource.jobs
{
    public class ChangeUserZeusId : IJob
    {
        private string _message;

        private ClientRepository clientRepository;
        private IUserService userService;

        private int clientId;
        private string zeusId;

        public ChangeUserZeusId(int clientId, string zeusId)
        {
            this.clientId = clientId;
            this.zeusId = zeusId;

            clientRepository = Container.GetService<ClientRepository>("ClientRepository");
            userService = Container.GetService<IUserService>("userService");
        }

        public void beforeAction()
        {
            _message = "Zmiana Optima code użytkownika";
        }

        public void runAction()
        {
            try
            {
                Client client = clientRepository.find(clientId);
                if (client != null)
                {
                    webservice.users.editUserSettingsResponse newUser = userService.changeZeusId(client.ApiId, zeusId);
                    // The value is taken from the response rather than from zeusId, so the local
                    // code matches what the service returned.
                    client.OptimaCode = newUser.data.settings;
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
