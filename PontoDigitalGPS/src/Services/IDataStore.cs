/*
 * Declares a generic asynchronous store for items of type T: add, update, delete and fetch by
 * string id, plus listing with an optional refresh flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ponto_Digital_GPS.Services
{
    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
