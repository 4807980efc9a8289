/*
 * Runs the background location loop that App starts on StartServiceMessage. Each pass waits 60
 * seconds, takes a high-accuracy fix, posts it through BackgroundLocation.SendLocation and
 * broadcasts a LocationMessage. When a pass fails before cancellation, a LocationErrorMessage goes
 * out on the "LocationError" channel and the loop continues. Cancelling the token from App's
 * StopServiceMessage handler ends the loop, because the catch filter lets
 * OperationCanceledException leave Run.
 */
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Devices.Sensors;
using System.Globalization;

namespace CalvaVan.Classes
{
    public class GetLocationService
    {
        private readonly bool stopping;

        public GetLocationService()
        {
        }

        public async Task Run(CancellationToken token)
        {
            // Passing the token means that if cancellation has already been requested, the task
            // never starts and ends as cancelled.
            await Task.Run(async () =>
            {
                while (!stopping)
                {

                    // Checked once per pass; the wait and the fix below end as soon as it is cancelled.
                    token.ThrowIfCancellationRequested();

                    try
                    {

                        // The wait comes before the fix, so the first reading arrives about a
                        // minute after start. Cancelling during the wait throws at once.
                        await Task.Delay(60000, token);
                        // A null location skips the rest of the pass without reporting an error.
                        Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High), token);
                        if (location != null)
                        {
                            // A missing speed reading is set to zero so Speed.Value below never
                            // throws.
                            location.Speed ??= 0;
                            // Send the message to the ViewModel
                            LocationMessage message = new LocationMessage
                            {
                                Latitude = location.Latitude,
                                Longitude = location.Longitude,
                                Speed = location.Speed.Value,
                                TimeStamp = location.Timestamp.DateTime
                            };


                            string lat = message.Latitude.ToString(CultureInfo.InvariantCulture);
                            string lon = message.Longitude.ToString(CultureInfo.InvariantCulture);
                            // N4 gives four decimals and group separators: 3.14159 becomes
                            // "3.1416" and 1234.5 becomes "1,234.5000".
                            string speed = message.Speed.ToString("N4", CultureInfo.InvariantCulture);
                            // This uses the same invariant 12-hour format as the iOS path in
                            // BackgroundLocation.
                            string positionTimeStamp = message.TimeStamp.ToLocalTime().ToString("MM/dd/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                            BackgroundLocation.SendLocation(lat, lon, speed, positionTimeStamp);

                            // The message is broadcast after the send call is made, to any
                            // recipient registered for LocationMessage.
                            WeakReferenceMessenger.Default.Send(message);
                        }
                    }
                    catch (Exception ex) when (!token.IsCancellationRequested)
                    {
                        // Send the error message to the ViewModel
                        LocationErrorMessage message = new LocationErrorMessage();
                        // Only recipients that registered with the "LocationError" token receive
                        // this message.
                        WeakReferenceMessenger.Default.Send(message, "LocationError");
                    }



                }
            }, token);
        }


    }




}
