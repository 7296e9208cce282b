/*
 * Builds an async SQLite connection from the supplied connection string and flags, then uses its
 * underlying synchronous connection to drop and recreate the tables and fill them with a fixed
 * sample data set. The sample rows are linked by hand-set integer ids: companies 1 and 2, driver
 * 1, stop groups 1 and 2, stops 1 to 4 and components 1 to 16. Local counters and a reused
 * stop-group variable carry ids from one insert to the next. Because of this, the inserts depend
 * on their order. Only the table drop and create run under the connection lock. The caller
 * receives the async wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DriverAssistant.Contracts.DriverApi;
using DriverAssistant.Contracts.Shared;
using DriverAssistant.Contracts.Shared.Components;
using DriverAssistant.Mobile.Interfaces;
using DriverAssistant.Mobile.Models;
using SQLite;

namespace DriverAssistant.Mobile.LocalDB
{
    /// <summary>
    /// Debug initializer: every Init drops and recreates all tables, so local data never survives a
    /// launch, then seeds one driver, two companies and their messages, locations, stop groups,
    /// stops and stop tasks.
    /// </summary>
    public class OfflineDebugDBInitializer : IDBInitializer
    {
        /// <summary>
        /// Dereferences dbConnectionString right away, so a null argument fails before any table is
        /// touched. The steps run in a fixed order: open, lock, drop, create, release the lock,
        /// seed the rows, then return the wrapper. Every insert is a separate synchronous call, and
        /// no transaction is shown. If an insert throws partway through, the rows written before it
        /// stay in the database and the exception leaves this method.
        /// </summary>
        public SQLiteAsyncConnection Init(IDBConnectionString dbConnectionString)
        {
            // Ticks storage matches the positional true passed by ReleaseDBInitializer, so date
            // columns are written the same way under both initializers.
            var asyncConnection = new SQLiteAsyncConnection(dbConnectionString.ConnectionString, dbConnectionString.Flags, storeDateTimeAsTicks: true);
            // GetConnection returns the synchronous connection that sits under the async wrapper;
            // holding its lock keeps async calls from running between the drop and the create.
            var conn = asyncConnection.GetConnection();
            // The lock is released at the end of this block, so the table checks and inserts that
            // follow run without it.
            using (conn.Lock())
            {
                // Dropping must come first. If the two calls swapped places, the freshly created
                // tables would be dropped again and the inserts below would have no tables to
                // write to.
                DriverContext.DropTables(conn);
                // Recreating right after the drop means the tables the seeding writes to hold no
                // rows from an earlier launch.
                DriverContext.CreateTables(conn);
            }


            // Seeding runs only when no Driver row exists, since every insert below uses fixed
            // primary keys that would collide with rows already present.
            if (!conn.Table<Driver>().Any())
            {
                // Company 1 is referenced by the first two messages and by stop group 1; company 2
                // is written as the literal 2 in the third message and stop group 2, so both must
                // change together.
                const int companyid = 1;
                // The first company takes its id from the constant. Its ShipmentStatus and
                // Accessorials lists have the same entries as the second company's. The "Lift
                // Gate" value in the last seeded task is one of those accessorial entries.
                conn.Insert(new Company()
                {
                    ActiveStatus = CompanyStatus.Active,
                    City = "Costa Mesa",
                    CompanyId = companyid,
                    Country = "USA",
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddDays(-5),
                    Name = "Fenvalia",
                    State = "CA",
                    StreetAddress = "100 Sample Ave",
                    ZipCode = "92780",
                    ShipmentStatus = new List<string> { "Assigned", "Picked Up", "En Route", "Delivered" },
                    Accessorials = new List<string> { "Lift Gate", "Limited Access", "Notify Delivery" }
                });

                // The second company's CreatedDateTimeOffset comes from its own DateTimeOffset.Now
                // call. It can therefore differ from the first company's value by the time that
                // passes between the two inserts, even though both are written as five days back.
                conn.Insert(new Company()
                {
                    ActiveStatus = CompanyStatus.Active,
                    City = "Los Angeles",
                    CompanyId = 2,
                    Country = "USA",
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddDays(-5),
                    Name = "RenvaTia",
                    State = "CA",
                    StreetAddress = "65 Cherry St.",
                    ZipCode = "90020",
                    ShipmentStatus = new List<string> { "Assigned", "Picked Up", "En Route", "Delivered" },
                    Accessorials = new List<string> { "Lift Gate", "Limited Access", "Notify Delivery" }
                });

                // Both stop groups point at this one driver.
                const int driverid = 1;
                // DriverApiToken is a fresh Guid on every call, so any token kept from an earlier
                // launch will not match it. DeviceType is iOS no matter which platform runs the
                // seeding. CreatedDateTimeOffset and LastContactDateTime each read
                // DateTimeOffset.Now separately.
                conn.Insert(new Driver
                {
                    DriverId = driverid,
                    DriverApiToken = Guid.NewGuid(),
                    DriverPushNotificationToken = "DriverPushToken12345",
                    DeviceType = DriverDeviceType.iOS,
                    CreatedDateTimeOffset = DateTimeOffset.Now,
                    LastContactDateTime = DateTimeOffset.Now,
                    DriverStatus = Contracts.Shared.DriverStatus.Active
                });

                // Post-increment gives the three messages ids 1, 2 and 3, created 2, 3 and 1 days
                // ago, so id order is not time order.
                int messageId = 1;
                // Every message starts with the New status. Created and updated times come from
                // separate Now calls, so within one message they can be a few ticks apart rather
                // than exactly equal.
                conn.Insert(new DriverMessage
                {
                    CompanyId = companyid,
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddDays(-2),
                    UpdatedDateTimeOffset = DateTimeOffset.Now.AddDays(-2),
                    Message = "Please make sure you ring the door bell.",
                    MessageId = messageId++,
                    MessageStatus = DriverMessageStatus.New
                });

                // This is id 2 and belongs to company 1. At three days back, it is the oldest of
                // the three messages even though its id is in the middle.
                conn.Insert(new DriverMessage
                {
                    CompanyId = companyid,
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddDays(-3),
                    UpdatedDateTimeOffset = DateTimeOffset.Now.AddDays(-3),
                    Message = "Where the heck are you?",
                    MessageId = messageId++,
                    MessageStatus = DriverMessageStatus.New
                });

                // This is id 3, the only message for company 2 and the newest of the three. After
                // this insert, messageId holds 4, and nothing below reads it.
                conn.Insert(new DriverMessage
                {
                    CompanyId = 2,
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddDays(-1),
                    UpdatedDateTimeOffset = DateTimeOffset.Now.AddDays(-1),
                    Message = "Hey, please call me at (555) 010-0142 when you see this message. It's Urgent.",
                    MessageId = messageId++,
                    MessageStatus = DriverMessageStatus.New
                });

                // Ids run 1, 2, 3 with timestamps 60, 90 and 45 minutes ago, so sorting by id and
                // sorting by time give different orders.
                int driverLocationId = 1;
                // No driver id is set on these locations, so this code does not tie them to driver
                // 1. The three points differ by a few hundredths of a degree in latitude and
                // longitude.
                conn.Insert(new DriverLocation
                {
                    DriverLocationId = driverLocationId++,
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddHours(-1),
                    Latitude = 34.0522,
                    Longitude = -118.2437
                });

                // Here -1 hour and -30 minutes combine to 90 minutes ago. That makes this id 2
                // location the oldest of the three, so the first point in time order is id 2, not
                // id 1.
                conn.Insert(new DriverLocation
                {
                    DriverLocationId = driverLocationId++,
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddHours(-1).AddMinutes(-30),
                    Latitude = 34.0322,
                    Longitude = -118.2937
                });

                // AddHours(-1).AddMinutes(15) lands 45 minutes in the past, not 75.
                conn.Insert(new DriverLocation
                {
                    DriverLocationId = driverLocationId++,
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddHours(-1).AddMinutes(15),
                    Latitude = 34.0622,
                    Longitude = -118.2837
                });

                // StopGroupId is a new Guid on every run; the stops link through the fixed
                // LoadStopGroupId, not the Guid.
                var stopGroup = new LoadStopGroup()
                {
                    StopGroupId = Guid.NewGuid(),
                    CompanyId = companyid,
                    DriverId = driverid,
                    LoadStopGroupStatus = LoadStopStatus.In_Transit,
                    Description = "500$",
                    LoadStopGroupId = 1
                };

                // The group is inserted before its stops. The stops below link to it by reading
                // stopGroup.LoadStopGroupId, which is 1 here.
                conn.Insert(stopGroup);

                // Stops 1 and 2 belong to group 1. Stop 1 opens and closes at the same moment, two
                // hours from now.
                conn.Insert(new LoadStop
                {
                    LoadStopId = 1,
                    LoadStopGroupId = stopGroup.LoadStopGroupId,
                    StopReferenceId = "102384029",
                    ContactName = "Dana",
                    StreetAddress = "123 Apple St.",
                    City = "Irvine",
                    State = "CA",
                    ZipCode = "92780",
                    Country = "USA",
                    StopType = StopType.Dropoff,
                    Longitude = -117.826508,
                    Latitude = 33.684566,
                    OpenDateTimeOffset = DateTimeOffset.Now.AddHours(2),
                    CloseDateTimeOffset = DateTimeOffset.Now.AddHours(2),
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddHours(-5),
                    UpdatedDateTimeOffset = DateTimeOffset.Now.AddHours(-5),
                    DestinationName = "Best Buy",
                    TempReq = true
                });

                // No CloseDateTimeOffset is set here, so this stop keeps that property's default.
                conn.Insert(new LoadStop
                {
                    LoadStopId = 2,
                    LoadStopGroupId = stopGroup.LoadStopGroupId,
                    StopReferenceId = "102384029",
                    ContactName = "Jordan Miles",
                    StreetAddress = "63 Burger Lane St.",
                    City = "Baldwin Park",
                    State = "CA",
                    ZipCode = "90020",
                    Country = "USA",
                    StopType = StopType.Pickup,
                    Longitude = -117.960899,
                    Latitude = 34.085285,
                    OpenDateTimeOffset = DateTimeOffset.Now.AddDays(1),
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddHours(-5),
                    UpdatedDateTimeOffset = DateTimeOffset.Now.AddHours(-5),
                    DestinationName = "In N Out Burger",
                    TempReq = true
                });

                // Reusing the variable means the two stops below read LoadStopGroupId 2; inserting
                // them before this reassignment would put them in group 1.
                stopGroup = new LoadStopGroup()
                {
                    StopGroupId = Guid.NewGuid(),
                    CompanyId = 2,
                    DriverId = driverid,
                    LoadStopGroupStatus = LoadStopStatus.In_Transit,
                    Description = "TacoBell",
                    LoadStopGroupId = 2
                };

                // At this point stopGroup refers to the second object, so LoadStopGroupId is 2.
                // Both Taco-style stops that follow join this group.
                conn.Insert(stopGroup);

                // Stops 3 and 4 get no stop tasks; every component below targets stop 1 or 2.
                conn.Insert(new LoadStop
                {
                    LoadStopId = 3,
                    LoadStopGroupId = stopGroup.LoadStopGroupId,
                    StopReferenceId = "102384029",
                    ContactName = "Taco Bell",
                    StreetAddress = "473 Spectrum Ln.",
                    City = "Irvine",
                    State = "CA",
                    ZipCode = "93829",
                    Country = "USA",
                    StopType = StopType.Waypoint,
                    Longitude = -117.826508,
                    Latitude = 33.684566,
                    OpenDateTimeOffset = DateTimeOffset.Now.AddHours(3).AddMinutes(30),
                    CloseDateTimeOffset = DateTimeOffset.Now.AddHours(3).AddMinutes(30),
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddHours(-10),
                    UpdatedDateTimeOffset = DateTimeOffset.Now.AddHours(-10),
                    DestinationName = "Taco Bell",
                    TempReq = false
                });

                // Stop 4 is the only stop with its own StopReferenceId; stops 1, 2 and 3 share one
                // value. It has the same open and close offset as stop 3, which is 3.5 hours
                // ahead, but it reads Now separately. Its created and updated times are 15 hours
                // back, compared with 10 hours for stop 3 and 5 hours for stops 1 and 2.
                conn.Insert(new LoadStop
                {
                    LoadStopId = 4,
                    LoadStopGroupId = stopGroup.LoadStopGroupId,
                    StopReferenceId = "10343555",
                    ContactName = "Taco Bell",
                    StreetAddress = "1722 Cherry Lane",
                    City = "Tustin",
                    State = "CA",
                    ZipCode = "92780",
                    Country = "USA",
                    StopType = StopType.Waypoint,
                    Longitude = -117.8236,
                    Latitude = 33.742,
                    OpenDateTimeOffset = DateTimeOffset.Now.AddHours(3).AddMinutes(30),
                    CloseDateTimeOffset = DateTimeOffset.Now.AddHours(3).AddMinutes(30),
                    CreatedDateTimeOffset = DateTimeOffset.Now.AddHours(-15),
                    UpdatedDateTimeOffset = DateTimeOffset.Now.AddHours(-15),
                    DestinationName = "Warehouse",
                    TempReq = false
                });

                // Sixteen components follow, taking ids 1 through 16 and sequence numbers 0
                // through 15.
                int loadStopComponentId = 1;
                // The sequence counter is shared across stops, so stop 2's only task gets 1 and
                // stop 1's tasks run 0, 2, 3 … 15 with a gap.
                int sequenceNumber = 0;

                // The first six components are StopArrive tasks; from the capacity task onward
                // they are StopDepart.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Component = new TemperatureComponent()
                    {
                        IntervalMinutes = 15
                    },
                    Title = "Temp Title is here",
                    Description = "This is the temp Desc here",
                    PostCompletedMessage = "Thanks for the temp!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Temperature,
                    ComponentStageType = ComponentStageType.StopArrive,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This is the only task attached to stop 2.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Component = new TemperatureComponent()
                    {
                        IntervalMinutes = 15
                    },
                    Title = "Temp Title is here",
                    Description = "This is the temp Desc here",
                    PostCompletedMessage = "Thanks for the temp!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Temperature,
                    ComponentStageType = ComponentStageType.StopArrive,
                    LoadStopId = 2,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 3 and sequence 2, because sequence 1 went to the stop 2 task.
                // Like every component here, it is written with Dirty false and a null
                // ClientCompletedDateTimeOffset. The ComponentType value is set by hand to match
                // the Component subtype, and no code here checks that the two agree.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Component = new SignatureCaptureComponent()
                    {
                        SignatureType = SignatureType.Electronic,
                        ImageSavePath = "C:/fakepath/Somefolder"
                    },
                    Title = "Signature",
                    Description = "Please provide signature for proof of delivery.",
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Signature,
                    ComponentStageType = ComponentStageType.StopArrive,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 4 and sequence 3. Its ImageSavePath is the same string used by
                // the signature task above. Its normal image quality is the same as that of the
                // later photo task at id 14.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Image Capture",
                    Description = "Please take a picture of the pallet.",
                    Component = new ImageCaptureComponent()
                    {
                        ImageSavePath = "C:/fakepath/Somefolder",
                        ImageQualityType = ImageQualityType.Normal
                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.ImageCapture,
                    ComponentStageType = ComponentStageType.StopArrive,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 5 and sequence 4. Here the comment text is already filled in
                // on the component, while the Description carries the instruction shown with it.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Comment",
                    Description = "Please unpackage the box during drop off.",
                    Component = new CommentComponent
                    {
                        Comment = "This is the comment component"
                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Comment,
                    ComponentStageType = ComponentStageType.StopArrive,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 6 and sequence 5 and is the last StopArrive task.
                // AppointmentDateTime is the moment of seeding, so it is already in the past when
                // the app reads it. RequestTimeFromDriver is true.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Appointment",
                    Description = "Confirm the appointment for pickup by calling.",
                    Component = new AppointmentComponent()
                    {
                        PhoneNumber = "5550100187",
                        ContactName = "Casey Morgan",
                        RequestTimeFromDriver = true,
                        AppointmentDateTime = DateTimeOffset.Now
                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Appointment,
                    ComponentStageType = ComponentStageType.StopArrive,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 7 and sequence 6 and is the first StopDepart task. It is
                // therefore the point where the stage changes for stop 1 in sequence order. Result
                // starts as null.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Capacity",
                    Description = "What will your capacity be AFTER this stop is completed?",
                    Component = new CapacityComponent()
                    {
                        Result = null
                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Capacity,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 8 and sequence 7. Result starts as null. The four status
                // values stored on the companies above are the ShipmentStatus lists; nothing in
                // this task sets its own list of choices.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Update Shipment Status",
                    Description = "Please update the shipment status",
                    Component = new ShipmentStatusChangeComponent()
                    {
                        Result = null
                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.ShipmentStatus,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 9 and sequence 8. Result starts as null, and ResultType is set
                // to string.Empty rather than left at its default.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Scan",
                    Description = "Please scan a barcode",
                    Component = new BarCodeScanComponent()
                    {
                        Result = null,
                        ResultType = string.Empty,
                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.BarCodeScan,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 10 and sequence 9. It offers three items, in the order they
                // are listed. No result field is set on this component.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "FLIGHT OF STAIRS",
                    Description = "How many stairs are there?",
                    Component = new ChecklistComponent()
                    {
                        Items = new List<string>() { "None", "One", "More" }

                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Checklist,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });


                // This task gets id 11 and sequence 10. ValidationType is Text, and no result
                // value is preset.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "NAME",
                    Description = "What is the recipient's name?",
                    Component = new TextFieldComponent()
                    {
                        ValidationType = ValidationType.Text
                    },
                    PostCompletedMessage = "Awesome!",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.TextField,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 12 and sequence 11. From this task to the last one,
                // PostCompletedMessage changes to the longer shared sentence. The affirmative and
                // negative labels and their follow-up messages are all set explicitly.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "YES/NO Confirmation",
                    Description = "Was there concealed damage?",
                    Component = new ConfirmationComponent
                    {
                        AffirmationPostSelectionMessage = "Confirmed",
                        NegativePostSelectionMessage = "Negative",
                        NegativeText = "No",
                        AffirmativeText = "Yes"
                    },
                    PostCompletedMessage = "This is a post completed message.",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Confirmation,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 13 and sequence 12. Result starts as false, unlike the earlier
                // tasks that start with a null result. A reader that treats false as a completed
                // answer would see this task as answered.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Acknowledgement",
                    Description = "Did you make sure the doly is secured in the truck?",
                    Component = new AcknowledgementComponent
                    {
                        Result = false
                    },
                    PostCompletedMessage = "This is a post completed message.",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Acknowledgement,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 14 and sequence 13. It has the same ComponentType as id 4 but
                // belongs to the StopDepart stage, so stop 1 carries one image task in each stage.
                // ImageSavePath is string.Empty here, while id 4 uses a path string.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Photo",
                    Description = "Take a photo",
                    Component = new ImageCaptureComponent
                    {
                        ImageSavePath = string.Empty,
                        ImageQualityType = ImageQualityType.Normal
                    },
                    PostCompletedMessage = "This is a post completed message.",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.ImageCapture,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // Three commodity lines: 1 pallet at 32 lbs, 20 boxes at 15 lbs and 4 items at 23
                // lbs.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Commodity",
                    Description = "List of Commodities",
                    Component = new CommodityComponent
                    {
                        Editable = true,
                        Commodities = new List<CommodityItem>()
                        {
                            new CommodityItem()
                            {
                                // Each item stores HandlingQuantity and Weight as separate fields,
                                // and this code combines them nowhere. All three items use Lbs,
                                // and each has a different Action string. This whole task is id 15
                                // with sequence 14, and Editable is true.
                                Title = "Widgets",
                                HandlingType = "Pallets",
                                HandlingQuantity = 1,
                                Action = "Picked up",
                                Weight = 32,
                                WeightType = WeightType.Lbs
                            },
                            new CommodityItem()
                            {
                                Title = "Gadgets",
                                HandlingType = "Boxes",
                                HandlingQuantity = 20,
                                Action = "Unloaded",
                                Weight = 15,
                                WeightType = WeightType.Lbs
                            },
                            new CommodityItem()
                            {
                                Title = "Gloves",
                                HandlingType = "White Glover",
                                HandlingQuantity = 4,
                                Action = "Dropped off",
                                Weight = 23,
                                WeightType = WeightType.Lbs
                            }

                        }
                    },
                    PostCompletedMessage = "This is a post completed message.",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Commodity,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null
                });

                // This task gets id 16 and sequence 15 and is the last insert. Once it is written,
                // the counters hold 17 and 16, and nothing reads them. Its single "Lift Gate"
                // entry matches an accessorial listed on both companies.
                conn.Insert(new BaseLoadStopComponent()
                {
                    Title = "Accessorial",
                    Description = "List of Accessorials",
                    Component = new AccessorialsComponent()
                    {
                        Accessorials = new List<string>
                        {
                            "Lift Gate"
                        }

                    },
                    PostCompletedMessage = "This is a post completed message.",
                    SequenceNumber = sequenceNumber++,
                    LoadStopComponentId = loadStopComponentId++,
                    ComponentType = ComponentType.Accessorial,
                    ComponentStageType = ComponentStageType.StopDepart,
                    LoadStopId = 1,
                    Dirty = false,
                    ClientCompletedDateTimeOffset = null

                });
            }

            // The caller gets the async wrapper; all seeding above went through its synchronous
            // connection.
            return asyncConnection;
        }
    }
}
