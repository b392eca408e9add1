// Stand-in for the shared ZalriLio.SqlPrompt options of the tab history feature.
namespace ZalriLio.SqlPrompt.Metadata.Options
{
    public interface ITabMagicOptions
    {
        bool Enabled { get; }
    }
}
