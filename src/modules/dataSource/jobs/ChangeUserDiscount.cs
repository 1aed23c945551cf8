/*
 * Sets a client's discount on the remote user service and then saves the same discount locally.
 * The client is found by its local id and addressed remotely by its ApiId. Unlike the settings
 * jobs, the local value is the requested discount, not a value read from the response. Any
 * exception is caught, and its message replaces Message.
 */
using System;
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.users.entity;
using torsaTo.modules.users.repository;

namespace torsaTo.modules.dataSource.jobs
{
    public class ChangeUserDiscount : IJob
    {
        private string _message;

        private ClientRepository clientRepository;
        private IUserService userService;

        private int clientId;
        private int discount;

        public ChangeUserDiscount(int clientId, int discount)
        {
            this.clientId = clientId;
            this.discount = discount;

            clientRepository = Container.GetService<ClientRepository>("ClientRepository");
            userService = Container.GetService<IUserService>("userService");
        }

        public void beforeAction()
        {
            _message = "Zmiana rabatu użytkownika";
        }

        public void runAction()
        {
            try
            {
                // If no client has this id, nothing is sent or saved, and Message keeps the text
                // from beforeAction.
                Client client = clientRepository.find(clientId);
                if (client != null)
                {
                    webservice.users.user newUser = userService.changeDiscount(client.ApiId, discount);
                    client.Discount = discount;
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
