using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Devices.Sensors;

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
            await Task.Run(async () =>
            {
                while (!stopping)
                {

                    // Checked only once per pass, so cancelling can take up to a full minute plus
                    // the fix time to take effect.
                    token.ThrowIfCancellationRequested();

                    try
                    {

                        await Task.Delay(60000);
                        Location location = await Geolocation.GetLocationAsync(new GeolocationRequest(GeolocationAccuracy.High));
                        if (location != null)
                        {
                            // Speed is forced to zero so Speed.Value below never throws on a
                            // missing reading.
                            location.Speed = 0;
                            // Send the message to the ViewModel
                            LocationMessage message = new LocationMessage
                            {
                                Latitude = location.Latitude,
                                Longitude = location.Longitude,
                                Speed = location.Speed.Value,
                                TimeStamp = location.Timestamp.DateTime
                            };


                            string lat = message.Latitude.ToString();
                            string lon = message.Longitude.ToString();
                            // Speed is sent with four decimals here, e.g. 0.0000, unlike the iOS
                            // path.
                            string speed = message.Speed.ToString("N4");
                            string positionTimeStamp = message.TimeStamp.ToLocalTime().ToString("MM/dd/yyyy hh:mm:ss tt");
                            // Not awaited, so send failures are not caught by the catch below.
                            BackgroundLocation.SendLocation(lat, lon, speed, positionTimeStamp);

                            WeakReferenceMessenger.Default.Send(message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Send the error message to the ViewModel
                        LocationErrorMessage message = new LocationErrorMessage();
                        // Errors are sent on the LocationError channel; the loop keeps running
                        // after reporting.
                        WeakReferenceMessenger.Default.Send(message, "LocationError");
                    }



                }
            }, token);
        }


    }




}
