/*
 * Protects strings with the Windows Data Protection API in crypt32 and carries the result as text.
 * CryptEncode turns the plaintext into UTF-8 bytes and copies them, along with the UTF-8 password,
 * into unmanaged blobs. It then calls CryptProtectData with the machine-wide key, using the
 * password as extra entropy, and maps each ciphertext byte to one char and each char to two hex
 * digits. CryptDecode runs the same chain backwards: hex pairs to chars, chars to bytes,
 * CryptUnprotectData with the same password, then UTF-8 decoding. Both report success through the
 * return value, leave the out string empty on failure, and free every unmanaged buffer they
 * allocated in finally blocks.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;


namespace Zenvedex.nTier.VOps.Client.Data.Tools
{
    public class CryptUtil
    {

        /// <summary>
        /// Prompt settings handed to both crypt32 calls; InitPrompt fills them with no flags, no
        /// owner window and no prompt text.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct CRYPTPROTECT_PROMPTSTRUCT
        {
            public Int32 cbSize;
            public Int32 dwPromptFlags;
            public IntPtr hwndApp;
            public String szPrompt;
        }
        /// <summary>
        /// Zero handle used as the prompt's owner window.
        /// </summary>
        static IntPtr NullPtr = IntPtr.Zero;
        
        /// <summary>
        /// Length-and-pointer pair that crypt32 reads input from and writes output into; pbData
        /// points to unmanaged memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct DATA_BLOB
        {
            public Int32 cbData;
            public IntPtr pbData;
        }
        /// <summary>
        /// Encrypts pPlainText into pCipherText; the bytes given as pEntropy must be given again,
        /// unchanged, to decrypt.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool CryptProtectData(
                                                    ref DATA_BLOB pPlainText,
                                                    String szDescription,
                                                    ref DATA_BLOB pEntropy,
                                                    IntPtr pReserved,
                                                    ref CRYPTPROTECT_PROMPTSTRUCT pPrompt,
                                                    Int32 dwFlags,
                                                    ref DATA_BLOB pCipherText
                                                    );
        /// <summary>
        /// Reverses CryptProtectData and returns false when the entropy or the protecting key does
        /// not match the ones used to encrypt.
        /// </summary>
        [DllImport("crypt32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool CryptUnprotectData(
                                                     ref DATA_BLOB pCipherText,
                                                     IntPtr ppszDescription,
                                                     ref DATA_BLOB pEntropy,
                                                     IntPtr pReserved,
                                                     ref CRYPTPROTECT_PROMPTSTRUCT pPrompt,
                                                     Int32 dwFlags,
                                                     ref DATA_BLOB pPlainText
                                                     );
        /// <summary>
        /// Makes the call fail rather than show any user interface.
        /// </summary>
        private const Int32 CRYPTPROTECT_UI_FORBIDDEN = 0x1;
        /// <summary>
        /// Protects with the local machine key, so any process on the same machine can decrypt
        /// given the same entropy, while other machines cannot.
        /// </summary>
        private const Int32 CRYPTPROTECT_LOCAL_MACHINE = 0x4;

        /// <summary>
        /// cbSize is set from the marshalled size so the API can check the structure it receives.
        /// </summary>
        private static void InitPrompt(ref CRYPTPROTECT_PROMPTSTRUCT ps)
        {
            ps.cbSize = Marshal.SizeOf(typeof(CRYPTPROTECT_PROMPTSTRUCT));
            ps.dwPromptFlags = 0;
            ps.hwndApp = NullPtr;
            ps.szPrompt = null;
        }
        /// <summary>
        /// Copies data into a new unmanaged buffer that the caller must free through pbData; null
        /// is treated as an empty array, giving a zero-length blob.
        /// </summary>
        private static void InitBLOB(Byte[] data, ref DATA_BLOB blob)
        {
            if (data == null)
                data = new Byte[] { };
            blob.pbData = Marshal.AllocHGlobal(data.Length);
            if (blob.pbData == IntPtr.Zero)
                throw new Exception("Unable to allocate data buffer for BLOB structure.");
            blob.cbData = data.Length;
            Marshal.Copy(data, 0, blob.pbData, data.Length);
        }

        /// <summary>
        /// Encrypt 
        /// </summary>
        /// <param name="iDeValue">Value To Encrypt</param>
        /// <param name="iPass">Password</param> 
        /// <param name="iEnValue">Encrypted Value</param> 
        public static bool CryptEncode(string iDeValue, string iPass,
            ref string iEnValue)
        {
            Byte[] bDataIn = new byte[] { };
            Byte[] bRandom = new byte[] { };

            // Null inputs count as empty strings; an empty password yields a zero-length entropy
            // blob.
            if (iDeValue == null) iDeValue = string.Empty;
            if (iPass == null) iPass = string.Empty;

            bool bErr = false;
            // Empty plaintext skips the API call entirely: the result is an empty string and the
            // method returns true.
            if (iDeValue != "")
            {
                DATA_BLOB dbIn = new DATA_BLOB();   //初始化对象In时拷贝的字符
                DATA_BLOB dbOut = new DATA_BLOB();  //初始化对象Out拷贝字符
                DATA_BLOB dbRandom = new DATA_BLOB(); //初始化 强化 拷贝内存对象

                // The blobs start zeroed, so the finally block frees only the buffers that were
                // actually allocated, even when InitBLOB fails part way.
                try
                {
                    CRYPTPROTECT_PROMPTSTRUCT ps = new CRYPTPROTECT_PROMPTSTRUCT();
                    InitPrompt(ref ps);
                    try
                    {
                        // Convert plaintext bytes into a DATA_BLOB structure.
                        bDataIn = Encoding.UTF8.GetBytes(iDeValue);
                        // The password bytes go in as entropy, not as a key; decryption needs
                        // exactly the same bytes.
                        bRandom = Encoding.UTF8.GetBytes(iPass);
                        //Marshal 编集程式 移动非管理缓冲区的内容
                        InitBLOB(bDataIn, ref dbIn);
                        InitBLOB(bRandom, ref dbRandom);
                    }
                    catch (Exception)
                    {
                        // A failed conversion or allocation skips the API call; the finally block
                        // still releases whatever was allocated.
                        bErr = true;
                    }
                    if (!bErr)
                    {
                        //dbIN 要加密数据
                        //RANDOM 秘密字符
                        Int32 dwFlags = CRYPTPROTECT_UI_FORBIDDEN | CRYPTPROTECT_LOCAL_MACHINE;
                        // crypt32 allocates dbOut.pbData itself; it is released with the other
                        // buffers in the finally block.
                        bErr = !CryptProtectData(ref dbIn,
                                                 String.Empty,
                                                 ref dbRandom,
                                                 IntPtr.Zero,
                                                 ref ps,
                                                 dwFlags,
                                                 ref dbOut
                                                 );

                        if (bErr)
                            iEnValue = string.Empty;
                        else
                        {

                            // Convert encrypted DATA_BLOB to ciphertext.
                            byte[] cipherTextBytes = new byte[dbOut.cbData];
                            Marshal.Copy(dbOut.pbData, cipherTextBytes, 0, dbOut.cbData);
                            // Each ciphertext byte becomes one char, then two lowercase hex
                            // digits, so the bytes 0x01 0x00 0xD0 give "0100d0", twice the byte
                            // count in length.
                            iEnValue = StrToHexStr(ByteToStr(cipherTextBytes));
                        }
                    }
                }
                catch
                {
                    // Any exception, such as one from the copy or the hex conversion, is reported
                    // as failure rather than thrown.
                    bErr = true;
                }
                finally
                {
                    if (dbIn.pbData != IntPtr.Zero)
                        Marshal.FreeHGlobal(dbIn.pbData);

                    if (dbOut.pbData != IntPtr.Zero)
                        Marshal.FreeHGlobal(dbOut.pbData);

                    if (dbRandom.pbData != IntPtr.Zero)
                        Marshal.FreeHGlobal(dbRandom.pbData);
                }
            }
            else
                iEnValue = string.Empty;


            // Ensures an empty result whenever any step failed, including failures caught by the
            // outer handler.
            if (bErr)
                iEnValue = string.Empty;
            return !bErr;
        }

        /// <summary>
        /// Decrypt
        /// </summary>
        /// <param name="iEnValue">Encrypted Value</param>
        /// <param name="iPass">Password</param>
        /// <param name="iDeValue">Returned Value</param>
        public static bool CryptDecode(string iEnValue, string iPass,
            ref string iDeValue)
        {
            Byte[] bDataIn = new byte[] { };
            Byte[] bRandom = new byte[] { };

            bool err = false;
            // Null arguments are treated as empty; empty ciphertext returns true with an empty
            // result, mirroring CryptEncode.
            if (iEnValue == null) iEnValue = string.Empty;
            if (iPass == null) iPass = string.Empty;
            if (iEnValue != "")
            {
                DATA_BLOB dbOut = new DATA_BLOB();
                DATA_BLOB dbIn = new DATA_BLOB();
                DATA_BLOB dbRandom = new DATA_BLOB();

                try
                {
                    CRYPTPROTECT_PROMPTSTRUCT ps = new CRYPTPROTECT_PROMPTSTRUCT();
                    InitPrompt(ref ps);
                    try
                    {
                        //这里应当将可见字符转换成byte[] 类型得到iEnValue

                        iEnValue = HexStrToStr(iEnValue);
                        // Reverses CryptEncode's text form: "0100d0" becomes the chars 0x01 0x00
                        // 0xD0 and then the bytes 1, 0, 208. An odd length or a non-hex pair
                        // throws in HexStrToStr and is caught below as failure.
                        bDataIn = StrToByte(iEnValue);
                        // Must be the same password passed to CryptEncode, since it was the
                        // entropy there.
                        bRandom = Encoding.UTF8.GetBytes(iPass);
                        InitBLOB(bDataIn, ref dbIn);
                        InitBLOB(bRandom, ref dbRandom);
                    }
                    catch (Exception)
                    {
                        err = true;
                    }

                    if (!err)
                    {
                        Int32 dwFlags = CRYPTPROTECT_UI_FORBIDDEN | CRYPTPROTECT_LOCAL_MACHINE;

                        // Returns false when, for example, the password differs, the data was
                        // protected on another machine, or the bytes are not a protected blob.
                        err = !CryptUnprotectData(ref dbIn,
                                                  IntPtr.Zero,
                                                  ref dbRandom,
                                                  IntPtr.Zero,
                                                  ref ps,
                                                  dwFlags,
                                                  ref dbOut);
                        if (err)
                            iDeValue = string.Empty;

                        else
                        {
                            // Convert decrypted DATA_BLOB to plaintext.
                            byte[] clearTextBytes = new byte[dbOut.cbData];
                            Marshal.Copy(dbOut.pbData, clearTextBytes, 0, dbOut.cbData);
                            // The plaintext was UTF-8 encoded by CryptEncode, so it is decoded the
                            // same way.
                            iDeValue = Encoding.UTF8.GetString(clearTextBytes);
                        }
                    }
                }
                catch
                {
                    err = true;
                }
                finally
                {
                    if (dbOut.pbData != IntPtr.Zero)
                        Marshal.FreeHGlobal(dbOut.pbData);

                    if (dbIn.pbData != IntPtr.Zero)
                        Marshal.FreeHGlobal(dbIn.pbData);

                    if (dbRandom.pbData != IntPtr.Zero)
                        Marshal.FreeHGlobal(dbRandom.pbData);
                }
            }
            else
            {
                iDeValue = "";
            }

            // Ensures an empty result after any failure, including those caught by the outer
            // handler.
            if (err)
                iDeValue = string.Empty;
            return !err;
        }
        /// <summary> 
        /// 将Byte[]转换成字符类型 
        /// </summary> 
        /// <param name="iByte">Byte[]</param> 
        /// <returns>string</returns> 
        private static string ByteToStr(byte[] iByte)
        {
            string sReslut = "";
            for (int i = 0; i < iByte.Length; i++)
            {
                // Convert.ToChar maps each byte to the char with the same code, 0 to 255, so the
                // string holds exactly one char per byte and StrToByte can reverse it.
                sReslut = sReslut + Convert.ToChar(iByte[i]);
            }
            return sReslut;
        }

        /// <summary> 
        /// 将字符串转换Byte[] 
        /// </summary> 
        /// <param name="iStr">字符串</param> 
        /// <returns>Byte[]</returns> 
        private static byte[] StrToByte(string iStr)
        {
            byte[] bReslut = new byte[iStr.Length];
            for (int i = 0; i < iStr.Length; i++)
            {
                // Convert.ToByte throws OverflowException for any char above 255; in this class
                // the input comes from two-digit hex pairs, which stay within 0 to 255.
                bReslut[i] = Convert.ToByte(iStr[i]);
            }
            return bReslut;
        }

        /// <summary> 
        /// 字符串转hex 
        /// </summary> 
        /// <param name="iStr">字符</param> 
        /// <returns>16进制字符</returns> 
        public static string StrToHexStr(string iStr)
        {
            string sReslut = "";
            foreach (char c in iStr)
            {
                int intAsc = c;
                // The char code is written as at least two lowercase hex digits, so char 10 gives
                // "0a"; a code above 255 would give more than two digits, which HexStrToStr,
                // reading fixed pairs, would not read back the same.
                sReslut += string.Format("{0:x2}", Convert.ToUInt32(intAsc.ToString()));
            }
            return sReslut;
        }

        /// <summary> 
        /// hex转字符串 
        /// </summary> 
        /// <param name="iHexStr">16进制字符</param> 
        /// <returns>字符</returns> 
        public static string HexStrToStr(string iHexStr)
        {
            string sReslut = "";
            // Reads two hex digits at a time, in either case, so "0a" gives char 10. An odd length
            // makes the last Substring throw ArgumentOutOfRangeException, and a non-hex pair
            // throws FormatException.
            for (int i = 0; i < iHexStr.Length; i += 2)
            {
                sReslut += Convert.ToChar(int.Parse(iHexStr.Substring(i, 2),
                    System.Globalization.NumberStyles.HexNumber));
            }

            return sReslut;
        }
    }
}
