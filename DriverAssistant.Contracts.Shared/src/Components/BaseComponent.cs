namespace DriverAssistant.Contracts.Shared.Components
{
    /// <summary>
    /// This is the general base that all completion components must derive from
    /// Any additional data/post-completion related actions that the client does not need to see
    /// can be stored on the code object itself or it's database type
    /// </summary>
    public abstract class BaseComponent
    {
    }
}
