/*
 * Stand-in for the management service's event process. The program looks for a running
 * process of this name to know that the service is up (DataInfoBusLogic.WaitUnsStarted,
 * CheckUNSLive); this one only runs until it is stopped.
 */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
}
