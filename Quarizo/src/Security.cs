/*
 * Reads a user name and secret from the console keystroke by keystroke, and adds a certificate
 * file to the local machine's AuthRoot store. ReadCredentialsInsecure prompts for the user only
 * when none is passed. It then prompts for the password, with {0} in the format filled by the user
 * name and {1} by the domain. A null from either read, which comes from pressing Escape, makes it
 * return null.
 */
namespace Quarizo {
	using System;
	using System.Net;
	using System.Security.Cryptography;
	using System.Security.Cryptography.X509Certificates;
	using System.IO;

	public static class ConsoleUtils {
		public static NetworkCredential ReadCredentialsInsecure(string domain, string userPrompt, string passPromptFormat, string user) {
			NetworkCredential c = new NetworkCredential();
			string password = null;
			c.Domain = domain;
			if( user == null ) {
				user = ReadSecretInsecure(userPrompt, false);
				if( user == null ) {
					return null;
				}
			}
			c.UserName = user;
			password = ReadSecretInsecure(string.Format(passPromptFormat, c.UserName, c.Domain));
			if( password == null ) {
				return null;
			}
			c.Password = password;
			return c;
		}
		public static string ReadSecretInsecure(string prompt) {
			return ReadSecretInsecure(prompt, true);
		}
		public static string ReadSecretInsecure(string prompt, bool hideTyping) {
			if(prompt!=null) {
				Console.Write(prompt);
			}
			string password = string.Empty;
			// The first key is read before the loop, and ReadKey(true) suppresses echo so the loop
			// alone decides what is shown.
			ConsoleKeyInfo info = Console.ReadKey(true);

			bool inputDone = false;
			// Remembers the start column so Backspace never moves into the prompt.
			int inputLeftAt = Console.CursorLeft;
			int inputTopAt = Console.CursorTop;

			Console.CursorVisible = true;

			while(!inputDone) {
				switch(info.Key) {
					case ConsoleKey.Enter:
					case ConsoleKey.Escape:
					// Enter, Escape and Tab all end input, but only Escape is later turned into a
					// null result.
					case ConsoleKey.Tab:
						inputDone = true;
						break;
					case ConsoleKey.Backspace:
						// The cursor moves only when typing is visible; the buffer loses one
						// character either way, and an empty buffer stays empty.
						if(!hideTyping) {
							if(Console.CursorLeft > inputLeftAt) {
								Console.CursorLeft--;
							}
							Console.Write(' ');
							Console.CursorLeft--;
							if(Console.CursorLeft < inputLeftAt) {
								Console.CursorLeft = inputLeftAt;
							}
						}
						if(password.Length > 0) {
							password = password.Substring(0, password.Length - 1);
						}
						info = Console.ReadKey(true);
						break;
					default:
						password += info.KeyChar;
						if(!hideTyping) {
							Console.Write(info.KeyChar);
						}
						info = Console.ReadKey(true);
						break;
				}
			}
			Console.WriteLine();
			if( info.Key == ConsoleKey.Escape ) {
				return null;
			}
			return password;
		}
	}

	public class CertUtils {

		/// <summary>
		/// Imports the specified file cert into the CA trusted store.
		/// </summary>
		/// <param name="path">Path to the cer/pem file.</param>
		/// <returns>The imported certificate. Throws ApplicationException when the specified path cannot be found.</returns>
		public static X509Certificate2 ImportTrustedCACert(string path) {
			if(!File.Exists(path)) {
				throw new ApplicationException(String.Concat("Certificate file not found: \"", path, "\""));
			}

			X509Certificate2 newTrustedRoot = new X509Certificate2(path);

			X509Store authorityRoot = new X509Store(StoreName.AuthRoot, StoreLocation.LocalMachine);
			authorityRoot.Open(OpenFlags.ReadWrite);

			authorityRoot.Add(newTrustedRoot);
			authorityRoot.Close();

			return newTrustedRoot;
		}
	}
}
