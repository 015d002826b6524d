// The program that starts the app on the stand-in phone. It prints each page that appears and each alert,
// and takes a user's taps from standard input, one a line, until it ends:
//   tab TITLE | menu TEXT | tap TEXT [N] | select TEXT | enter PLACEHOLDER=TEXT | search TEXT | refresh | back
//   show | notify KEY=VALUE;… | open KEY=VALUE;… | sleep | resume
// An alert takes the next line as its answer: y or its accept text accepts it.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Host;
using Plugin.FirebasePushNotification;

var phone = new Phone();
var lines = new BlockingCollection<string>();
new Thread(() =>
{
    string line;
    while ((line = Console.ReadLine()) != null)
        lines.Add(line);
    lines.CompleteAdding();
}) { IsBackground = true }.Start();

phone.Start();
while (!lines.IsCompleted)
{
    phone.Main.Pump();
    if (!lines.TryTake(out var line, 20) || line.Trim().Length == 0)
        continue;
    Console.WriteLine("> " + line);
    try
    {
        if (phone.Alerts.TryDequeue(out var alert))
        {
            alert.SetResult(alert.Accept != null && (line.Trim() == "y" || line.Trim() == alert.Accept));
            continue;
        }
        var command = line.Trim().Split(' ', 2);
        var argument = command.Length > 1 ? command[1] : "";
        switch (command[0])
        {
            case "tab": phone.Tab(argument); break;
            case "menu": phone.Menu(argument); break;
            case "tap":
                var nth = argument.Split(' ').Last();
                if (int.TryParse(nth, out var n))
                    phone.Tap(argument.Substring(0, argument.Length - nth.Length).Trim(), n);
                else
                    phone.Tap(argument);
                break;
            case "select": phone.Select(argument); break;
            case "enter": phone.Enter(argument.Split('=')[0], argument.Substring(argument.IndexOf('=') + 1)); break;
            case "search": phone.Search(argument); break;
            case "refresh": phone.Refresh(); break;
            case "back": phone.Back(); break;
            case "show": phone.Show(phone.CurrentPage); break;
            case "notify":
            case "open":
                var data = argument.Split(';').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => (object)p[1]);
                CrossFirebasePushNotification.Current.Deliver(data, command[0] == "open");
                break;
            case "sleep": phone.Sleep(); break;
            case "resume": phone.Do(phone.App.SendResume); break;
            default: Console.WriteLine("Unknown: " + line); break;
        }
    }
    catch (Exception e)
    {
        Console.WriteLine("[Phone] " + e.Message);
    }
}
phone.Sleep();
phone.Main.Pump(500);
