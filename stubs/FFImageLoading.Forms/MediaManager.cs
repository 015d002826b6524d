// Stand-in for the MediaManager plug-in (not served here): a player that keeps what plays and raises
// PositionChanged every second while something plays. It makes no sound.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediaManager.Library;
using MediaManager.Playback;

namespace MediaManager
{
    public static class CrossMediaManager
    {
        public static MediaManagerImplementation Current { get; } = new MediaManagerImplementation();
    }

    /// <summary>
    /// This stub has only Stopped and Playing; the plug-in's state also has values such as Paused
    /// and Buffering.
    /// </summary>
    public enum MediaPlayerState { Stopped, Playing }

    public class MediaManagerImplementation
    {
        Timer timer;

        public event EventHandler<PositionChangedEventArgs> PositionChanged;

        public MediaPlayerState State { get; private set; }
        public TimeSpan Position { get; private set; }
        public MediaQueue Queue { get; } = new MediaQueue();
        public MediaExtractor Extractor { get; } = new MediaExtractor();
        public MediaNotificationManager Notification { get; } = new MediaNotificationManager();

        public bool IsPlaying() => State == MediaPlayerState.Playing;

        public Task<MediaItem> Play(string uri)
        {
            lock (Queue)
            {
                Queue.Clear();
                Queue.Add(new MediaItem { MediaUri = uri });
                Position = TimeSpan.Zero;
                State = MediaPlayerState.Playing;
                timer?.Dispose();
                timer = new Timer(_ => Tick(), null, 1000, 1000);
            }
            return Task.FromResult(Queue.Current);
        }

        public Task Stop()
        {
            lock (Queue)
            {
                State = MediaPlayerState.Stopped;
                timer?.Dispose();
                timer = null;
            }
            return Task.CompletedTask;
        }

        void Tick()
        {
            lock (Queue)
            {
                if (State != MediaPlayerState.Playing)
                    return;
                Position += TimeSpan.FromSeconds(1);
            }
            PositionChanged?.Invoke(this, new PositionChangedEventArgs(Position));
        }
    }

    public class MediaQueue : List<MediaItem>
    {
        public IList<MediaItem> MediaItems => this;
        public MediaItem Current => Count > 0 ? this[0] : null;
    }

    public class MediaExtractor
    {
        /// <summary>
        /// This stub only sets the flag, whereas the plug-in reads metadata such as title and
        /// artist from the media.
        /// </summary>
        public Task<MediaItem> UpdateMediaItem(MediaItem mediaItem)
        {
            mediaItem.IsMetadataExtracted = true;
            return Task.FromResult(mediaItem);
        }
    }

    public class MediaNotificationManager
    {
        /// <summary>
        /// This stub has an empty body, whereas the plug-in refreshes the player's system
        /// notification.
        /// </summary>
        public void UpdateNotification()
        {
        }
    }
}

namespace MediaManager.Library
{
    public class MediaItem
    {
        public string MediaUri { get; set; }
        public string Title { get; set; }
        public string Artist { get; set; }
        public string ImageUri { get; set; }
        public bool IsMetadataExtracted { get; set; }
    }
}

namespace MediaManager.Playback
{
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(TimeSpan position)
        {
            Position = position;
        }

        public TimeSpan Position { get; }
    }
}
