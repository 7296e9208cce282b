/*
 * One stop as returned to a driver: address, coordinates, time window and completion time, plus
 * its components typed as TempLoadStopComponent. It holds the same fields as LoadStopResponse
 * minus the group, driver, company and status fields, and is nested in
 * LoadStopGroupDriverResponse.LoadStops.
 */
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.DriverApi;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts
{
	public class LoadStopDriverResponse
	{
		/// <summary>
		/// Internal Server Only
		/// </summary>
		[Key]
		public int LoadStopId { get; set; }

		public string StopReferenceId { get; set; }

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

		/// <summary>
		/// Nullable coordinates; a stop may have none.
		/// </summary>
		public double? Latitude { get; set; }

		public double? Longitude { get; set; }

		public StopType StopType { get; set; }

		public DateTimeOffset OpenDateTime { get; set; }

		/// <summary>
		/// Only OpenDateTime is non-nullable; close and completion times may be null.
		/// </summary>
		public DateTimeOffset? CloseDateTime { get; set; }

		public DateTimeOffset? CompletedDateTime { get; set; }

		public DateTimeOffset CreatedDateTime { get; set; }

		public DateTimeOffset UpdatedDateTime { get; set; }
	}
}
