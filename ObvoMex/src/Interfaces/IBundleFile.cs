using WebOptimizer;

namespace ObvoMex.Interfaces
{
    /// <summary>
    /// Adds the application's own bundles to the shared WebOptimizer pipeline.
    /// </summary>
    public interface IBundleFile
    {
        void WebOptimizer(IAssetPipeline pipeline, bool isDevelopment);
    }
}
