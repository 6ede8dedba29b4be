/*
 * Passes email-capture loads, updates, saves and deletes straight to
 * ServerProvider.Server.MailPoolDB. It also keeps an in-memory cache of AccountLong records, keyed
 * by capture folder id, with a checked-out flag per folder, all guarded by one lock.
 * CheckOut(userId, ...) fills the cache on its first call and reloads it from MailPoolDBIdle once
 * more than a minute has passed. It returns only folders not already flagged, then flags every
 * cached folder. CheckIn clears a folder's flag so the next CheckOut returns that folder again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Library.CommonLibrary;

namespace PELDEBEX.ServerCluster.Email.Capture
{
    internal class MailPool : IMailPool
    {
        /// <summary>
        /// True means CheckOut has handed the folder out and it has not been checked in. False
        /// means it is available.
        /// </summary>
        private readonly IDictionary<Guid, bool> m_checkOutDictionary = new Dictionary<Guid, bool>();
        /// <summary>
        /// Stays null until the first CheckOut. That first call both loads the cache and starts the
        /// one-minute refresh clock.
        /// </summary>
        private IDictionary<Guid, AccountLong> m_accountLongs;
        private readonly object m_checkOutLock = new object();
        private DateTime m_lastCheckOutTime;

        public void CheckIn(Guid emailCaptureFolderId)
        {
            using (TimedLock.Lock(m_checkOutLock))
            {
                // The indexer adds the key if it is absent, so checking in an unknown folder
                // creates an unflagged entry.
                m_checkOutDictionary[emailCaptureFolderId] = false;
            }
        }

        public EmailCapture Update(EmailCapture emailCapture)
        {
            return ServerProvider.Server.MailPoolDB.Update(emailCapture);
        }

        public void Update(IList<EmailCapture> emailCaptureList)
        {
            ServerProvider.Server.MailPoolDB.Update(emailCaptureList);
        }

        public IList<AccountLong> CheckOut(Guid userId, bool forceCheckOutAll)
        {
            using (TimedLock.Lock(m_checkOutLock))
            {
                if (m_accountLongs == null)
                {
                    m_accountLongs = new Dictionary<Guid, AccountLong>();
                    var accountLongs = ServerProvider.Server.MailPoolDBIdle.CheckOut(userId, forceCheckOutAll);
                    foreach (var acc in accountLongs)
                    {
                        m_checkOutDictionary[acc.EmailCaptureFolderId] = false;
                        m_accountLongs[acc.EmailCaptureFolderId] = acc;
                    }
                    m_lastCheckOutTime = DateTime.UtcNow;
                }
                else if ((DateTime.UtcNow - m_lastCheckOutTime) > TimeSpan.FromMinutes(1))
                {
                    // On refresh, every folder not flagged locally is checked in on the server
                    // before the reload.
                    foreach (var acc in m_accountLongs.Values)
                    {
                        if (!m_checkOutDictionary[acc.EmailCaptureFolderId])
                        {
                            ServerProvider.Server.MailPoolDB.CheckIn(acc.EmailCaptureFolderId);
                        }
                    }
                    // Folders still flagged keep their cached AccountLong and their flag. For
                    // example, with cache A (flagged) and B (not), a reload returning B and C
                    // checks B in on the server. The rebuilt cache is B, C plus A, with flags A
                    // true, B false, C false.
                    var checkedOutList = m_checkOutDictionary
                        .Where(e => e.Value).Select(e => e.Key).ToList();
                    var downloadedList = m_accountLongs
                        .Where(e => checkedOutList.Contains(e.Key)).Select(e => e.Value).ToList();

                    var accountLongs = ServerProvider.Server.MailPoolDBIdle.CheckOut(userId, forceCheckOutAll);
                    // ToDictionary throws on a duplicate folder id, while the first-load path lets
                    // later duplicates overwrite earlier ones.
                    m_accountLongs = accountLongs.ToDictionary(e => e.EmailCaptureFolderId);
                    m_checkOutDictionary.Clear();
                    foreach (var acc in downloadedList)
                    {
                        m_accountLongs[acc.EmailCaptureFolderId] = acc;
                    }
                    foreach (var acc in m_accountLongs.Values)
                    {
                        m_checkOutDictionary[acc.EmailCaptureFolderId] = checkedOutList.Contains(acc.EmailCaptureFolderId);
                    }
                    m_lastCheckOutTime = DateTime.UtcNow;
                }

                var alreadyCheckedOutList = m_checkOutDictionary
                    .Where(e => e.Value).Select(e => e.Key).ToList();

                var result = m_accountLongs.Values
                    .Where(e => !alreadyCheckedOutList.Contains(e.EmailCaptureFolderId)).ToList();

                // Every cached folder is now flagged, so another call within the minute and
                // without CheckIn returns an empty list.
                foreach (var key in m_accountLongs.Keys)
                {
                    m_checkOutDictionary[key] = true;
                }
                return result;
            }
        }

        /// <summary>
        /// This overload skips the cache and the flags entirely.
        /// </summary>
        public IList<AccountLong> CheckOut()
        {
            return ServerProvider.Server.MailPoolDBIdle.CheckOut();
        }

        public IList<EmailCapture> LoadAllEmailCapture(Guid emailCaptureFolderId, DateTime lastSyncTime)
        {
            return ServerProvider.Server.MailPoolDB.LoadAllEmailCapture(emailCaptureFolderId, lastSyncTime);
        }

        public IList<EmailCapture> LoadAllEmailCapture(Guid emailCaptureFolderId)
        {
            return ServerProvider.Server.MailPoolDB.LoadAllEmailCapture(emailCaptureFolderId);
        }

        public EmailCaptureFolder Save(EmailCaptureFolder emailCaptureFolder)
        {
            return ServerProvider.Server.MailPoolDB.Save(emailCaptureFolder);
        }

        public bool CheckOutByClient(string emailAddress, string folderName)
        {
            // This always returns false, and the two download methods below do nothing.
            return false;
        }

        public void SetCurrentServerDownload(string emailAddress, string folderName)
        {
        }

        public void ResetCurrentServerDownload()
        {
        }

        public void Delete(IList<EmailCapture> emailCaptureList)
        {
            ServerProvider.Server.MailPoolDB.Delete(emailCaptureList);
        }
    }
}
