/*
 * Names the authentication type value 0 as Windows authentication.
 */
namespace ZalriLio.SQLQueryKeeper
{
    public static class ZalrilioAuthenticationType
    {
        public const int Windows = 0;
    }
}
