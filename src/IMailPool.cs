/*
 * Declares the mail pool: saving capture folders, checking a user's folders out and back in, and
 * writing, loading and deleting captures. It also records which address and folder the server or a
 * client is downloading.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Access.Proxy;

namespace PELDEBEX.ServerCluster.Email.Capture
{
    public interface IMailPool
    {
        void CheckIn(Guid emailCaptureFolderId);

        EmailCapture Update(EmailCapture emailCapture);

        void Update(IList<EmailCapture> emailCaptureList);

        IList<AccountLong> CheckOut(Guid userId, bool forceCheckOutAll);

        IList<AccountLong> CheckOut();

        /// <summary>
        /// The tests expect this overload to return only the captures changed after lastSyncTime.
        /// </summary>
        IList<EmailCapture> LoadAllEmailCapture(Guid emailCaptureFolderId, DateTime lastSyncTime);

        IList<EmailCapture> LoadAllEmailCapture(Guid emailCaptureFolderId);

        EmailCaptureFolder Save(EmailCaptureFolder emailCaptureFolder);

        bool CheckOutByClient(string emailAddress, string folderName);

        void SetCurrentServerDownload(string emailAddress, string folderName);

        void ResetCurrentServerDownload();

        void Delete(IList<EmailCapture> emailCaptureList);
    }
}
