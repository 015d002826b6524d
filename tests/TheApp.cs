using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using ElnoRel.Models;
using Host;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElnoRel.Tests
{
    /// <summary>
    /// The one App of the test run, started on the stand-in phone as a new user's would be, with its data in a
    /// folder of its own. Each test takes it back on the Radio tab.
    /// </summary>
    public static class TheApp
    {
        static Phone phone;
        public static readonly List<string> Printed = new List<string>();

        public static Phone Phone
        {
            get
            {
                if (phone == null)
                {
                    var data = Path.Combine(Path.GetTempPath(), "ElnoRel.Tests." + Guid.NewGuid().ToString("N"));
                    Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
                    phone = new Phone { Print = text => { lock (Printed) Printed.Add(text); } };
                    phone.Main.Failed = e => throw e;
                    phone.Start();
                    return phone;
                }
                phone.Do(async () =>
                {
                    while (phone.Shell.Navigation.ModalStack.Count > 0)
                        await phone.Shell.Navigation.PopModalAsync();
                    await phone.Shell.Navigation.PopToRootAsync();
                });
                phone.Tab("Radio");
                while (phone.Alerts.TryDequeue(out _)) { }
                lock (Printed)
                    Printed.Clear();
                return phone;
            }
        }

        /// <summary>The current page, once it is of that type.</summary>
        public static T Shows<T>(this Phone phone) where T : Page
        {
            Assert.True(phone.WaitUntil(() => phone.CurrentPage is T), "shown: " + phone.CurrentPage.GetType().Name);
            return (T)phone.CurrentPage;
        }

        /// <summary>The texts that the page shows, its lists' items too.</summary>
        public static List<string> Texts(this Phone phone)
        {
            var texts = new List<string>();
            var print = phone.Print;
            phone.Print = text => texts.Add(text.Trim());
            phone.Show(phone.CurrentPage);
            phone.Print = print;
            return texts;
        }

        /// <summary>A video as the server has it now.</summary>
        public static VideoAPIModel Video(string id) =>
            JsonConvert.DeserializeObject<VideoAPIModel>(new HttpClient().GetStringAsync("https://tvchannel.example/api/Video/" + id).Result);
    }
}
