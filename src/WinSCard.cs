/*
 * Lists smart card readers through winscard.dll. A WinSCard object holds one resource manager
 * context handle, which EstablishContext opens and ReleaseContext closes, and ListReaders must be
 * called while it is open. Failures while establishing or releasing the context surface as
 * exceptions carrying the returned code.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace evbelor
{
    /// <summary>
    /// Names and values for SCardEstablishContext enumeration.
    /// </summary>
    public enum SCARD_SCOPE : uint
    {
        User = 0,
        Terminal = 1,
        System = 2,
    } 

    /// <summary>
    /// Return codes of the WinSCard.dll functions.
    /// </summary>
    class WinSCard_Error
    {
        public const int SCARD_S_SUCCESS = 0;
    }

    /// <summary>
    /// WinSCard.dll wrappers.
    /// </summary>
    class WinSCard_Wrapper
    {
        [DllImport("winscard.dll")]
        public static extern int SCardEstablishContext(uint dwScope,
            IntPtr pvReserved1,
            IntPtr pvReserved2,
            out IntPtr phContext);

        [DllImport("WinScard.dll")]
        public static extern int SCardReleaseContext(IntPtr hContext);
        
        [DllImport("WinScard.dll")]
        public static extern int SCardListReaders(IntPtr hContext,
            string mszGroups,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.LPWStr)] byte[] mszReaders,
            ref int pcchReaders);
    }


    class WinSCard
    {
        /// <summary>
        /// Zero means no context is open.
        /// </summary>
        private IntPtr _hContext;

        public WinSCard()
        {
            _hContext = IntPtr.Zero;
        }

        public void EstablishContext()
        {
            // User scope is the default.
            EstablishContext(SCARD_SCOPE.User);
        }

        public void EstablishContext(SCARD_SCOPE scope)
        {
            int ret = WinSCard_Wrapper.SCardEstablishContext((uint)scope, IntPtr.Zero, IntPtr.Zero, out _hContext);
            if (ret != WinSCard_Error.SCARD_S_SUCCESS)
                throw new Exception("SCard: Failed to establish context (ret = " + ret.ToString() + ")");
        }

        public void ReleaseContext()
        {
            // A second call, or a call with no open context, does nothing. The handle is cleared
            // before the result is checked, so a failed release still leaves it zero.
            if (_hContext != IntPtr.Zero)
            {
                int ret = WinSCard_Wrapper.SCardReleaseContext(_hContext);
                _hContext = IntPtr.Zero;
                if (ret != WinSCard_Error.SCARD_S_SUCCESS)
                    throw new Exception("SCard: Failed to release context (ret = " + ret.ToString() + ")");
            }
        }

        public string[] ListReaders()
        {
            int size = 0;
            string[] readerList = null;

            // The first call passes no buffer and only gets the required length into size; a
            // failure here returns an empty array.
            int ret = WinSCard_Wrapper.SCardListReaders(_hContext, null, null, ref size);
            if (ret == WinSCard_Error.SCARD_S_SUCCESS)
            {
                byte[] readerListRaw = new byte[size];
                ret = WinSCard_Wrapper.SCardListReaders(_hContext, null, readerListRaw, ref size);
                // A failed second call, or a size of 2 or less, returns null rather than an empty
                // array.
                if (ret == WinSCard_Error.SCARD_S_SUCCESS && size > 2)
                {
                    // The buffer holds names separated by NUL and ending in two NULs; dropping the
                    // last two characters and splitting on NUL gives the names. Example:
                    // "A\0B\0\0" has size 5, Substring(0, 3) is "A\0B", and Split gives "A" and
                    // "B".
                    string parseTmp = Encoding.ASCII.GetString(readerListRaw).Substring(0, size - 2);
                    readerList = parseTmp.Split(new char[] { '\0' });
                }
            }
            else
            {
                readerList = new string[] { };
            }

            return readerList;
        }
    }
}
