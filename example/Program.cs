// One command a job of the library: query, tokens, add, list, autorun.
using System;
using TVServerQuery.Model;
using TVServerQuery.Query;

// args[0] picks the command and the later arguments are positional; an unknown command matches no
// case and does nothing.
switch (args[0])
{
    case "query":
        // args[1] is the host and args[2] the port; int.Parse throws on a non-numeric port.
        QueryResponse r = new TVServer().GetServerInfo(args[1], int.Parse(args[2]));
        Console.WriteLine($"{r.ServerName} | map {r.MapName} | {r.GameType}");
        // Both teams are printed the same way; observers are only a count.
        foreach (Team team in new[] { r.Team1, r.Team2 })
        {
            Console.WriteLine($"Team {team.Name}:");
            foreach (Player p in team.Players)
                Console.WriteLine($"  {p.Name} ping {p.Ping} score {p.Score}");
        }
        Console.WriteLine($"Observers: {r.Observers}");
        break;
    case "tokens":
        // The brackets make empty tokens visible.
        foreach (string token in new UdpServerQuery().GetServerInfoTokens(args[1], int.Parse(args[2])))
            Console.WriteLine($"[{token}]");
        break;
    case "add":
        ServerSettings.Instance.Settings.Add(
            new ServerSetting { ServerIp = args[1], PortNumber = int.Parse(args[2]), ServerName = args[3] });
        // Save is needed for the new entry to persist; SettingsTests reads it back from disk only
        // after Save.
        ServerSettings.Save();
        break;
    case "list":
        foreach (ServerSetting s in ServerSettings.Instance.Settings)
            Console.WriteLine($"{s.ServerName} {s.ServerIp}:{s.PortNumber}");
        Console.WriteLine($"Autorun: {ServerSettings.Autorun}");
        break;
    case "autorun":
        // bool.Parse accepts true or false in any case; SettingsTests expects the assignment to be
        // stored without a Save call.
        ServerSettings.Autorun = bool.Parse(args[1]);
        break;
}
