/*
 * Holds one player's name, score and ping as raw strings.
 */
namespace TVServerQuery.Model
{
    public class Player
    {
        public string Name;
        public string Score;
        public string Ping;
    }
}
