/*
 * Wraps a single MudahMyXUserData record under the property named data.
 */
namespace Obsalin
{
	public class MudahMyXUser
	{
		public MudahMyXUserData data
		{
			get;
			set;
		}
	}
}
