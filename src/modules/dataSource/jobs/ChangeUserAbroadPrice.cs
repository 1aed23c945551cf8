/*
 * Switches a client's abroad-price setting on the remote user service and mirrors the result in
 * the local client. UserService sends the flag as the string "true" or "false" under the
 * "AbroadPrice" settings type, and this job reads the stored setting back from the response.
 * Failures are caught, and their message is kept in Message.
 */
using System;
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.modules.users.entity;
using torsaTo.modules.users.repository;

namespace torsaTo.modules.dataSource.jobs
{
    public class ChangeUserAbroadPrice : IJob
    {
        private string _message;

        private ClientRepository clientRepository;
        private IUserService userService;

        private int clientId;
        private bool mark;

        public ChangeUserAbroadPrice(int clientId, bool mark)
        {
            this.clientId = clientId;
            this.mark = mark;

            clientRepository = Container.GetService<ClientRepository>("ClientRepository");
            userService = Container.GetService<IUserService>("userService");
        }

        public void beforeAction()
        {
            _message = "Zmiana typu cen użytkownika";
        }

        public void runAction()
        {
            try
            {
                Client client = clientRepository.find(clientId);
                if (client != null)
                {
                    webservice.users.editUserSettingsResponse newUser = userService.changeAbroadPrice(client.ApiId, mark);
                    // The local flag comes from the response, not from mark. Only the exact string
                    // "true" gives true, and any other value, including null, gives false.
                    client.AbroadPrice = newUser.data.settings == "true";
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
