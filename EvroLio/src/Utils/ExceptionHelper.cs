namespace EvroLio.Utils
{
	/// <summary>
	/// Text of an exception for logs.
	/// </summary>
	public static class ExceptionHelper
	{
		/// <summary>
		/// The exception's type, message and stack trace, inner exceptions included.
		/// </summary>
		public static string ToMessageString(this Exception ex)
		{
			return ex.ToString();
		}
	}
}
