/*
 * Marks whether a form adds a new item or edits an existing one.
 */
namespace DriverAssistant.Mobile.Models
{
    public enum AddEditType
    {
        Add, Edit
    }
}
