namespace MapsuiMauiLibs.Maps;

internal static class StreamExtensions
{
	/// <summary>All the bytes from the stream's current position to its end.</summary>
	public static byte[] ToBytes(this Stream stream)
	{
		using var memory = new MemoryStream();
		stream.CopyTo(memory);
		return memory.ToArray();
	}
}
