/*
 * Reads, edits and deletes products and updates variants on the products web service. Each public
 * method fills a request, passes it with a private method to the API retry wrapper, and unwraps
 * the response. The private methods only attach a ticket taken from the shared ticket holder and
 * call the client. Because the ticket is set inside the wrapped method, the second attempt after a
 * renewal carries the new session.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.products;

namespace torsaTo.modules.dataSource.valrabex
{
    public class ProductServices : IProductService
    {
        private IApiService apiService;
        private productsPortClient client;

        public ProductServices()
        {
            apiService = Container.GetService<IApiService>("apiService");
            client = new productsPortClient();
        }
        public productResponse getProduct(long id)
        {
            getProductRequest request = new getProductRequest();
            request.productId = id;
            request.language = Settings.DEFAULT_LANGUAGE;
            // The response is unwrapped to its product only after callMethod returns, so anything
            // that goes wrong at this step is outside the retry.
            return apiService.callMethod(getProductApi, request).product;
        }
        public productResponse save(product product)
        {
            editProductRequest request = new editProductRequest();
            request.product = product;
            // Unlike getProduct and updateVariant, the edit request is sent without a language.
            return apiService.callMethod(editProductApi, request).product;
        }

        public variantResponse updateVariant(variant variant)
        {
            updateVariantRequest request = new updateVariantRequest();
            request.variant = variant;
            request.language = Settings.DEFAULT_LANGUAGE;
            return apiService.callMethod(updateVariantApi, request).variant;
        }
        private getProductResponse getProductApi(getProductRequest request)
        {
            // A new ticket object is built on every attempt because the same request instance is
            // reused when callMethod retries.
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            return client.getProduct(request);
        }

        private editProductResponse editProductApi(editProductRequest request)
        {
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            return client.editProduct(request);
        }

        private updateVariantResponse updateVariantApi(updateVariantRequest request)
        {
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            return client.updateVariant(request);
        }

        public void deleteProduct(long id)
        {
            deleteProductRequest request = new deleteProductRequest();
            request.productId = id;
            // The delete response is discarded; the caller learns of a failure only through an
            // exception that escapes the second attempt.
            apiService.callMethod(deleteProductApi, request);
           
        }

        /// <summary>
        /// A failure reaches callMethod, which renews the ticket and tries once more; a second
        /// failure reaches the caller.
        /// </summary>
        private deleteProductResponse deleteProductApi(deleteProductRequest request)
        {
            request.ticket = new webservice.products.ticket();
            request.ticket.session = apiService.getTicket().session;
            return client.deleteProduct(request);
        }

    }
}
