/*
 * Creates a path one segment at a time and records only the directories it actually made. Rollback
 * can then delete those deepest-first and leave folders that already existed.
 */
using System.Collections.Generic;
using System.IO;

namespace Setup.Core
{
    public class FsManip
    {
        #region Members...

        private readonly List<string> m_createdDirs = new List<string>();

        #endregion

        /// <summary>
        /// Both separators are accepted, so "a/b" under base C creates C\a and then C\a\b. An empty
        /// segment, as from "a//b", leaves the path unchanged, because Path.Combine returns the
        /// base path.
        /// </summary>
        public string CreateDir(string basePath, string relativePath)
        {
            string path = basePath;
            foreach (string part in relativePath.Split(new char[] { '\\', '/' }))
            {
                path = Path.Combine(path, part);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                    this.m_createdDirs.Add(path);
                }
            }
            return path;
        }

        public void Rollback()
        {
            // Reverse order removes children before their parents. A non-recursive
            // Directory.Delete throws if a folder still holds anything.
            for (int i = this.m_createdDirs.Count - 1; i >= 0; i--)
            {
                Directory.Delete(this.m_createdDirs[i]);
            }
        }
    }
}
