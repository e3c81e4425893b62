/*
 * Deletes rows through stored procedures, one public method per procedure, each building an EXEC
 * statement with its key interpolated into the text and passing it to the shared data context's
 * ExecuteQueryAsync. Two result shapes are used. The first five methods return a bool that is true
 * when the call ran without error. The rest return the first integer the procedure selects, or -1
 * when the call failed. Every method catches its own exceptions, so callers never see a throw and
 * must check the returned value instead.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Ixbenix.Repository
{
    public  class DeleteData
    {
        /// <summary>
        /// Shared with every other DeleteData instance and every other user of the singleton, since
        /// GetContext hands out the same context object each time.
        /// </summary>
        private readonly IxbenixDataContext _context;
        public DeleteData()
        {
            // GetContext opens the context's own connection if it is not open, so constructing
            // this class can throw when that open fails; the queries below still run on a separate
            // connection that ExecuteQueryAsync opens per call.
            this._context = IxbenixDataContextSingleton.Instance.GetContext();
        }

        /// <summary>
        /// Delete data from Touchline Table By ItemId
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public async Task<bool> TouchLineByItemIdAsync(int itemId)
        {
            // The result list's contents are not read: any non-null list, even an empty one or one
            // holding false, yields true, so a procedure that removes no row still returns true.
            try
            {
                // The integer is written straight into the statement text, for example itemId 42
                // gives EXEC Touchline_Delete @ItemId=42.
                var query =
                    $"EXEC Touchline_Delete @ItemId={itemId}";
                // ExecuteQueryAsync returns null when the delete failed.
                return await this._context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false) != null;
            }
            catch (Exception ex)
            {
                // ignored
                return false;
            }
        }

        /// <summary>
        /// Delete data from Touchline Table By Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> TouchLineByIdAsync(int id)
        {
            // Same pattern as TouchLineByItemIdAsync but keyed on the row's own Id instead of its
            // item; true means only that the call raised no error.
            try
            {
                var query =
                    $"EXEC Touchline_DeleteById @Id={id}";
                // ExecuteQueryAsync returns null when the delete failed.
                return await this._context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false) != null;
            }
            catch (Exception ex)
            {
                // ignored
                return false;
            }
        }

        /// <summary>
        /// Delete data from ImmediateBilag Table By HeaderId
        /// </summary>
        /// <param name="headerId"></param>
        /// <returns></returns>
        public async Task<bool> ImmediateBilagAsync(int headerId)
        {
            // Takes a header id, not a row id, so whatever the procedure removes for that header
            // goes in one call.
            try
            {
                var query =
                    $"EXEC ImmediateBilag_Delete @HeaderId={headerId}";
                // ExecuteQueryAsync returns null when the delete failed.
                return await this._context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false) != null;
            }
            catch (Exception ex)
            {
                // ignored
                return false;
            }
        }

        /// <summary>
        /// Delete data from Tables Table By TableName
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public async Task<bool> TableByTableNameAsync(string tableName)
        {
            try
            {
                // Single quotes inside the name are doubled so the value stays one SQL string
                // literal: Order's becomes 'Order''s'. A null name interpolates as nothing, giving
                // @TableName=''.
                var query =
                    $"EXEC Tables_DeleteByTableName @TableName='{tableName?.Replace("'", "''")}'";
                return await this._context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false) != null;
            }
            catch (Exception)
            {
                // ignored
                return false;
            }
        }


        /// <summary>
        /// Same bool contract as the methods above, calling VareGruppe_Delete with the given Id.
        /// </summary>
        public async Task<bool> VareGruppeAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC VareGruppe_Delete @Id={id}";
                // ExecuteQueryAsync returns null when the delete failed.
                return await this._context.ExecuteQueryAsync<bool>(query).ConfigureAwait(false) != null;
            }
            catch (Exception)
            {
                // ignored
                return false;
            }
        }

        /// <summary>
        /// From here on each method returns the procedure's first selected integer; an empty result
        /// gives 0 through FirstOrDefault, so 0 means no value was selected while -1 means the call
        /// failed.
        /// </summary>
        public async Task<int> CategoryAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC Category_Delete @Id={id}";
                // ExecuteQueryAsync maps each row's first column to int; a mapping error fails the
                // query inside it, which logs it and returns null, hence -1 on the next line.
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }
        public async Task<int> TouchHeaderAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC TouchHeader_Delete @Id={id}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }
            
        /// <summary>
        /// Takes the item id, not an image id; what is removed for that item is decided by
        /// ItemImage_DeleteByItemId.
        /// </summary>
        public async Task<int> ItemImageAsync(int itemId)
        {
            try
            {
                var query =
                    $"EXEC ItemImage_DeleteByItemId @ItemId={itemId}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }
        
        /// <summary>
        /// Same item-keyed shape as ItemImageAsync, calling ItemColor_DeleteByItemId.
        /// </summary>
        public async Task<int> ItemColorAsync(int itemId)
        {
            try
            {
                var query =
                    $"EXEC ItemColor_DeleteByItemId @ItemId={itemId}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }

        public async Task<int> ProducerAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC Producer_Delete @Id={id}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }

        /// <summary>
        /// Keyed on the purchase header rather than a line id; nothing here ties this call to
        /// PurchaseHeaderAsync, so callers set the order of the two.
        /// </summary>
        public async Task<int> PurchaseLinesAsync(int headerId)
        {
            try
            {
                var query =
                    $"EXEC PurchaseLine_Delete @HeaderId={headerId}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }

        public async Task<int> PurchaseHeaderAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC PurchaseHeader_Delete @Id={id}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }


         public async Task<int> AccountAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC Account_Delete @Id={id}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }

         public async Task<int> ItemAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC Item_Delete @Id={id}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }

        public async Task<int> ItemNutritionalFactAsync(int itemId, int nutritionalFactId)
        {
            try
            {
                var query =
                    $@"EXEC Item_NutritionalFact_Delete  
                                        @ItemId			={itemId},
                                        @NutritionalFactId	={nutritionalFactId} ";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                // -1 marks a failed call, as in the other deletes.
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }


         /// <summary>
         /// Same int contract as CategoryAsync, calling GiftCard_Delete with the given Id.
         /// </summary>
         public async Task<int> GiftCardAsync(int id)
        {
            try
            {
                var query =
                    $"EXEC GiftCard_Delete @Id={id}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }

        /// <summary>
        /// Delete data from ItemParentChild Table By ParentId
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public async Task<int> ItemParentChildAsync(int parentId)
        {
            try
            {
                // Passes only the parent id, so one call covers whatever child links the procedure
                // removes for that parent.
                var query =
                    $"EXEC ItemParentChild_Delete @ParentId={parentId}";
                var result =  await this._context.ExecuteQueryAsync<int>(query).ConfigureAwait(false);
                return result != null ? result.FirstOrDefault() : -1;
            }
            catch (Exception ex)
            {
                // ignored
                return -1;
            }
        }

    }
}
