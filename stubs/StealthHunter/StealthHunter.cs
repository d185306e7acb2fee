// Stand-in for the StealthHunter kit's namespace; the scripts name it in a using and call nothing in it.
namespace StealthHunter
{
	static class StealthHunterNamespace { }
}
