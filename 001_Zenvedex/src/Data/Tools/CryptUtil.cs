using System;
using System.Text;

using System.Security.Cryptography;
using System.Runtime.InteropServices;

using System.Globalization;

namespace Zenvedex.Data.Tools {
	/// <summary>
	/// Utilities for encryption and decryption.
	/// </summary>
	public class CryptUtil {
		///<summary>
		/// Stores the pointer to a null pointer.
		///</summary>
		private static IntPtr NullPtr = IntPtr.Zero;

		///<summary>
		/// Flag to inhibit prompting in the Data Protection API encryption functions.
		///</summary>
		private const int CRYPTPROTECT_UI_FORBIDDEN = 0x1;

		///<summary>
		/// Local machine flag in the Data Protection API encryption functions.
		///</summary>
		private const int CRYPTPROTECT_LOCAL_MACHINE = 0x4;

		#region "DPAPI structures and functions"

		///<summary>
		/// Stores the structure for prompting the user to get legacy information
		/// about a password in the event protection fails.
		///</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct CRYPTPROTECT_PROMPTSTRUCT {
			///<summary>
			/// Stores the size of this structure.
			///</summary>
			public int cbSize;

			///<summary>
			/// Stores the prompt flags of this structure.
			///</summary>
			public int dwPromptFlags;

			///<summary>
			/// Stores the application handle.
			///</summary>
			public IntPtr hwndApp;

			///<summary>
			/// Stores the prompt message.
			///</summary>
			public string szPrompt;
		}

		///<summary>
		/// Stores a binary large object passed to the Data Protection API functions.
		///</summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		internal struct DATA_BLOB {
			///<summary>
			/// Stores the length of this object.
			///</summary>
			public int cbData;

			///<summary>
			/// Stores the byte array of this object.
			///</summary>
			public IntPtr pbData;
		}

		///<summary>
		/// Returns a byte array containing the encrypted data.  This is called from CryptEncode.
		///</summary>
		///<param name="pPlainText">The string to be encrypted.</param>
		///<param name="szDescription">A string description of the byte array.</param>
		///<param name="pEntropy">Extra entropy.  This can be a string value, such as a password, which will
		/// be needed to decode the encrypted data later.  </param>
		///<param name="pReserved">Not used.</param>
		///<param name="pPrompt">If user interface is allowed, the user interface structure.  Useful for
		/// information where data was protected with compatibility with well known passwords.</param>
		///<param name="dwFlags">To force machine encryption, pass CRYPTPROTECT_LOCAL_MACHINE.  To inhibit
		/// a user prompt, pass CRYPTPROTECT_UI_FORBIDDEN.</param>
		///<param name="pCipherText">Out.  The encrypted cipher text.</param>
		///<returns>Whether or not the encryption API functions successfully performed.</returns>
		[DllImport("crypt32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern bool CryptProtectData(ref DATA_BLOB pPlainText, string szDescription,
			ref DATA_BLOB pEntropy, IntPtr pReserved,
			ref CRYPTPROTECT_PROMPTSTRUCT pPrompt, int dwFlags,
			ref DATA_BLOB pCipherText);

		/// <summary>
		/// Returns a string containing the decrypted data.  This is called from CryptDecode.
		/// </summary>
		/// <param name="pCipherText">The encrypted data.</param>
		/// <param name="ppszDescription">The description is not requested; IntPtr.Zero is passed.</param>
		/// <param name="pEntropy">The string used to encrypt the data, i.e. the extra entropy.</param>
		/// <param name="pReserved">Not used.</param>
		/// <param name="pPrompt">If user interface is allowed, the user interface structure.  Useful for
		/// information where data was protected with compatibility with well known passwords.</param>
		/// <param name="dwFlags">To force machine encryption, pass CRYPTPROTECT_LOCAL_MACHINE.  To inhibit
		/// a user prompt, pass CRYPTPROTECT_UI_FORBIDDEN.</param>
		/// <param name="pPlainText">Out.  The decrypted plain text.</param>
		/// <returns>Whether or not the decryption API functions successfully performed.</returns>
		[DllImport("crypt32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
		private static extern bool CryptUnprotectData(ref DATA_BLOB pCipherText, IntPtr ppszDescription,
			ref DATA_BLOB pEntropy, IntPtr pReserved,
			ref CRYPTPROTECT_PROMPTSTRUCT pPrompt, int dwFlags,
			ref DATA_BLOB pPlainText);

		#endregion

		///<summary>
		/// Initalizes the CRYPTPROTECT_PROMPTSTRUCT structure pointed to by ByRef ps.
		///</summary>
		///<param name="ps">The CRYPTPROTECT_PROMPTSTRUCT structure to initalize.</param>
		private static void InitPrompt(ref CRYPTPROTECT_PROMPTSTRUCT ps) {
			// The native side reads cbSize to learn the structure layout, so it must match the
			// marshalled size.
			ps.cbSize = Marshal.SizeOf(typeof(CRYPTPROTECT_PROMPTSTRUCT));
			ps.dwPromptFlags = 0;
			ps.hwndApp = NullPtr;
			ps.szPrompt = null;
		}

		/// <summary>
		/// Initalizes the DATA_BLOB structure pointed to by ByRef ps.
		/// </summary>
		/// <param name="data">A byte array, either of length zero or of any other length, for the data blob
		/// field.  If the data param is Nothing, then the cbData param will be zero and the pbData pointer
		/// will point to zero or an empty string, so to speak.</param>
		/// <param name="blob">The caller should pass a pointer to an uninitialized DATA_BLOB structure
		/// for this param.</param>
		private static void InitBLOB(byte[] data, ref DATA_BLOB blob) {
			// A null input becomes an empty buffer so the blob always has a valid length and
			// pointer.
			if(data == null) {
				//Set to an array of zero length.
				data = new byte[0];
			}

			//Assign data to the PBYTE.
			blob.pbData = Marshal.AllocHGlobal(data.Length);
			// Marshal.AllocHGlobal throws on failure rather than returning zero, so this check is
			// a second guard only.
			if(blob.pbData == IntPtr.Zero) {
				throw new Exception("Unable to allocate data buffer for BLOB structure.");
			}

			//Assign the length.
			blob.cbData = data.Length;

			//Copy our data array to the allocated blob PBYTE.
			Marshal.Copy(data, 0, blob.pbData, data.Length);
		}

		/// <summary>
		/// Takes the string iDeValue and returns an encrypted hex version in the iEnValue, using the
		/// password iPass.  Returns False if something went wrong.
		/// </summary>
		/// <param name="iDeValue">The value to encrypt.</param>
		/// <param name="iPass">The password to use in encoding the string.</param>
		/// <param name="iEnValue">The value encrypted.</param>
		/// <returns>Whether or not the encryption API functions successfully performed.</returns>
		public static bool CryptEncode(string iDeValue, string iPass, ref string iEnValue) {
			// Every failure path leaves iEnValue empty and returns false, so callers must check
			// the result rather than the output.
			byte[] iByte = new byte[] { }, iPasswd = new byte[] { };
			if(iDeValue == null) {
				iDeValue = string.Empty;
			}
			if(iPass == null) {
				iPass = string.Empty;
			}
			bool Failed = false;

			// An empty input returns an empty output and true without calling the Data Protection
			// API, so an empty ciphertext always decodes to an empty string.
			if(iDeValue != "") { // Bypass the encryption for a blank string.
				DATA_BLOB DataIn = new DATA_BLOB(), DataOut = new DATA_BLOB(), Salt = new DATA_BLOB();

				try {
					CRYPTPROTECT_PROMPTSTRUCT ps = new CRYPTPROTECT_PROMPTSTRUCT();

					// Initialize parameters.
					InitPrompt(ref ps);


					// Setup failures are caught here so the finally block below still frees
					// whatever blobs were allocated.
					try {
						// Get Byte array from input string.
						iByte = Encoding.UTF8.GetBytes(iDeValue);
						// Create pointer to hold byte array and copy byte array to memory.
						InitBLOB(iByte, ref DataIn);
						// Now the password.
						iPasswd = Encoding.UTF8.GetBytes(iPass);
						// Store password in the pointer.
						InitBLOB(iPasswd, ref Salt);
					} catch(Exception) {
						Failed = true;
					}
					if(!Failed) {
						// Local machine scope lets any account on this machine decrypt, but not
						// another machine; UI forbidden keeps the call from prompting.
						int dwFlags = CRYPTPROTECT_LOCAL_MACHINE +
							CRYPTPROTECT_UI_FORBIDDEN;
						// The password bytes are passed as entropy, so decoding needs the same
						// password and the same machine.
						Failed = CryptProtectData(ref DataIn, string.Empty, ref Salt, IntPtr.Zero, ref ps, dwFlags, ref DataOut) == false;
						if(Failed) {
							iEnValue = string.Empty;
						} else {
							// Create a byte array to hold result.
							byte[] Result = new byte[DataOut.cbData];
							// Copy encrypted data into that array.
							Marshal.Copy(DataOut.pbData, Result, 0, DataOut.cbData);

							// Each ciphertext byte becomes one char and then two lowercase hex
							// digits, so the output is twice the byte count. Example: bytes 0x0A
							// 0xFF give "0aff".
							iEnValue = StrToHexStr(ByteToStr(Result));
						}
					}
				} catch {
					Failed = true;
				} finally {
					// Each pointer is freed only if it was set, because setup can stop partway.
					// DataOut is released with FreeHGlobal even though it comes from the native
					// call.
					if(DataIn.pbData != IntPtr.Zero) {
						Marshal.FreeHGlobal(DataIn.pbData);
					}
					if(DataOut.pbData != IntPtr.Zero) {
						Marshal.FreeHGlobal(DataOut.pbData);
					}
					if(Salt.pbData != IntPtr.Zero) {
						Marshal.FreeHGlobal(Salt.pbData);
					}
				}
			} else { // blank string, nothing to encrypt.
				iEnValue = "";
			}
			if(Failed) {
				iEnValue = string.Empty;
			}

			return !Failed;
		}

		/// <summary>
		/// Takes the hex string iEnValue and returns the plain text version of that string in
		/// iDeValue, using the password iPass.
		/// </summary>
		/// <param name="iEnValue">The encrypted hex string to decrypt.</param>
		/// <param name="iPass">The password that was used to encrypt the value.</param>
		/// <param name="iDeValue">The decrypted value.</param>
		/// <returns>Whether or not the decryption API functions successfully performed.</returns>
		public static bool CryptDecode(string iEnValue, string iPass, ref string iDeValue) {
			// This mirrors CryptEncode: failures return false with an empty output, and the same
			// flags and password must be used.
			byte[] iByte = new byte[] { }, iPasswd = new byte[] { };
			bool Failed = false;

			if(iEnValue == null) {
				iEnValue = string.Empty;
			}
			if(iPass == null) {
				iPass = string.Empty;
			}
			// An empty input returns an empty string and true, matching the shortcut in
			// CryptEncode.
			if(iEnValue != "") { // Bypass the decryption for a blank string.
				DATA_BLOB DataIn = new DATA_BLOB(), DataOut = new DATA_BLOB(), Salt = new DATA_BLOB();

				try {
					CRYPTPROTECT_PROMPTSTRUCT ps = new CRYPTPROTECT_PROMPTSTRUCT();

					// Initialize parameters.
					InitPrompt(ref ps);

					try {
						// Convert hex string to byte array.
						iEnValue = HexStrToStr(iEnValue);
						// HexStrToStr and then StrToByte reverse the ByteToStr and StrToHexStr
						// steps used when encoding.
						iByte = StrToByte(iEnValue);
						// Create pointer to store the array.
						InitBLOB(iByte, ref DataIn);

						// Now the password.
						iPasswd = Encoding.UTF8.GetBytes(iPass);
						// Store password in the pointer.
						InitBLOB(iPasswd, ref Salt);
					} catch(Exception) {
						Failed = true;
					}
					if(!Failed) {
						int dwFlags = CRYPTPROTECT_LOCAL_MACHINE +
							CRYPTPROTECT_UI_FORBIDDEN;
						// The description string is not requested, as it is not used.
						Failed = CryptUnprotectData(ref DataIn, IntPtr.Zero, ref Salt, IntPtr.Zero,
							ref ps, dwFlags, ref DataOut) == false;
						if(Failed) {
							iDeValue = string.Empty;
						} else {
							// Create a byte array of the correct size.
							byte[] Result = new byte[DataOut.cbData];
							// Copy decrypted data into that array.
							Marshal.Copy(DataOut.pbData, Result, 0, DataOut.cbData);

							// The plaintext was UTF-8 encoded by CryptEncode, so it is decoded the
							// same way.
							iDeValue = Encoding.UTF8.GetString(Result);
						}
					}
				} catch {
					Failed = true;
				} finally {
					if(DataIn.pbData != IntPtr.Zero) {
						Marshal.FreeHGlobal(DataIn.pbData);
					}
					if(DataOut.pbData != IntPtr.Zero) {
						Marshal.FreeHGlobal(DataOut.pbData);
					}
					if(Salt.pbData != IntPtr.Zero) {
						Marshal.FreeHGlobal(Salt.pbData);
					}
				}
			} else { // blank string, nothing to decrypt.
				iDeValue = "";
			}
			if(Failed) {
				iDeValue = string.Empty;
			}

			return !Failed;
		}

		/// <summary>
		/// Converts the input byte array to a string.
		/// </summary>
		/// <param name="iByte">The byte array to convert to a string.</param>
		/// <returns>The output string version.</returns>
		private static string ByteToStr(byte[] iByte) {
			// Each byte maps to the char with the same code (0 to 255), so StrToByte can reverse
			// it without loss.
			string ParaName = "";
			for(int i = 0; i < iByte.Length; i++) {
				ParaName += System.Convert.ToChar(iByte[i]);
			}

			return ParaName;
		}

		/// <summary>
		/// Converts the input string to a byte array.
		/// </summary>
		/// <param name="iStr">The string to convert to a byte array.</param>
		/// <returns>The array representation of the string.</returns>
		private static byte[] StrToByte(string iStr) {
			// Convert.ToByte throws for any char above 255, so this only accepts strings built by
			// ByteToStr or HexStrToStr.
			byte[] Stream = new byte[iStr.Length];
			for(int i = 0; i < iStr.Length; i++) {
				Stream[i] = System.Convert.ToByte(iStr[i]);
			}

			return Stream;
		}

		/// <summary>
		/// Converts a string to a hex string.
		/// </summary>
		/// <param name="iStr">The string to convert to hex.</param>
		/// <returns>The hex string.</returns>
		public static string StrToHexStr(string iStr) {
			string iEnValue = "";

			foreach(char iDe in iStr) {
				int iInt = (int)iDe;

				// The format gives at least two digits per char; chars above 0xFF give more, and
				// HexStrToStr cannot read those back.
				iEnValue += string.Format("{0:x2}", System.Convert.ToUInt32(iInt.ToString()));
			}

			return iEnValue;
		}

		/// <summary>
		/// Converts a hex string to a normal string.
		/// </summary>
		/// <param name="iHexStr">The hex string to convert.</param>
		/// <returns>The input string converted from hex.</returns>
		public static string HexStrToStr(string iHexStr) {
			string iDeValue = "";

			// The input is read in pairs, so an odd length makes Substring throw on the last pair;
			// a non-hex pair makes int.Parse throw.
			for(int i = 0; i < iHexStr.Length; i += 2) {
				iDeValue += Convert.ToChar(int.Parse(iHexStr.Substring(i, 2), System.Globalization.NumberStyles.HexNumber));
			}

			return iDeValue;
		}
	}//End class CryptUtil
}//End namespace Zenvedex.Data.Tools
