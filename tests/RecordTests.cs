/*
 * Exercises add, save and delete through the screen and reads the database file directly to
 * confirm what was written. The field initializer both recreates the database and opens the COLOR
 * page, so every test starts there with BLUE, GREEN and RED stored. Values returns the stored
 * COLOR values sorted, which shows that a refused action left them alone.
 */
using System.Linq;
using Xunit;

// Add, Save and Delete through the screen, checked in the SQLite file.
public class RecordTests
{
	Screen screen = new Screen().Open();

	static string[] Values() { return Screen.Query("SELECT OPT_VALUE FROM ZNOPTDTM WHERE OPT_CODE = @p0 ORDER BY 1", "COLOR").ToArray(); }

	[Fact]
	public void AddSavesTheValueWithItsAuditAndTheLabelText()
	{
		// DEFAULT with ADDNEW gives the blank new-record form, which the ADDNEW post then fills;
		// the text Red is looked up from lbl_COLOR_RED.
		screen.Post("DEFAULT", "ADDNEW").Post("ADDNEW", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=YELLOW", "Txt_ZNOPTDTM_LABEL_ID=lbl_COLOR_RED", "Txt_ZNOPTDTM_ORDINAL=4");
		Assert.Empty(screen.Exceptions);
		Assert.Equal("Red", screen.Field("Txt_VARIABLE_LANG_NAME"));
		Assert.Equal(new[] { "BLUE", "GREEN", "RED", "*YELLOW" }, screen.Grid);
		// The new row must carry the adding user and a timestamp, while ZCHG_DATE stays empty, so
		// the line ends with a bare bar.
		Assert.Matches(@"^lbl_COLOR_RED\|4\|ADMIN\|\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\|$", Screen.Query("SELECT LABEL_ID, ORDINAL, ZADD_USER, ZADD_DATE, ZCHG_DATE FROM ZNOPTDTM WHERE OPT_VALUE = @p0", "YELLOW").Single());
	}

	[Fact]
	public void AddRefusesAnEmptyCodeOrLabelAndADuplicate()
	{
		// An empty code and the blank label give one DataMiss each.
		screen.Post("ADDNEW", "VIEW", "", "Txt_ZNOPTDTM_OPT_CODE=", "Txt_ZNOPTDTM_OPT_VALUE=YELLOW");
		Assert.Equal(new[] { "DataMiss", "DataMiss" }, screen.Exceptions);
		// RED already exists under COLOR, so the add raises DataExist and RED keeps its own label.
		screen.Post("ADDNEW", "VIEW", "", "Txt_ZNOPTDTM_OPT_CODE=COLOR", "Txt_ZNOPTDTM_OPT_VALUE=RED", "Txt_ZNOPTDTM_LABEL_ID=lbl_COLOR_BLUE");
		Assert.Equal(new[] { "DataExist" }, screen.Exceptions);
		Assert.Equal(new[] { "BLUE", "GREEN", "RED" }, Values());
		Assert.Equal("lbl_COLOR_RED", Screen.Query("SELECT LABEL_ID FROM ZNOPTDTM WHERE OPT_VALUE = @p0", "RED").Single());
	}

	[Fact]
	public void SaveChangesLabelAndOrdinalAndSetsTheChangeAudit()
	{
		// FIRST loads BLUE, RETRIEVE with UPDATE switches to editing and the UPDATE post saves;
		// the change user and date are set while the add date keeps its seeded value.
		screen.Post("RETRIEVE:FIRST").Post("RETRIEVE", "UPDATE").Post("UPDATE", "VIEW", "", "Txt_ZNOPTDTM_LABEL_ID=lbl_COLOR_GREEN", "Txt_ZNOPTDTM_ORDINAL=9");
		Assert.Empty(screen.Exceptions);
		Assert.Equal("Green", screen.Field("Txt_VARIABLE_LANG_NAME"));
		Assert.Matches(@"^lbl_COLOR_GREEN\|9\|ADMIN\|\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\|2026-01-05 09:00:00$", Screen.Query("SELECT LABEL_ID, ORDINAL, ZCHG_USER, ZCHG_DATE, ZADD_DATE FROM ZNOPTDTM WHERE OPT_VALUE = @p0", "BLUE").Single());
	}

	[Fact]
	public void SaveRefusesAnEmptyValueAndAnUnknownOne()
	{
		// The opening page holds no value, which gives DataMiss; PINK does not exist, which gives
		// DataNotFd.
		screen.Post("UPDATE", "VIEW", "", "Txt_ZNOPTDTM_LABEL_ID=lbl_COLOR_RED");
		Assert.Equal(new[] { "DataMiss" }, screen.Exceptions);
		screen.Post("UPDATE", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=PINK", "Txt_ZNOPTDTM_LABEL_ID=lbl_COLOR_RED");
		Assert.Equal(new[] { "DataNotFd" }, screen.Exceptions);
		Assert.Equal(new[] { "BLUE", "GREEN", "RED" }, Values());
	}

	[Fact]
	public void DeleteRemovesTheValueAndShowsTheNextOne()
	{
		// Deleting GREEN, the second value, moves the screen on to RED.
		screen.Post("RETRIEVE:FIRST").Post("RETRIEVE:NEXT").Post("DELETE");
		Assert.Empty(screen.Exceptions);
		Assert.Equal(new[] { "BLUE", "RED" }, Values());
		Assert.Equal("RED", screen.Value);
		Assert.Equal(new[] { "BLUE", "*RED" }, screen.Grid);
	}

	[Fact]
	public void DeleteRefusesAnEmptyValueAndAnUnknownOne()
	{
		// The same refusals as for save apply, and the table stays as seeded.
		screen.Post("DELETE");
		Assert.Equal(new[] { "DataMiss" }, screen.Exceptions);
		screen.Post("DELETE", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=PINK");
		Assert.Equal(new[] { "DataNotFd" }, screen.Exceptions);
		Assert.Equal(new[] { "BLUE", "GREEN", "RED" }, Values());
	}
}
