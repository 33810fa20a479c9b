/*
 * Tests the UDP query classes against a local peer that lives for one exchange. Answer binds a
 * loopback socket and starts a task that replies once to the first datagram, with a five-byte
 * header followed by NUL-joined tokens. It then returns the port for the query under test.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using TVServerQuery.Query;
using Xunit;

public class QueryTests
{
    // A peer on 127.0.0.1 that answers one datagram with a 5-byte header and the given tokens.
    private static int Answer(params string[] tokens)
    {
        // Port 0 lets the system pick a free port, and binding before returning queues the query
        // even if the task has not reached Receive yet.
        var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        Task.Run(() =>
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            udp.Receive(ref from);
            // "HEAD!" fills the five header bytes, so the tokens start right after it.
            byte[] reply = Encoding.UTF8.GetBytes("HEAD!" + string.Join("\0", tokens));
            udp.Send(reply, reply.Length, from);
            // The peer closes after one reply, so each Answer call serves exactly one query.
            udp.Close();
        });
        return ((IPEndPoint)udp.Client.LocalEndPoint).Port;
    }

    [Fact]
    public void GetServerInfoParsesServerTeamsAndObservers()
    {
        int port = Answer("hostname", "Main", "mapname", "Dust", "gametype", "ctf", "", "",
            "numplayers", "5", "teamone", "Red", "teamtwo", "Blue", "score_", "ping_", "team_",
            "Ann", "40", "7", "Red", "Bob", "50", "3", "Blue", "Cid", "60", "1", "Red", "Dee", "0", "0", "Spec", "");
        var r = new TVServer().GetServerInfo("127.0.0.1", port);
        Assert.Equal(new[] { "Main", "Dust", "ctf", "Red", "Blue" },
            new[] { r.ServerName, r.MapName, r.GameType, r.Team1.Name, r.Team2.Name });
        Assert.Equal(new[] { "Ann 40 7", "Cid 60 1" }, Array.ConvertAll(r.Team1.Players, p => $"{p.Name} {p.Ping} {p.Score}"));
        Assert.Equal("Bob", Assert.Single(r.Team2.Players).Name);
        // Only Dee's team matches neither team name, yet 2 is expected: numplayers 5 less the
        // three team players gives 2.
        Assert.Equal(2, r.Observers);
    }

    [Fact]
    public void GetServerInfoWithoutNumplayersThrows()
    {
        int port = Answer("hostname", "Main", "score_", "ping_", "team_");
        Assert.Throws<KeyNotFoundException>(() => new TVServer().GetServerInfo("127.0.0.1", port));
    }

    [Fact]
    public void BothQueriesReturnTokensAfterHeader()
    {
        var query = new UdpServerQuery();
        Assert.Equal(new[] { "hostname", "Main", "" }, query.GetServerInfoTokens("127.0.0.1", Answer("hostname", "Main", "")));
        Assert.Equal(new[] { "hostname", "Main" }, query.GetServerInfoTokensBySocket("127.0.0.1", Answer("hostname", "Main")));
    }

    [Fact]
    public void GetServerInfoTokensGivesUpWhenNoReplyComes()
    {
        using var silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        int port = ((IPEndPoint)silent.Client.LocalEndPoint).Port;
        var query = Task.Run(() => new UdpServerQuery().GetServerInfoTokens("127.0.0.1", port));
        // Wait throws AggregateException only if the query faults; if 60 seconds pass without
        // that, Wait returns false and the test fails.
        var e = Assert.Throws<AggregateException>(() => query.Wait(60000));
        Assert.IsType<SocketException>(e.InnerException);
    }
}
