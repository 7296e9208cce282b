/*
 * Stores one company row in SQLite. The two list properties are not columns but views that parse
 * or write the JSON text columns on every access.
 */
using System;
using System.Collections.Generic;
using DriverAssistant.Contracts.DriverApi;
using Newtonsoft.Json;
using SQLite;

namespace DriverAssistant.Mobile.Models
{
    /// <summary>
    /// A dispatching company. Its shipment statuses and accessorials are stored as JSON text in
    /// ShipmentStatusJSON and AccessorialsJSON; the list properties convert over those columns.
    /// </summary>
    public class Company
    {
        /// <summary>
        /// Not auto-incremented, so the id comes from the caller, and InsertOrReplace on this type
        /// overwrites the row with the same id.
        /// </summary>
        [PrimaryKey]
        public int CompanyId { get; set; }

        public string Name { get; set; }

        public string StreetAddress { get; set; }

        public string StreetAddress2 { get; set; }

        public string StreetAddress3 { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }

        public string Country { get; set; }

        public CompanyStatus ActiveStatus { get; set; }

        public DateTimeOffset CreatedDateTimeOffset { get; set; }

        public DateTimeOffset UpdatedDateTimeOffset { get; set; }

        public bool RequireDriversLicenseState { get; set; }

        public bool RequireDriversLicenseNumber { get; set; }

        public bool RequireDOTNumber { get; set; }

        public string ShipmentStatusJSON { get; set; }

        public string AccessorialsJSON { get; set; }

        [Ignore]
        public List<string> ShipmentStatus
        {
            // Each read deserializes afresh, so changing the returned list changes nothing stored;
            // assign a whole list to save it. Null text gives null.
            get => ShipmentStatusJSON == null ? null : JsonConvert.DeserializeObject<List<string>>(ShipmentStatusJSON);
            // Assigning null stores the text null, which reads back as a null list.
            set => ShipmentStatusJSON = JsonConvert.SerializeObject(value);
        }

        [Ignore]
        public List<string> Accessorials
        {
            get => AccessorialsJSON == null ? null : JsonConvert.DeserializeObject<List<string>>(AccessorialsJSON);
            set => AccessorialsJSON = JsonConvert.SerializeObject(value);
        }
    }
}
