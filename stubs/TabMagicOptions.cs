// Stand-in for the shared ZalriLio.SqlPrompt options of the tab history feature.
namespace ZalriLio.SqlPrompt.Metadata.Options
{
    public sealed class TabMagicOptions : ITabMagicOptions
    {
        public bool Enabled { get; set; } = true;
    }
}
