/*
 * Stand-in for the management service's processes. The program looks for running processes
 * named LMS (the service) and UNS (its event process) to know that the service is up
 * (DataInfoBusLogic.WaitUnsStarted, CheckUNSLive, the tray icon); the build makes this program
 * under both names, and it only runs until it is stopped.
 */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
}
