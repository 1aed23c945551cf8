/*
 * Keeps the category tree from the products web service in the cache under "categoriesTree" and
 * pushes edited trees back to the service. The tree is fetched in Polish through the API retry
 * wrapper. Reads come only from the cache, so getCategoryTree returns whatever the cache holds
 * until saveCategoriesInCache or setCategoriesTree has run. After a push, the cache is refilled
 * from the service.
 */
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.products;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.dataSource.valrabex
{
    public class CategoryService : ICategoryService
    {
        private common.ICache cache;
        private IApiService apiService;
        private productsPortClient client;
      
        public CategoryService()
        {
            cache = common.Container.GetService<common.ICache>("cache");
            apiService = common.Container.GetService<IApiService>("apiService");
            client = new productsPortClient();
        }

        public void saveCategoriesInCache()
        {
         var categories = apiService.callMethod<List<categoryResponse>>(getCategoriesFromApi);
            cache.set("categoriesTree", categories);
        }

        private List<categoryResponse> getCategoriesFromApi()
        {
            getCategoriesTreeRequest request = new getCategoriesTreeRequest();
            // The language is fixed to "pl" here, while the attribute and product calls use
            // Settings.DEFAULT_LANGUAGE.
            request.language = "pl";
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            List<categoryResponse> result = new List<categoryResponse>();
            result.AddRange(client.getCategoriesTree(request));
            return result;
        }

        public List<categoryResponse> getCategoryTree()
        {
            return cache.get<List<categoryResponse>>("categoriesTree");
        }

        public void setCategoriesTree(List<category> categories)
        {
            setCategoriesTreeRequest request = new setCategoriesTreeRequest();
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            request.categories = categories.ToArray();
            // This call is made directly, not through callMethod, so an exception here is not
            // retried and the cache refresh below does not run.
            var requestResult = client.setCategoriesTree(request);
            saveCategoriesInCache();

        }
    }
}
