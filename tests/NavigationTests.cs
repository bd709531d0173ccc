/*
 * Drives the option-value screen to check record navigation, retrieval by key and the quick
 * lookup, including how the lookup is restored on returning to the tab; one test calls the
 * business model's Search directly. For the COLOR parent the seeded values are BLUE, GREEN and RED
 * in that order. Posts are chained on one Screen, and each post reuses the last page's form
 * fields. So every navigation button moves relative to the record that the previous step left on
 * screen.
 */
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.UserPanel;
using Xunit;

// First, Last, Next, Prev, Cancel, retrieve by key, lookup, return to the tab, and the model's Search.
public class NavigationTests
{
	/// <summary>
	/// xUnit makes a new class instance for each test, so this field gives every test its own
	/// session and a freshly created database file.
	/// </summary>
	Screen screen = new Screen();

	[Fact]
	public void FirstLastAndCancelShowTheParentsFirstAndLastValue()
	{
		// The parent code in the link decides which values are walked: LAST under SIZE gives S,
		// while the default COLOR parent gives RED.
		screen.Open("DEMO", "SIZE").Post("RETRIEVE:LAST");
		Assert.Equal("S", screen.Value);
		screen.Open().Post("RETRIEVE:LAST");
		Assert.Equal("RED", screen.Value);
		Assert.Equal("BLUE", screen.Post("RETRIEVE:FIRST").Value);
		// Cancel after LAST is expected to fall back to BLUE, the parent's first value, rather
		// than keep RED.
		Assert.Equal("BLUE", screen.Post("RETRIEVE:LAST").Post("RETRIEVE:CANCEL").Value);
	}

	[Fact]
	public void FirstWithoutValuesGivesDataBlank()
	{
		// SHAPE has no values, so FIRST reports DataBlank and the grid has no rows at all.
		screen.Open("DEMO", "SHAPE").Post("RETRIEVE:FIRST");
		Assert.Equal(new[] { "DataBlank" }, screen.Exceptions);
		Assert.Empty(screen.Grid);
	}

	[Fact]
	public void NextAndPrevStepThroughTheValuesInOrder()
	{
		screen.Open().Post("RETRIEVE:FIRST");
		Assert.Equal("GREEN", screen.Post("RETRIEVE:NEXT").Value);
		Assert.Equal("RED", screen.Post("RETRIEVE:NEXT").Value);
		// A NEXT past the last value keeps RED and adds DataEOF; the following PREV gives GREEN,
		// so the position stayed on RED.
		Assert.Equal("RED", screen.Post("RETRIEVE:NEXT").Value);
		Assert.Equal(new[] { "DataEOF" }, screen.Exceptions);
		Assert.Equal("GREEN", screen.Post("RETRIEVE:PREV").Value);
		Assert.Equal("BLUE", screen.Post("RETRIEVE:PREV").Value);
		// PREV from BLUE, the first value, reports DataBOF.
		screen.Post("RETRIEVE:PREV");
		Assert.Equal(new[] { "DataBOF" }, screen.Exceptions);
	}

	[Fact]
	public void RetrieveShowsTheValueOfThePostedKey()
	{
		// Status UPDATE with the key GREEN loads that record; its label must come back as an
		// editable field, with no readonly after the value.
		screen.Open().Post("RETRIEVE", "UPDATE", "", "Txt_ZNOPTDTM_OPT_VALUE=GREEN");
		Assert.Equal("lbl_COLOR_GREEN", screen.Field("Txt_ZNOPTDTM_LABEL_ID"));
		Assert.DoesNotContain("name=\"Txt_ZNOPTDTM_LABEL_ID\" value=\"lbl_COLOR_GREEN\" readonly", screen.Html);
	}

	[Fact]
	public void LookupOnAnyColumnFindsTheValueAndFiltersTheGrid()
	{
		// Lowercase _red is not inside the code RED, so the hit has to come from another column of
		// RED's row; the grid then holds only that row, marked current.
		screen.Open().Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Lookup=_red");
		Assert.Equal("RED", screen.Value);
		Assert.Equal(new[] { "*RED" }, screen.Grid);
	}

	[Fact]
	public void LookupOnAChosenColumnSearchesOnlyThatColumn()
	{
		// With ZZLOOKUP_ANY_COLUMN off, the lookup needs a chosen column, and the setting's own
		// name must not appear in the page.
		Screen.Query("UPDATE ZZSETTING SET SETTING_VALUE = @p0 WHERE SETTING_CODE = @p1", "NO", "ZZLOOKUP_ANY_COLUMN");
		screen.Open();
		Assert.DoesNotContain("ZZLOOKUP_ANY_COLUMN", screen.Html);
		// COLOR is the parent code, not a value, so searching OPT_VALUE for it gives an empty
		// value and an empty grid.
		screen.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field=ZNOPTDTM.OPT_VALUE", "Txt_Quick_Lookup=COLOR");
		Assert.Equal("", screen.Value);
		Assert.Empty(screen.Grid);
		// Lowercase green against LABEL_ID still finds GREEN, so the chosen-column search ignores
		// case.
		screen.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field=ZNOPTDTM.LABEL_ID", "Txt_Quick_Lookup=green");
		Assert.Equal("GREEN", screen.Value);
		Assert.Equal(new[] { "*GREEN" }, screen.Grid);
	}

	[Fact]
	public void LookupWithNoColumnMatchesTheCode()
	{
		// The bare name drops Txt_Quick_Field from the form; OLO inside COLOR lands on BLUE, and
		// GREEN also yields BLUE, so the value column is not what is matched.
		screen.Open().Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field", "Txt_Quick_Lookup=OLO");
		Assert.Equal("BLUE", screen.Value);
		screen.Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field", "Txt_Quick_Lookup=GREEN");
		Assert.Equal("BLUE", screen.Value);
	}

	[Fact]
	public void ReturningToTheTabRestoresTheLookup()
	{
		Screen.Query("UPDATE ZZSETTING SET SETTING_VALUE = @p0 WHERE SETTING_CODE = @p1", "NO", "ZZLOOKUP_ANY_COLUMN");
		screen.Open().Post("RETRIEVE:LOOKUP", "VIEW", "", "Txt_Quick_Field=ZNOPTDTM.LABEL_ID", "Txt_Quick_Lookup=green");
		// ACTIVETAB posts another column and an empty lookup, yet the page must show the earlier
		// LABEL_ID choice, the text green and the filtered grid.
		screen.Post("RETRIEVE:ACTIVETAB", "VIEW", "", "Txt_Quick_Field=ZNOPTDTM.OPT_CODE", "Txt_Quick_Lookup=");
		Assert.Equal("green", screen.Field("Txt_Quick_Lookup"));
		Assert.Contains("<option value=\"ZNOPTDTM.LABEL_ID\" selected>", screen.Html);
		Assert.Equal("GREEN", screen.Value);
		Assert.Equal(new[] { "*GREEN" }, screen.Grid);
	}

	[Fact]
	public void SearchReturnsTheQueryRowsWithAPkDataThatPickupTakes()
	{
		// The model works on the same database file as the screen, with ADMIN as logon, and
		// Initialize runs before Search.
		UID02602BM model = new UID02602BM { Trans = new StreamContext(ZZGeneral.DbName()), ZZLOGON_ID = "ADMIN" };
		model.Initialize();
		XEventArgs args = new XEventArgs { Top = 10 };
		// Each Tn/Vn pair is a column and its text; E in every label plus COLOR as code matches
		// all three seeded rows.
		args.Data["T1"] = "ZNOPTDTM.LABEL_ID";
		args.Data["V1"] = "E";
		args.Data["T2"] = "ZNOPTDTM.OPT_CODE";
		args.Data["V2"] = "COLOR";
		Wxf found = model.Search(args, new UID02602BE()).Wxf;
		Assert.Equal(new object[] { "BLUE", "GREEN", "RED" }, found.Rows.Select(r => r["OPT_VALUE"]));
		// The PK_DATA of the second row, GREEN, must be accepted by the screen's PICKUP.
		screen.Open().Post("RETRIEVE:PICKUP", "VIEW", (string)found.Rows[1]["PK_DATA"]);
		Assert.Equal("GREEN", screen.Value);

		// A page size above ten reads every row up to one past the page.
		for (int i = 0; i < 10; i++) Screen.Query("INSERT INTO ZNOPTDTM (OPT_CODE, OPT_VALUE) VALUES (@p0, @p1)", "COLOR", "V" + i);
		// There are now 3 + 10 = 13 COLOR rows, under Top + 1 = 16; V1 is cleared because the new
		// rows have no label to match.
		args.Top = 15;
		args.Data["V1"] = "";
		Assert.Equal(13, model.Search(args, new UID02602BE()).Wxf.Rows.Count);
	}
}
