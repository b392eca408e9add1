/*
 * Setup that OnConnection runs first when the feature is enabled.
 */
namespace ZalriLio.SQLQueryKeeper
{
    public interface IInitializer
    {
        void Initialize();
    }
}
