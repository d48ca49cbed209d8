/*
 * Gives each entity type a typed repository: every method forwards to the shared
 * ICoreDatabaseService with T fixed, and the predicate and paging overloads build their query on
 * AsyncTableQuery so filtering, skipping and taking run in SQLite rather than in memory.
 * Subclasses such as TeamManager add domain queries on top.
 */
using System.Linq.Expressions;
using SQLite;
using LANBELIO.MAUI.Platform.Core.Interfaces;

namespace LANBELIO.MAUI.Platform.Core.Database;

public class BaseManager<T> where T : class, IDatabaseEntity, new()
{
    public ICoreDatabaseService db { get; }

    public BaseManager(ICoreDatabaseService database)
    {
        db = database;
    }


    public Task RunInTransactionAsync(Action<SQLiteConnection> action)
    {
        return db.RunInTransactionAsync(action);
    }


    public AsyncTableQuery<T> AsyncTableQuery()
    {
        return db.AsyncTableQuery<T>();
    }

    public Task<List<T>> GetItemsAsync()
    {
        return db.GetItemsAsync<T>();
    }

    /// <summary>
    /// Resolves to null when no row has this ID, because the service looks it up with
    /// FirstOrDefaultAsync.
    /// </summary>
    public Task<T> Get(int id)
    {
        return db.GetItemAsync<T>(id);
    }

    public Task<int> InsertItemAsync(T item)
    {
        return db.InsertItemAsync(item);
    }

    /// <summary>
    /// Inserts when item.ID is 0 and updates otherwise; the service's SaveItemAsync covers the
    /// nonzero-ID case.
    /// </summary>
    public Task<int> SaveItemAsync(T item)
    {
        return db.SaveItemAsync(item);
    }

    public Task<int> DeleteItemAsync(T item)
    {
        return db.DeleteItemAsync(item);
    }
    
    public Task<List<T>> SqlQuery(string sql)
    {
        return db.SqlQuery<T>(sql);
    }
    
    public Task<int> CountAsync()
    {
        return db.CountAsync<T>();
    }

    /// <summary>
    /// sqlite-net translates the predicate to SQL, so it may only use expressions that library can
    /// translate.
    /// </summary>
    public Task<int> CountAsync(Expression<Func<T,bool>> predicate)
    {
        return db.CountAsync( predicate);
    }


    public Task ClearAsync()
    {
        return db.ClearAsync<T>();
    }

    public Task<int> ScalarIntAsync(string sql)
    {
        return db.ScalarIntAsync(sql);
    }

    public Task<T> GetItem(Expression<Func<T, bool>> predicate)
    {
        return db.AsyncTableQuery<T>().Where(predicate).FirstOrDefaultAsync();
    }

    public Task<List<T>> GetItemsAsync(Expression<Func<T, bool>> predicate)
    {
        return db.AsyncTableQuery<T>().Where(predicate).ToListAsync();
    }

    /// <summary>
    /// No ordering is applied, so which rows a page holds follows SQLite's row order; e.g. skip 20,
    /// take 10 returns rows 21 to 30 of that order.
    /// </summary>
    public Task<List<T>> GetItemsAsync(int skip, int take)
    {
        return db.AsyncTableQuery<T>()
            .Skip(skip).Take(take)                
            .ToListAsync();
    }

    public Task<List<T>> GetItemsAsync(Expression<Func<T, bool>> predicate, int skip, int take)
    {
        return db.AsyncTableQuery<T>().Where(predicate)
            .Skip(skip).Take(take)
            .ToListAsync();
    }

    public Task<int> InsertItemsAsync(IEnumerable<T> items)
    {
        return db.InsertItemsAsync(items);
    }

    public Task<int> UpdateItemsAsync(IEnumerable<T> items)
    {
        return db.UpdateItemsAsync(items);
    }
}
