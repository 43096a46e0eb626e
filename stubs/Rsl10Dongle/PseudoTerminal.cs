// Stand-in for the RSL10 dongle: the serial line, a pseudo-terminal whose slave path serves as the serial port.
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Rsl10Dongle
{
    public sealed class PseudoTerminal : IDisposable
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;

        private readonly int slave;

        public PseudoTerminal()
        {
            int master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new IOException("No pseudo-terminal: errno " + Marshal.GetLastPInvokeError());
            PortName = Marshal.PtrToStringAnsi(ptsname(master));

            // Hold the slave open (raw, no echo) so that the master reads no hang-up while no client has the port open
            slave = open(PortName, O_RDWR | O_NOCTTY);
            var termios = new byte[256];
            tcgetattr(slave, termios);
            cfmakeraw(termios);
            tcsetattr(slave, 0, termios);

            Stream = new FileStream(new SafeFileHandle(master, true), FileAccess.ReadWrite, 1);
        }

        /// <summary>
        /// The path a client opens as its serial port.
        /// </summary>
        public string PortName { get; }

        /// <summary>
        /// The master side: what the client writes is read here, what is written here the client reads.
        /// </summary>
        public Stream Stream { get; }

        public void Dispose()
        {
            Stream.Dispose();
            close(slave);
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int fd);

        [DllImport("libc")]
        private static extern IntPtr ptsname(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc")]
        private static extern int close(int fd);

        [DllImport("libc")]
        private static extern int tcgetattr(int fd, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc")]
        private static extern int tcsetattr(int fd, int optionalActions, byte[] termios);
    }
}
