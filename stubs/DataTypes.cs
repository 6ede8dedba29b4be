// Stand-in for the data types of the proxy's server, which can't be had: only the members in use.
using System;

namespace PELDEBEX.Client.Access.Proxy
{
    public class AccountLong
    {
        public Guid EmailCaptureFolderId { get; set; }
    }

    public class EmailCaptureFolder
    {
        public Guid Id { get; set; }

        public Guid UserId { get; set; }
    }

    public class EmailCapture
    {
        public Guid Id { get; set; }

        public Guid EmailCaptureFolderId { get; set; }

        public DateTime LastUpdateTime { get; set; }
    }
}
