/*
 * Asks ISettingService to fetch the available languages and save them in its cache. After
 * beforeAction, Message holds a starting text. A successful runAction replaces it with a
 * completion text, and a failed one replaces it with the exception message, since runAction lets
 * no exception escape.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.services;
using System;

namespace torsaTo.modules.dataSource.jobs
{
    public class GetLanguages : IJob
    {
        private string _message;

        private ISettingService settingService;

        public GetLanguages()
        {
            settingService = Container.GetService<ISettingService>("settingService");
        }

        public void beforeAction()
        {
            _message = "Pobieranie dostępnych języków";
        }

        public void runAction()
        {
            try
            {
                settingService.saveLanguagesInCache();
                _message = "Dostępne języki zostały pobrane";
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
