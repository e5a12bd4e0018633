/* Stand-in for the iOS LINE plugin's native _PostLine: prints what would be posted to LINE. */
#include <stdio.h>

void _PostLine(const char *text, const char *url)
{
	fprintf(stderr, "[LINE] %s %s\n", text, url);
	fflush(stderr);
}
