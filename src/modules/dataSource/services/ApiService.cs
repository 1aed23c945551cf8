/*
 * Delegate types for API calls with and without a parameter, and a service contract that supplies
 * a ticket and runs such a call, passing the request through to it.
 */
using System.Security.Cryptography;

namespace torsaTo.modules.dataSource.services
{
    public delegate T ApiMethod<T>();
    public delegate T ApiMethod<T, K>(K param);
    public interface IApiService
    {
        webservice.auth.ticket getTicket();
        T callMethod<T>(ApiMethod<T> method);
        T callMethod<T, K>(ApiMethod<T, K> method, K request);
    }
}
