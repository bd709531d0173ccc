/*
 * Checks the rendered page of the option-value screen: captions, the parent field, grid and
 * toolbar, what a VIEWER block sees, row pickup, custom-field controls and a user-defined action.
 * Each test reads the HTML that the host's request handling returns on a freshly created database.
 */
using Xunit;

// Opening the screen through the host, picking a grid row, custom fields and user-defined actions.
public class PageTests
{
	Screen screen = new Screen();

	[Fact]
	public void OpeningShowsCaptionsFieldsToolbarAndTheParentsValues()
	{
		screen.Open();
		Assert.Contains("<th>Option value</th>", screen.Html);
		Assert.Contains("<th>Security code 1</th>", screen.Html);
		Assert.Equal("COLOR", screen.Field("Txt_ZNOPTDTM_OPT_CODE"));
		Assert.Equal(new[] { "BLUE", "GREEN", "RED" }, screen.Grid);
		Assert.Contains(">First</button>", screen.Html);
		Assert.DoesNotContain(">Delete</button>", screen.Html);
		// Delete is absent on the opening page and appears once FIRST has loaded a record.
		Assert.Contains(">Delete</button>", screen.Post("RETRIEVE:FIRST").Html);
	}

	[Fact]
	public void AuditCaptionsNeedTheSecurityCodeRight()
	{
		// VIEWER still retrieves BLUE, but the security-code and audit captions are hidden while
		// the Screen caption stays.
		screen.Open("VIEWER").Post("RETRIEVE:FIRST");
		Assert.Equal("BLUE", screen.Value);
		Assert.DoesNotContain("Security code 1", screen.Html);
		Assert.DoesNotContain("Added by", screen.Html);
		Assert.Contains("<th>Screen</th>", screen.Html);
	}

	[Fact]
	public void PickingAGridRowShowsThatValue()
	{
		// PkData scrapes GREEN's PICKUP key from the opening grid; picking it shows the label text
		// Green and marks GREEN current.
		screen.Open().Post("RETRIEVE:PICKUP", "VIEW", screen.PkData("GREEN"));
		Assert.Equal("GREEN", screen.Value);
		Assert.Equal("Green", screen.Field("Txt_VARIABLE_LANG_NAME"));
		Assert.Equal(new[] { "BLUE", "*GREEN", "RED" }, screen.Grid);
	}

	[Fact]
	public void CustomFieldsAppearWithTheControlOfTheirType()
	{
		string insert = "INSERT INTO ZZCDF VALUES (@p0, @p1, @p2, @p3, 0, @p4, @p5, @p6, @p7, @p8)";
		// Each row defines one custom field of UID02602B, and its type D, L or empty picks a date,
		// checkbox or text control; the uncaptioned row takes its caption from lbl_ORDINAL with an
		// asterisk added.
		Screen.Query(insert, "UID02602B", "DUE", "D", 10, "ADDNEW", "Y", "", "Due on", 109000);
		Screen.Query(insert, "UID02602B", "OK", "L", 1, "", "N", "lbl_ORDINAL", "", 109001);
		Screen.Query(insert, "UID02602B", "NOTE", "", 20, "", "Y", "", "Note", 109002);
		screen.Open();
		Assert.Contains("<th>Due on</th><td><input type=\"date\" name=\"Txt_CDF_DUE\"", screen.Html);
		Assert.Contains("<th>Ordinal *</th><td><input type=\"checkbox\" name=\"Txt_CDF_OK\"", screen.Html);
		Assert.Contains("<th>Note</th><td><input type=\"text\" name=\"Txt_CDF_NOTE\"", screen.Html);
	}

	[Fact]
	public void AUserDefinedActionChangesNothing()
	{
		string before = string.Join(";", Screen.Query("SELECT * FROM ZNOPTDTM"));
		// PRINT:UID02602B under UPDATE must raise nothing, keep the status and the RED record, and
		// leave the table byte-for-byte as read before.
		screen.Open().Post("RETRIEVE:LAST").Post("PRINT:UID02602B", "UPDATE");
		Assert.Empty(screen.Exceptions);
		Assert.Equal("UPDATE", screen.Field("ZZVIEW_STATUS_CODE"));
		Assert.Equal("RED", screen.Value);
		Assert.Equal("lbl_COLOR_RED", screen.Field("Txt_ZNOPTDTM_LABEL_ID"));
		Assert.Equal(before, string.Join(";", Screen.Query("SELECT * FROM ZNOPTDTM")));
	}
}
