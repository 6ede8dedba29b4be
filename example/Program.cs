/*
 * Runs a console walk-through of the mail-capture library and prints each result. It builds a
 * connection string from a data folder and prints the capture worker settings. It then saves three
 * capture folders, checks them out and back in, and writes, reloads and deletes captures. Program
 * is itself the IGlobal that gives Database its data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Email.Capture;
using PELDEBEX.ServerCluster.Global;

namespace Example
{
    public class Program : IGlobal
    {
        private readonly string m_dataPath;

        private Program(string dataPath)
        {
            m_dataPath = dataPath;
        }

        public string DataPath
        {
            get { return m_dataPath; }
        }

        public static void Main(string[] args)
        {
            // The first argument, if there is one, names the data folder; otherwise the system
            // temp folder is used.
            var global = new Program(args.Length > 0 ? args[0] : Path.GetTempPath());
            Console.WriteLine("Connection string: " + new Database(global).ConnectionString);

            var settings = new LocalAppSettingsDao();
            Console.WriteLine("Workers: {0} inbox, {1} other; index every {2}",
                settings.MaxInboxEmailCaptureWorker, settings.MaxOtherEmailCaptureWorker, settings.IndexSleepInterval);

            var pool = new MailPool();
            var user = Guid.NewGuid();
            var folder = pool.Save(new EmailCaptureFolder { UserId = user });
            pool.Save(new EmailCaptureFolder { UserId = user });
            pool.Save(new EmailCaptureFolder { UserId = Guid.NewGuid() });
            Console.WriteLine("Saved two folders for one user and one for another");
            // The tests run the same steps and expect these four counts to be 2, then 0 while both
            // folders are still out, then 1 after one check-in, and 1 for all users, which is the
            // other user's folder.
            Console.WriteLine("Checked out: " + pool.CheckOut(user, false).Count);
            Console.WriteLine("Checked out again: " + pool.CheckOut(user, false).Count);
            pool.CheckIn(folder.Id);
            Console.WriteLine("Checked out after one check-in: " + pool.CheckOut(user, false).Count);
            Console.WriteLine("Free folders of all users: " + pool.CheckOut().Count);

            // This time is taken before the update, so both new captures count as changed since
            // it.
            var before = DateTime.UtcNow;
            var captures = new List<EmailCapture> { new EmailCapture { EmailCaptureFolderId = folder.Id }, new EmailCapture { EmailCaptureFolderId = folder.Id } };
            pool.Update(captures);
            Console.WriteLine("Captures since before the update: " + pool.LoadAllEmailCapture(folder.Id, before).Count);
            pool.Delete(new List<EmailCapture> { captures[0] });
            Console.WriteLine("Captures after deleting one: " + pool.LoadAllEmailCapture(folder.Id).Count);
        }
    }
}
