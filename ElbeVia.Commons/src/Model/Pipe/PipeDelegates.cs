/*
 * Callback shapes for pipe commands: the browser type alone, or the browser type with a result
 * flag.
 */
namespace ElbeVia.Commons.Model.Pipe
{
    public class PipeDelegates
    {
        public delegate void BrowserTypeDelegate(string browserType);

        public delegate void BrowserTypeResultDelegate(string browserType, bool result);
    }
}
