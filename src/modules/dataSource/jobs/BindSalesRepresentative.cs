/*
 * Links a client to a sales representative, first on the remote user service and then in the local
 * database, as a job run through beforeAction, runAction and afterAction. The constructor keeps
 * both local ids and resolves the two repositories and the user service from Container by name.
 * The local link is written only after the remote call returns true, so this job saves no binding
 * that the service refused.
 */
using torsaTo.common;
using torsaTo.modules.users.entity;
using torsaTo.modules.users.repository;
using torsaTo.modules.dataSource.services;
using System;

namespace torsaTo.modules.dataSource.jobs
{

    public class BindSalesRepresentative : IJob
    {
        private string _message;

        private ClientRepository clientRepository;
        private SalesRepresentativeRepository salesRepresentativeRepository;
        private IUserService userService;

        private int clientId;
        private int salesId;

        public BindSalesRepresentative(int clientId, int salesId)
        {
            this.clientId = clientId;
            this.salesId = salesId;

            clientRepository = Container.GetService<ClientRepository>("ClientRepository");
            salesRepresentativeRepository = Container.GetService<SalesRepresentativeRepository>("SalesRepresentativeRepository");
            userService = Container.GetService<IUserService>("userService");
        }

        public void beforeAction()
        {
            _message = "Przypisywanie handlowca";
        }

        public void runAction()
        {
            try
            {
                Client client = clientRepository.find(clientId);
                SalesRepresentative sales = salesRepresentativeRepository.find(salesId);

                // If either id has no row, nothing is sent or saved, and Message keeps the text
                // set by beforeAction.
                if (client != null && sales != null)
                {
                    if (userService.bindSalesRepresentative(client.ApiId, sales.ApiId))
                    {
                        client.SalesRepresentative = sales;
                        clientRepository.save(client);
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from the lookups, the remote call or the save are reported only through
                // Message, because runAction lets no exception escape.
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
