public static class MyUtils
{
	/// <summary>
	/// The number shown on a ball's or block's text.
	/// </summary>
	public static int GetInt(string text)
	{
		return int.Parse(text);
	}
}
