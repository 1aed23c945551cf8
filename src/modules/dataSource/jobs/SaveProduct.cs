/*
 * Queued job that saves one product through IProductService and, on success, queues a
 * GetAttributes job. The product code appears in its status messages.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.products;
using System;

namespace torsaTo.modules.dataSource.jobs
{
    public class SaveProduct : IJob
    {
        private String message;
        private IProductService productService;
        private IQueue queue;
        private product product;

        public SaveProduct(product product)
        {
            productService = Container.GetService<IProductService>("productService");
            queue = Container.GetService<IQueue>("queue");
            this.product = product;
        }

        public void beforeAction()
        {
            message = "Trwa zapis produktu: " + product.code;
        }

        public void runAction()
        {
            try
            {
                productService.save(product);
                message = "Zapisano product " + product.code;

                // Reached only when save returned without throwing, so a failed save queues no
                // GetAttributes job.
                queue.Enqueue(new GetAttributes());
            }
            catch (Exception e)
            {
                // The exception text replaces the status message.
                message = e.Message;
            }
        }

        public void afterAction()
        {

        }

        public String Message
        {
            get
            {
                return message;
            }
        }
    }
}
