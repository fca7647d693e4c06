/*
 * Stand-in for the Win32 console entry points that BRASATEC.Application imports from
 * kernel32.dll, msvcrt.dll and user32.dll, so that ConsoleEx, ConsoleExtensions and
 * MessageBeep run under Mono on a plain terminal.  BRASATEC.Application.dll.config maps
 * those DLL names here.  It does the terminal work with ANSI escape sequences and termios;
 * without a terminal it draws nothing and keeps the cursor where it last put it.
 *
 * Build: gcc -shared -fPIC -o stubs/winconsole/libwinconsole.so stubs/winconsole/winconsole.c
 */
#include <errno.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

/* The layouts that the C# files declare. */
typedef struct { short x; short y; } COORD;
typedef struct { short Left; short Top; short Right; short Bottom; } SMALL_RECT;
typedef struct { uint32_t dwSize; uint32_t bVisible; } CONSOLE_CURSOR_INFO;
typedef struct
{
   COORD dwSize;
   COORD dwCursorPosition;
   int wAttributes;
   SMALL_RECT srWindow;
   COORD dwMaximumWindowSize;
} CONSOLE_SCREEN_BUFFER_INFO;

/* Where the library last put the cursor, and the cursor's shape. */
static COORD coordLast = { 0, 0 };
static CONSOLE_CURSOR_INFO cciCursor = { 25, 1 };

/* A handle is its file descriptor plus one, so that no handle is null. */
static int HandleToFd(void *hHandle)
{
   return (int)(intptr_t)hHandle - 1;
}

/* Writes to the handle's terminal; nothing is written where there is none. */
static void TerminalWrite(int fd, const char *strText, size_t nLength)
{
   if (isatty(fd))
   {
      ssize_t nWritten = write(fd, strText, nLength);
      (void)nWritten;
   }
}

/* Turns echo and line input off, saving the settings to restore; returns 0 where there is no terminal. */
static int SetRaw(int fd, struct termios *pSaved)
{
   struct termios tRaw;
   if (tcgetattr(fd, pSaved) != 0)
      return 0;
   tRaw = *pSaved;
   tRaw.c_lflag &= ~(ICANON | ECHO);
   tRaw.c_cc[VMIN] = 1;
   tRaw.c_cc[VTIME] = 0;
   tcsetattr(fd, TCSANOW, &tRaw);
   return 1;
}

/* Asks the terminal where its cursor is; returns 0 where it does not answer. */
static int QueryCursor(int fd, COORD *pCoord)
{
   struct termios tSaved;
   struct pollfd pfd = { STDIN_FILENO, POLLIN, 0 };
   char achReply[32];
   size_t nRead = 0;
   int iRow, iColumn, bFound = 0;

   if (!isatty(fd) || !isatty(STDIN_FILENO) || !SetRaw(STDIN_FILENO, &tSaved))
      return 0;
   TerminalWrite(fd, "\033[6n", 4);
   /* Mono's own signals can cut a wait short, so an interrupted poll waits again. */
   while (nRead < sizeof(achReply) - 1)
   {
      int iReady = poll(&pfd, 1, 500);
      if (iReady < 0 && errno == EINTR)
         continue;
      if (iReady <= 0)
         break;
      if (read(STDIN_FILENO, &achReply[nRead], 1) != 1)
         break;
      if (achReply[nRead++] == 'R')
         break;
   }
   achReply[nRead] = '\0';
   tcsetattr(STDIN_FILENO, TCSANOW, &tSaved);

   char *strStart = strstr(achReply, "\033[");
   if (strStart != NULL && sscanf(strStart, "\033[%d;%dR", &iRow, &iColumn) == 2)
   {
      pCoord->x = (short)(iColumn - 1);
      pCoord->y = (short)(iRow - 1);
      bFound = 1;
   }
   return bFound;
}

void *GetStdHandle(int nStdHandle)
{
   /* STD_INPUT_HANDLE -10, STD_OUTPUT_HANDLE -11, STD_ERROR_HANDLE -12 */
   return (void *)(intptr_t)(-10 - nStdHandle + 1);
}

int GetConsoleScreenBufferInfo(void *hConsoleOutput, CONSOLE_SCREEN_BUFFER_INFO *pInfo)
{
   int fd = HandleToFd(hConsoleOutput);
   struct winsize ws;
   short nColumns = 80, nRows = 25;

   if (isatty(fd) && ioctl(fd, TIOCGWINSZ, &ws) == 0 && ws.ws_col > 0 && ws.ws_row > 0)
   {
      nColumns = (short)ws.ws_col;
      nRows = (short)ws.ws_row;
   }
   memset(pInfo, 0, sizeof(*pInfo));
   pInfo->dwSize.x = nColumns;
   pInfo->dwSize.y = nRows;
   if (!QueryCursor(fd, &pInfo->dwCursorPosition))
      pInfo->dwCursorPosition = coordLast;
   pInfo->wAttributes = 7;
   pInfo->srWindow.Right = (short)(nColumns - 1);
   pInfo->srWindow.Bottom = (short)(nRows - 1);
   pInfo->dwMaximumWindowSize = pInfo->dwSize;
   return 1;
}

int SetConsoleCursorPosition(void *hConsoleOutput, COORD dwCursorPosition)
{
   char achMove[32];
   int nLength = snprintf(achMove, sizeof(achMove), "\033[%d;%dH", dwCursorPosition.y + 1, dwCursorPosition.x + 1);
   TerminalWrite(HandleToFd(hConsoleOutput), achMove, (size_t)nLength);
   coordLast = dwCursorPosition;
   return 1;
}

int FillConsoleOutputCharacter(void *hConsoleOutput, unsigned char cCharacter, int nLength, COORD dwWriteCoord, int *pWritten)
{
   int fd = HandleToFd(hConsoleOutput);
   char achMove[32];
   char achFill[256];
   int nMove = snprintf(achMove, sizeof(achMove), "\0337\033[%d;%dH", dwWriteCoord.y + 1, dwWriteCoord.x + 1);

   /* The characters are written from the given place; the cursor stays where it was. */
   TerminalWrite(fd, achMove, (size_t)nMove);
   memset(achFill, cCharacter, sizeof(achFill));
   for (int nLeft = nLength; nLeft > 0; nLeft -= (int)sizeof(achFill))
      TerminalWrite(fd, achFill, nLeft < (int)sizeof(achFill) ? (size_t)nLeft : sizeof(achFill));
   TerminalWrite(fd, "\0338", 2);
   *pWritten = nLength;
   return 1;
}

int GetConsoleCursorInfo(void *hConsoleOutput, CONSOLE_CURSOR_INFO *pInfo)
{
   (void)hConsoleOutput;
   *pInfo = cciCursor;
   return 1;
}

int SetConsoleCursorInfo(void *hConsoleOutput, const CONSOLE_CURSOR_INFO *pInfo)
{
   cciCursor = *pInfo;
   if (pInfo->bVisible)
      TerminalWrite(HandleToFd(hConsoleOutput), "\033[?25h", 6);
   else
      TerminalWrite(HandleToFd(hConsoleOutput), "\033[?25l", 6);
   return 1;
}

/* Reads one key without echo; -1 at the end of the input. */
int _getch(void)
{
   struct termios tSaved;
   unsigned char chKey;
   int bRaw = SetRaw(STDIN_FILENO, &tSaved);
   ssize_t nRead = read(STDIN_FILENO, &chKey, 1);
   if (bRaw)
      tcsetattr(STDIN_FILENO, TCSANOW, &tSaved);
   return (nRead == 1) ? chKey : -1;
}

/* Tells whether a key is waiting. */
int _kbhit(void)
{
   struct termios tSaved;
   int nWaiting = 0;
   int bRaw = SetRaw(STDIN_FILENO, &tSaved);
   if (ioctl(STDIN_FILENO, FIONREAD, &nWaiting) != 0)
      nWaiting = 0;
   if (bRaw)
      tcsetattr(STDIN_FILENO, TCSANOW, &tSaved);
   return nWaiting > 0;
}

/* Rings the terminal's bell. */
int MessageBeep(unsigned int uType)
{
   (void)uType;
   TerminalWrite(STDOUT_FILENO, "\a", 1);
   return 1;
}
