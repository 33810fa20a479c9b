/*
 * Turns a server's NUL-separated status reply into a QueryResponse. The token array is read twice:
 * GetServerDictionary pairs keys with values up to the "score_" marker, and GetTeamPlayers, called
 * once per team name, walks the four-token player records after it. Observers is the part of
 * numplayers that neither team claims.
 */
using System.Collections.Generic;
using System.Linq;
using TVServerQuery.Model;

namespace TVServerQuery.Query
{
    public class TVServer
    {

        public QueryResponse GetServerInfo(string ip, int port)
        {
            string[] tokens = new UdpServerQuery().GetServerInfoTokensBySocket(ip, port);
            Dictionary<string, string> serverStatus = GetServerDictionary(tokens);
            var ret = new QueryResponse();
            // A missing key throws KeyNotFoundException, and a non-numeric numplayers throws
            // FormatException.
            int playerCount = int.Parse(serverStatus["numplayers"]);

            ret.MapName = serverStatus["mapname"];
            ret.ServerName = serverStatus["hostname"];
            ret.GameType = serverStatus["gametype"];
            ret.Team1 = new Team();
            ret.Team1.Name = serverStatus["teamone"];
            ret.Team1.Players = GetTeamPlayers(tokens, ret.Team1.Name);
            ret.Team2 = new Team();
            ret.Team2.Name = serverStatus["teamtwo"];
            ret.Team2.Players = GetTeamPlayers(tokens, ret.Team2.Name);
            // Example: numplayers 10 with 4 and 5 team players gives 1 observer.
            ret.Observers = playerCount - ret.Team1.Players.Length - ret.Team2.Players.Length;
            return ret;
        }

        private Player[] GetTeamPlayers(string[] tokens, string teamName)
        {
            List<Player> ret = new List<Player>();
            int i = 0;
            // Looks for "score_" only at even indices, matching how the key-value pairs are
            // stepped.
            for (i = 0; (i < tokens.Length && tokens[i] != "score_"); i += 2)
            {
            }
            // Skips the marker and the two tokens after it, so with "score_" at index 4 the first
            // record starts at 7 and its team name is at 10. Without a marker, i is already past
            // the end and no players come back.
            i += 3;
            for (; (i < tokens.Length - 3) ; i += 4)
            {
                if (tokens[i + 3] == teamName)
                {
                    var player = new Player();
                    player.Name = tokens[i];
                    player.Ping = tokens[i + 1];
                    player.Score = tokens[i + 2];
                    ret.Add(player);
                }
            }
            return ret.ToArray();
        }

        private Dictionary<string, string> GetServerDictionary(string[] tokens)
        {            
            //key value

            Dictionary<string, string> ret = new Dictionary<string, string>();
            for (int i = 0;
                (i < tokens.Length &&
                tokens[i] != "score_");
                i += 2)
            {
                // Empty keys are skipped; a repeated key makes Add throw ArgumentException.
                if (tokens[i] != string.Empty)
                {
                    ret.Add(tokens[i], tokens[i + 1]);
                }
            }
            return ret;
        }
    }
}
