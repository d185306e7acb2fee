// Stand-in for Unity's UnityEngine.SocialPlatforms namespace; the scripts only name it in a using.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
