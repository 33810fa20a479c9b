// Stand-in for the game server, not the real host: it listens on 127.0.0.1 and answers each query
// datagram with one status reply built from its arguments:
//   PORT key=value ... player=NAME,PING,SCORE,TEAM ...
// numplayers is counted from the players; a player whose TEAM is neither teamone nor teamtwo
// comes out as an observer.
using System.Net;
using System.Net.Sockets;
using System.Text;

var players = args.Skip(1).Where(a => a.StartsWith("player=")).Select(a => a.Substring(7).Split(','));
var tokens = args.Skip(1).Where(a => !a.StartsWith("player=")).SelectMany(a => a.Split('=', 2)).ToList();
tokens.AddRange(new[] { "numplayers", players.Count().ToString(), "score_", "ping_", "team_" });
tokens.AddRange(players.SelectMany(p => p));
byte[] body = Encoding.UTF8.GetBytes(string.Join("\0", tokens));

using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, int.Parse(args[0])));
Console.WriteLine($"Answering queries on 127.0.0.1:{args[0]}");
while (true)
{
    var from = new IPEndPoint(IPAddress.Any, 0);
    byte[] query = udp.Receive(ref from);
    // The 5-byte header: a type byte, then the session id that the query carries at bytes 3 to 6.
    byte[] reply = new byte[] { 0 }.Concat(query.Skip(3).Take(4)).Concat(body).ToArray();
    udp.Send(reply, reply.Length, from);
}
