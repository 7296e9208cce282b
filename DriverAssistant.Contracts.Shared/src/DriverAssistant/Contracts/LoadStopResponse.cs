/*
 * Full view of one stop: its group Guid and title, driver and company ids, components, address,
 * coordinates, time window, timestamps and status. LoadStopGroupResponse lists these under a
 * driver phone number, and LoadStopDriverResponse is the narrower driver-facing form of the same
 * stop.
 */
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.DriverApi;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts
{
	public class LoadStopResponse
	{
		/// <summary>
		/// Internal Server Only
		/// </summary>
		[Key]
		public int LoadStopId { get; set; }

		/// <summary>
		/// Links the stop to its group, like LoadStopGroupDriverResponse.StopGroupId.
		/// </summary>
		public Guid StopGroupId { get; set; }

		public string StopGroupTitle { get; set; }

		public string StopReferenceId { get; set; }

		public int DriverId { get; set; }

		public int CompanyId { get; set; }

		/// <summary>
		/// Components use the concrete TempLoadStopComponent because LoadStopComponent is abstract.
		/// </summary>
		public IEnumerable<TempLoadStopComponent> LoadStopComponents { get; set; }

		public string ContactName { get; set; }

		public string DestinationName { get; set; }

		public string StreetAddress { get; set; }

		public string StreetAddress2 { get; set; }

		public string StreetAddress3 { get; set; }

		public string City { get; set; }

		public string State { get; set; }

		public string ZipCode { get; set; }

		public string Country { get; set; }

		public double? Latitude { get; set; }

		public double? Longitude { get; set; }

		public StopType StopType { get; set; }

		public DateTimeOffset OpenDateTime { get; set; }

		public DateTimeOffset? CloseDateTime { get; set; }

		public DateTimeOffset? CompletedDateTime { get; set; }

		public DateTimeOffset CreatedDateTime { get; set; }

		public DateTimeOffset UpdatedDateTime { get; set; }

		/// <summary>
		/// Defaults to TenderPending, as does LoadStopGroupDriverResponse's group status.
		/// </summary>
		public LoadStopStatus LoadStopStatus { get; set; } = LoadStopStatus.TenderPending;
	}
}
