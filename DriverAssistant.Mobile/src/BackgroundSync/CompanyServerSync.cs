/*
 * Pulls company records from the server into the local database, then pushes the local driver's
 * profile if it has unsent changes. The company request lists each stored company's id and last
 * update time, and the returned rows are written locally. The company and driver steps sit in
 * separate try blocks with empty catches, so a failure in one still lets the other run, and the
 * method returns the company row count.
 */
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Mobile.EventModels;
using DriverAssistant.Mobile.Extensions;
using DriverAssistant.Mobile.Helpers;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.LocalDB;
using DriverAssistant.Mobile.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DriverAssistant.Mobile.BackgroundSync
{
    /// <summary>
    /// Needs no call order beyond construction: each SyncAsync call reads and writes only through
    /// the two injected services.
    /// </summary>
    public class CompanyServerSync : ICompanyServerSync
    {
        private readonly IDriverContext driverContext;
        private readonly IHttpDataHelper httpDataHelper;

        public CompanyServerSync(IDriverContext driverContext, IHttpDataHelper httpDataHelper)
        {
            this.driverContext = driverContext;
            this.httpDataHelper = httpDataHelper;
        }

        /// <summary>
        /// The result counts only what the company insert calls report; the driver profile step
        /// never changes it.
        /// </summary>
        public async Task<int> SyncAsync()
        {
            int count = 0;
            try
            {
                List<Company> companies = new List<Company>();
                DriverAssistant.Contracts.DriverApi.CompanyRequest compReq = new DriverAssistant.Contracts.DriverApi.CompanyRequest();

                // The local table is read twice, a count here and a full list below, and this
                // count later also picks bulk insert versus per-row upsert.
                var existCompanyCount = driverContext.Query<Company>().Count();

                if (existCompanyCount > 0)
                {
                    var existingCompanies = driverContext.Query<Company>().ToList();

                    foreach (var existingCompany in existingCompanies)
                    {
                        // One entry per stored company; with an empty table no entries are added
                        // and the request goes out without them.
                        compReq.companyRequestDateTimes.Add(new DriverAssistant.Contracts.DriverApi.CompanyRequestDateTime()
                        {
                            CompanyId = existingCompany.CompanyId,
                            MaxUpdatedDateTime = existingCompany.UpdatedDateTimeOffset
                        });
                    }
                }

                // Both HttpEvents callbacks do nothing, so access-denied and error outcomes show
                // only through the returned response.
                var companiesResponse = await httpDataHelper.PostDataAsync<IEnumerable<CompanyResponse>>(
                    new HttpEvents
                    {
                        OnAccessDenied = () => { },
                        OnError = (msg) => { }
                    },
                    compReq,
                    $"api/Companies/GetCompanies");

                // A null response or null Model makes this assignment null, and the
                // companies.Any() or foreach below then throws into the empty catch, so nothing is
                // stored and count stays 0.
                companies = companiesResponse?.Model?.
                    Select(a => new Company() {
                        City = a.City,
                        CompanyId = a.CompanyId,
                        State = a.State,
                        ActiveStatus = a.ActiveStatus,
                        Country = a.Country,
                        CreatedDateTimeOffset = a.CreatedDateTime,
                        UpdatedDateTimeOffset = a.UpdatedDateTime,
                        Name = a.Name,
                        StreetAddress = a.StreetAddress,
                        StreetAddress2 = a.StreetAddress2,
                        StreetAddress3 = a.StreetAddress3,
                        ZipCode = a.ZipCode,
                        ShipmentStatus = a.LoadStatus,
                        Accessorials = a.Accessorials,
                        RequireDriversLicenseState = a.RequireDriversLicenseState,
                        RequireDriversLicenseNumber = a.RequireDriversLicenseNumber,
                        RequireDOTNumber = a.RequireDOTNumber
                    }).ToList();

                // When the local table was empty, the fresh rows are inserted in bulk and counted.
                if (existCompanyCount == 0 && companies.Any())
                {
                    // Adds the number reported by the bulk insert for the whole list.
                    count += await driverContext.InsertAllAsync(companies);
                }
                else
                {
                    // Also reached when the table was empty and the server returned no companies;
                    // the loop then does nothing and count stays 0.
                    foreach (var comp in companies)
                    {
                        // The count grows per row reported by InsertOrReplaceAsync.
                        count += await driverContext.InsertOrReplaceAsync(comp);
                    }
                }
            }
            catch (Exception ex)
            {

            }


            //driver profile update
            try
            {
                // With no driver row this is null, and reading Dirty throws into the empty catch
                // below, so no update is sent.
                var driver = driverContext.Query<Driver>().FirstOrDefault();
                if (driver.Dirty)
                {
                    // Only the DOT number and the license number and state are sent from the
                    // driver record.
                    var driverRequest = new DriverUpdateRequest()
                    { 
                        DOTNumber = driver.DOTNumber, 
                        DriversLicenseNumber = driver.DriversLicenseNumber, 
                        DriversLicenseState = driver.DriversLicenseState 
                    };

                    var response = await httpDataHelper.PostDataAsync<string>(
                        new HttpEvents
                        {
                            OnAccessDenied = () => { },
                            OnError = (msg) => { }
                        },
                        driverRequest,
                        $"api/Profile/Update");

                    // Dirty is cleared only after a successful post, so a failed or rejected
                    // update leaves it set and the next SyncAsync call sends it again.
                    if (response.IsSuccess)
                    {
                        driver.Dirty = false;
                        driverContext.Update(driver);
                    }              
                }
            }
            catch (Exception ex)
            {

            }


            // For example, three companies upserted and a driver update sent return 3.
            return count;
        }
    }
}
