/*
 * A SQLite row that stores a JSON string under an integer primary key.
 */
using SQLite;

namespace Synolin.Models
{
    public class SQLDataRow
    {
        [PrimaryKey]
        public int id { get; set; }
        public string json { get; set; }
    }
}
