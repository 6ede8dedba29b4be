// Stand-in for the proxy's server, which can't be had: the mail pool's folders, check-out marks and
// captures, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PELDEBEX.Client.Access.Proxy
{
    public class InMemoryMailPoolDB
    {
        private readonly Dictionary<Guid, EmailCaptureFolder> m_folders = new Dictionary<Guid, EmailCaptureFolder>();
        private readonly HashSet<Guid> m_checkedOut = new HashSet<Guid>();
        private readonly Dictionary<Guid, EmailCapture> m_captures = new Dictionary<Guid, EmailCapture>();

        public EmailCaptureFolder Save(EmailCaptureFolder emailCaptureFolder)
        {
            if (emailCaptureFolder.Id == Guid.Empty)
            {
                emailCaptureFolder.Id = Guid.NewGuid();
            }
            m_folders[emailCaptureFolder.Id] = emailCaptureFolder;
            return emailCaptureFolder;
        }

        public IList<AccountLong> CheckOut(Guid userId, bool forceCheckOutAll)
        {
            return CheckOut(m_folders.Values.Where(f => f.UserId == userId && (forceCheckOutAll || !m_checkedOut.Contains(f.Id))));
        }

        public IList<AccountLong> CheckOut()
        {
            return CheckOut(m_folders.Values.Where(f => !m_checkedOut.Contains(f.Id)));
        }

        public void CheckIn(Guid emailCaptureFolderId)
        {
            m_checkedOut.Remove(emailCaptureFolderId);
        }

        public EmailCapture Update(EmailCapture emailCapture)
        {
            if (emailCapture.Id == Guid.Empty)
            {
                emailCapture.Id = Guid.NewGuid();
            }
            emailCapture.LastUpdateTime = DateTime.UtcNow;
            m_captures[emailCapture.Id] = emailCapture;
            return emailCapture;
        }

        public void Update(IList<EmailCapture> emailCaptureList)
        {
            foreach (var emailCapture in emailCaptureList)
            {
                Update(emailCapture);
            }
        }

        public IList<EmailCapture> LoadAllEmailCapture(Guid emailCaptureFolderId)
        {
            return m_captures.Values.Where(c => c.EmailCaptureFolderId == emailCaptureFolderId).ToList();
        }

        public IList<EmailCapture> LoadAllEmailCapture(Guid emailCaptureFolderId, DateTime lastSyncTime)
        {
            return LoadAllEmailCapture(emailCaptureFolderId).Where(c => c.LastUpdateTime > lastSyncTime).ToList();
        }

        public void Delete(IList<EmailCapture> emailCaptureList)
        {
            foreach (var emailCapture in emailCaptureList)
            {
                m_captures.Remove(emailCapture.Id);
            }
        }

        private IList<AccountLong> CheckOut(IEnumerable<EmailCaptureFolder> folders)
        {
            var accountLongs = folders.Select(f => new AccountLong { EmailCaptureFolderId = f.Id }).ToList();
            foreach (var acc in accountLongs)
            {
                m_checkedOut.Add(acc.EmailCaptureFolderId);
            }
            return accountLongs;
        }
    }
}
