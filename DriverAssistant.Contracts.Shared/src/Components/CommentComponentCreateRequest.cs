/*
 * Create payload for a comment component; the comment text is supplied up front with the shared
 * fields.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.Shared.Components
{
    public class CommentComponentCreateRequest : ILoadStopComponent
    {
        [Required]
        public ComponentStageType ComponentStageType { get; set; }

        [Required]
        public int SequenceNumber { get; set; }

        [Required]
        public string Title { get; set; }

        /// <summary>
        /// [Required] on a string rejects null, empty and whitespace-only values.
        /// </summary>
        [Required]
        public string Comment { get; set; }

        public string Description { get; set; }

        public string PostCompletedMessage { get; set; }

        /// <summary>
        /// Preset to Comment.
        /// </summary>
        [Required]
        public ComponentType ComponentType { get; set; } = ComponentType.Comment;
    }
}
