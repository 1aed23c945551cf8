/*
 * Runs product searches on the products web service through the API retry wrapper. search passes
 * on a request built by the caller, and getAllProducts builds a fixed one. Both end in
 * searchProducts, which stamps the current ticket onto the request just before the call and
 * overwrites any ticket the caller set.
 */
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.products;

namespace torsaTo.modules.dataSource.valrabex
{
    public class SearchService : ISearchService
    {
        private IApiService apiService;
        private productsPortClient client;

        public SearchService()
        {
            apiService = common.Container.GetService<IApiService>("apiService");
            client = new productsPortClient();
        }

        public searchProductsResponse search(searchProductsRequest request)
        {
            // The caller's request object is modified, and its ticket field still holds the
            // session after this returns.
            return apiService.callMethod(searchProducts, request);
        }

        /// <summary>
        /// Requests the first page of 50 products with empty search text and language "pl". The
        /// active flag is sent as false.
        /// </summary>
        public searchProductsResponse getAllProducts()
        {
            searchProductsRequest request = new searchProductsRequest();
            request.criteria = new criteria();
            request.criteria.page = new page();
            request.criteria.page.current = 1;
            request.criteria.page.limit = 50;
            request.criteria.text = "";
            request.criteria.conditions = new conditions();
            request.criteria.conditions.language = "pl";
            request.criteria.conditions.active = false;
            return apiService.callMethod(searchProducts, request);
        }

        private searchProductsResponse searchProducts(searchProductsRequest request)
        {
            // The ticket is replaced on every attempt, so a retry after renewal carries the new
            // session instead of the one that failed.
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            return client.searchProducts(request);
        }
    }


}
