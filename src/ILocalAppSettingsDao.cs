/*
 * Declares keyed LocalAppSettings records and read-only settings for email download, indexing,
 * event-log forwarding, task sorting, capture worker counts and Google sync credentials.
 */
namespace PELDEBEX.ServerCluster.Server.Config
{
  using System;

  public interface ILocalAppSettingsDao
  {
    void SaveOrUpdate(LocalAppSettings localAppSettings);

    LocalAppSettings Get(string key);

    void Remove(string key);

    bool DownloadEmailFromServer { get; }

    bool RunIndex { get; }

    TimeSpan IndexSleepInterval { get; }

    bool SendEventLogMessageToClient { get; }

    bool TaskSortByLastName { get; }

    int MaxInboxEmailCaptureWorker { get; }

    int MaxOtherEmailCaptureWorker { get; }

    string GoogleSyncClientId { get; }

    string GoogleSyncClientSecret { get; }
  }
}
