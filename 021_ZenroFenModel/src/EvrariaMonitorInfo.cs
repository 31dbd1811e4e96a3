/*
 * Collects data for the monitor component. It runs "netsh http show urlacl" and saves the captured
 * output as "EVRARIA Monitor\URLNamespaceReservations.txt" under the directory, registering it as
 * essential. It then registers two fixed ProgramData folders, Analysis and Logs, by path. The two
 * steps sit in separate try blocks, so a failing netsh run does not stop the folder entries.
 */
using Utilities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace ZenroFen.Model
{
	public class EvrariaMonitorInfo : IArchiveFileProvider
	{
		public List<ArchiveFile> EssentialFiles { get; set; } = new List<ArchiveFile>();
		public List<ArchiveFile> HighPriorityFiles { get; set; } = new List<ArchiveFile>();
		public List<ArchiveFile> MediumPriorityFiles { get; set; } = new List<ArchiveFile>();
		public List<ArchiveFile> LowPriorityFiles { get; set; } = new List<ArchiveFile>();
		private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

		public void GetEvrariaMonitorInfo(string directory)
		{
			try
			{
				string netshUrlSearchResult;
				using (var netsh = new Process
				{
					StartInfo =
					{
						FileName = "netsh.exe", Arguments = "http show urlacl", UseShellExecute = false,
						RedirectStandardOutput = true, CreateNoWindow = true
					}
				})
				{
					netsh.Start();
					// Output is read to the end before WaitForExit so the child cannot block on a
					// full pipe.
					netshUrlSearchResult = netsh.StandardOutput.ReadToEnd();
					netsh.WaitForExit();
				}
				Directory.CreateDirectory(directory + "\\EVRARIA Monitor\\");
				var filename = directory + "\\EVRARIA Monitor\\URLNamespaceReservations.txt";
				using (var namespaceWriter = new StreamWriter(new FileStream(filename, FileMode.Create)))
				{
					namespaceWriter.WriteLine(netshUrlSearchResult);
				}

				EssentialFiles.Add(new ArchiveFile
				{
					FileName = filename,
					ArchiveFileName = "Evraria Monitor\\" + Path.GetFileName(filename)
				});
			}
			catch (Exception ex)
			{
				logger.Error(ex);
			}

			try
			{
				// These entries point at folders rather than files, and nothing here checks that
				// the folders exist.
				EssentialFiles.Add(new ArchiveFile { FileName = @"C:\ProgramData\EVRARIA Photonics\EVRARIA Monitor\Analysis", ArchiveFileName = @"EVRARIA Monitor\Analysis" });
				EssentialFiles.Add(new ArchiveFile { FileName = @"C:\ProgramData\EVRARIA Photonics\EVRARIA Monitor\Logs", ArchiveFileName = @"EVRARIA Monitor\Logs" });
			}
			catch (Exception e) { logger.Error(e); }
		}
	}
}
