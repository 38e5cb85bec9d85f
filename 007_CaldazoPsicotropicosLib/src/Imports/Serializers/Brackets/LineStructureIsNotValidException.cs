/*
 * Exception for a line with invalid structure; its constructor always passes true, with the
 * message, to its base.
 */
namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets
{
	public class LineStructureIsNotValidException : LineIsNotValidException
	{
		public LineStructureIsNotValidException(string message) : base(message, true) { }
	}
}
