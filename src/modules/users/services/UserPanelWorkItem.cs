/*
 * Work item behind the client list. The constructor takes the two repositories and the queue from
 * the Container. initialize creates the UserPanel with this item as the target of its calls, and
 * onSetPanel fills it. Edits in the panel come back through the five public methods, each of which
 * only enqueues a job carrying the client's id and the new value.
 */
using System.Linq;
using torsaTo.common;
using torsaTo.modules.dataSource.jobs;
using torsaTo.modules.users.model;
using torsaTo.modules.users.repository;
using torsaTo.modules.users.views;

namespace torsaTo.modules.users.services
{
    /// <summary>
    /// Work item for the client list: loads sales representatives and clients and queues the
    /// client changes.
    /// </summary>
    public class UserPanelWorkItem : WorkItem, IUserPanelWorkItem
    {
        private ClientRepository clientRepository;
        private SalesRepresentativeRepository salesRepresentativeRepository;
        private IQueue queue;

        public UserPanelWorkItem(SetContent method)
            : base(method)
        {
            this.clientRepository = Container.GetService<ClientRepository>("ClientRepository");
            this.salesRepresentativeRepository = Container.GetService<SalesRepresentativeRepository>("SalesRepresentativeRepository");
            this.queue = Container.GetService<IQueue>("queue");
        }

        private IUserPanel UserPanel
        {
            // This is valid once initialize has set panel; before that it gives null, because
            // casting null does not throw.
            get { return (IUserPanel) this.panel; }
        }

        protected override void initialize()
        {
            this.panel = new UserPanel(this);
        }

        /// <summary>
        /// No parameter narrows the list, so the panel shows every client that findAll returns.
        /// </summary>
        protected override void setParam(object param)
        {
        }

        protected override void onSetPanel()
        {
            // Representatives must be set before clients are filled, so each row's ComboBox has
            // its items when it binds.
            this.UserPanel.SalesRepresentatives = salesRepresentativeRepository.findAll().ToList();
            // Every client is loaded each time the panel is set, so the list reflects the database
            // as it is at that moment.
            this.UserPanel.fillUsers(this.clientRepository.findAll());
        }

        public void BindSalesRepresentative(int clientId, int salesId)
        {
            // The method returns as soon as the job is queued. The change is applied only when the
            // queue's thread runs the job, and nothing here refreshes the panel afterwards.
            queue.Enqueue(new BindSalesRepresentative(clientId, salesId));
        }

        public void ChangeStatus(int clientId, UserLevel level)
        {
            queue.Enqueue(new ChangeStatus(clientId, level));
        }

        public void ChangeDiscount(int clientId, int discount)
        {
            queue.Enqueue(new ChangeUserDiscount(clientId, discount));
        }

        public void ChangeZeusId(int clientId, string zeusId)
        {
            queue.Enqueue(new ChangeUserZeusId(clientId, zeusId));
        }

        public void ChangeAbroadPrice(int clientId, bool mark)
        {
            queue.Enqueue(new ChangeUserAbroadPrice(clientId, mark));
        }
    }
}
