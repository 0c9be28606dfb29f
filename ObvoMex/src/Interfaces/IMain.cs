using System.Threading.Tasks;

namespace ObvoMex.Interfaces
{
    /// <summary>
    /// Work that SharedCore.RunAsync runs once the host is built and before it starts.
    /// </summary>
    public interface IMain
    {
        Task MethodAsync();
    }
}
