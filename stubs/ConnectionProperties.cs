// Stand-in for the shared ZalriLio.SqlPrompt connection properties.
namespace ZalriLio.SqlPrompt.Metadata.Engine
{
    public sealed class ConnectionProperties
    {
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public bool IsWindowsAuthentication { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }
}
