/*
 * Adapts IUserService to the users web service client. Each public method builds a request where
 * needed and passes it, with a private api method, to IApiService.callMethod. Each private method
 * attaches a new ticket from apiService.getTicket() and calls usersPortClient. The two user
 * settings "OptimaCode" and "AbroadPrice" share one write path, EditUserSettingsApi, which first
 * reads the user's existing setting of that type so the edit targets it. The client is created
 * once per instance and shared by all calls.
 */
using torsaTo.common;
using torsaTo.modules.dataSource.model;
using torsaTo.modules.dataSource.repository;
using torsaTo.modules.dataSource.services;
using torsaTo.webservice.users;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torsaTo.modules.dataSource.valrabex
{
    public class UserService : IUserService
    {
        private IApiService apiService;
        private usersPortClient client;

        public UserService()
        {
            apiService = Container.GetService<IApiService>("apiService");
            client = new usersPortClient();
        }

        public List<user> getUsers(DateTime date)
        {
            return apiService.callMethod(getUsersFromApi, date);
        }

        /// <summary>
        /// The two getSalesRepresentative overloads go to the two overloads of
        /// getSalesRepresentativeFromApi. Called with no argument, it returns the whole list, and
        /// called with a user id, it returns that user's representative.
        /// </summary>
        public List<salesRepresentative> getSalesRepresentative()
        {
            return apiService.callMethod(getSalesRepresentativeFromApi);
        }

        public salesRepresentative getSalesRepresentative(long userId)
        {
            return apiService.callMethod(getSalesRepresentativeFromApi, userId);
        }

        /// <summary>
        /// Returns the flag from the bind response. BindSalesRepresentative saves its local link
        /// only when this flag is true.
        /// </summary>
        public bool bindSalesRepresentative(long userId, long salesId)
        {
            bindSalesRepresentativeRequest request = new bindSalesRepresentativeRequest();
            request.salesRepresenatativeId = salesId;
            request.userId = userId;

            return apiService.callMethod(bindSalesRepresentativeApi, request);
        }

        /// <summary>
        /// status is the numeric user level, and the result is the user the service sends back
        /// after the change.
        /// </summary>
        public user changeStatus(long userId, int status)
        {
            changeStatusRequest request = new changeStatusRequest();
            request.userId = userId;
            request.status = status;

            return apiService.callMethod(ChangeStatusApi, request);
        }

        public user changeDiscount(long userId, int discount)
        {
            changeDiscountRequest request = new changeDiscountRequest();
            request.userId = userId;
            request.discount = discount;

            return apiService.callMethod(ChangeDiscountApi, request);
        }

        public editUserSettingsResponse changeZeusId(long userId, string zeusId)
        {
            editUserSettingsRequest request = new editUserSettingsRequest();
            request.userId = userId;
            request.type = "OptimaCode";
            request.settings = zeusId;

            return apiService.callMethod(EditUserSettingsApi, request);
        }

        /// <summary>
        /// The flag travels as the string "true" or "false", the same text that
        /// ChangeUserAbroadPrice compares the response against.
        /// </summary>
        public editUserSettingsResponse changeAbroadPrice(long userId, bool mark)
        {
            editUserSettingsRequest request = new editUserSettingsRequest();
            request.userId = userId;
            request.type = "AbroadPrice";
            request.settings = mark?"true":"false";

            return apiService.callMethod(EditUserSettingsApi, request);
        }

        /// <summary>
        /// Returns the first setting of the given type for the user, or null when the service
        /// returns none.
        /// </summary>
        public userSettings gerUserSettings(long userId, string type)
        {
            getUserSettingsRequest request = new getUserSettingsRequest();
            request.userId = userId;
            request.type = type;

            List<userSettings> response = apiService.callMethod(gerUserSettingsApi, request);
            if (response.Count > 0)
            {
                return response[0];
            }

            return null;
        }

        #region private methods

        private salesRepresentative getSalesRepresentativeFromApi(long userId)
        {
            getSalesRepresentativeRequest request = new getSalesRepresentativeRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            request.userId = userId;

            return client.getSalesRepresentative(request).salesRepresentative;
        }

        /// <summary>
        /// date is sent in the request's modify field.
        /// </summary>
        private List<user> getUsersFromApi(DateTime date)
        {
            getUsersRequest request = new getUsersRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
            request.modify = date;
            return client.getUsers(request).ToList();
        }

        private List<salesRepresentative> getSalesRepresentativeFromApi()
        {
            getSalesRepresentativeListRequest request = new getSalesRepresentativeListRequest();
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.getSalesRepresentativeList(request).ToList();
        }

        /// <summary>
        /// Returns the response's reslut flag, which bindSalesRepresentative passes through
        /// unchanged.
        /// </summary>
        private bool bindSalesRepresentativeApi(bindSalesRepresentativeRequest request)
        {
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.bindSalesRepresentative(request).reslut;
        }

        private user ChangeStatusApi(changeStatusRequest request)
        {
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.changeStatus(request).user;
        }

        private user ChangeDiscountApi(changeDiscountRequest request)
        {
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.changeDiscount(request).user;
        }

        /// <summary>
        /// Turns an edit into an update of the existing setting when one exists. It first reads the
        /// user's settings of the same type. If any come back, the id of the first one is put on
        /// the request so the edit targets that record. Otherwise, the id keeps whatever value the
        /// request already had. The lookup and the edit each get their own new ticket, both read
        /// from getTicket.
        /// </summary>
        private editUserSettingsResponse EditUserSettingsApi(editUserSettingsRequest request)
        {
            getUserSettingsRequest oldRequest = new getUserSettingsRequest();
            oldRequest.ticket = new ticket();
            oldRequest.ticket.session = apiService.getTicket().session;
            oldRequest.type = request.type;
            oldRequest.userId = request.userId;

            userSettings[] oldSettings = client.getUserSettings(oldRequest);
            if(oldSettings.Length > 0)
            {
                request.id = oldSettings[0].id;
            }


            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;
         
            return client.editUserSettings(request);
        }

        private List<userSettings> gerUserSettingsApi(getUserSettingsRequest request)
        {
            request.ticket = new ticket();
            request.ticket.session = apiService.getTicket().session;

            return client.getUserSettings(request).ToList();
        }
        #endregion
    }
}
