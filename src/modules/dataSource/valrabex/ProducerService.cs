/*
 * Lists and saves producers on the products web service. Each public method hands a private method
 * to the API retry wrapper. That private method attaches the current ticket just before the client
 * call, so a retry after renewal resends the request with the new session. This class caches
 * nothing.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.products;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.dataSource.valrabex
{
    public class ProducerService
    {
        private IApiService apiService;
        private productsPortClient client;

        public ProducerService()
        {
            apiService = Container.GetService<IApiService>("apiService");
            client = new productsPortClient();
        }

        public List<webservice.products.producer> getList()
        {
            return apiService.callMethod(getListApi);
        }

        public webservice.products.producer save(string name, byte[] logo, bool active)
        {
            saveProducerRequest request = new saveProducerRequest();
            request.name = name;
            request.logo = logo;
            request.active = active;
            // The request object is built once; on a retry, saveApi overwrites its ticket in place
            // and sends the same name, logo and flag again.
            return apiService.callMethod(saveApi, request);
        }

        private webservice.products.producer saveApi(saveProducerRequest request)
        {
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            return client.saveProducer(request).producer;
        }

        private List<webservice.products.producer> getListApi()
        {
            getProducersListRequest request = new getProducersListRequest();
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
           return  client.getProducersList(request).ToList();
        }
    }
}
