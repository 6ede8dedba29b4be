/*
 * Builds a connection string for the ClientCache.sdf data file under the global data path. If that
 * file is missing, it first seeds it by copying a same-named file from the current working
 * directory.
 */
using System.IO;
using PELDEBEX.ServerCluster.Global;

namespace PELDEBEX.ServerCluster.Email.Capture
{
    public class Database
    {
        private readonly IGlobal m_global;

        public Database(IGlobal global)
        {
            m_global = global;
        }

        public string ConnectionString
        {
            get
            {
                var dataFile = Path.Combine(m_global.DataPath, "ClientCache.sdf");
                // The copy happens only when the target is absent. If neither file exists, the
                // returned string still points at the missing path.
                if (!File.Exists(dataFile))
                {
                    if (File.Exists("ClientCache.sdf"))
                    {
                        File.Copy("ClientCache.sdf", dataFile);
                    }
                }
                return string.Format("Data Source={0};Password=PASSWORD_PLACEHOLDER;Persist Security Info=True", dataFile);
            }
        }
    }
}
