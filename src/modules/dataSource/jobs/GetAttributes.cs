/*
 * Asks IAttributeService to fetch the available attributes and save them in its cache. After
 * beforeAction, Message holds a starting text. A successful runAction replaces it with a
 * completion text, and a failed one replaces it with the exception message, since runAction lets
 * no exception escape.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using System;

namespace torsaTo.modules.dataSource.jobs
{
    
    public class GetAttributes : IJob
    {
        private string _message;

        private IAttributeService attributeService;

        public GetAttributes()
        {
            attributeService = Container.GetService<IAttributeService>("attributeService");
        }

        public void beforeAction()
        {
            _message = "Pobieranie dostępnych atrybutów";
        }

        public void runAction()
        {
            try
            {
                attributeService.saveAttributeInCache();
                _message = "Dostępne atrybuty zostały pobrane";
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
