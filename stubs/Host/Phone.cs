// Stand-in for the phone: it starts the app on the stand-in platform, shows the Shell's current tab, renders
// VideoPlayers, takes the alerts, prints what appears and does what a user's taps would.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ElnoRel;
using FormsVideoLibrary;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Host
{
    public class Phone
    {
        public readonly MainThread Main = new MainThread();
        public readonly ConcurrentQueue<AlertArguments> Alerts = new ConcurrentQueue<AlertArguments>();
        public Action<string> Print = Console.WriteLine;
        public App App { get; private set; }
        public Shell Shell => (Shell)App.MainPage;
        readonly HashSet<VideoPlayer> players = new HashSet<VideoPlayer>();

        /// <summary>Starts the app as a new user would, on the Shell's first tab.</summary>
        public void Start()
        {
            Device.PlatformServices = new PlatformServices(Main);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create));
            MessagingCenter.Subscribe<Page, AlertArguments>(this, "Xamarin.SendAlert", (page, alert) =>
            {
                Print("[Alert] " + alert.Title + ": " + alert.Message + " (" + string.Join("/", new[] { alert.Accept, alert.Cancel }.Where(a => a != null)) + ")");
                Alerts.Enqueue(alert);
            });
            Do(() =>
            {
                App = new App();
                App.PageAppearing += (sender, page) =>
                {
                    page.IsPlatformEnabled = true;
                    foreach (var player in Elements(page).OfType<VideoPlayer>())
                        Render(page, player);
                    if (!(page is Shell))
                        Show(page);
                };
                App.ModalPushed += (sender, e) =>
                {
                    e.Modal.IsPlatformEnabled = true;
                    Show(e.Modal);
                };
                App.ModalPopped += (sender, e) => ((IPageController)CurrentPage).SendAppearing();
                Shell.IsPlatformEnabled = true;
                App.SendStart();
                ShowTab();
            });
        }

        /// <summary>The page on top: a modal one, a pushed one, or the current tab's.</summary>
        public Page CurrentPage => Shell.Navigation.ModalStack.LastOrDefault() ?? Shell.CurrentPage;

        /// <summary>Runs an action on the main thread, then what it queued.</summary>
        public void Do(Action action)
        {
            Main.Post(action);
            Main.Pump();
        }

        /// <summary>Pumps the main thread until the condition holds or the time is up.</summary>
        public bool WaitUntil(Func<bool> condition, int milliseconds = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (true)
            {
                Main.Pump();
                if (condition())
                    return true;
                if (DateTime.UtcNow > end)
                    return false;
                Main.Pump(20);
            }
        }

        public AlertArguments WaitAlert(int milliseconds = 10000)
        {
            AlertArguments alert = null;
            WaitUntil(() => Alerts.TryDequeue(out alert), milliseconds);
            return alert;
        }

        /// <summary>Shows a tab of the Shell by its title.</summary>
        public void Tab(string title) => Do(() =>
        {
            var tab = Shell.CurrentItem.Items.First(t => t.Title == title);
            if (tab.IsEnabled)
            {
                Shell.CurrentItem.CurrentItem = tab;
                ShowTab();
            }
            else
                Print("[Phone] " + title + " is disabled");
        });

        void ShowTab()
        {
            var content = (IShellContentController)Shell.CurrentItem.CurrentItem.CurrentItem;
            content.GetOrCreateContent();
            ((IPageController)Shell).SendAppearing();
        }

        /// <summary>The app goes to the background: the platform pauses its videos.</summary>
        public void Sleep() => Do(() =>
        {
            foreach (var player in players.Where(p => p.Status == VideoStatus.Playing))
                player.Status = VideoStatus.Paused;
            App.SendSleep();
        });

        /// <summary>Opens the flyout and taps one of its menu items.</summary>
        public void Menu(string text) => Do(() =>
        {
            Shell.FlyoutIsPresented = true;
            ((IMenuItemController)Shell.Items.First(i => i.Title == text)).Activate();
        });

        /// <summary>
        /// Taps the nth element showing the text: a button, an image button or tappable image by its picture's
        /// name, or a toolbar item; "[ ]" ticks the first unticked box, "[x]" unticks the first ticked one.
        /// </summary>
        public void Tap(string text, int nth = 1) => Do(() =>
        {
            var page = CurrentPage;
            var toolbarItem = page.ToolbarItems.FirstOrDefault(t => t.Text == text);
            if (toolbarItem != null)
            {
                ((IMenuItemController)toolbarItem).Activate();
                return;
            }
            var checkBox = Elements(page).OfType<CheckBox>().FirstOrDefault(c => Texts(c).Contains(text));
            if (checkBox != null)
            {
                checkBox.IsChecked = !checkBox.IsChecked;
                return;
            }
            var element = Elements(page).Where(e => (e is IButtonController || (e as View)?.GestureRecognizers.Count > 0)
                && Texts(e).Contains("[" + text + "]", StringComparer.OrdinalIgnoreCase)).Skip(nth - 1).First();
            if (element is IButtonController button)
                button.SendClicked();
            else
                foreach (var tap in ((View)element).GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped((View)element);
        });

        /// <summary>Taps the item of a list that shows the text.</summary>
        public void Select(string text) => Do(() =>
        {
            foreach (var element in Elements(CurrentPage))
            {
                var items = Items(element);
                var item = items?.Cast<object>().FirstOrDefault(i => Tree(Realize(element, i)).SelectMany(Texts).Contains(text));
                if (item == null)
                    continue;
                if (element is ListView list)
                    list.NotifyRowTapped(items.Cast<object>().ToList().IndexOf(item), null);
                else
                    ((SelectableItemsView)element).SelectedItem = item;
                return;
            }
            throw new InvalidOperationException("No item shows " + text);
        });

        /// <summary>Types into the entry, editor or search bar with that placeholder.</summary>
        public void Enter(string placeholder, string text) =>
            Do(() => Elements(CurrentPage).OfType<InputView>().First(i => Placeholder(i) == placeholder).Text = text);

        /// <summary>Types into the search bar and presses its search button.</summary>
        public void Search(string text) => Do(() =>
        {
            var bar = Elements(CurrentPage).OfType<SearchBar>().First();
            bar.Text = text;
            ((ISearchBarController)bar).OnSearchButtonPressed();
        });

        /// <summary>Pulls the current page's list to refresh it.</summary>
        public void Refresh() => Do(() =>
        {
            var element = Elements(CurrentPage).First(e => e is RefreshView || e is ListView);
            if (element is ListView list)
                list.SendRefreshing();
            else
                ((RefreshView)element).IsRefreshing = true;
        });

        /// <summary>The back button: closes the modal page on top, or goes back one page.</summary>
        public void Back() => Do(async () =>
        {
            if (Shell.Navigation.ModalStack.Count > 0)
                await Shell.Navigation.PopModalAsync();
            else
                await Shell.Navigation.PopAsync();
        });

        /// <summary>Prints the page: its title and the texts it shows, each item of its lists on a line.</summary>
        public void Show(Page page)
        {
            Print("== " + page.Title + " (" + page.GetType().Name + ")");
            foreach (var toolbarItem in page.ToolbarItems)
                Print("   [" + toolbarItem.Text + "]");
            foreach (var element in Tree(page))
            {
                foreach (var text in Texts(element))
                    Print("   " + text);
                if (Items(element) != null)
                    ShowItems(element, "   - ");
            }
        }

        void ShowItems(Element list, string indent)
        {
            foreach (var item in Items(list))
            {
                var tree = Tree(Realize(list, item)).ToList();
                Print(indent + string.Join(" | ", tree.SelectMany(Texts)));
                foreach (var inner in tree.Where(e => Items(e) != null))
                    ShowItems(inner, "  " + indent);
            }
        }

        /// <summary>The texts that one element shows.</summary>
        public static IEnumerable<string> Texts(Element element)
        {
            string text = null;
            switch (element)
            {
                case Label label: text = label.Text; break;
                case Button button: text = "[" + button.Text + "]"; break;
                case ImageButton imageButton: text = "[" + Name(imageButton.Source) + "]"; break;
                case Image image when image.GestureRecognizers.Count > 0: text = "[" + Name(image.Source) + "]"; break;
                case InputView input: text = Placeholder(input) + ": " + input.Text; break;
                case CheckBox checkBox: text = checkBox.IsChecked ? "[x]" : "[ ]"; break;
                case WebView web: text = "Web " + (web.Source as UrlWebViewSource)?.Url; break;
                case VideoPlayer player: text = "Video " + player.Source + ": " + player.Status + " at " + player.Position; break;
            }
            return string.IsNullOrEmpty(text) ? Enumerable.Empty<string>() : new[] { text };
        }

        /// <summary>The element and all that it holds, the items of its lists too.</summary>
        public static IEnumerable<Element> Elements(Element root) =>
            Tree(root).SelectMany(e => new[] { e }.Concat((Items(e)?.Cast<object>() ?? new object[0]).SelectMany(i => Elements(Realize(e, i)))));

        /// <summary>The element and all that it holds, without the items of its lists.</summary>
        static IEnumerable<Element> Tree(Element root) =>
            new[] { root }.Concat(((IElementController)root).LogicalChildren.SelectMany(Tree));

        static IEnumerable Items(Element element) => (element as ItemsView)?.ItemsSource ?? (element as ListView)?.ItemsSource;

        static View Realize(Element list, object item)
        {
            var template = (list as ItemsView)?.ItemTemplate ?? ((ListView)list).ItemTemplate;
            var content = template.CreateContent();
            var view = content as View ?? ((ViewCell)content).View;
            view.BindingContext = item;
            return view;
        }

        static string Name(ImageSource source) =>
            Path.GetFileNameWithoutExtension((source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri.ToString() ?? "");

        static string Placeholder(InputView input) =>
            (input as Entry)?.Placeholder ?? (input as Editor)?.Placeholder ?? (input as SearchBar)?.Placeholder;

        /// <summary>
        /// The renderer's part: a player asked to play with a source plays, and its position moves on while its
        /// page is shown.
        /// </summary>
        void Render(Page page, VideoPlayer player)
        {
            if (!players.Add(player))
                return;
            player.PlayRequested += (sender, e) => Device.BeginInvokeOnMainThread(() => Play(player));
            if (player.AutoPlay)
                Device.BeginInvokeOnMainThread(() => Play(player));
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (CurrentPage == page && player.Status == VideoStatus.Playing)
                    player.Position += TimeSpan.FromSeconds(1);
                return page.Parent != null;
            });
        }

        void Play(VideoPlayer player)
        {
            if (player.Source != null)
                player.Status = VideoStatus.Playing;
        }
    }
}
