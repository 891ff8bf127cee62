/*
 * Stores, reads and removes a User asynchronously; the database name is assignable.
 */
using Synolin.Models;
using System.Threading.Tasks;

namespace Synolin.Helpers
{
    public interface IDatabaseHelper
    {
        string DatabaseName { get; set; }
        Task<User> GetUser();
        Task<bool> RemoveUser();
        Task<bool> SaveUserAsync(User user);
    }
}
