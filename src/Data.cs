/*
 * Holds one named connection for DatabaseActivity. Factory maps DatasourceType 1 to
 * MySqlConnector's factory and throws NotSupportedException for every other value, including the
 * unset 0.
 */
using System;
using System.Data.Common;
using MySqlConnector;

namespace MIBERA.Workflow.Data
{
    public class ConnectionString
    {
        public string Name { get; set; }
        public string ConnectionStringText { get; set; }
        public short DatasourceType { get; set; }

        public DbProviderFactory Factory
        {
            get { return DatasourceType == 1 ? MySqlConnectorFactory.Instance : throw new NotSupportedException("Datasource type " + DatasourceType + " has no provider."); }
        }
    }
}
