// Stand-in for the auth part of the shop's SOAP web service and its generated client. Sign-in is
// not rebuilt: createTicket hands out a new session of the in-memory Shop for any credentials.
namespace torsaTo.webservice.auth
{
    public class ticket { public string session { get; set; } }

    public class createTicketRequest
    {
        public string serviceKey { get; set; }
        public string identifier { get; set; }
        public string password { get; set; }
    }

    public class createTicketResponse { public ticket ticket { get; set; } }

    public class authPortClient
    {
        public createTicketResponse createTicket(createTicketRequest request)
        {
            return new createTicketResponse { ticket = new ticket { session = Shop.NewSession() } };
        }
    }
}
