/*
 * Main page of the operator app, which shows one of nine stacked panels at a time and switches
 * between them as a scheduling flow runs. On construction it starts several server checks that run
 * at the same time: app version and account status, badge renewal month, clock state and
 * scheduling status. Any of these may later change the panel, show an alert or replace this page.
 * In the scheduling flow, a shift length is chosen and RequestShift polls every 30 seconds until a
 * shift is reserved, and the operator then accepts or denies it. A denial sends a reason through
 * RequestNewShift and then polls again. Both loops share findSchCts, which the exit button
 * cancels.
 */
using CalvaVan.Classes;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
namespace CalvaVan
{
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Hours requested, set to 8, 16 or 24 by the shift buttons before ShowSchedulingWaiting
		/// reads it; it starts at 0 and keeps the last chosen value for a later RequestNewShift
		/// success.
		/// </summary>
		private int requestedShiftLength;
		/// <summary>
		/// Replaced at the start of each RequestShift or RequestNewShift; both loops read this
		/// field on every pass, so cancelling the current source stops whichever loop is polling.
		/// </summary>
		private CancellationTokenSource findSchCts;
		/// <summary>
		/// Content text of the radio button that last raised CantMakeIt_CheckedChanged; empty means
		/// no reason was picked, and sending is then refused.
		/// </summary>
		private string cannotMakeItReason = "";

		public MainPage()
		{
			InitializeComponent();
			// Sets the default panel first, because the async checks below are not awaited and may
			// switch panels or leave the page after it appears.
			ShowOriginal();
			SetClockInOutButtons();
			CheckCurrentVersion();
			CheckRenewalMonth();
			CheckSchedulingStatus();
		}

		/// <summary>
		/// "Pending" opens the start panel and "Accepted" opens the countdown to the accepted
		/// shift; any other reply, or an exception, leaves the original panel in place.
		/// </summary>
		private async void CheckSchedulingStatus()
		{
			try
			{
				string status = await OperatorClass.CheckUserIDSchStatus(App.OperatorUnique);
				if (status == "Pending")
				{
					ShowOnly(SchedulingStartStackLayout, 1);
				}
				else if (status == "Accepted")
				{
					ShowSchedulingAccepted();
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}

		private void ShowOnly(View layout, int titleType)
		{
			// Visibility is decided by reference equality against this list, so exactly the passed
			// panel is shown; a view not in the list leaves all nine hidden.
			View[] layouts = { OriginalStackLayout, SchedulingStartStackLayout, SchedulingShiftTypeStackLayout, SchedulingWaitingStackLayout, SchedulingFoundStackLayout, SchedulingNewShiftStackLayout, SchedulingCancelStackLayout, SchedulingAcceptedLayout, SchedulingCountdownStackLayout };
			foreach (View v in layouts)
			{
				v.IsVisible = v == layout;
			}
			// 0 gives the main title, 1 the scheduling title.
			SetTitle(titleType);
		}

		private void ShowOriginal() => ShowOnly(OriginalStackLayout, 0);

		private void ShowSchedulingShiftType() => ShowOnly(SchedulingShiftTypeStackLayout, 1);

		private void ShowSchedulingNo() => ShowOnly(SchedulingCancelStackLayout, 1);

		private void ShowSchedulingFound() => ShowOnly(SchedulingFoundStackLayout, 1);

		private void ShowSchedulingWaiting()
		{
			ShowOnly(SchedulingWaitingStackLayout, 1);
			// Showing this panel starts polling immediately with the stored length.
			RequestShift(requestedShiftLength);
		}

		private void ShowSchedulingNewShift()
		{
			// Clears both choices so SendDenyButton_Clicked asks for a fresh answer each time this
			// panel opens.
			CannotHoursRB.IsChecked = false;
			CannotRunRB.IsChecked = false;
			SchedulingNewShiftStackLayout.IsVisible = true;
			OriginalStackLayout.IsVisible = false;
			SchedulingFoundStackLayout.IsVisible = false;
			SchedulingWaitingStackLayout.IsVisible = false;
			SchedulingShiftTypeStackLayout.IsVisible = false;
			SchedulingCancelStackLayout.IsVisible = false;
			SchedulingStartStackLayout.IsVisible = false;
			SchedulingCountdownStackLayout.IsVisible = false;
			SchedulingAcceptedLayout.IsVisible = false;
			SetTitle(1);
		}

		private async void ShowSchedulingAccepted()
		{
			List<EquipmentClass> schedule = await EquipmentClass.GetUserEquipmentSchedule(App.OperatorUnique);
			if (schedule.Count != 0)
			{
				// Time left until the first scheduled entry becomes available, measured from the
				// device clock.
				TimeSpan remaining = schedule[0].AvailableTime - DateTime.Now;
				// For example, 1 day 3 hours 5 minutes gives "1 day 3 hours and 5 mins". A
				// negative Days or an empty schedule matches no branch, so the label keeps its
				// previous text while the panel is still shown.
				if (remaining.Days == 0)
				{
					AcceptedShiftTitleLabel.Text = remaining.Hours.ToString() + " hours and " + remaining.Minutes.ToString() + " mins";
				}
				else if (remaining.Days == 1)
				{
					AcceptedShiftTitleLabel.Text = remaining.Days.ToString() + " day " + remaining.Hours.ToString() + " hours and " + remaining.Minutes.ToString() + " mins";
				}
				else if (remaining.Days > 1)
				{
					AcceptedShiftTitleLabel.Text = remaining.Days.ToString() + " days " + remaining.Hours.ToString() + " hours and " + remaining.Minutes.ToString() + " mins";
				}
			}
			SchedulingAcceptedLayout.IsVisible = true;
			SchedulingNewShiftStackLayout.IsVisible = false;
			OriginalStackLayout.IsVisible = false;
			SchedulingFoundStackLayout.IsVisible = false;
			SchedulingWaitingStackLayout.IsVisible = false;
			SchedulingShiftTypeStackLayout.IsVisible = false;
			SchedulingCancelStackLayout.IsVisible = false;
			SchedulingStartStackLayout.IsVisible = false;
			SchedulingCountdownStackLayout.IsVisible = false;
			SetTitle(1);
		}

		private void SetTitle(int titleType)
		{
			// Only 0 and 1 set a title; any other value leaves the current one.
			if (titleType == 0)
			{
				Title = "SnowHub DEN";
				return;
			}
			if (titleType != 1)
			{
				return;
			}
			Title = "SnowHub DEN - Scheduling";
		}

		public async void SetClockInOutButtons()
		{
			try
			{
				// Exactly one of the two buttons ends up visible. If the check throws, both keep
				// the visibility set in the page layout.
				if (await OperatorClass.IsClockedOut())
				{
					ClockInButton.IsVisible = true;
					ClockOutButton.IsVisible = false;
				}
				else
				{
					ClockInButton.IsVisible = false;
					ClockOutButton.IsVisible = true;
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}

		/// <summary>
		/// Acts on the reply from CurrentVersion. "Current" does nothing, and "Error", returned on
		/// any failed request, falls to the final alert.
		/// </summary>
		public async void CheckCurrentVersion()
		{
			string s = await CurrentVersion(App.Version);
			try
			{
				if (s == "NeedsUpdate")
				{
					// Inserting the new page beneath this one and then popping removes this page
					// from the stack, so back navigation cannot return to it.
					Navigation.InsertPageBefore(new UpdateVersionPage
					{
						Title = "Version Out of Date"
					}, this);
					await Navigation.PopAsync(true);
				}
				else if (s != "Current")
				{
					if (s == "UpdateProfilePic")
					{
						await DisplayAlert("Update Profile Picture", "For this new update, we are requiring a new profile picture from all operators. You will now be directed to a page to update your profile picture. Please take a clear picture of your face from the shoulders up on the next page.", "Ok");
						await Navigation.PushAsync(new UpdateDriverPhotoIDPage
						{
							Title = "Update Profile Picture"
						}, true);
					}
					else if (s == "StartMatrix")
					{
						await DisplayAlert("Update Equipment Matrix", "Your equipment matrix has no equipment selected. You will not be scheduled until you have completed it. You will now be redirected to your equiment matrix.", "Ok");
						await Navigation.PushAsync(new EquipmentMatrix(), true);
					}
					else if (s == "UpdateW2")
					{
						await Navigation.PushAsync(new W2or1099Page(), true);
					}
					else if (s == "temp")
					{
						// Clears the stored phone, operator ID, login flag and foreman password
						// before sending the user to the login page.
						App.RemoveUserPhone();
						App.RemoveOperatorUniqueSave();
						App.IsUserLoggedInSave = false;
						App.RemoveForemanAccessPassword();
						Navigation.InsertPageBefore(new LoginPage
						{
							Title = "Login Page"
						}, this);
						await Navigation.PopAsync(true);
					}
					else
					{
						await DisplayAlert("Error", "Error Checking Version. Please update to the latest version", "Ok");
					}
				}
			}
			catch (Exception)
			{
				await DisplayAlert("Exception Caught", "Exception caught, Error Checking Version. Please update to the latest version", "Ok");
			}
		}

		/// <summary>
		/// Pushes a fresh MainPage, then removes the page just below it, which is this one. The
		/// stack depth stays the same and all constructor checks run again.
		/// </summary>
		private async void RefreshPage()
		{
			await Navigation.PushAsync(new MainPage());
			Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
		}

		private void ClockInButtonClicked(object sender, EventArgs e)
		{
			Navigation.PushAsync(new ClockInPage
			{
				Title = "Request Clock In"
			}, true);
		}

		private void ClockOutButtonClicked(object sender, EventArgs e)
		{
			Navigation.PushAsync(new ClockOutPage
			{
				Title = "Request Clock Out"
			}, true);
		}

		private void NewSchedulingButtonClicked(object sender, EventArgs e)
		{
			Navigation.PushAsync(new OperatorSchedulingPage1(), true);
		}

		private void PreferredEquipmentButtonClicked(object sender, EventArgs e)
		{
			Navigation.PushAsync(new PreferredEquipmentPage
			{
				Title = "Equipment Status"
			}, true);
		}

		private async void BadgingInfoButtonClicked(object sender, EventArgs e)
		{
			await DisplayAlert("Badge Info", "Please call (555) 555-0100 for any badging information.", "Ok");
		}

		private void ProfileButtonClicked(object sender, EventArgs e)
		{
			Navigation.PushAsync(new ProfilePage
			{
				Title = "My Info"
			}, true);
		}

		private async void ForemanAccessButtonClicked(object sender, EventArgs e)
		{
			// If the stored password already equals the server's, the prompt is skipped.
			string password = await OperatorClass.GetForemanPassword();
			if (App.ForemanAccessPassword == password)
			{
				await Navigation.PushAsync(new ForemanAccessPage
				{
					Title = "Foreman Access"
				}, true);
			}
			else
			{
				// A cancelled prompt returns null. Only text exactly equal to the fetched password
				// is accepted.
				if (password == await DisplayPromptAsync("Enter Foreman Password", "Enter the foreman password to access this page.", "Submit", "Cancel", "Enter Foreman Password"))
				{
					// Both App properties are set, so the comparison above lets the next tap
					// through without a prompt.
					App.ForemanAccessPasswordSave = password;
					App.ForemanAccessPassword = password;
					await Navigation.PushAsync(new ForemanAccessPage
					{
						Title = "Foreman Access"
					}, true);
				}
				else
				{
					await DisplayAlert("Wrong Password", "Please enter the correct password", "Ok");
				}
			}
		}

		private async void CallPageButtonClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new CallPage(), true);
		}

		private async void TrainingButtonClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new TrainingMenuPage(), true);
		}

		private async void BusPassButtonClicked(object sender, EventArgs e)
		{
			await Navigation.PushAsync(new BusPassPage(), true);
		}

		private void RefreshButtonClicked(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Sends the app version and stored phone as headers. The body is returned only for a
		/// success status code, and any other status or exception yields "Error".
		/// </summary>
		private async Task<string> CurrentVersion(string userVersion)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage();
				request.RequestUri = new Uri("https://snowhub.example/appdata.aspx?access=YOUR_ACCESS_TOKEN");
				request.Method = HttpMethod.Get;
				request.Headers.Add("Type", "AppVersionAuth");
				request.Headers.Add("Key", "YOUR_API_KEY");
				request.Headers.Add("AppVersion", userVersion);
				request.Headers.Add("Phone", App.UserPhone);
				HttpClient client = new HttpClient();
				HttpResponseMessage response = await client.SendAsync(request);
				string s = await response.Content.ReadAsStringAsync();
				if (response.IsSuccessStatusCode)
				{
					return s;
				}
			}
			catch (ArgumentOutOfRangeException)
			{
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
			return "Error";
		}

		private async void CheckRenewalMonth()
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage();
				request.RequestUri = new Uri("https://snowhub.example/appdata.aspx?access=YOUR_ACCESS_TOKEN");
				request.Method = HttpMethod.Get;
				request.Headers.Add("Type", "GetBadgeRenewalMonth");
				request.Headers.Add("Key", "YOUR_API_KEY");
				request.Headers.Add("ID", App.OperatorUnique);
				HttpClient client = new HttpClient();
				HttpResponseMessage response = await client.SendAsync(request);
				string month = await response.Content.ReadAsStringAsync();
				// The body must match the month number exactly as written, for example "3" in
				// March; "03" would not match.
				if (month == DateTime.Now.Month.ToString())
				{
					await DisplayAlert("Badge Renewal", "Your badge must be renewed this month! ", "Ok");
				}
			}
			catch (Exception ex)
			{
				ex.ToString();
			}
		}

		private async void YesButton_Clicked(object sender, EventArgs e)
		{
			ShowSchedulingShiftType();
		}

		private void NoButton_Clicked(object sender, EventArgs e)
		{
			ShowSchedulingNo();
		}

		private void SingleShift_Clicked(object sender, EventArgs e)
		{
			// Single, double and 24-hour shifts map to 8, 16 and 24 hours.
			requestedShiftLength = 8;
			ShowSchedulingWaiting();
		}

		private void DoubleShift_Clicked(object sender, EventArgs e)
		{
			requestedShiftLength = 16;
			ShowSchedulingWaiting();
		}

		private void Shift24_Clicked(object sender, EventArgs e)
		{
			requestedShiftLength = 24;
			ShowSchedulingWaiting();
		}

		/// <summary>
		/// One attempt is made at once, then another every 30 seconds until ReserveShift returns
		/// "Ok". Failed or throwing attempts are logged and retried. Cancellation is checked before
		/// each wait, and a cancel during the wait makes Task.Delay throw, which ends the loop in
		/// the second catch.
		/// </summary>
		private async void RequestShift(int length)
		{
			findSchCts = new CancellationTokenSource();
			string schAttempt = "";
			try
			{
				schAttempt = await ScheduleClass.ReserveShift(length, App.OperatorUnique);
			}
			catch (Exception)
			{
				Console.WriteLine("Reservation failed, trying again");
			}
			if (schAttempt != "Ok")
			{
				while (schAttempt != "Ok")
				{
					if (findSchCts.Token.IsCancellationRequested)
					{
						Console.WriteLine("Task was cancelled");
						return;
					}
					try
					{
						await Task.Delay(30000, findSchCts.Token);
						schAttempt = await ScheduleClass.ReserveShift(length, App.OperatorUnique);
					}
					catch (Exception) when (!findSchCts.IsCancellationRequested)
					{
						Console.WriteLine("Reservation failed, trying again");
					}
					catch (Exception)
					{
						Console.WriteLine("Task was succesfully cancelled");
						findSchCts.Dispose();
						return;
					}
				}
			}
			// Covers an exit tapped while the final call was in flight and returned "Ok", so the
			// found panel does not cover the original one.
			if (findSchCts.IsCancellationRequested)
			{
				return;
			}
			ShowSchedulingFound();
		}

		/// <summary>
		/// Same polling pattern as RequestShift, sending "hours" or "machine" as the reason. On
		/// success it moves to the waiting panel, which starts RequestShift with a new cancellation
		/// source.
		/// </summary>
		private async void RequestNewShift(string reason)
		{
			findSchCts = new CancellationTokenSource();
			string schAttempt = "";
			try
			{
				schAttempt = await ScheduleClass.ReserveNewShift(reason, App.OperatorUnique);
			}
			catch (Exception)
			{
				Console.WriteLine("Reservation failed, trying again");
			}
			if (schAttempt != "Ok")
			{
				while (schAttempt != "Ok")
				{
					if (findSchCts.Token.IsCancellationRequested)
					{
						Console.WriteLine("Task was cancelled");
						return;
					}
					try
					{
						await Task.Delay(30000, findSchCts.Token);
						schAttempt = await ScheduleClass.ReserveNewShift(reason, App.OperatorUnique);
					}
					catch (Exception) when (!findSchCts.IsCancellationRequested)
					{
						Console.WriteLine("Reservation failed, trying again");
					}
					catch (Exception)
					{
						Console.WriteLine("Task was succesfully cancelled");
						findSchCts.Dispose();
						return;
					}
				}
			}
			if (findSchCts.IsCancellationRequested)
			{
				return;
			}
			ShowSchedulingWaiting();
		}

		private void CantMakeIt_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			RadioButton b = (RadioButton)sender;
			// Records the sender's Content as the reason. OtherEntry is shown only while the Other
			// button is checked.
			if (b.Content != null)
			{
				cannotMakeItReason = b.Content.ToString();
				if (OtherRB.IsChecked)
				{
					OtherEntry.IsVisible = true;
				}
				else
				{
					OtherEntry.IsVisible = false;
				}
			}
		}

		private async void SendReasonButton_Clicked(object sender, EventArgs e)
		{
			// The activity indicator is shown during the send and hidden again on every exit path,
			// including the early return for an empty Other text.
			SendReasonActInd.IsVisible = true;
			SendReasonActInd.IsRunning = true;
			if (cannotMakeItReason != "")
			{
				string actual = "";
				if (OtherRB.IsChecked)
				{
					if (OtherEntry.Text == null || OtherEntry.Text == "")
					{
						await DisplayAlert("Other Reason", "Please let us know the reason you can't make it in the textbox", "Ok");
						SendReasonActInd.IsVisible = false;
						SendReasonActInd.IsRunning = false;
						return;
					}
					// The typed text is prefixed, e.g. "Other - " followed by what the operator
					// entered.
					actual = "Other - " + OtherEntry.Text;
				}
				else
				{
					actual = cannotMakeItReason;
				}
				string response = await SendSchedulingReason(actual, App.OperatorUnique);
				// The reply is read as parts joined by "~": a first part of "Ok" means success,
				// and the last part is the message. For example, "Ok~Thanks" shows "Thanks" and
				// returns to the original panel. A reply without "~" becomes a single part, used
				// as both title and message.
				string[] responses = response.Split("~");
				if (responses[0] == "Ok")
				{
					await DisplayAlert("Feedback Sent", responses[responses.Length - 1], "Ok");
					ShowOriginal();
				}
				else
				{
					await DisplayAlert(responses[0], responses[responses.Length - 1], "Ok");
				}
			}
			else
			{
				await DisplayAlert("Select Reason", "Please select the reason you can't make it to this event.", "Ok");
			}
			SendReasonActInd.IsVisible = false;
			SendReasonActInd.IsRunning = false;
		}

		private async Task<string> SendSchedulingReason(string reason, string operatorID)
		{
			// Posts the reason and operator ID as headers and returns the body whatever the status
			// code; exceptions propagate to the caller.
			HttpRequestMessage request = new HttpRequestMessage();
			request.RequestUri = new Uri("https://snowhub.example/appdata.aspx?access=YOUR_ACCESS_TOKEN");
			request.Method = HttpMethod.Post;
			request.Headers.Add("Type", "SendSchedulingReason");
			request.Headers.Add("Key", "YOUR_API_KEY");
			request.Headers.Add("operatorID", operatorID);
			// Typed text can hold what a header cannot carry (line breaks, accented letters): such
			// characters go percent-encoded as UTF-8, and plain text goes as it is.
			request.Headers.Add("reason", Regex.Replace(reason, @"[^\x20-\x7E]+", m => Uri.EscapeDataString(m.Value)));
			HttpClient client = new HttpClient();
			HttpResponseMessage response = await client.SendAsync(request);
			return await response.Content.ReadAsStringAsync();
		}

		private void ExitSchedulingButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				// Throws if no search has started, leaving the field null, or if the source was
				// already disposed; the empty catch lets exit still return to the original panel.
				findSchCts.Cancel(true);
			}
			catch
			{
			}
			ShowOriginal();
		}

		private async void AcceptShiftButton_Clicked(object sender, EventArgs e)
		{
			// "Ok" opens the countdown panel; any other reply is read as a title and a message
			// joined by "~".
			string reply = await ScheduleClass.SetSchedulePoolAccepted(App.OperatorUnique);
			if (reply == "Ok")
			{
				ShowSchedulingAccepted();
			}
			else
			{
				await DisplayAlert(reply.Split('~')[0], reply.Split('~')[1], "Ok");
			}
		}

		private async void DenyShiftButton_Clicked(object sender, EventArgs e)
		{
			// "Ok" opens the panel asking why the shift did not work; other replies follow the
			// same "~" format as acceptance.
			string reply = await ScheduleClass.OperatorDeniedPool(App.OperatorUnique);
			if (reply == "Ok")
			{
				ShowSchedulingNewShift();
			}
			else
			{
				await DisplayAlert(reply.Split('~')[0], reply.Split('~')[1], "Ok");
			}
		}

		private void CannotRunRB_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
		}

		private void CannotHoursRB_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
		}

		private void ShiftConfirmedButton_Clicked(object sender, EventArgs e)
		{
			ShowOriginal();
		}

		private async void SendDenyButton_Clicked(object sender, EventArgs e)
		{
			// Maps the checked option to the reason code sent by RequestNewShift; with neither
			// option checked, nothing is sent.
			if (CannotHoursRB.IsChecked)
			{
				RequestNewShift("hours");
			}
			else if (CannotRunRB.IsChecked)
			{
				RequestNewShift("machine");
			}
			else
			{
				await DisplayAlert("Alert", "Please select an option why that last shift did not work", "Ok");
			}
		}

		private void ReloadButton_Clicked(object sender, EventArgs e)
		{
			// Rebuilds the page so the status checks in the constructor run again.
			RefreshPage();
		}
	}
}
