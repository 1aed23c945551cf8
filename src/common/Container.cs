/*
 * Acts as one global registry mapping string keys to service objects, filled by Initialize and
 * read through GetService. Initialize creates every repository, service and work item in a fixed
 * order; screen work items get the panel-setting delegate and the queue gets the progress and
 * message delegates. Consumers look a service up by key and cast it to the type they ask for, so
 * key and type must agree with what Initialize registered.
 */
using torsaTo.common.cache;
using torsaTo.common.hibernate;
using torsaTo.common.queue;
using torsaTo.modules.authorization.repository;
using torsaTo.modules.authorization.services;
using torsaTo.modules.dataSource.valrabex;
using torsaTo.modules.dataSource.repository;
using torsaTo.modules.orders.repository;
using torsaTo.modules.orders.services;
using torsaTo.modules.products.services;
using torsaTo.modules.startPage.services;
using torsaTo.modules.users.repository;
using torsaTo.modules.users.services;
using torsaTo.modules.cms.services;
using System.Collections.Generic;
using torsaTo.modules.settings.services;

namespace torsaTo.common
{
	public class Container
	{
		/// <summary>
		/// Null until Initialize runs; GetService and Close dereference it, so before then both
		/// throw NullReferenceException.
		/// </summary>
		static Container Instance;
		
		Dictionary<string, object> containerList;
		
		private Container()
		{
			containerList = new Dictionary<string, object>();
		}

		private void addService(string key, object service)
		{
			// Dictionary.Add throws ArgumentException on a duplicate key, so each key can be
			// registered once per registry.
			containerList.Add(key, service);
		}
		
		public static void Initialize(SetContent setpanel, SetQueueMessageParam call, ActionProgressBarParam stop, ActionProgressBarParam start) {

            // Each call replaces the previous registry; services already fetched from it stay as
            // they are.
            Instance = new Container();

            //repozytorium
            Instance.addService("cache", new LocalCache());
            // The queue starts its worker thread in its constructor, so jobs can be enqueued as
            // soon as this line runs.
            Instance.addService("queue", new QueueService(start, stop, call));
            // Must precede the repositories: the Repository base constructor, which UserRepository
            // uses, fetches "SessionService" from this registry.
            Instance.addService("SessionService", new SessionService());
            Instance.addService("UserRepository", new UserRepository());
            Instance.addService("UpdateSettingRepository", new UpdateSettingRepository());
            Instance.addService("ClientRepository", new ClientRepository());
            Instance.addService("SalesRepresentativeRepository", new SalesRepresentativeRepository());
            Instance.addService("OrderRepository", new OrderRepository());
            Instance.addService("OrderStatusRepository", new OrderStatusRepository());


            //web service
            Instance.addService("apiService", new ApiService());
            Instance.addService("categoryService", new CategoryService());
            // Registered before the work items because CmsPageWorkItem fetches "settingService" in
            // its constructor.
            Instance.addService("settingService", new SettingService());
            Instance.addService("searchService", new SearchService());
            Instance.addService("productService", new ProductServices());
            Instance.addService("attributeService", new AttributeService());
            Instance.addService("producerService", new ProducerService());
            Instance.addService("userService", new UserService());
            Instance.addService("ordersService", new OrdersService());

            //logika
            Instance.addService("authorization", new Authorization());
            Instance.addService("authorizationWorkItem", new AuthorizationWorkItem());
            Instance.addService("startPageWorkItem", new StartPageWorkItem(setpanel));
            Instance.addService("productListWorkItem", new ProductListWorkItem(setpanel));
            Instance.addService("productEditWorkItem", new ProductEditWorkItem(setpanel));
            Instance.addService("producerEditWorkItem", new ProducerEditWorkItem(setpanel));
            Instance.addService("startCategoryTree", new CategoryTreeWorkItem(setpanel));
            Instance.addService("openCmsPage", new CmsPageWorkItem(setpanel));
            Instance.addService("userPanelWorkItem", new UserPanelWorkItem(setpanel));
            Instance.addService("orderPanelWorkItem", new OrderPanelWorkItem(setpanel));
            Instance.addService("settingsWorkItem", new SettingsWorkItem(setpanel));
            
        }

        public static void Close() {
            // Empties the registry but keeps the instance, so later GetService calls throw
            // KeyNotFoundException.
            Instance.containerList.Clear();
        }

        public static T GetService<T>(string name) {
            // An unknown name throws KeyNotFoundException; a service not of type T throws
            // InvalidCastException.
            return (T)(Instance.containerList[name]);
        }
        
        
	}
}
