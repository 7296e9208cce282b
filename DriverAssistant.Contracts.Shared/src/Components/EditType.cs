namespace DriverAssistant.Contracts.Shared.Components
{
    /// <summary>
    /// Used to track edits to the main truck load object
    /// </summary>
    public enum EditType
    {
        /// <summary>
        /// None (0) is the default, meaning no edit.
        /// </summary>
        None = 0,

        Added = 1,

        Changed = 2,

        Removed = 3,

        Original = None
    }
}
