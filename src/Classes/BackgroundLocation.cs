/*
 * Starts and stops periodic location reporting, taking one of two paths by platform. On iOS it
 * subscribes to foreground Geolocation change events and forwards at most one reading per 60
 * seconds. On other platforms it sends StartServiceMessage or StopServiceMessage through
 * WeakReferenceMessenger, which App handles by running or cancelling GetLocationService, and it
 * records the running state in the "LocationServiceRunning" preference. Both paths end in
 * SendLocation, which posts each reading to the server as one tilde-joined "data" header along
 * with the operator ID held in App.OperatorUnique.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Devices.Sensors;
using System.Globalization;

namespace CalvaVan.Classes
{
    public class BackgroundLocation
    {

        /// <summary>
        /// This starts at DateTimeOffset's default minimum value, so the first reading is always
        /// accepted. Because the field is static, it is shared by every start and stop cycle in the
        /// process.
        /// </summary>
        private static DateTimeOffset lastTimeStamp;
        public static async Task<string> StartBackgroundLocation()
        {

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                try
                {
                    // Skipping this block while already listening keeps repeated starts from
                    // attaching the handler a second time.
                    if (!Geolocation.IsListeningForeground)
                    {
                        Geolocation.LocationChanged += Geolocation_LocationChanged;
                        // The request asks for best accuracy with a one-minute minimum interval
                        // between updates.
                        await Geolocation.StartListeningForegroundAsync(new GeolocationListeningRequest(GeolocationAccuracy.Best, TimeSpan.FromMinutes(1)));
                    }
                }
                catch (Exception ex)
                {

                }
                // On iOS the method returns an empty string, whether or not listening started.
                return "";
            }

            else
            {

                // The preference flag persists across launches; while it is true the app's start
                // runs the service again, so it is not started twice.
                if (!Preferences.Get("LocationServiceRunning", false))
                {
                    // On first use the flag is false, so this sends the start message and then
                    // sets the flag.
                    StartService();
                }
            }

            return "";

        }

        private static void Geolocation_LocationChanged(object sender, GeolocationLocationChangedEventArgs e)
        {
            try
            {
                // Worked example: if the last accepted reading was at 10:00:00, a reading at
                // 10:00:45 is dropped and one at 10:01:01 is accepted. The test is strictly
                // greater, so a reading exactly 60 s later is also dropped.
                if (e.Location.Timestamp.ToLocalTime() > lastTimeStamp.AddSeconds(60)) //gettiem back a buch of locations all at the same time if we dont do this
                {
                    lastTimeStamp = e.Location.Timestamp.ToLocalTime();
                    Console.WriteLine($" {e.Location.Latitude}, {e.Location.Longitude} , {e.Location.Timestamp.TimeOfDay}");

                    string lat = e.Location.Latitude.ToString(CultureInfo.InvariantCulture);
                    string lon = e.Location.Longitude.ToString(CultureInfo.InvariantCulture);
                    // Speed is nullable. When it is null, the string is null and concatenation in
                    // SendLocation turns it into an empty segment, for example "42.1~-83.2~~…".
                    string speed = e.Location.Speed?.ToString(CultureInfo.InvariantCulture);
                    // The time is 12-hour with an AM/PM marker in invariant culture, the same
                    // format GetLocationService produces, so the server receives one format from
                    // both paths.
                    string positionTimeStamp = e.Location.Timestamp.ToLocalTime().ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                    BackgroundLocation.SendLocation(lat, lon, speed, positionTimeStamp);

                }
            }
            catch
            {

            }
        }

        public static async Task<string> StopBackgroundLocation()
        {
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                try
                {
                    // The handler is removed before listening stops, so a later start can attach
                    // it again cleanly.
                    Geolocation.LocationChanged -= Geolocation_LocationChanged;
                    Geolocation.StopListeningForeground();
                }
                catch (Exception ex)
                {

                }
                return "";
            }

            else
            {
                // Unlike the start path, this runs without checking the flag, so the flag is
                // always left false afterwards.
                StopService();
            }

            return "";

        }

        private static void StartService()
        {
            // App's handler for this message creates a new CancellationTokenSource and runs
            // GetLocationService under it.
            StartServiceMessage startServiceMessage = new StartServiceMessage();
            WeakReferenceMessenger.Default.Send(startServiceMessage);
            // App's constructor reads this flag at the next launch to restart the service, and
            // StartBackgroundLocation reads it to avoid a second start.
            Preferences.Set("LocationServiceRunning", true);
        }
        private static void StopService()
        {
            StopServiceMessage stopServiceMessage = new StopServiceMessage();
            WeakReferenceMessenger.Default.Send(stopServiceMessage);
            Preferences.Set("LocationServiceRunning", false);
        }

        /// <summary>
        /// The operator is taken from App.OperatorUnique when the call is made. The data header has
        /// the form lat~lon~speed~time, and the method returns the server's reply body unparsed.
        /// </summary>
        public static async Task<string> SendLocation(string lat, string lon, string speed, string positionTimeStamp)
        {
            var claimRequest = new HttpRequestMessage();
            claimRequest.RequestUri = new Uri("https://snowops.example/appdata.aspx?accessKey=YOUR_ACCESS_KEY");
            claimRequest.Method = HttpMethod.Post;
            claimRequest.Headers.Add("Type", "SendLocation");
            claimRequest.Headers.Add("Key", "YOUR_API_KEY");
            claimRequest.Headers.Add("operatorID", App.OperatorUnique);
            claimRequest.Headers.Add("data", lat + "~" + lon + "~" + speed + "~" + positionTimeStamp);


            HttpClient client = new HttpClient();
            var response = await client.SendAsync(claimRequest);
            return response.Content.ReadAsStringAsync().Result;
        }

    }
}
