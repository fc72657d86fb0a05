/*
 * Declares an empty CoreManager class with a parameterless constructor and no state.
 */
namespace Fenvevo.Core.Manager
{
	public class CoreManager
	{		
		public CoreManager()
		{
		}							
	}
}
