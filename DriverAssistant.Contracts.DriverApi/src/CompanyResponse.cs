/*
 * Carries one company's identity, postal address, active status, timestamps, pick lists and
 * sign-up requirements as plain settable properties, with no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace DriverAssistant.Contracts.DriverApi
{
    /// <summary>
    /// A company as api/Companies/GetCompanies returns it; LoadStatus lists the shipment statuses
    /// a driver may pick.
    /// </summary>
    public class CompanyResponse
    {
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
        public DateTimeOffset CreatedDateTime { get; set; }
        public DateTimeOffset UpdatedDateTime { get; set; }
        public List<string> LoadStatus { get; set; }
        /// <summary>
        /// Free-text names; either list is null rather than empty when the payload leaves it out,
        /// since nothing here initializes them.
        /// </summary>
        public List<string> Accessorials { get; set; }
        /// <summary>
        /// Each requirement flag is independent and stays false unless the payload sets it.
        /// </summary>
        public bool RequireDriversLicenseState { get; set; }
        public bool RequireDriversLicenseNumber { get; set; }
        public bool RequireDOTNumber { get; set; }
    }
}
