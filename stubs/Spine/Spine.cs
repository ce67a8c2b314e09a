// Stands in for the Spine runtime: the game only imports the namespace (using Spine;).
namespace Spine
{
	public class SkeletonData
	{
	}
}
