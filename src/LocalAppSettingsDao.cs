/*
 * Supplies fixed client-side settings values. The constructor assigns every property, and the
 * private setters keep those values from being changed from outside the class. The store-style
 * methods all throw NotSupportedException, so callers can only read the defaults below.
 */
namespace PELDEBEX.ServerCluster.Email.Capture
{
  using System;

  using PELDEBEX.ServerCluster.Server.Config;

  // For client
  public class LocalAppSettingsDao : ILocalAppSettingsDao
  {
    public LocalAppSettingsDao()
    {
      this.DownloadEmailFromServer       = true;

      this.RunIndex                      = true;
      this.IndexSleepInterval            = TimeSpan.FromMinutes(5);

      this.SendEventLogMessageToClient   = true;

      this.TaskSortByLastName            = false;
      this.MaxInboxEmailCaptureWorker    = 7;
      this.MaxOtherEmailCaptureWorker    = 3;

      // Both sync credentials start as null, so readers of this object get no Google client id or
      // secret.
      this.GoogleSyncClientId            = null;
      this.GoogleSyncClientSecret        = null;
    }

    /// <summary>
    /// Saving, looking up and removing entries by key are not supported here; each call throws
    /// immediately.
    /// </summary>
    public void SaveOrUpdate(Server.LocalAppSettings localAppSettings)
    {
      throw new NotSupportedException();
    }

    public Server.LocalAppSettings Get(string key)
    {
      throw new NotSupportedException();
    }

    public void Remove(string key)
    {
      throw new NotSupportedException();
    }

    public bool DownloadEmailFromServer { get; private set; }

    public bool RunIndex { get; private set; }

    public TimeSpan IndexSleepInterval { get; private set; }

    public bool SendEventLogMessageToClient { get; private set; }

    public bool TaskSortByLastName { get; private set; }

    public int MaxInboxEmailCaptureWorker { get; private set; }

    public int MaxOtherEmailCaptureWorker { get; private set; }

    public string GoogleSyncClientId { get; private set; }

    public string GoogleSyncClientSecret { get; private set; }
  }
}
