/*
 * Checks how the framework tables shape the screen: ZZDEFAULT values for a new record, the rights
 * tied to the live block passed to Open, ZZDATARIGHT security codes and the ZZOrderByAsc setting.
 * Tests change those tables with Screen.Query before opening, on the database the Screen field has
 * just recreated. Table turns all of ZNOPTDTM into one string, so a refused action can be shown to
 * have written nothing.
 */
using Xunit;

// Rights, data rights, settings and defaults, as the framework tables set them.
public class RightsTests
{
	Screen screen = new Screen();

	static string Table() { return string.Join(";", Screen.Query("SELECT * FROM ZNOPTDTM")); }

	[Fact]
	public void NewFillsTheDefaultsAndLeavesTheRest()
	{
		Screen.Query("INSERT INTO ZZDEFAULT VALUES (@p0, @p1, @p2)", "UID02602B", "LABEL_ID", "lbl_COLOR_RED");
		// ORDINAL comes back as 10 and LABEL_ID takes its ZZDEFAULT value, while the key field
		// stays empty.
		screen.Open().Post("DEFAULT", "ADDNEW");
		Assert.Equal("10", screen.Field("Txt_ZNOPTDTM_ORDINAL"));
		Assert.Equal("lbl_COLOR_RED", screen.Field("Txt_ZNOPTDTM_LABEL_ID"));
		Assert.Equal("", screen.Value);
		Assert.Contains("name=\"Txt_ZNOPTDTM_OPT_VALUE\" value=\"\" size", screen.Html);
	}

	[Fact]
	public void WithoutAccessNothingIsRetrieved()
	{
		// The NOBODY block lacks access, so FIRST gives NotAccessRight and no value.
		screen.Open("NOBODY").Post("RETRIEVE:FIRST");
		Assert.Equal(new[] { "NotAccessRight" }, screen.Exceptions);
		Assert.Equal("", screen.Value);
	}

	[Fact]
	public void AViewerCannotAddSaveOrDelete()
	{
		string before = Table();
		screen.Open("VIEWER").Post("RETRIEVE:FIRST");
		// Each action is refused with its own right exception, and the table must be the same
		// afterwards.
		screen.Post("ADDNEW", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=YELLOW");
		Assert.Equal(new[] { "NotAddnewRight" }, screen.Exceptions);
		screen.Post("UPDATE", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=BLUE", "Txt_ZNOPTDTM_ORDINAL=5");
		Assert.Equal(new[] { "NotUpdateRight" }, screen.Exceptions);
		screen.Post("DELETE", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=BLUE");
		Assert.Equal(new[] { "NotDeleteRight" }, screen.Exceptions);
		Assert.Equal(before, Table());
	}

	[Fact]
	public void ASecurityCodeStampsNewValuesAndHidesOthers()
	{
		// This data right gives ADMIN the codes S1 and S6 on ZNOPTDTM, which the seeded rows do
		// not carry, so FIRST finds nothing.
		Screen.Query("INSERT INTO ZZDATARIGHT VALUES (@p0, @p1, @p2, @p3, @p3, @p3, @p3, @p4, @p5)", "ADMIN", "ZNOPTDTM", "S1", "", "S6", 70);
		screen.Open().Post("RETRIEVE:FIRST");
		Assert.Equal(new[] { "DataBlank" }, screen.Exceptions);
		// The new row is stamped with S1, S6 and 70 as its security right and can then be
		// retrieved.
		screen.Post("ADDNEW", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=YELLOW", "Txt_ZNOPTDTM_LABEL_ID=lbl_COLOR_RED");
		Assert.Equal("S1|S6|70", string.Join(";", Screen.Query("SELECT ZSECURITY_CODE1, ZSECURITY_CODE6, ZSECURITY_RIGHT FROM ZNOPTDTM WHERE OPT_VALUE = @p0", "YELLOW")));
		Assert.Equal("YELLOW", screen.Post("RETRIEVE:LAST").Value);
		// The seeded BLUE is hidden, so deleting it gives DataNotFd.
		screen.Post("DELETE", "VIEW", "", "Txt_ZNOPTDTM_OPT_VALUE=BLUE");
		Assert.Equal(new[] { "DataNotFd" }, screen.Exceptions);
	}

	[Fact]
	public void OrderByAscNoTurnsFirstAndLastRound()
	{
		// With ZZOrderByAsc set to NO the order is descending: FIRST is RED, NEXT goes to GREEN
		// and LAST is BLUE.
		Screen.Query("UPDATE ZZSETTING SET SETTING_VALUE = @p0 WHERE SETTING_CODE = @p1", "NO", "ZZOrderByAsc");
		Assert.Equal("RED", screen.Open().Post("RETRIEVE:FIRST").Value);
		Assert.Equal("GREEN", screen.Post("RETRIEVE:NEXT").Value);
		Assert.Equal("BLUE", screen.Post("RETRIEVE:LAST").Value);
	}
}
