/*
 * Checks that the video database keeps one row per id: saving an id again replaces its earlier
 * row, and a download record can be updated and then deleted by its id alone. xUnit builds a new
 * instance for each test, so each test gets its own database file, named by a new Guid in the
 * temporary folder.
 */
using System;
using System.IO;
using ElnoRel.Data;
using ElnoRel.Models;
using Xunit;

namespace ElnoRel.Tests
{
    public class DatabaseTests
    {
        readonly VideoItemDatabase database = new VideoItemDatabase(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db3"));

        [Fact]
        public void APositionSavedTwiceLeavesOneRowHoldingTheLaterOne()
        {
            database.SaveVideoAsync(new VideoItem { VideoID = "v1", Name = "One", Position = "10" }).Wait();
            database.SaveVideoAsync(new VideoItem { VideoID = "v2", Name = "Two", Position = "5" }).Wait();
            database.SaveVideoAsync(new VideoItem { VideoID = "v1", Name = "One", Position = "20" }).Wait();

            var saved = database.GetVideoItemAsync("v1").Result;
            Assert.Equal("20", Assert.Single(saved).Position);
            Assert.Equal("5", Assert.Single(database.GetVideoItemAsync("v2").Result).Position);
        }

        [Fact]
        public void ADownloadRecordIsSavedUpdatedAndDeletedById()
        {
            database.SaveVideoDownloadingAsync(new DownloadSettingsModel { Id = "v1", Title = "One", IsDownloading = true }).Wait();
            database.SaveVideoDownloadingAsync(new DownloadSettingsModel { Id = "v1", Title = "One", IsDownloading = false }).Wait();
            Assert.False(Assert.Single(database.GetVideoDownloadingAsync("v1").Result).IsDownloading);

            // Only Id is set, yet the record goes, so the delete matches by id alone.
            database.DeleteideoDownloadingAsync(new DownloadSettingsModel { Id = "v1" }).Wait();
            Assert.Empty(database.GetVideoDownloadingAsync("v1").Result);
        }
    }
}
