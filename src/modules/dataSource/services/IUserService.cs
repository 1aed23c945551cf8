/*
 * A user contract keyed by long user ids: list users for a date, read or bind sales
 * representatives, and change status, discount, the zeusId and the abroad price flag.
 */
using torsaTo.webservice.users;
using System;
using System.Collections.Generic;

namespace torsaTo.modules.dataSource.services
{
    public interface IUserService
    {
        List<user> getUsers(DateTime date);
        List<salesRepresentative> getSalesRepresentative();
        salesRepresentative getSalesRepresentative(long userId);
        /// <summary>
        /// Binding reports success as a boolean, while status and discount changes return the
        /// updated user.
        /// </summary>
        bool bindSalesRepresentative(long userId, long salesId);
        user changeStatus(long userId, int status);
        user changeDiscount(long userId, int discount);
        /// <summary>
        /// The zeusId and abroad price changes return an edit response instead of a user.
        /// </summary>
        editUserSettingsResponse changeZeusId(long userId, string zeusId);
        editUserSettingsResponse changeAbroadPrice(long userId, bool mark);
        /// <summary>
        /// Takes the user id and the setting's type, such as "OptimaCode".
        /// </summary>
        userSettings gerUserSettings(long userId, string type);
    }
}
