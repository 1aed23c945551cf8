using torsaTo.modules.users.entity;
using System.Collections.Generic;

namespace torsaTo.modules.users.views
{
    public interface IUserPanel
    {
        /// <summary>
        /// Replaces the displayed clients.
        /// </summary>
        void fillUsers(IList<Client> clients);
        List<SalesRepresentative> SalesRepresentatives { get; set; }
    }
}
