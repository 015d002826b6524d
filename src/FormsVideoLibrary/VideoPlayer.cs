using System;
using Xamarin.Forms;

namespace FormsVideoLibrary
{
    public enum VideoStatus
    {
        NotReady,
        Playing,
        Paused
    }

    /// <summary>
    /// Plays a VideoSource; the platform's renderer plays it and sets Status and Position.
    /// </summary>
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer), null);

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), true);

        public static readonly BindableProperty PositionProperty =
            BindableProperty.Create(nameof(Position), typeof(TimeSpan), typeof(VideoPlayer), TimeSpan.Zero, BindingMode.TwoWay);

        /// <summary>
        /// A status that becomes Playing is sent as the "Video" message, which the pages wait for.
        /// </summary>
        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(nameof(Status), typeof(VideoStatus), typeof(VideoPlayer), VideoStatus.NotReady,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((VideoStatus)newValue == VideoStatus.Playing)
                        MessagingCenter.Send<object, string>(bindable, "Video", "Playing");
                });

        public VideoSource Source
        {
            get { return (VideoSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool AutoPlay
        {
            get { return (bool)GetValue(AutoPlayProperty); }
            set { SetValue(AutoPlayProperty, value); }
        }

        public TimeSpan Position
        {
            get { return (TimeSpan)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public VideoStatus Status
        {
            get { return (VideoStatus)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }

        /// <summary>Raised for the renderer when the player is asked to play.</summary>
        public event EventHandler PlayRequested;

        /// <summary>Called on the main thread.</summary>
        public void Play()
        {
            PlayRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
