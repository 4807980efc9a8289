/*
 * Shows operator pay rates by fetching a list of "~"-delimited rows and copying their fields into
 * named labels. Row 0 fills the four column headers. Each later row fills one numbered level line.
 * When only the header row comes back, a notice replaces the grid.
 */
using System.Collections.Generic;

namespace CalvaVan;

public partial class PayRatesPage : ContentPage
{
	public PayRatesPage()
	{
		// Must run before SetupOperatorPayRates, which writes to the controls this creates.
		InitializeComponent();

        // Not awaited, so the page is built and shown before the rates arrive.
        SetupOperatorPayRates();
    }

	private async void SetupOperatorPayRates()
	{
        // Element 0 is the header row; elements 1 to 11 are levels 1 to 11.
        List<string> LvlList = await Classes.OperatorClass.GetAllPayRates();


		// The header row needs at least four fields.
		string[] Header = LvlList[0].Split("~");
		Header1.Text = Header[0];
		Header2.Text = Header[1];
		Header3.Text = Header[2];
		Header4.Text = Header[3];

		// A list with just the header means no level rows to show.
		if (LvlList.Count == 1)
		{
			DislamerLabel.Text = "*Rates not available at the moment please check back soon!";
			PayRatesGrid.IsVisible = false;
			return;
		}

		// Any exception from a short list or row stops filling at that row; rows already set keep
		// their text.
		try
		{
            #region Pay Rates Levels

            #region Level 1
            // A level row needs five fields: "A~B~1~2~3" shows "A (B)", then base 1, surge 2 and
            // holiday surge 3.
            string[] lvl1  = LvlList[1].Split("~");
			Lvl1Label.Text = lvl1[0] + " (" + lvl1[1] + ")";
			BaseRate1.Text = lvl1[2];
			SurgeRate1.Text = lvl1[3];
			HolidaySurgeRate1.Text = lvl1[4];
			#endregion
			#region Level 2
			string[] lvl2 = LvlList[2].Split("~");
			Lvl2Label.Text = lvl2[0] + " (" + lvl2[1] + ")";
			BaseRate2.Text = lvl2[2];
			SurgeRate2.Text = lvl2[3];
			HolidaySurgeRate2.Text = lvl2[4];
			#endregion
			#region Level 3
			string[] lvl3 = LvlList[3].Split("~");
			Lvl3Label.Text = lvl3[0] + " (" + lvl3[1] + ")";
			BaseRate3.Text = lvl3[2];
			SurgeRate3.Text = lvl3[3];
			HolidaySurgeRate3.Text = lvl3[4];
			#endregion
			#region Level 4
			string[] lvl4 = LvlList[4].Split("~");
			Lvl4Label.Text = lvl4[0] + " (" + lvl4[1] + ")";
			BaseRate4.Text = lvl4[2];
			SurgeRate4.Text = lvl4[3];
			HolidaySurgeRate4.Text = lvl4[4];
			#endregion
			#region Level 5
			string[] lvl5 = LvlList[5].Split("~");
			Lvl5Label.Text = lvl5[0] + " (" + lvl5[1] + ")";
			BaseRate5.Text = lvl5[2];
			SurgeRate5.Text = lvl5[3];
			HolidaySurgeRate5.Text = lvl5[4];
			#endregion
			#region Level 6
			string[] lvl6 = LvlList[6].Split("~");
			Lvl6Label.Text = lvl6[0] + " (" + lvl6[1] + ")";
			BaseRate6.Text = lvl6[2];
			SurgeRate6.Text = lvl6[3];
			HolidaySurgeRate6.Text = lvl6[4];
			#endregion
			#region Level 7
			string[] lvl7 = LvlList[7].Split("~");
			Lvl7Label.Text = lvl7[0] + " (" + lvl7[1] + ")";
			BaseRate7.Text = lvl7[2];
			SurgeRate7.Text = lvl7[3];
			HolidaySurgeRate7.Text = lvl7[4];
			#endregion
			#region Level 8
			string[] lvl8 = LvlList[8].Split("~");
			Lvl8Label.Text = lvl8[0] + " (" + lvl8[1] + ")";
			BaseRate8.Text = lvl8[2];
			SurgeRate8.Text = lvl8[3];
			HolidaySurgeRate8.Text = lvl8[4];
			#endregion
			#region Level 9
			string[] lvl9 = LvlList[9].Split("~");
			Lvl9Label.Text = lvl9[0] + " (" + lvl9[1] + ")";
			BaseRate9.Text = lvl9[2];
			SurgeRate9.Text = lvl9[3];
			HolidaySurgeRate9.Text = lvl9[4];
			#endregion
			#region Level 10
			// Level 11 is the last row read; any extra rows in the list are ignored.
			string[] lvl10 = LvlList[10].Split("~");
			Lvl10Label.Text = lvl10[0] + " (" + lvl10[1] + ")";
			BaseRate10.Text = lvl10[2];
			SurgeRate10.Text = lvl10[3];
			HolidaySurgeRate10.Text = lvl10[4];
			#endregion
			#region Level 11
			string[] lvl11 = LvlList[11].Split("~");
			Lvl11Label.Text = lvl11[0] + " (" + lvl11[1] + ")";
			BaseRate11.Text = lvl11[2];
			SurgeRate11.Text = lvl11[3];
			HolidaySurgeRate11.Text = lvl11[4];
            #endregion

            #endregion
        }
        catch (Exception ex)
		{

		}
	}
}
