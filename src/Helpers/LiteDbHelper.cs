using System;
using System.IO;
using System.Threading.Tasks;
using Synolin.Models;
using Newtonsoft.Json;
using SQLite;

namespace Synolin.Helpers
{
    /// <summary>
    /// Keeps the current user as JSON in row 1 of the SQLDataRow table.
    /// </summary>
    public class LiteDbHelper : IDatabaseHelper
    {
        const int UserRowId = 1;

        /// <summary>
        /// A file name goes in the app's data folder; a full path is used as it is.
        /// </summary>
        public string DatabaseName { get; set; } = "synolin.db3";

        async Task<SQLiteAsyncConnection> OpenAsync()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            var connection = new SQLiteAsyncConnection(Path.Combine(folder, DatabaseName));
            await connection.CreateTableAsync<SQLDataRow>();
            return connection;
        }

        public async Task<User> GetUser()
        {
            var connection = await OpenAsync();
            var row = await connection.FindAsync<SQLDataRow>(UserRowId);
            return row == null ? null : JsonConvert.DeserializeObject<User>(row.json);
        }

        public async Task<bool> RemoveUser()
        {
            var connection = await OpenAsync();
            return await connection.DeleteAsync<SQLDataRow>(UserRowId) > 0;
        }

        public async Task<bool> SaveUserAsync(User user)
        {
            var connection = await OpenAsync();
            return await connection.InsertOrReplaceAsync(new SQLDataRow { id = UserRowId, json = JsonConvert.SerializeObject(user) }) > 0;
        }
    }
}
