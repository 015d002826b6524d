/*
 * Wraps one async SQLite connection for saved playback positions and download records. The
 * constructor blocks on Wait until both tables are created, so every later query can rely on them.
 * A failure there surfaces in the constructor, wrapped in an AggregateException.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ElnoRel.Models;
using SQLite;

namespace ElnoRel.Data
{
    /// <summary>
    /// The app's SQLite database: saved playback positions and download records.
    /// </summary>
    public class VideoItemDatabase
    {
        readonly SQLiteAsyncConnection database;

        public VideoItemDatabase(string dbPath)
        {
            database = new SQLiteAsyncConnection(dbPath);
            database.CreateTableAsync<VideoItem>().Wait();
            database.CreateTableAsync<DownloadSettingsModel>().Wait();
        }

        public Task<List<VideoItem>> GetVideoItemAsync(string videoId)
        {
            return database.Table<VideoItem>().Where(i => i.VideoID == videoId).ToListAsync();
        }

        /// <summary>
        /// Keeps one row per VideoID: a video saved again updates its row.
        /// </summary>
        public async Task<int> SaveVideoAsync(VideoItem item)
        {
            // UpdateAsync matches rows on the primary key, so the item must first take over the
            // found row's ID for the update to overwrite that row. With no match, InsertAsync
            // gives the item a new auto-incremented ID. Only the first match is used.
            var saved = await GetVideoItemAsync(item.VideoID);
            if (saved.Count > 0)
            {
                item.ID = saved[0].ID;
                return await database.UpdateAsync(item);
            }
            return await database.InsertAsync(item);
        }

        public Task<List<DownloadSettingsModel>> GetVideoDownloadingAsync(string id)
        {
            return database.Table<DownloadSettingsModel>().Where(i => i.Id == id).ToListAsync();
        }

        public Task<int> SaveVideoDownloadingAsync(DownloadSettingsModel item)
        {
            // InsertOrReplaceAsync matches on the Id primary key, so saving a record for an
            // existing video id replaces that record instead of adding a second row.
            return database.InsertOrReplaceAsync(item);
        }

        public Task<int> DeleteideoDownloadingAsync(DownloadSettingsModel item)
        {
            return database.DeleteAsync(item);
        }
    }
}
