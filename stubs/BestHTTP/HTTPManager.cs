// Stands in for BestHTTP's HTTPManager (BestHTTP is not here): the one setting the game sets.
namespace BestHTTP
{
    public static class HTTPManager
    {
        /// <summary>Connections kept open to one server at a time.</summary>
        public static byte MaxConnectionPerServer = 4;
    }
}
