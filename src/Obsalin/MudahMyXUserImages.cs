/*
 * An empty class in the Obsalin namespace, with no members.
 */
namespace Obsalin
{
	public class MudahMyXUserImages
	{
	}
}
