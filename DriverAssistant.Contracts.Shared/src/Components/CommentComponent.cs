/*
 * Comment result holding one free-text string.
 */
namespace DriverAssistant.Contracts.Shared.Components
{
    public class CommentComponent : BaseComponent
    {
        public string Comment { get; set; }
    }
}
