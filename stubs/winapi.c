/*
 * Stand-in for the Windows API calls that MainScreen.Run makes (kernel32's
 * QueryPerformanceCounter/QueryPerformanceFrequency, user32's message calls), which Mono on
 * Linux does not have. The exe's .config maps kernel32.dll and user32.dll here. The counter
 * is clock_gettime's; the message calls pump Mono's own WinForms queue by calling
 * System.Windows.Forms.Application.DoEvents through Mono's embedding API (the mono
 * executable exports it). PostQuitMessage makes the next GetMessage take the quit and
 * return 0.
 */
#include <time.h>
#include <unistd.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>

static MonoMethod *do_events;
static int quit_posted;

static void pump(void)
{
	if (!do_events) {
		MonoImage *image = mono_image_loaded("System.Windows.Forms");
		MonoClass *app = mono_class_from_name(image, "System.Windows.Forms", "Application");
		do_events = mono_class_get_method_from_name(app, "DoEvents", 0);
	}
	mono_runtime_invoke(do_events, NULL, NULL, NULL);
}

int QueryPerformanceFrequency(long long *frequency)
{
	*frequency = 1000000000LL;
	return 1;
}

int QueryPerformanceCounter(long long *count)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	*count = ts.tv_sec * 1000000000LL + ts.tv_nsec;
	return 1;
}

/* Handles all pending events itself, so only a posted quit is left for GetMessage. */
int PeekMessage(void *msg, int hwnd, int min, int max, int remove)
{
	if (quit_posted)
		return !remove;
	pump();
	if (!quit_posted)
		usleep(1000);
	return quit_posted && !remove;
}

int GetMessage(void *msg, int hwnd, int min, int max)
{
	if (quit_posted) {
		quit_posted = 0;
		return 0;
	}
	pump();
	return 1;
}

int TranslateMessage(void *msg)
{
	return 0;
}

int DispatchMessage(void *msg)
{
	return 0;
}

void PostQuitMessage(int code)
{
	quit_posted = 1;
}

int WaitMessage(void)
{
	usleep(20000);
	pump();
	return 1;
}
