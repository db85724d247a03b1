/*
 * Identifiable record that pairs a ClientId and a Name with a ConnValue string.
 */
namespace RemoteDto
{
    public class ClientConnectDto : IdentifiableDto
    {
        public string ClientId {get;set;}
        public string Name {get;set;}
        public string ConnValue {get;set;}
    }
}
