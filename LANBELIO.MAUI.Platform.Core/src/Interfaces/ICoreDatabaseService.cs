using System.Linq.Expressions;
using SQLite;

namespace LANBELIO.MAUI.Platform.Core.Interfaces;

/// <summary>
/// Basic SQLite database service interface with common CRUD operations.
/// </summary>
public interface ICoreDatabaseService
{
    /// <summary>
    /// SQLite database file path.
    /// </summary>
    string DbPath { get; }

    /// <summary>
    /// Returns an asynchronous query for the specified table type.
    /// </summary>
    AsyncTableQuery<T> AsyncTableQuery<T>() where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Gets all items for a given table type.
    /// </summary>
    Task<List<T>> GetItemsAsync<T>() where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Gets a single item by primary key ID, or null if not found.
    /// </summary>
    Task<T?> GetItemAsync<T>(int id) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Returns the row count for a given table type.
    /// </summary>
    Task<int> CountAsync<T>() where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Returns the row count for a given table type matching the predicate.
    /// </summary>
    Task<int> CountAsync<T>(Expression<Func<T, bool>> predicate) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Inserts a single item. Returns the number of affected rows.
    /// </summary>
    Task<int> InsertItemAsync<T>(T item) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Inserts a range of items. Returns the total rows inserted.
    /// </summary>
    Task<int> InsertItemsAsync<T>(IEnumerable<T> items) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Updates a single item. Returns the number of affected rows.
    /// </summary>
    Task<int> UpdateItemAsync<T>(T item) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Updates a range of items. Returns the total rows updated.
    /// </summary>
    Task<int> UpdateItemsAsync<T>(IEnumerable<T> items) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Saves (inserts or updates) an item.
    /// Returns the number of affected rows.
    /// </summary>
    Task<int> SaveItemAsync<T>(T item) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Deletes a single item. Returns the number of affected rows.
    /// </summary>
    Task<int> DeleteItemAsync<T>(T item) where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Deletes all rows in the given table.
    /// </summary>
    Task ClearAsync<T>() where T : class, IDatabaseEntity, new();

    /// <summary>
    /// Executes a scalar SQL that returns a single integer (e.g., COUNT(*)).
    /// </summary>
    Task<int> ScalarIntAsync(string sql);

    /// <summary>
    /// Executes an arbitrary SQL query that maps to objects of type T.
    /// </summary>
    Task<List<T>> SqlQuery<T>(string sql) where T : class, new();

    /// <summary>
    /// Executes a unit of work in a transaction.
    /// </summary>
    Task RunInTransactionAsync(Action<SQLiteConnection> action);

    /// <summary>
    /// Resets the database.
    /// </summary>
    Task ResetDatabase();
}
