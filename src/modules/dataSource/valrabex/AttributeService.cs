/*
 * Fetches product attributes in the default language from the products web service and keeps them
 * in the cache under "attributes". Reads go to the cache first. On a miss, the list is fetched
 * through the API retry wrapper, stored, and then read back from the cache.
 */
using torsaTo.modules.dataSource.services;
using torsaTo.common;
using torsaTo.webservice.products;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.dataSource.valrabex
{
    public class AttributeService : IAttributeService
    {
        private ICache cache;
        private IApiService apiService;
        private productsPortClient client;

        public AttributeService()
        {
            cache = Container.GetService<ICache>("cache");
            apiService = Container.GetService<IApiService>("apiService");
            client = new productsPortClient();
        }

        public void saveAttributeInCache()
        {
            var attributes = apiService.callMethod<List<attributeType>>(getAttributesFromApi);
            cache.set("attributes", attributes);
        }

        private List<attributeType> getAttributesFromApi()
        {
            getAttributesRequest request = new getAttributesRequest();
            request.language = Settings.DEFAULT_LANGUAGE;
            request.ticket = new webservice.products.ticket();
            // The ticket is read inside the wrapped method, so a retry after renewal sends the new
            // session rather than the failed one.
            request.ticket.session = apiService.getTicket().session;
            return client.getAttributes(request).ToList();
        }

        public List<attributeType> getAttributes()
        {
            var attributes = cache.get<List<attributeType>>("attributes");
            if (attributes == null )
            {
                saveAttributeInCache();
                // The value returned is what the cache hands back after the store, not the list
                // that was just fetched.
                attributes = cache.get<List<attributeType>>("attributes");
            }
            return attributes;
        }
    }
}
