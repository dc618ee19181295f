/*
 * Stand-in for Windows' shlwapi.dll under Mono: PathCompactPathEx, the one function the designer
 * calls (TemplateDesigner.PathShortener, for the file path in the Save menu texts). Built into the
 * program's folder as libshlwapi.so, which Mono loads for "shlwapi.dll".
 *
 * The path is cut to at most max - 1 characters: the start of the path, "..." and its file name,
 * or, where the file name alone is too long, the start of the file name and "...".
 */
#include <string.h>

int PathCompactPathEx(char *out, const char *path, unsigned int max, unsigned int flags)
{
	size_t length = strlen(path);
	const char *name = strrchr(path, '/');
	const char *windowsName = strrchr(path, '\\');
	size_t keep;

	(void)flags;
	if (max == 0)
		return 0;
	if (length < max)
	{
		strcpy(out, path);
		return 1;
	}
	if (windowsName > name)
		name = windowsName;
	if (name == NULL || strlen(name) + 4 > max)
	{
		keep = max > 4 ? max - 4 : 0;
		memcpy(out, name == NULL ? path : name + 1, keep);
		strcpy(out + keep, "...");
		return 1;
	}
	keep = max - 4 - strlen(name);
	memcpy(out, path, keep);
	strcpy(out + keep, "...");
	strcat(out, name);
	return 1;
}
