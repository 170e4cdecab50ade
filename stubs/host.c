/* Stand-in for the phone app's native side. */
#include <stdio.h>

void OnMarkerObjectClick(const char *url)
{
    printf("OnMarkerObjectClick %s\n", url);
    fflush(stdout);
}
