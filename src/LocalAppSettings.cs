/*
 * An empty type that the settings DAO saves and returns by key.
 */
namespace PELDEBEX.ServerCluster.Server
{
  public class LocalAppSettings
  {
  }
}
