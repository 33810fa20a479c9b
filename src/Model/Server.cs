/*
 * Holds one parsed status reply: server, map, game type, an observer count and two player teams.
 */
namespace TVServerQuery.Model
{
    public class QueryResponse
    {
        public string ServerName;
        public string MapName;
        public string GameType;
        public int Observers;
        public Team Team1;
        public Team Team2;
    }
    public class Team
    {
        public string Name;
        public Player[] Players;
    }
}
