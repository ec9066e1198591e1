/* Stand-in for the user32.dll calls FrmMainNew makes to drag its borderless window
   (ReleaseCapture, then SendMessage WM_SYSCOMMAND SC_MOVE|HTCAPTION). Mono's X11 windows have no
   Win32 message loop to take the message: both calls are accepted and change nothing.
   Built into bin/libuser32.so by EnvironmentalMonitoringTool.csproj. */
int ReleaseCapture(void)
{
    return 1;
}

int SendMessage(void *hwnd, int wMsg, int wParam, int lParam)
{
    return 0;
}
