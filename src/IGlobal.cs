namespace PELDEBEX.ServerCluster.Global
{
    // Handed in by the library's caller.
    public interface IGlobal
    {
        string DataPath { get; }
    }
}
