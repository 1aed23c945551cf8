/*
 * Holds one authentication ticket for the web-service clients and runs their calls through a retry
 * wrapper. The ticket is created on the first getTicket call and replaced whenever a wrapped call
 * throws. The wrapper then invokes the same call a second time, and if that attempt also throws,
 * the exception goes to the caller. Wrapped methods must read the ticket inside their own body so
 * that the retry picks up the new one.
 */
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.auth;
using System;
using torsaTo.common;
using System.Windows;

namespace torsaTo.modules.dataSource.valrabex
{
    public class ApiService : IApiService
    {
        private createTicketRequest request;
        private ticket session;

        public ApiService()
        {
            request = new createTicketRequest();
            request.serviceKey = "YOUR_SERVICE_KEY";
            request.identifier = "YOUR_SERVICE_IDENTIFIER";
            request.password = "YOUR_SERVICE_PASSWORD";
        }

        public ticket getTicket()
        {
            if (session == null)
            {
                generateNewTicket();
            }
            return session;
        }

        public T callMethod<T>(ApiMethod<T> method)
        {
            try
            {   
                return method.Invoke();
            }
            catch (Exception e)
            {
                // Any exception type leads to a ticket renewal, not only faults caused by an
                // expired session.
                generateNewTicket();
                return method.Invoke();
            }
        }

        public T callMethod<T,K>(ApiMethod<T,K> method, K request)
        {
            try
            {
                return method.Invoke(request);
            }
            catch (Exception e)
            {
                generateNewTicket();
                return method.Invoke(request);
            }
        }

        private void generateNewTicket()
        {
            authPortClient client = new authPortClient();
            // The fixed request built in the constructor is sent again each time, and the old
            // ticket is overwritten even when it is still set.
            session = client.createTicket(request).ticket;
        }
    }
}
