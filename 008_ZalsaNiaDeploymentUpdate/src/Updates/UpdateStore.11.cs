/*
 * Builds the static catalog of known updates and the list of servers they download from.
 * DeclareUpdates first resets both lists, then picks the default server from registry login values
 * or from built-in settings. Only after that does it register the built-in updates, because
 * ZalsaNiaInstallShieldUpdate constructors read UpdateStore.DefaultFtpServer when they are
 * created. AddCustomUpdates then reads client-defined updates from the registry. Each of these is
 * tied to its own server entry, described either directly by registry values or by an add-in DLL
 * found through LoadDll.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZalsaNia.Deployment.TX;
using ZalsaNia.Deployment.TX.Updates;
using ZalsaNia.Kernel.SX;
using ZalsaNia.Kernel.SX.Diagnostics;
using ZalsaNia.Kernel.SX.IO;
using String = System.String;

namespace ZalsaNia.Deployment.Update.Updates
{
	//------------------------------------------------------------------------------------------------------------
	internal static partial class UpdateStore
	{
		//---------------------------------------------------------------------
		// Methods
		private static void DeclareUpdates()
		{
			string LoginAddress = null;
			string LoginName = null;
			string LoginPassword = null;

			// Both lists are recreated on each call, so declaring again yields a fresh catalog
			// rather than duplicates.
			updates = new BaseUpdateList();
			ftpServers = new List<FtpServer>();

			// Create defaultFtpServer
			var inFtpServer = new FtpServer();

			// Try to retrieve the address and login information explicitly from the registry
			RegistryKey LoginKey = Program.GetZalsaNiaUpdateKey(inWritable: false);
			if (LoginKey != null)
			{
				object loginAddress = LoginKey.GetValue("FtpServerAddress");
				// Values are read in a chain: the login is looked up only when the address is a
				// string, and the password only when the login is a string too. A value of another
				// registry type, such as a DWORD, counts as missing.
				if (loginAddress is string)
				{
					LoginAddress = ((string)loginAddress);
					object loginName = LoginKey.GetValue("FtpServerLogin");
					if (loginName is string)
					{
						LoginName = ((string)loginName);
						object loginPassword = LoginKey.GetValue("FtpServerPassword");
						if (loginPassword is string)
							LoginPassword = ((string)loginPassword);
					}
				}
				LoginKey.Dispose();
			}

			// If address and login information was retrieved explicitly from the registry, use that as default FTP server
			//------------------------------------------------------------------------------------------------------------
			if (LoginAddress != null && LoginName != null && LoginPassword != null)
			{
				inFtpServer.Address = LoginAddress;
				inFtpServer.Login = LoginName;
				inFtpServer.Passwords.Clear();
				inFtpServer.Passwords.Add(LoginPassword);
				inFtpServer.CurrentPassword = 0;
			}
			else
			{
				// Else use TS default http and ftp address (https obtainable from cert authority)
				inFtpServer.Address = "http://ftp.vendor-updates.example:80";
				inFtpServer.Login = "<ftp-login>";
				inFtpServer.Passwords.Clear();
				inFtpServer.Passwords.Add("<ftp-password-1>");
				inFtpServer.Passwords.Add("<ftp-password-2>");
				inFtpServer.Passwords.Add("<ftp-password-3>");
				inFtpServer.Passwords.Add("<ftp-password-4>");
				inFtpServer.Passwords.Add("<ftp-password-5>");
				inFtpServer.Passwords.Add("<ftp-password-6>");
				inFtpServer.CurrentPassword = 0;

				// Memo previous default FTP server
				oldDefaultFtpServer = inFtpServer;

				// The server that carries credentials is kept as oldDefaultFtpServer, while a new
				// server object with no login becomes the default.
				inFtpServer = new FtpServer();
				inFtpServer.Address = "https://update.vendor-updates.example";  // Requires access from a certificate authority for comparison
				inFtpServer.CurrentPassword = -1;  // Indicate not-applicable
			}

			// This is assigned before any update is declared, because ZalsaNiaInstallShieldUpdate
			// constructors pass UpdateStore.DefaultFtpServer to the base class at creation time.
			defaultFtpServer = inFtpServer;
			ftpServers.Add(inFtpServer);


			// Auto-updates
			updates.Add(new AutoUpdate(Platform.x86));
			updates.Add(new AutoUpdate(Platform.x64));
			// This pair targets the previous minor release of the running version; with a current
			// version of 5.3 it targets 5.2.
			updates.Add(new AutoUpdate(Platform.x86, ZalsaNia.Kernel.SX.Version.Current.Major, ZalsaNia.Kernel.SX.Version.Current.Minor - 1));
			updates.Add(new AutoUpdate(Platform.x64, ZalsaNia.Kernel.SX.Version.Current.Major, ZalsaNia.Kernel.SX.Version.Current.Minor - 1));

			// ZalsaNia 7
			AddV718Updates();
			AddV717Updates();
			AddV716Updates();
			AddV715Updates();
			AddV714Updates();
			AddV713Updates();
			AddV712Updates();
			AddV711Updates();
			AddV710Updates();
			AddV79Updates();
			AddV78Updates();
			AddV77Updates();
			AddV76Updates();
			AddV75Updates();

			// ZalsaNia 6
			AddV625Updates();
			AddV624Updates();
			AddV623Updates();
			AddV622Updates();
			AddV621Updates();
			AddV620Updates();
			AddV6Updates(19);
			AddV6Updates(18);
			AddV6Updates(17);
			AddV6Updates(16);
			AddV6Updates(15);
			AddV6Updates(14);
			AddV6Updates(13);
			AddV6Updates(12);

			// ZalsaNia ERP V5.0
			AddErpV5Updates(0);

			AddErpV5Updates(10);
			AddErpV5Updates(12);
			AddErpV5Updates(15);
			AddErpV5Updates(16);
			// ZalsaNia 3
			AddV3Updates(6);
			// ZalsaNia'Pdm is declared only for x86, while the Dnc updates below get one entry per
			// platform.
			AddV3Updates(5);
			// ZalsaNia CAM
			AddDncUpdates(2, 1);
			AddDncUpdates(1, 95);
			// Custom update
			AddCustomUpdates();

		}
		//---------------------------------------------------------------------
		private static void AddV3Updates(int inMinor)
		{
			updates.Add(new ZalsaNiaInstallShieldUpdate("ZalsaNia'Pdm", Platform.x86, 3, inMinor, UpdateType.Cad,
				new Executable("ZalsaNia'Pdm", "ZalsaNiaPdm.exe", Platform.x86)
			));
		}
		//---------------------------------------------------------------------
		private static void AddDncUpdates(int inMajor, int inMinor)
		{
			updates.Add(new ZalsaNiaInstallShieldUpdate("ZalsaNia'Dnc", Platform.x86, inMajor, inMinor, UpdateType.Cam,
				new Executable("ZalsaNia'Dnc", "ZalsaNiaDnc.exe", Platform.x86)
			));
			updates.Add(new ZalsaNiaInstallShieldUpdate("ZalsaNia'Dnc", Platform.x64, inMajor, inMinor, UpdateType.Cam,
				new Executable("ZalsaNia'Dnc", "ZalsaNiaDnc.exe", Platform.x64)
			));
		}
		//---------------------------------------------------------------------
		private static void AddCustomUpdates()
		{
			// Loads the AddIn update setup by clients
			RegistryKey localMachine = Registry.LocalMachine;
			// Walks HKLM\SOFTWARE\ZALSANIA\ZalsaNia'Update one level at a time; a missing level
			// leaves localMachine null and skips everything below it.
			if (localMachine != null)
				localMachine = localMachine.OpenSubKey("SOFTWARE");
			if (localMachine != null)
				localMachine = localMachine.OpenSubKey("ZALSANIA");
			if (localMachine != null)
				localMachine = localMachine.OpenSubKey("ZalsaNia'Update");

			if (localMachine != null)
			{
				// The expected layout under CustomUpdates is: a server key, then a version key
				// such as "2.1", then a platform key, then one key per update prefix. Each prefix
				// key holds the CommandLineArguments, Executable, RequiredExitCode and UpdateType
				// values.
				RegistryKey customUpdates = localMachine.OpenSubKey("CustomUpdates");
				if (customUpdates != null)
				{
					foreach (string ftpAddress in customUpdates.GetSubKeyNames())
					{
						RegistryKey ftpAddressKey = customUpdates.OpenSubKey(ftpAddress);

                        // New way of defining custom updates with a DLL
                        FtpServer inFtpServer = new FtpServer();
                        if (ftpAddress.StartsWith("res://"))
						{
							string resourcesDllFilename = ftpAddress.Substring("res://".Length);
							string path = System.IO.Directory.GetFiles(ZalsaNia.Kernel.SX.IO.Path.ProcessDirectory, resourcesDllFilename + ".TUAddIn.dll").FirstOrDefault();
							// If no matching DLL is found, this key and all updates beneath it are
							// skipped. A DLL without an IDllUpdate type instead aborts the whole
							// declaration with an exception.
							if (string.IsNullOrEmpty(path))
								continue;
							IDllUpdate dllUpdate = LoadDll(path);
							if (dllUpdate == null)
								throw new Exception(string.Format("Unable to load AddIn: {0}", path));
							// Create new "specific" FTP server
							inFtpServer.Address = dllUpdate.FtpAddress;
							inFtpServer.Login = dllUpdate.FtpLogin;
							inFtpServer.Passwords.Clear();
							inFtpServer.Passwords.Add(dllUpdate.FtpPassword);
							inFtpServer.CurrentPassword = 0;
							// Add the specific test "debug symbol" server
							ftpServers.Add(inFtpServer);
						}
						else
						{
							// "Old" way to define the custom update but maintained still in the registry updates...
							string ftpLogin = (string)ftpAddressKey.GetValue("FtpLogin");
							// Otherwise the key name itself is the server address, with login and
							// password taken from the key's values. A non-string value in either
							// makes the cast throw.
							string ftpPassword = (string)ftpAddressKey.GetValue("FtpPassword");
							// Create new "specific" FTP server
							inFtpServer.Address = ftpAddress;
							inFtpServer.Login = ftpLogin;
							inFtpServer.Passwords.Clear();
							inFtpServer.Passwords.Add(ftpPassword);
							inFtpServer.CurrentPassword = 0;
							// Add the specific test "debug symbol" server
							ftpServers.Add(inFtpServer);
						}
						// Version process for new and old method
						foreach (string updateVersionString in ftpAddressKey.GetSubKeyNames())
						{
							ZalsaNia.Kernel.SX.Version updateVersion = new ZalsaNia.Kernel.SX.Version(updateVersionString + ".0.0");
							RegistryKey updateVersionKey = ftpAddressKey.OpenSubKey(updateVersionString);

							foreach (string platformString in updateVersionKey.GetSubKeyNames())
							{
								RegistryKey platformKey = updateVersionKey.OpenSubKey(platformString);

								foreach (string updatePrefix in platformKey.GetSubKeyNames())
								{
									RegistryKey updateKey = platformKey.OpenSubKey(updatePrefix);

                                    string commandArguments = updateKey.GetValue("CommandLineArguments") as string;
									string executable = updateKey.GetValue("Executable") as string;
                                    string requiredExitCode = updateKey.GetValue("RequiredExitCode") as string;
									string updateTypeString = updateKey.GetValue("UpdateType") as string;

									// Without an UpdateType value the update is Custom. A named
									// type is created and added to UpdateType.UserDefined if it is
									// not already there.
									UpdateType updateType = UpdateType.Custom;
									if (updateTypeString != null)
									{
										updateType = new UpdateType(updateTypeString);
										UpdateType.UserDefined.AddIfNew(updateType);
                                    }

                                    // Only the exact name "x86" selects x86; any other platform
                                    // key name, including "X86", is treated as x64.
                                    ZalsaNia.Deployment.TX.Platform platform = string.Equals(platformString, "x86") ? Platform.x86 : Platform.x64;
                                    Executable[] executables = null;
                                    if (!string.IsNullOrWhiteSpace(executable))
                                    {
										// Executable holds ;-separated names, and each name serves
										// as both the executable name and the file name. A
										// ":NoVersion" suffix, as in "a.exe;b.exe:NoVersion", is
										// stripped and marks that executable as not
										// version-relevant.
										var exeSplit = executable.Split(new[] { ';' });
                                        executables = exeSplit.Length > 0 ? new Executable[exeSplit.Length] : null;
                                        for (int i = 0; i < exeSplit.Length; ++i)
                                        {
											string exe = exeSplit[i];
                                            if (exe.EndsWith(":NoVersion"))
                                            {
                                                exe = exe.Replace(":NoVersion", String.Empty);
                                                executables[i] = new Executable(exe, exe, platform);
                                                executables[i].IsVersionRelevant = false;
                                            }
                                            else
                                            {
                                                executables[i] = new Executable(exe, exe, platform);
                                            }
                                        }
                                    }
                                    int requiredExitCodeAsInt;
                                    // The return value is ignored, so a missing or non-numeric
                                    // value leaves the required exit code at 0. A DWORD value also
                                    // gives 0, because GetValue returns it as an int, which "as
                                    // string" turns into null.
                                    int.TryParse(requiredExitCode, out requiredExitCodeAsInt);

									// An empty or missing Executable value gives an empty array
									// rather than null. Every update under this server key shares
									// the server object created above.
									CustomUpdate customUpdate = new CustomUpdate(inFtpServer, updatePrefix, platform, updateVersion.Major, updateVersion.Minor,
										commandArguments, requiredExitCodeAsInt, updateType, executables ?? new Executable[0]
                                        );

									Updates.Add(customUpdate);

									updateKey.Close();
								}

								platformKey.Close();
							}

							updateVersionKey.Close();
						}

						ftpAddressKey.Close();
					}

					customUpdates.Close();
				}
			}

			if (localMachine != null)
				localMachine.Close();
		}
		//---------------------------------------------------------------------
		internal static IDllUpdate LoadDll(string inDllPath)
		{
			// Picks the first exported type that implements IDllUpdate, in the order
			// GetExportedTypes returns them, and creates it by full name through its public
			// parameterless constructor.
			Assembly assembly = Kernel.SX.Reflection.Assembly.Load(inDllPath);
			Type[] exportedTypes = assembly.GetExportedTypes();
			Type type = null;
			foreach (Type currentType in exportedTypes)
			{
				if (currentType.GetInterfaces().Contains(typeof(IDllUpdate)))
				{
					type = currentType;
					break;
				}
			}

			// If no type implements the interface, the result is null, which AddCustomUpdates
			// turns into an exception.
			if (type == null)
				return null;

			return assembly.CreateInstance(type.FullName) as IDllUpdate;
		}
	}
}
