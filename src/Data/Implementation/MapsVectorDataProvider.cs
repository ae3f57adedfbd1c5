/*
 * Reads the vector maps from the database named by the "MapsVectorDb" configuration entry, opening
 * a new connection for each call. GetMapsVectorList asynchronously returns the name and
 * description of every row, sorted by name. GetMapsVectorByName synchronously fetches one row's
 * Data column through a parameterized name lookup. Apart from the shared Instance, no state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Threading.Tasks;
using DalvaVan.Ccure.MapsVectorExporter.Data.Model;

namespace DalvaVan.Ccure.MapsVectorExporter.Data.Implementation
{
    /// <summary>
    /// Reads the maps from the database that App.config's "MapsVectorDb" connection names; its
    /// providerName picks the ADO.NET provider.
    /// </summary>
    public class MapsVectorDataProvider
    {
        public static MapsVectorDataProvider Instance { get; } = new MapsVectorDataProvider();

        /// <summary>
        /// Each call returns a new, unopened connection, and the caller must open and dispose it.
        /// </summary>
        private DbConnection CreateConnection()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["MapsVectorDb"];
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }

        public async Task<List<MapsVector>> GetMapsVectorList()
        {
            var mapsVectorList = new List<MapsVector>();
            using (DbConnection connection = CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                await connection.OpenAsync();
                command.CommandText = "SELECT Name, Description FROM MapsVector ORDER BY Name";
                using (DbDataReader reader = await command.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Description goes through Convert.ToString, so a DBNull comes back as an
                        // empty string. Name is read with GetString and must not be NULL.
                        mapsVectorList.Add(new MapsVector { Name = reader.GetString(0), Description = Convert.ToString(reader[1]) });
                    }
                }
            }
            return mapsVectorList;
        }

        public byte[] GetMapsVectorByName(string name)
        {
            using (DbConnection connection = CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = "SELECT Data FROM MapsVector WHERE Name = @name";
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@name";
                parameter.Value = name;
                command.Parameters.Add(parameter);
                // ExecuteScalar yields the first column of the first row. If no row has this name
                // it returns null, and the cast passes that null on to the caller.
                return (byte[])command.ExecuteScalar();
            }
        }
    }
}
