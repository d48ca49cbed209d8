/*
 * Owns the SQLiteAsyncConnection for the app's local database and exposes generic CRUD, counting,
 * paging and raw-SQL calls over it. The constructor resolves the file path through IFileHelper,
 * opens the connection and blocks until each entity table exists, so callers can query as soon as
 * construction returns. The other methods forward to that connection, and ClearAsync and
 * ResetDatabase rebuild tables by dropping and recreating them.
 */
using System.Linq.Expressions;
using SQLite;
using LANBELIO.MAUI.Platform.Core.Database.DatabaseEntity;
using LANBELIO.MAUI.Platform.Core.Interfaces;
using LANBELIO.MAUI.Platform.Core.Shared;

namespace LANBELIO.MAUI.Platform.Core.Database;

/// <summary>
///     A facade over the SQLiteAsyncConnection.
/// </summary>
public class CoreDatabaseService : ICoreDatabaseService
{
    protected SQLiteAsyncConnection connection;

    public string DbPath { get; private set; }

    public CoreDatabaseService(IFileHelper filehelper, string databaseName = null)
    {
        try
        {
            // Only null selects the default file name; any other value is used as given.
            if (databaseName == null)
                databaseName = "CoreSQLite.db3";

            DbPath = filehelper.GetLocalFilePath(databaseName);
            DD.T("--------------------------");
            DD.T("DBPATH: " + DbPath);
            DD.T("--------------------------");

            connection = new SQLiteAsyncConnection(DbPath);
            // Each CreateTableAsync is waited on, so the constructor returns only once the table
            // exists; a failure here surfaces through the catch below.
            connection.CreateTableAsync<Channel>().Wait();
            connection.CreateTableAsync<Competition>().Wait();
            connection.CreateTableAsync<Game>().Wait();
            connection.CreateTableAsync<GameChannel>().Wait();
            connection.CreateTableAsync<GameWatch>().Wait();
            connection.CreateTableAsync<Setting>().Wait();
            connection.CreateTableAsync<Sport>().Wait();
            connection.CreateTableAsync<Team>().Wait();
        }
        catch (Exception e)
        {
            // Any failure in path resolution, opening or table creation is rethrown as a plain
            // Exception whose message embeds the original exception's text.
            throw new Exception("Database failed to create " + e);
        }
    }



    /// <summary>
    /// Not Async.
    /// </summary>
    public AsyncTableQuery<T> AsyncTableQuery<T>() where T : class, IDatabaseEntity, new()
    {
        // Only builds a query object; nothing runs against the database until a terminal call such
        // as ToListAsync or CountAsync.
        return connection.Table<T>();
    }

    public Task<List<T>> GetItemsAsync<T>() where T : class, IDatabaseEntity, new()
    {
        return connection.Table<T>().ToListAsync();
    }

    public Task<T> GetItemAsync<T>(int id) where T : class, IDatabaseEntity, new()
    {
        // Filters on ID in SQL and resolves to null when no row matches.
        return connection.Table<T>().Where(i => i.ID == id).FirstOrDefaultAsync();
    }


    public Task<int> CountAsync<T>() where T : class, IDatabaseEntity, new()
    {
        return connection.Table<T>().CountAsync();
    }


    public Task<int> CountAsync<T>(Expression<Func<T, bool>> predicate) where T : class, IDatabaseEntity, new()
    {
        return connection.Table<T>().CountAsync(predicate);
    }

    public Task<int> InsertItemAsync<T>(T item) where T : class, IDatabaseEntity, new()
    {
        return connection.InsertAsync(item);
    }

    public Task<int> InsertItemsAsync<T>(IEnumerable<T> items) where T : class, IDatabaseEntity, new()
    {
        return connection.InsertAllAsync(items);
    }


    public Task<int> UpdateItemAsync<T>(T item) where T : class, IDatabaseEntity, new()
    {
        return connection.UpdateAsync(item);
    }

    public Task<int> UpdateItemsAsync<T>(IEnumerable<T> items) where T : class, IDatabaseEntity, new()
    {
        return connection.UpdateAllAsync(items);
    }

    public Task<int> UpdateAllAsync<T>(IEnumerable<T> items) where T : class, IDatabaseEntity, new()
    {
        return connection.UpdateAllAsync(items);
    }

    /// <summary>
    /// Chooses by ID alone: nonzero means update, zero means insert. UpdateAsync returns the number
    /// of rows changed, so an item with ID 5 that is not yet stored changes 0 rows and nothing is
    /// inserted.
    /// </summary>
    public Task<int> SaveItemAsync<T>(T item) where T : class, IDatabaseEntity, new()
    {
        if (item.ID != 0)
            return connection.UpdateAsync(item);
        return connection.InsertAsync(item);
    }

    public Task<int> DeleteItemAsync<T>(T item) where T : class, IDatabaseEntity, new()
    {
        return connection.DeleteAsync(item);
    }

    /// <summary>
    /// Takes two round trips, a lookup and then the delete; -1 marks an ID with no row, distinct
    /// from the row count DeleteAsync returns.
    /// </summary>
    public async Task<int> DeleteItemByIdAsync<T>(int id) where T : class, IDatabaseEntity, new()
    {
        var item = await GetItemAsync<T>(id);
        if (item != null)
        {
            return await connection.DeleteAsync(item);
        }

        return -1;
    }


    public async Task ClearAsync<T>() where T : class, IDatabaseEntity, new()
    {
        // Dropping before creating empties the table and rebuilds it from T's current mapping; the
        // recreate must follow, or later calls on T find no table.
        await connection.DropTableAsync<T>();
        await connection.CreateTableAsync<T>();
    }

    public async Task<int> ScalarIntAsync(string sql)
    {
        return await connection.ExecuteScalarAsync<int>(sql);
    }

    /// <summary>
    /// Runs raw SQL and maps result columns onto T's properties by name; T need not be an
    /// IDatabaseEntity.
    /// </summary>
    public Task<List<T>> SqlQuery<T>(string sql) where T : class, new()
    {
        return connection.QueryAsync<T>(sql);
    }

    public Task<T> FindAsync<T>(Expression<Func<T, bool>> predicate) where T : class, new()
    {
        return connection.Table<T>().Where(predicate).FirstOrDefaultAsync();
    }

    public Task<List<T>> GetAsync<T>(Expression<Func<T, bool>> predicate) where T : class, new()
    {
        return connection.Table<T>().Where(predicate).ToListAsync();
    }

    public Task<List<T>> GetAsync<T>(int skip, int take) where T : class, new()
    {
        return connection.Table<T>()
            .Skip(skip).Take(take)
            .ToListAsync();
    }

    public Task<List<T>> GetAsync<T>(Expression<Func<T, bool>> predicate, int skip, int take) where T : class, new()
    {
        return connection.Table<T>().Where(predicate)
            .Skip(skip).Take(take)
            .ToListAsync();
    }

    public async Task ResetDatabase()
    {
        // ClearAsync will drop and recreate each table
        await ClearAsync<Channel>();
        await ClearAsync<Competition>();
        await ClearAsync<Game>();
        await ClearAsync<GameChannel>();
        await ClearAsync<GameWatch>();
        await ClearAsync<Setting>();
        await ClearAsync<Sport>();
        await ClearAsync<Team>();

    }

    /// <summary>
    /// The action receives the synchronous SQLiteConnection; sqlite-net commits when it returns and
    /// rolls back if it throws.
    /// </summary>
    public async Task RunInTransactionAsync(Action<SQLiteConnection> action)
    {
        await connection.RunInTransactionAsync(action);
    }
}
