/* Stand-in per user32.dll sotto Mono (Linux), che non ha user32.
 * HCAM.Program usa solo FindWindow e ShowWindow per nascondere la console:
 * qui FindWindow non trova alcuna finestra (0), quindi ShowWindow non viene mai chiamata.
 * Compilato dal progetto HCAM in libuser32.dll.so accanto a HCAM.exe. */

void *FindWindow(const char *lpClassName, const char *lpWindowName)
{
    return 0;
}

int ShowWindow(void *hWnd, int nCmdShow)
{
    return 0;
}
