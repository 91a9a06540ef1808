using System.Linq;

namespace Selratia.Persistence.SqlServer.Migration
{
	/// <summary>
	/// Generates amimated dots at the end of a string so that the service shows that is still working
	/// </summary>
	public class DotProgressor : Selratia.Domain.Interfaces.Persistence.IDotProgressor
	{
		public string GetProgressDotString( int counter ) => GetProgressDotStringStatic( counter );

		/// <summary>
		/// Static method to be testable
		/// </summary>
		public static string GetProgressDotStringStatic( int counter )
		{
			// The dot count cycles 1, 2, 3 and is padded to a fixed width of three, so counter 4
			// gives ". " followed by two spaces. A negative counter gives a negative remainder and
			// breaks this.
			var pointCount = 1 + counter % 3;
			var spaceCount = 3 - pointCount;

			var dots = string.Concat( Enumerable.Range( 1, pointCount ).Select( _ => "." ) );
			var spaces = string.Concat( Enumerable.Range( 0, spaceCount ).Select( _ => " " ) );
			var progressDotString = dots + spaces;

			return progressDotString;
		}
	}
}
