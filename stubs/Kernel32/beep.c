/* Stand-in for the Windows API Beep of Kernel32.dll: there is no PC speaker here, so it only
   waits for the tone's duration. Mapped to MsSQL.Beep by the dllmap in RenvaVik.dll.config. */
#include <errno.h>
#include <time.h>

int Beep(unsigned int dwFreq, unsigned int dwDuration)
{
    struct timespec left = { dwDuration / 1000, (long)(dwDuration % 1000) * 1000000L };

    /* Windows refuses a frequency outside 37 to 32767 Hz at once. */
    if (dwFreq < 37 || dwFreq > 32767)
        return 0;
    /* The runtime's signals cut a sleep short; it goes on for the time that is left. */
    while (nanosleep(&left, &left) == -1 && errno == EINTR)
        ;
    return 1;
}
