/*
 * A user panel work item contract in which each call changes one setting of a client identified by
 * an int id.
 */
using torsaTo.modules.users.entity;
using torsaTo.modules.users.model;
using System;

namespace torsaTo.modules.users.services
{
    public interface IUserPanelWorkItem
    {
        void BindSalesRepresentative(int clientId, int salesId);
        /// <summary>
        /// Unlike the data source user contract, the status here is a UserLevel and the ids are
        /// ints.
        /// </summary>
        void ChangeStatus(int clientId, UserLevel level);
        void ChangeDiscount(int clientId, int discount);
        void ChangeZeusId(int clientId, String zeusId);
        void ChangeAbroadPrice(int clientId, Boolean mark);
    }
}
