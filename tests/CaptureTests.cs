/*
 * xUnit tests that check MailPool, Database and LocalAppSettingsDao through their results. xUnit
 * builds a new instance for each test. The constructor installs a fresh ServerProvider.Server and
 * a new temporary DataPath, so folders and captures from one test don't leak into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Email.Capture;
using PELDEBEX.ServerCluster.Global;
using PELDEBEX.ServerCluster.Server.Config;
using Xunit;

namespace Tests
{
    public class CaptureTests : IGlobal
    {
        private readonly MailPool m_pool = new MailPool();
        private readonly Guid m_user = Guid.NewGuid();

        public CaptureTests()
        {
            ServerProvider.Server = new InMemoryServer();
            DataPath = Directory.CreateTempSubdirectory().FullName;
        }

        public string DataPath { get; private set; }

        [Fact]
        public void ConnectionStringSeedsDataFolderFromWorkingDirectory()
        {
            // Expects the connection string to name ClientCache.sdf inside DataPath, and expects
            // no file there while the working directory has none.
            var dataFile = Path.Combine(DataPath, "ClientCache.sdf");
            Assert.Contains("Data Source=" + dataFile + ";", new Database(this).ConnectionString);
            Assert.False(File.Exists(dataFile));
            // With a seed file in the working directory, the test expects Database to copy it into
            // the data folder. The finally block removes the seed so later tests start without it.
            File.WriteAllText("ClientCache.sdf", "seed");
            try
            {
                Assert.Contains(dataFile, new Database(this).ConnectionString);
                Assert.Equal("seed", File.ReadAllText(dataFile));
            }
            finally
            {
                File.Delete("ClientCache.sdf");
            }
        }

        [Fact]
        public void ClientSettingsAreFixedAndNotPersisted()
        {
            ILocalAppSettingsDao settings = new LocalAppSettingsDao();
            // Expects fixed worker counts of 7 and 3, and expects Get to throw
            // NotSupportedException.
            Assert.Equal(7, settings.MaxInboxEmailCaptureWorker);
            Assert.Equal(3, settings.MaxOtherEmailCaptureWorker);
            Assert.Throws<NotSupportedException>(() => settings.Get("key"));
        }

        [Fact]
        public void CheckOutHandsEachFolderToOneCallerUntilCheckIn()
        {
            var first = NewFolder(m_user);
            var second = NewFolder(m_user);
            var other = NewFolder(Guid.NewGuid());
            // Both of this user's folders come out first, and a second call gets none while they
            // are held. The check-in frees only the first folder. The all-users call returns just
            // the other user's folder.
            AssertFolders(m_pool.CheckOut(m_user, false), first, second);
            Assert.Empty(m_pool.CheckOut(m_user, false));
            m_pool.CheckIn(first.Id);
            AssertFolders(m_pool.CheckOut(m_user, false), first);
            AssertFolders(m_pool.CheckOut(), other);
        }

        [Fact]
        public void CheckOutAfterAMinuteRefreshesFromServerKeepingHandedOutFolders()
        {
            var checkedIn = NewFolder(m_user);
            NewFolder(m_user);
            m_pool.CheckOut(m_user, false);
            m_pool.CheckIn(checkedIn.Id);
            var saved = NewFolder(m_user);
            // Sleeps past a minute, so this test alone takes over a minute. The next check-out is
            // expected to return the checked-in folder and the later-saved folder, but not the one
            // still held.
            Thread.Sleep(TimeSpan.FromSeconds(61));
            AssertFolders(m_pool.CheckOut(m_user, false), checkedIn, saved);
        }

        [Fact]
        public void CapturesAreUpdatedLoadedSinceATimeAndDeleted()
        {
            var folderId = NewFolder(m_user).Id;
            var early = m_pool.Update(new EmailCapture { EmailCaptureFolderId = folderId });
            var since = DateTime.UtcNow;
            // since is taken after the first update, and the sleep separates it from the next two
            // updates, so only those two are expected after since.
            Thread.Sleep(20);
            m_pool.Update(new List<EmailCapture> { new EmailCapture { EmailCaptureFolderId = folderId }, new EmailCapture { EmailCaptureFolderId = folderId } });
            Assert.Equal(2, m_pool.LoadAllEmailCapture(folderId, since).Count);
            m_pool.Delete(new List<EmailCapture> { early });
            var left = m_pool.LoadAllEmailCapture(folderId);
            Assert.Equal(2, left.Count);
            Assert.DoesNotContain(left, c => c.Id == early.Id);
        }

        private EmailCaptureFolder NewFolder(Guid userId)
        {
            return m_pool.Save(new EmailCaptureFolder { UserId = userId });
        }

        private static void AssertFolders(IList<AccountLong> accountLongs, params EmailCaptureFolder[] folders)
        {
            // Compares sorted IDs, so the order of the returned list doesn't matter.
            Assert.Equal(folders.Select(f => f.Id).OrderBy(g => g), accountLongs.Select(a => a.EmailCaptureFolderId).OrderBy(g => g));
        }
    }
}
