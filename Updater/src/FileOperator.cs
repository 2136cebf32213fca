/*
 * Backs up, restores and unpacks the application directory. BackUpFile copies into Backup\ under
 * the base directory either the entries listed in backuplist.txt or, when there is no list, every
 * top-level folder except a fixed exclusion set plus every top-level file except Updater.exe.
 * RollBackFile copies that Backup folder back over the base directory, and UnZipFile extracts an
 * archive into a target folder, skipping entries that would resolve outside it. Errors are not
 * thrown: they are reported by a false return with the message in Error, and LatestFileName names
 * the last entry touched, so a caller can tell where a failure happened.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Updater
{
    class FileOperator
    {
        string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        private string error = "";

        public string Error
        {
            get { return error; }
            set { error = value; }
        }

        private string latestFileName = "";

        public string LatestFileName
        {
            get { return latestFileName; }
            set { latestFileName = value; }
        }

        /// <summary>
        /// Recursively copies Src into Dst, overwriting existing files and creating Dst when
        /// needed. LatestFileName is set to each entry before it is copied, so after an exception
        /// it names the failing entry. Dst must be non-empty because its last character is read,
        /// and exceptions propagate to the caller.
        /// </summary>
        public void CopyDirectory(string Src, string Dst)
        {
            latestFileName = "";
            // The separator is added so that names can be concatenated: Dst "C:\App\Backup"
            // becomes "C:\App\Backup\", and file a.dll lands at "C:\App\Backup\a.dll".
            if (Dst[Dst.Length - 1] != Path.DirectorySeparatorChar)
                Dst += Path.DirectorySeparatorChar;
            if (!Directory.Exists(Dst)) Directory.CreateDirectory(Dst);
            foreach (string file in Directory.GetFileSystemEntries(Src))
            {
                latestFileName = file;
                if (Directory.Exists(file))
                    CopyDirectory(file, Dst + Path.GetFileName(file));
                else
                    File.Copy(file, Dst + Path.GetFileName(file), true);
            }
        }

        /// <summary>
        /// Rebuilds Backup\ from scratch on every call, deleting any earlier backup first, so only
        /// one backup generation exists.
        /// </summary>
        public bool BackUpFile()
        {
            try
            {
                List<string> backupFileList = ReadBackUpList();
                // List entries are relative to the base directory. Empty lines are skipped, as are
                // entries that exist neither as a file nor as a folder.
                if (backupFileList != null && backupFileList.Count > 0)
                {
                    string destBackup = baseDirectory + "Backup\\";
                    if (Directory.Exists(destBackup))
                    {
                        Directory.Delete(destBackup, true);
                    }
                    Directory.CreateDirectory(destBackup);
                    foreach (string strFileName in backupFileList)
                    {
                        try
                        {
                            if (strFileName.Length == 0 || (!File.Exists(baseDirectory + strFileName) && !Directory.Exists(baseDirectory + strFileName))) continue;
                            // A trailing backslash marks a folder entry, so "Plugins\" copies the
                            // whole Plugins folder into Backup\Plugins\.
                            if (strFileName.Substring(strFileName.Length - 1, 1) == "\\")
                            {
                                CopyDirectory(baseDirectory + strFileName, destBackup + strFileName);
                            }
                            else
                            {
                                latestFileName = strFileName;
                                // Intermediate folders are created so that a nested entry such as
                                // "Config\app.xml" can be copied to Backup\Config\app.xml.
                                // File.Copy here does not overwrite, so a duplicate file entry in
                                // the list throws on its second copy.
                                Directory.CreateDirectory(Path.GetDirectoryName(destBackup + strFileName));
                                File.Copy(baseDirectory + strFileName,
                                     destBackup + strFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The first failing entry ends the whole backup with false, and the
                            // remaining entries are not copied.
                            error = ex.Message;
                            return false;
                        }
                    }
                    return true;
                }
                else
                {
                    latestFileName = "";
                    if (Directory.Exists(baseDirectory + "Backup\\"))
                    {
                        Directory.Delete(baseDirectory + "Backup\\", true);
                    }
                    // dirNames is read before Backup\ is recreated, so the backup folder is never
                    // copied into itself.
                    string[] dirNames = Directory.GetDirectories(baseDirectory);
                    Directory.CreateDirectory(baseDirectory + "Backup\\");
                    foreach (string name in dirNames)
                    {
                        // Full paths are compared because GetDirectories returns paths with the
                        // same baseDirectory prefix. The listed folders are excluded from the
                        // backup.
                        if (baseDirectory + "Update" != name
                            && baseDirectory + "LocalDB" != name
                            && baseDirectory + "BusinessLog" != name
                            && baseDirectory + "TempVideo" != name
                            && baseDirectory + "TempMp3" != name
                            && baseDirectory + "TempPres" != name
                            && baseDirectory + "TempPcPres" != name
                            && baseDirectory + "TempEval" != name
                            && baseDirectory + "TempRecommand" != name
                            && baseDirectory + "TempAvQuality" != name)
                        {
                            // The last segment after splitting on backslashes is the folder's own
                            // name, so "...\Plugins" gives "Plugins".
                            string[] strArray = name.Split('\\');
                            if (strArray.Length == 0) continue;
                            string strDestDir = baseDirectory + "Backup\\" + strArray[strArray.Length - 1];
                            CopyDirectory(name, strDestDir);
                        }
                    }
                    string[] files = Directory.GetFiles(baseDirectory);
                    foreach (string strFileName in files)
                    {
                        // Updater.exe is left out of both the backup and the rollback.
                        if (Path.GetFileName(strFileName) == "Updater.exe")
                            continue;
                        latestFileName = strFileName;
                        string strDestFileName = baseDirectory + "Backup\\" + Path.GetFileName(strFileName);
                        File.Copy(strFileName, strDestFileName, true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Returns null when backuplist.txt is absent; otherwise it returns every line in file
        /// order, including empty ones. An existing but empty file gives an empty list, which, like
        /// null, selects the full-directory backup.
        /// </summary>
        private List<string> ReadBackUpList()
        {
            if (!File.Exists(baseDirectory + "backuplist.txt"))
            {
                return null;
            }
            List<string> backupFileList = new List<string>();
            StreamReader sr = new StreamReader(baseDirectory + "backuplist.txt");
            if (sr != null)
            {
                while (!sr.EndOfStream)
                {
                    string item = sr.ReadLine();
                    if (item != null)
                    {
                        backupFileList.Add(item);
                    }
                }
            }
            sr.Close();
            sr.Dispose();
            return backupFileList;
        }


        /// <summary>
        /// Copies Backup\ back over the base directory, overwriting files, and treats a missing
        /// backup as success. Files that exist in the base directory but not in the backup are left
        /// in place, and Backup\ itself is kept.
        /// </summary>
        public bool RollBackFile()
        {
            try
            {
                string strDestBackup = baseDirectory + "Backup\\";
                if (!Directory.Exists(strDestBackup))
                {
                    return true;
                }
                string[] dirNames = Directory.GetDirectories(strDestBackup);
                foreach (string name in dirNames)
                {
                    string[] strArray = name.Split('\\');
                    if (strArray.Length == 0) continue;
                    // Each backed-up folder is restored to the folder of the same name directly
                    // under the base directory.
                    CopyDirectory(name, baseDirectory + strArray[strArray.Length - 1]);
                }
                string[] files = Directory.GetFiles(strDestBackup);
                foreach (string strFileName in files)
                {
                    if (Path.GetFileName(strFileName) == "Updater.exe")
                        continue;
                    string strDestFileName = baseDirectory + Path.GetFileName(strFileName);
                    File.Copy(strFileName, strDestFileName, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Extracts zipFile into destDir, overwriting existing files. It returns false without
        /// setting Error when the archive is missing or zero length. destDir is concatenated with
        /// entry names, so it must end with a separator.
        /// </summary>
        public bool UnZipFile(string zipFile, string destDir)
        {
            try
            {
                if (!File.Exists(zipFile))
                {
                    return false;
                }
                FileInfo fi = new FileInfo(zipFile);
                if (fi.Length == 0)
                {
                    return false;
                }
                latestFileName = "";

                using (ZipInputStream s = new ZipInputStream(File.OpenRead(zipFile)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        latestFileName = theEntry.Name;
                        // Entries whose path resolves outside destDir, such as names containing
                        // "..\", are skipped silently instead of failing the extraction.
                        if (!IsInsideFolder(destDir, theEntry.Name))
                        {
                            continue;
                        }
                        string directoryName = Path.GetDirectoryName(theEntry.Name);
                        string fileName = Path.GetFileName(theEntry.Name);

                        // Both folder entries and file entries create their parent folders here. A
                        // folder-only entry has an empty file name, so it stops after this step.
                        if (directoryName.Length > 0)
                        {
                            if (!Directory.Exists(destDir + directoryName))
                            {
                                Directory.CreateDirectory(destDir + directoryName);
                            }
                        }

                        if (fileName != String.Empty)
                        {
                            if (File.Exists(destDir + theEntry.Name))
                            {
                                File.Delete(destDir + theEntry.Name);
                            }
                            using (FileStream streamWriter = File.Create(destDir + theEntry.Name))
                            {
                                // Copies the current entry in 2048-byte chunks.
                                // ZipInputStream.Read returns 0 at the end of the current entry,
                                // not at the end of the archive.
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Resolves destDir plus a dummy name "x" and takes its directory, which normalizes
        /// relative parts and yields exactly one trailing separator. For example, destDir
        /// "C:\App\Update\" gives the root "C:\App\Update\", while entry "..\a.dll" resolves to
        /// "C:\App\a.dll" and fails the case-insensitive prefix test.
        /// </summary>
        private static bool IsInsideFolder(string destDir, string entryName)
        {
            string root = Path.GetDirectoryName(Path.GetFullPath(destDir + "x")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(destDir + entryName);
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
    }
}
