/*
 * Shows the operator's preferred equipment, crew, bus, foreman, tablet code and clock-in status,
 * and lets the operator like the machine or call the foreman. The constructor starts two requests
 * without awaiting them. When the preferred-info reply has entries, it starts a third request for
 * crew details. All three send a GET to the same endpoint, pick the query with the Type header and
 * identify the operator by App.OperatorUnique. Replies fill labels and the equipmentID and
 * foremanPhone fields, which the heart and call buttons read later.
 */
using CalvaVan.Classes;
using Newtonsoft.Json;
using System.Net.Http;

namespace CalvaVan;

public partial class PreferredEquipmentPage : ContentPage
{
	public PreferredEquipmentPage()
	{
		InitializeComponent();
        // The busy indicator is cleared only by GetPreferredInfo. The clock-in and crew requests
        // finish on their own time and never touch it.
        ActInd.IsVisible = true;
        ActInd.IsRunning = true;
        // Both calls are async void, so each returns at its first await. The constructor ends
        // before any data arrives, and either reply may land first.
        GetPreferredInfo();
        GetIsClockedIn();
	}
    /// <summary>
    /// Set only by GetInfo. Until then it stays empty, which the call button treats as no foreman
    /// assigned.
    /// </summary>
    string foremanPhone = "";
    /// <summary>
    /// Holds the barcode of the first preferred entry. It stays empty when the list is empty, and
    /// then the heart button skips the server update.
    /// </summary>
    string equipmentID = "";
    async void GetPreferredInfo()
    {
        try
        {
            var requestMessage = new HttpRequestMessage();
            requestMessage.RequestUri = new Uri("https://fieldcrew.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            requestMessage.Method = HttpMethod.Get;//get associated values
            requestMessage.Headers.Add("Type", "GetPreferredInfo");
            requestMessage.Headers.Add("Key", "YOUR_API_KEY");
            requestMessage.Headers.Add("ID", App.OperatorUnique);

            // The buffer limit is 25,600,000 bytes because the reply may carry picture bytes. A
            // larger reply makes the read throw, and the catch below swallows it, leaving the
            // labels unchanged.
            var client = new HttpClient() { MaxResponseContentBufferSize = 25600000 };
            var response = await client.SendAsync(requestMessage);

            var ResResult = await response.Content.ReadAsStringAsync();
            List<PreferredInfoClass> preferredInfo = JsonConvert.DeserializeObject<List<PreferredInfoClass>>(ResResult);
            // Only the first entry is used. An empty list marks every label red and hides the
            // heart, and in that case GetInfo is never called.
            if (preferredInfo.Count == 0)
            {
                PreferredEquipmentLabel.Text = $"No Equipment Assigned";
                PreferredEquipmentLabel.TextColor = Color.FromArgb("#A30000");
                CrewLabel.Text = $"No Crew Assigned";
                CrewLabel.TextColor = Color.FromArgb("#A30000");
                BusLabel.Text = $"No Bus Assigned";
                BusLabel.TextColor = Color.FromArgb("#A30000");
                ForemanLabel.Text = $"No Foreman Assigned";
                ForemanLabel.TextColor = Color.FromArgb("#A30000");
                CodeLabel.Text = $"No Equipment Assigned";
                CodeLabel.TextColor = Color.FromArgb("#A30000");
                HeartButton.IsVisible = false;
            }
            else
            {
                ImageLabel.IsVisible = true;
                PreferredEquipmentLabel.Text = $"{preferredInfo[0].Info}";
                PreferredEquipmentLabel.TextColor = Color.FromArgb("#006F13");
                // GetInfo is not awaited, so the crew labels may fill in after the busy indicator
                // has already been hidden.
                GetInfo();
                HeartButton.IsVisible = true;
                // The glyph mirrors the server's liked flag. HeartButton_Clicked later reads this
                // glyph back as the current state, so both places must use the same two
                // characters.
                if (preferredInfo[0].LikedMachine == true)
                {
                    HeartButton.Text = "❤️";
                }
                else
                {
                    HeartButton.Text =  "🤍";
                }
                equipmentID = preferredInfo[0].Barcode;
                if (preferredInfo[0].Picture != null)
                {
                    // The factory makes a new stream over the picture each time it is called.
                    byte[] picture = preferredInfo[0].Picture;
                    EquipmentPicture.Source = ImageSource.FromStream(() => new MemoryStream(picture));
                }
                else
                {
                    ImageLabel.Text = "No Image of Equipment!";
                }
               
            }
        }
        catch (Exception ex)
        {
            ex.ToString();
        }
        // This runs after both success and any caught failure, so the indicator never stays
        // spinning.
        ActInd.IsVisible = false;
        ActInd.IsRunning = false;
    }
    public async void GetIsClockedIn()
    {
        try
        {
            var requestMessage = new HttpRequestMessage();
            requestMessage.RequestUri = new Uri("https://fieldcrew.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            requestMessage.Method = HttpMethod.Get;//get associated values
            requestMessage.Headers.Add("Type", "IsClockedIn");
            requestMessage.Headers.Add("Key", "YOUR_API_KEY");
            requestMessage.Headers.Add("ID", App.OperatorUnique);
        
            var client = new HttpClient();
            var response = await client.SendAsync(requestMessage);
            response.EnsureSuccessStatusCode();
            var result = await response.Content.ReadAsStringAsync();
        
            // Only the exact reply "False" counts as clocked out; any other body shows clocked in. An
            // error status or a failed request leaves the status blank.
            if(result == "False")
            {
                ClockInStatusLabel.Text = "Currently Clocked Out ❌";
                ClockInStatusLabel.TextColor = Color.FromArgb("#A30000");
            }
            else
            {
                ClockInStatusLabel.Text = "Currently Clocked In ✅";
                ClockInStatusLabel.TextColor = Color.FromArgb("#006F13");
            }
        }
        catch (Exception ex)
        {
            ex.ToString();
        }
    }

    public async void GetInfo()
    {
        try
        {
            var requestMessage = new HttpRequestMessage();
            requestMessage.RequestUri = new Uri("https://fieldcrew.example/appdata.aspx?ufds87ojsdan=YOUR_ACCESS_TOKEN");
            requestMessage.Method = HttpMethod.Get;//get associated values
            requestMessage.Headers.Add("Type", "GetCrew");
            requestMessage.Headers.Add("Key", "YOUR_API_KEY");
            requestMessage.Headers.Add("ID", App.OperatorUnique);

            var client = new HttpClient();
            var response = await client.SendAsync(requestMessage);

            var ResResult = await response.Content.ReadAsStringAsync();
            List<PreferredInfoClass> wpInfo = JsonConvert.DeserializeObject<List<PreferredInfoClass>>(ResResult);

            // The empty case leaves BusLabel as it was. The filled case shows ClockInNotes as the
            // bus text.
            if (wpInfo.Count == 0)
            {

                CrewLabel.Text = $"No Crew Assigned";
                CrewLabel.TextColor = Color.FromArgb("#A30000");
                ForemanLabel.Text = $"No Foreman Assigned";
                ForemanLabel.TextColor = Color.FromArgb("#A30000");
                CodeLabel.Text = $"No Equipment Assigned";
                CodeLabel.TextColor = Color.FromArgb("#A30000");
            }
            else
            {
                CrewLabel.Text = $"{wpInfo[0].Info}";
                CrewLabel.TextColor = Color.FromArgb("#006F13");
                BusLabel.Text = $"{wpInfo[0].ClockInNotes}";
                BusLabel.TextColor = Color.FromArgb("#006F13");
                CodeLabel.Text = $"{wpInfo[0].TabletCode}";
                CodeLabel.TextColor = Color.FromArgb("#006F13");
                ForemanLabel.Text = $"{wpInfo[0].ForemanName}";
                ForemanLabel.TextColor = Color.FromArgb("#006F13");
                // Stored for CallForemanButton_Clicked. A null phone still becomes an empty string
                // through the interpolation.
                foremanPhone = $"{wpInfo[0].ForemanPhone}";
            }
        }
        catch (Exception ex)
        {
            ex.ToString();
        }
    }

    private async void HeartButton_Clicked(object sender, EventArgs e)
    {
        bool liked = false;
        // The glyph decides the new state, and liked holds the state after the click. For example,
        // a filled heart turns white and sends false.
        if (HeartButton.Text == "❤️")
        {
            liked = false;
            HeartButton.Text = "🤍";
        }
        else
        {
            liked = true;
            HeartButton.Text = "❤️";

        }

        // The glyph toggles even without an equipment ID, but no request is sent then, so the
        // change is lost when the page reloads.
        if(equipmentID != "")
        {
            await EquipmentClass.LikeEquipment(equipmentID, App.OperatorUnique, liked );
        }



    }

    private async void CallForemanButton_Clicked(object sender, EventArgs e)
    {

        try
        {
            // An empty or whitespace-only phone shows an alert. Otherwise the page stack is popped
            // to the root first, then the dialer opens with "+1" prefixed, so ten stored digits
            // become "+1" followed by those digits. Any exception from either step is discarded.
            if (foremanPhone.Trim() == "")
            {
                DisplayAlert("No Foreman Assigned", "This equipment does not currently have a foreman assigned to it", "Ok");
            }
            else
            {
                await Navigation.PopToRootAsync();
                PhoneDialer.Default.Open("+1" + foremanPhone);
            }
  
        }
        catch { }
       
    }
}
