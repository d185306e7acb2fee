/* Stand-in for the iOS native share sheet that ShareController calls through DllImport("__Internal"):
   it prints the message it would share. Assembly-CSharp.dll.config maps "__Internal" to this library. */
#include <stdio.h>

void showShareView(const char *gameObjectName, const char *message, const unsigned char *bytes,
                   int width, int height, const char *callbackObjectName)
{
	printf("Share: %s\n", message ? message : "");
	fflush(stdout);
}
