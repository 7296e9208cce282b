/*
 * Status values for a load stop; the last four names are aliases that reuse the numbers of earlier
 * members.
 */
namespace DriverAssistant.Contracts.Shared
{
    /// <summary>
    /// Byte-backed; an unset status defaults to Assigned (0).
    /// </summary>
    public enum LoadStopStatus : byte
    {
        Assigned = 0,

        Rejected = 1,

        Accepted = 2,

        Completed = 3,

        Canceled = 4,

        Expired = 5,

        UnAssigned = 6,

        TransferOpenToInArrivalYard = 7,

        TransferOpenToInArrivalYardWithWarning = 8,

        /// <summary>
        /// Stored as 0, so once saved as a number it cannot be told apart from Assigned.
        /// </summary>
        TenderPending = Assigned,

        Pending = Assigned,

        Active = Accepted,

        In_Transit = Accepted
    }
}
