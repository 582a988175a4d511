/*
 * Checks that TextFile reads numbered # scenes with their arguments and lines, and encodes
 * URL-safe unpadded Base64.
 */
using Xunit;

public class TextFileTests {
	/// <summary>
	/// The backslash keeps \#hash a plain line rather than a scene.
	/// </summary>
	const string Answer = "#1 6\n#11 2\n#20 1 0 30\nUS\n\\#hash\n#21 2 5 10\nKR\nBob\n";

	[Fact]
	public void ScenesGiveTheirArgumentsAndOnlyTheirOwnLines() {
		TextFile t = new TextFile(Answer);
		Assert.True(t.readScene(11));
		Assert.Equal(2, t.getIntArg(0));
		// Absent arguments read as 0, and reading past a scene's last line gives an empty string.
		Assert.Equal(0, t.getIntArg(5));
		Assert.Equal("", t.readNextLine());
		Assert.True(t.readNextScene());
		Assert.Equal(30L, t.getLongArg(2));
		Assert.Equal("US", t.readNextLine());
		Assert.Equal("#hash", t.readNextLine());
		Assert.Equal("", t.readNextLine());
		Assert.True(t.readNextScene());
		Assert.Equal("KR\nBob", t.readWholeSceneText());
		Assert.False(t.readNextScene());
		Assert.False(t.readScene(49));
		Assert.True(t.readScene(1));
	}

	[Fact]
	public void Base64IsUrlSafeAndUnpadded() {
		Assert.Equal("fn5-Pz8_", TextFile.StringToBase64URLSafe("~~~???"));
		Assert.Equal("YQ", TextFile.StringToBase64URLSafe("a"));
	}
}
