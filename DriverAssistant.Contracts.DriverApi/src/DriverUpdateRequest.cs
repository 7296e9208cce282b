/*
 * Carries the license number, license state and DOT number for a driver update; no field has a
 * validation attribute.
 */
using System.ComponentModel.DataAnnotations;

namespace DriverAssistant.Contracts.DriverApi
{
    public class DriverUpdateRequest
    {
        public string DriversLicenseNumber { get; set; }
        public string DriversLicenseState { get; set; }
        public string DOTNumber { get; set; }
    }
}
