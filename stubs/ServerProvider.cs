// Stand-in for the proxy's server, which can't be had: an in-memory server with one mail pool store.
namespace PELDEBEX.Client.Access.Proxy
{
    public static class ServerProvider
    {
        public static InMemoryServer Server { get; set; } = new InMemoryServer();
    }

    public class InMemoryServer
    {
        private readonly InMemoryMailPoolDB m_mailPool = new InMemoryMailPoolDB();

        public InMemoryMailPoolDB MailPoolDB
        {
            get { return m_mailPool; }
        }

        public InMemoryMailPoolDB MailPoolDBIdle
        {
            get { return m_mailPool; }
        }
    }
}
