// Stand-in for the shared ZalriLio.SqlPrompt list of host applications.
namespace ZalriLio.SqlPrompt.Metadata.Engine
{
    public enum ProvisionalSqlApp
    {
        SSMS
    }
}
