// Stand-in for the dispatch server (not available here): the driver API the app calls, on
// in-memory state built from a seed file. Its input is the seed, its output the console.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using DriverAssistant.Contracts;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Contracts.Shared.DriverApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using DriverMessageResponse = DriverAssistant.Contracts.DriverApi.DriverMessageResponse;

namespace DriverAssistant.DriverApi.Stub
{
    /// <summary>
    /// Something the server received from a driver; Id is the stop, group or component the
    /// request names.
    /// </summary>
    public class Received<T>
    {
        public int DriverId { get; set; }
        public int Id { get; set; }
        public T Request { get; set; }
    }

    /// <summary>
    /// A short code sent by SMS; it signs its driver in once, until it expires or a newer one is
    /// sent.
    /// </summary>
    internal class ShortCode
    {
        public string Code { get; set; }
        public int DriverId { get; set; }
        public DateTimeOffset ExpiresAt { get; set; }
    }

    /// <summary>
    /// The seed file: companies, drivers (by phone number), load groups offered to drivers with
    /// their stops and components, and messages. A component's ComponentJSON may be written as an
    /// object of its component class; a property "XInHours": n sets X to the load time plus n hours.
    /// </summary>
    public class DriverApiState
    {
        public List<CompanyResponse> Companies { get; set; } = new List<CompanyResponse>();
        public List<AuthenticationDriverResponse> Drivers { get; set; } = new List<AuthenticationDriverResponse>();
        public List<LoadStopGroupDriverResponse> LoadStopGroups { get; set; } = new List<LoadStopGroupDriverResponse>();
        public List<DriverMessageResponse> Messages { get; set; } = new List<DriverMessageResponse>();

        /// <summary>The last SMS text sent to each phone number (digits only).</summary>
        [JsonIgnore] public Dictionary<string, string> SmsByPhone { get; } = new Dictionary<string, string>();
        [JsonIgnore] public List<Received<LocationUpdateRequest>> Locations { get; } = new List<Received<LocationUpdateRequest>>();
        [JsonIgnore] public List<Received<TemperatureComponentUpdate>> Temperatures { get; } = new List<Received<TemperatureComponentUpdate>>();
        [JsonIgnore] public List<Received<ImageCaptureComponentUpdateRequest>> ComponentUpdates { get; } = new List<Received<ImageCaptureComponentUpdateRequest>>();
        [JsonIgnore] public List<Received<LoadStatusRequest>> StopStatusUpdates { get; } = new List<Received<LoadStatusRequest>>();
        [JsonIgnore] public List<Received<LoadStatusRequest>> GroupStatusUpdates { get; } = new List<Received<LoadStatusRequest>>();
        internal List<ShortCode> Codes { get; } = new List<ShortCode>();
        internal string FilesFolder { get; set; }
        private DateTimeOffset lastStamp;

        /// <summary>A new UpdatedDateTime: now to the millisecond, always later than the last one.</summary>
        internal DateTimeOffset Stamp()
        {
            var now = DateTimeOffset.Now;
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerMillisecond));
            lastStamp = now > lastStamp ? now : lastStamp.AddMilliseconds(1);
            return lastStamp;
        }
    }

    /// <summary>
    /// The running stand-in: Start builds the state from the seed file and serves the driver API
    /// on the given url; tests read State while it runs.
    /// </summary>
    public class DriverApiServer
    {
        private static readonly JsonSerializerOptions Wire = new JsonSerializerOptions { PropertyNamingPolicy = null, PropertyNameCaseInsensitive = true };
        private static readonly JsonSerializerOptions SeedJson = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };
        private static readonly Dictionary<ComponentType, Type> ComponentClasses = new Dictionary<ComponentType, Type>
        {
            [ComponentType.Accessorials] = typeof(AccessorialsComponent), [ComponentType.Appointment] = typeof(AppointmentComponent),
            [ComponentType.BarCodeScan] = typeof(BarCodeScanComponent), [ComponentType.Checklist] = typeof(ChecklistComponent),
            [ComponentType.Acknowledgement] = typeof(AcknowledgementComponent), [ComponentType.Capacity] = typeof(CapacityComponent),
            [ComponentType.Comment] = typeof(CommentComponent), [ComponentType.Commodity] = typeof(CommodityComponent),
            [ComponentType.Confirmation] = typeof(ConfirmationComponent), [ComponentType.ImageCapture] = typeof(ImageCaptureComponent),
            [ComponentType.ReferenceNumber] = typeof(ReferenceNumberComponent), [ComponentType.ShipmentStatusChange] = typeof(ShipmentStatusChangeComponent),
            [ComponentType.SignatureCapture] = typeof(SignatureCaptureComponent), [ComponentType.Temperature] = typeof(TemperatureComponent),
            [ComponentType.TextField] = typeof(TextFieldComponent)
        };

        public WebApplication App { get; }
        public DriverApiState State { get; }
        public string Url => App.Urls.First();

        private DriverApiServer(WebApplication app, DriverApiState state)
        {
            this.App = app;
            this.State = state;
        }

        public static DriverApiServer Start(string url, string seedFile)
        {
            var state = LoadSeed(seedFile);
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
            var app = builder.Build();
            MapEndpoints(app, state);
            app.Lifetime.ApplicationStopped.Register(() => Directory.Delete(state.FilesFolder, true));
            app.Start();
            Console.WriteLine($"driver api stand-in on {app.Urls.First()}, seed {seedFile}: {state.Companies.Count} companies, {state.Drivers.Count} drivers, {state.LoadStopGroups.Count} load groups, {state.Messages.Count} messages");
            return new DriverApiServer(app, state);
        }

        /// <summary>
        /// Reads the seed, turns "XInHours" into dates, writes each ComponentJSON object through its
        /// component class (PascalCase, numeric enums) and fills the dates the server would set.
        /// </summary>
        public static DriverApiState LoadSeed(string seedFile)
        {
            var now = DateTimeOffset.Now;
            var root = JsonNode.Parse(File.ReadAllText(seedFile));
            Relative(root, now);
            foreach (var comp in Nodes(root, "LoadStopGroups").SelectMany(g => Nodes(g, "LoadStops")).SelectMany(s => Nodes(s, "LoadStopComponents")))
            {
                if (comp["ComponentJSON"] is JsonObject o)
                {
                    var type = ComponentClasses[comp["ComponentType"].Deserialize<ComponentType>(SeedJson)];
                    comp["ComponentJSON"] = JsonSerializer.Serialize(o.Deserialize(type, SeedJson), type, Wire);
                }
            }

            var state = root.Deserialize<DriverApiState>(SeedJson);
            state.FilesFolder = Directory.CreateTempSubdirectory("driverapi-files-").FullName;
            foreach (var c in state.Companies)
            {
                c.CreatedDateTime = c.CreatedDateTime == default ? now : c.CreatedDateTime;
                c.UpdatedDateTime = c.UpdatedDateTime == default ? now : c.UpdatedDateTime;
            }

            foreach (var d in state.Drivers)
            {
                d.DriverPhoneNumber = Digits(d.DriverPhoneNumber);
                d.CreatedDateTime = d.CreatedDateTime == default ? now : d.CreatedDateTime;
            }

            foreach (var m in state.Messages)
            {
                m.CreatedDateTime = m.CreatedDateTime == default ? now : m.CreatedDateTime;
            }

            foreach (var g in state.LoadStopGroups)
            {
                g.CreatedDateTime = g.CreatedDateTime == default ? now : g.CreatedDateTime;
                g.UpdatedDateTime = state.Stamp();
                g.LoadStops = (g.LoadStops ?? new List<LoadStopDriverResponse>()).ToList();
                foreach (var s in g.LoadStops)
                {
                    s.CreatedDateTime = s.CreatedDateTime == default ? now : s.CreatedDateTime;
                    s.UpdatedDateTime = g.UpdatedDateTime;
                    s.LoadStopComponents = (s.LoadStopComponents ?? new List<TempLoadStopComponent>()).ToList();
                    foreach (var c in s.LoadStopComponents)
                    {
                        c.LoadStopId = s.LoadStopId;
                        c.CreatedDateTime = c.CreatedDateTime == default ? now : c.CreatedDateTime;
                    }
                }
            }

            return state;
        }

        private static IEnumerable<JsonNode> Nodes(JsonNode node, string name) => (node?[name] as JsonArray)?.Where(n => n != null) ?? Enumerable.Empty<JsonNode>();

        private static void Relative(JsonNode node, DateTimeOffset now)
        {
            if (node is JsonArray a)
            {
                foreach (var n in a) Relative(n, now);
            }
            else if (node is JsonObject o)
            {
                foreach (var p in o.ToList())
                {
                    if (p.Key.EndsWith("InHours"))
                    {
                        o.Remove(p.Key);
                        o[p.Key.Substring(0, p.Key.Length - "InHours".Length)] = now.AddHours(p.Value.GetValue<double>());
                    }
                    else
                    {
                        Relative(p.Value, now);
                    }
                }
            }
        }

        private static string Digits(string s) => new string((s ?? "").Where(char.IsDigit).ToArray());

        private static void Print(string line) => Console.WriteLine($"{DateTimeOffset.Now:HH:mm:ss} {line}");

        /// <summary>The body written at once, so later changes to the state cannot race it.</summary>
        private static IResult Json(object value) => Results.Content(JsonSerializer.Serialize(value, Wire), "application/json");

        private static IResult BadRequest(string message, Dictionary<string, IEnumerable<string>> modelState = null)
            => Results.Content(JsonSerializer.Serialize(new BadRequestResponse { Message = message, ModelState = modelState }, Wire), "application/json", null, StatusCodes.Status400BadRequest);

        /// <summary>The contract's validation attributes, as the server's model validation applies them.</summary>
        private static IResult Invalid(object request)
        {
            var results = new List<ValidationResult>();
            if (request == null) return BadRequest("A request body is required.");
            if (Validator.TryValidateObject(request, new ValidationContext(request), results, true)) return null;
            var modelState = results.SelectMany(r => r.MemberNames.Select(m => (m, r.ErrorMessage))).GroupBy(x => x.m).ToDictionary(x => x.Key, x => x.Select(e => e.ErrorMessage));
            return BadRequest("The request is invalid.", modelState);
        }

        /// <summary>The driver whose API token the X-DriverApiKey header carries, or null.</summary>
        private static AuthenticationDriverResponse Driver(DriverApiState state, HttpContext context)
        {
            if (!Guid.TryParse(context.Request.Headers["X-DriverApiKey"].ToString(), out var token))
            {
                return null;
            }

            var driver = state.Drivers.FirstOrDefault(d => d.DriverApiToken == token);
            if (driver != null)
            {
                driver.LastContactDateTime = DateTimeOffset.Now;
            }

            return driver;
        }

        /// <summary>Runs an authenticated call under the state lock; 401 without a known token.</summary>
        private static IResult Authorized(DriverApiState state, HttpContext context, Func<AuthenticationDriverResponse, IResult> handle)
        {
            lock (state)
            {
                var driver = Driver(state, context);
                return driver == null ? Results.Unauthorized() : handle(driver);
            }
        }

        private static void MapEndpoints(WebApplication app, DriverApiState state)
        {
            app.MapPost("api/account/requesttoken", ([FromBody] FirstShortCodeTokenRequest request) =>
            {
                lock (state)
                {
                    var invalid = Invalid(request);
                    if (invalid != null) return invalid;
                    var phone = Digits(request.PhoneNumber);
                    var driver = state.Drivers.FirstOrDefault(d => d.DriverPhoneNumber == phone);
                    if (driver == null) return BadRequest($"No driver has the phone number {phone}.");

                    var now = DateTimeOffset.Now;
                    state.Codes.RemoveAll(c => c.DriverId == driver.DriverId || c.ExpiresAt <= now);
                    string code;
                    do code = Random.Shared.Next(0, 1000000).ToString("D6"); while (state.Codes.Any(c => c.Code == code));
                    state.Codes.Add(new ShortCode { Code = code, DriverId = driver.DriverId, ExpiresAt = now.AddMinutes(10) });
                    var sms = $"DriverAssistant code: {code} Welcome to DriverAssistant!" + (string.IsNullOrWhiteSpace(request.AndroidHash) ? "" : " " + request.AndroidHash);
                    state.SmsByPhone[phone] = sms;
                    Print($"sms to {phone}: {sms}");
                    return Results.Ok();
                }
            });

            app.MapPost("api/account/authshorttoken", ([FromBody] ShortCodeTokenRequest request) =>
            {
                lock (state)
                {
                    var code = state.Codes.FirstOrDefault(c => c.Code == request?.ShortCodeToken?.Trim() && c.ExpiresAt > DateTimeOffset.Now);
                    if (code == null)
                    {
                        Print($"sign-in refused: code {request?.ShortCodeToken} is not live");
                        return Results.Unauthorized();
                    }

                    state.Codes.Remove(code);
                    var driver = state.Drivers.First(d => d.DriverId == code.DriverId);
                    driver.DriverApiToken = Guid.NewGuid();
                    driver.DriverStatus = DriverStatus.Active;
                    driver.DeviceType = request.DeviceType;
                    driver.LastContactDateTime = DateTimeOffset.Now;
                    Print($"driver {driver.DriverId} signed in with code {code.Code}, api token {driver.DriverApiToken}");
                    return Json(driver);
                }
            });

            app.MapPut("api/pushtoken/refresh", (HttpContext context, [FromBody] TokenRefreshRequest request) => Authorized(state, context, driver =>
            {
                var invalid = Invalid(request);
                if (invalid != null) return invalid;
                driver.DriverPushNotificationToken = request.PushNotificationToken;
                driver.DeviceType = request.DeviceType;
                Print($"driver {driver.DriverId} push token {request.PushNotificationToken} ({request.DeviceType})");
                return Results.Ok();
            }));

            app.MapPost("api/Companies/GetCompanies", (HttpContext context, [FromBody] CompanyRequest request) => Authorized(state, context, driver =>
            {
                var known = (request?.companyRequestDateTimes ?? new List<CompanyRequestDateTime>()).GroupBy(c => c.CompanyId).ToDictionary(c => c.Key, c => c.Max(x => x.MaxUpdatedDateTime));
                return Json(state.Companies.Where(c => !known.TryGetValue(c.CompanyId, out var max) || c.UpdatedDateTime > max).ToList());
            }));

            app.MapPost("api/Profile/Update", (HttpContext context, [FromBody] DriverUpdateRequest request) => Authorized(state, context, driver =>
            {
                driver.DriversLicenseNumber = request.DriversLicenseNumber;
                driver.DriversLicenseState = request.DriversLicenseState;
                driver.DOTNumber = request.DOTNumber;
                Print($"driver {driver.DriverId} profile: licence {request.DriversLicenseNumber} ({request.DriversLicenseState}), DOT {request.DOTNumber}");
                return Results.Ok();
            }));

            app.MapPost("api/LoadStops/GetLoadStops", (HttpContext context, [FromBody] LoadStopGroupRequest request) => Authorized(state, context, driver =>
                Json(state.LoadStopGroups.Where(g => g.DriverId == driver.DriverId && g.UpdatedDateTime > request.MaxUpdatedDateTime).ToList())));

            app.MapPut("api/LoadStops/UpdateLoadStopStatus", (HttpContext context, [FromBody] LoadStatusRequest request) => Authorized(state, context, driver =>
            {
                var group = state.LoadStopGroups.FirstOrDefault(g => g.DriverId == driver.DriverId && g.LoadStops.Any(s => s.LoadStopId == request.Id));
                if (group == null) return Results.NotFound();
                var stop = group.LoadStops.First(s => s.LoadStopId == request.Id);
                stop.CompletedDateTime = request.Status == LoadStopStatus.Completed ? request.Timestamp : (DateTimeOffset?)null;
                stop.UpdatedDateTime = group.UpdatedDateTime = state.Stamp();
                state.StopStatusUpdates.Add(new Received<LoadStatusRequest> { DriverId = driver.DriverId, Id = request.Id, Request = request });
                Print($"driver {driver.DriverId} stop {stop.LoadStopId} of group {group.LoadStopGroupId}: {request.Status} ({(byte)request.Status}) at {request.Timestamp:o}");
                return Results.Ok();
            }));

            app.MapPut("api/LoadStops/UpdateLoadStopGroupStatus", (HttpContext context, [FromBody] LoadStatusRequest request) => Authorized(state, context, driver =>
            {
                var group = state.LoadStopGroups.FirstOrDefault(g => g.DriverId == driver.DriverId && g.LoadStopGroupId == request.Id);
                if (group == null) return Results.NotFound();
                // An offer is accepted or rejected, a taken load completed; any other change is
                // answered with the group's own status, which the next download brings back.
                var from = group.LoadStopGroupStatus;
                var allowed = request.Status == from
                    || (from == LoadStopStatus.Assigned && (request.Status == LoadStopStatus.Accepted || request.Status == LoadStopStatus.Rejected))
                    || (from == LoadStopStatus.Accepted && request.Status == LoadStopStatus.Completed);
                if (allowed)
                {
                    group.LoadStopGroupStatus = request.Status;
                    group.CompletedDateTime = request.Status == LoadStopStatus.Completed ? request.Timestamp : group.CompletedDateTime;
                }

                group.UpdatedDateTime = state.Stamp();
                state.GroupStatusUpdates.Add(new Received<LoadStatusRequest> { DriverId = driver.DriverId, Id = request.Id, Request = request });
                Print($"driver {driver.DriverId} group {group.LoadStopGroupId}: {(byte)from} -> {(byte)request.Status} ({request.Status}){(allowed ? "" : " refused, stays " + (byte)from)}");
                return Results.Ok();
            }));

            app.MapPut("api/components/{id:int}", (HttpContext context, int id, [FromBody] ImageCaptureComponentUpdateRequest request) => Authorized(state, context, driver =>
            {
                var group = state.LoadStopGroups.FirstOrDefault(g => g.DriverId == driver.DriverId && g.LoadStops.SelectMany(s => s.LoadStopComponents).Any(c => c.LoadStopComponentId == id));
                if (group == null) return Results.NotFound();
                var stop = group.LoadStops.First(s => s.LoadStopComponents.Any(c => c.LoadStopComponentId == id));
                var component = stop.LoadStopComponents.First(c => c.LoadStopComponentId == id);
                string result;
                if (request.ImageData != null)
                {
                    // Photos and signatures come as file bytes: kept as a file whose path goes
                    // into the component's JSON.
                    var path = Path.Combine(state.FilesFolder, $"{id}_{Path.GetFileName(request.FileName)}");
                    var bytes = Convert.FromBase64String(request.ImageData);
                    File.WriteAllBytes(path, bytes);
                    var json = JsonNode.Parse(string.IsNullOrEmpty(component.ComponentJSON) ? "{}" : component.ComponentJSON);
                    json["ImageSavePath"] = path;
                    component.ComponentJSON = json.ToJsonString();
                    result = $"image {request.FileName} ({bytes.Length} bytes) kept as {path}";
                }
                else
                {
                    component.ComponentJSON = request.ComponentJSON;
                    result = request.ComponentJSON;
                }

                component.ClientCompletedDateTime = request.CompletedDateTime;
                component.ServerReceivedDateTime = DateTimeOffset.Now;
                stop.UpdatedDateTime = group.UpdatedDateTime = state.Stamp();
                state.ComponentUpdates.Add(new Received<ImageCaptureComponentUpdateRequest> { DriverId = driver.DriverId, Id = id, Request = request });
                Print($"driver {driver.DriverId} component {id} ({component.ComponentType}) of stop {stop.LoadStopId} completed {request.CompletedDateTime:o}: {result}");
                return Results.Ok();
            }));

            app.MapPost("api/LocationUpdate", (HttpContext context, [FromBody] List<LocationUpdateRequest> request) => Authorized(state, context, driver =>
            {
                state.Locations.AddRange(request.Select(l => new Received<LocationUpdateRequest> { DriverId = driver.DriverId, Request = l }));
                Print($"driver {driver.DriverId} locations: " + string.Join(", ", request.Select(l => $"{l.Latitude},{l.Longitude} at {l.UpdateTimestamp:o}")));
                return Results.Ok();
            }));

            app.MapPost("api/TemperatureUpdate", (HttpContext context, [FromBody] List<TemperatureComponentUpdate> request) => Authorized(state, context, driver =>
            {
                state.Temperatures.AddRange(request.Select(t => new Received<TemperatureComponentUpdate> { DriverId = driver.DriverId, Request = t }));
                Print($"driver {driver.DriverId} temperatures: " + string.Join(", ", request.Select(t => $"{t.Temperature} at {t.CompletedDateTime:o}")));
                return Results.Ok();
            }));

            // The app's OData filter: "MessageId gt N", and "or UpdatedDateTime gt T" once it holds
            // messages (a '+' in T arrives as a space). Messages are never edited here, so their
            // update time is their creation time.
            app.MapGet("odata/DriverMessagesOdata", (HttpContext context) => Authorized(state, context, driver =>
            {
                var filter = context.Request.Query["$filter"].ToString();
                var id = Regex.Match(filter, @"MessageId\s+gt\s+(\d+)");
                var time = Regex.Match(filter, @"UpdatedDateTime\s+gt\s+(\S+)(\s+\d\d:\d\d)?");
                var minId = id.Success ? int.Parse(id.Groups[1].Value) : (int?)null;
                var after = time.Success && DateTimeOffset.TryParse(time.Groups[1].Value + time.Groups[2].Value.Replace(' ', '+'), out var t) ? t : (DateTimeOffset?)null;
                return Json(state.Messages.Where(m => m.DriverId == driver.DriverId
                    && ((minId == null && after == null) || (minId != null && m.MessageId > minId) || (after != null && m.CreatedDateTime > after))).ToList());
            }));

            // The app's server check (Settings): the server's version text.
            app.MapGet("api/ping", (HttpContext context) => Authorized(state, context, driver => Results.Text(typeof(DriverApiServer).Assembly.GetName().Version.ToString(3))));
        }
    }
}
