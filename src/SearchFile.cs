using System;
using System.IO;
using System.Data;

namespace IEHelper
{
    /// <summary>
    /// search the local-machine's file which you wanna find
    /// </summary>
    public class SearchFile
    {
        public SearchFile() 
        {
            // Rows accumulate across calls, so reusing one instance for several searches mixes
            // their results.
            datatable = new DataTable("FILELIST");
            datatable.Columns.Add("FILENAME");
            datatable.Columns.Add("FILEPATH");
            datatable.Columns.Add("EXTNAME");
            datatable.Columns.Add("FILESIZE");
            datatable.Columns.Add("TIME");
        }
        DataTable datatable;
        /// <summary>
        /// get the datatable holding the found file-messages
        /// </summary>
        /// <returns>return file-message to finish the search process</returns>
        public DataTable getDatatable()
        {
            return datatable;
        }

        /**********search file in local computer***********/
        public bool searchfile(string folder,string extname)
        {
            // Upper-casing makes the extension match case-insensitive. A null extname throws here
            // before any folder is read.
            extname = extname.ToUpper();

            DirectoryInfo directory = new DirectoryInfo(folder);

            FileSystemInfo[] files = directory.GetFileSystemInfos();

            foreach (FileSystemInfo file in files)
            {
                if (file is DirectoryInfo)
                {
                    // Recurses into every subfolder with the same table, so rows from all depths
                    // pile up in one DataTable. The return value of the inner call is ignored, and a
                    // subfolder that can't be read is skipped.
                    try
                    {
                        searchfile(file.FullName,extname);
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                }
                else 
                {
                    // Only "*.*" and "*" mean every file. Any other pattern goes through the
                    // extension comparison below.
                    if (extname == "*.*" || extname == "*")
                    {
                        FileInfo f = new FileInfo(file.FullName);
                        DataRow row = datatable.NewRow();
                        row[0] = f.Name;
                        row[1] = f.FullName;
                        row[2] = f.Extension.ToUpper();
                        if (f.Length >= 1024 * 1024)
                        {
                            // Integer division truncates, so a 1,572,864-byte file (1.5 MB) shows
                            // as "1 MB" and 1,536 bytes shows as "1 KB".
                            row[3] = (f.Length / 1024 / 1024) + " MB";
                        }
                        else if (f.Length >= 1024 && f.Length < 1024 * 1024)
                        {
                            row[3] = (f.Length / 1024) + " KB";
                        }
                        else
                        {
                            row[3] = f.Length + " byte";
                        }
                        row[4] = f.CreationTime;
                        datatable.Rows.Add(row);
                    }
                    else
                    {
                        // Matches when the file's upper-cased extension equals extname with
                        // leading '*' characters removed, so "*.txt" and ".txt" both match ".TXT".
                        // A bare "txt" never matches, because Extension keeps its dot.
                        if (file.Extension.ToUpper() == extname.TrimStart('*'))
                        {
                            FileInfo f = new FileInfo(file.FullName);
                            DataRow row = datatable.NewRow();
                            row[0] = f.Name;
                            row[1] = f.FullName;
                            row[2] = f.Extension.ToUpper();
                            if (f.Length >= 1024 * 1024)
                            {
                                row[3] = (f.Length / 1024 / 1024) + " MB";
                            }
                            else if (f.Length >= 1024 && f.Length < 1024 * 1024)
                            {
                                row[3] = (f.Length / 1024) + " KB";
                            }
                            else
                            {
                                row[3] = f.Length + " byte";
                            }
                            row[4] = f.CreationTime;
                            datatable.Rows.Add(row);
                            
                        }
                    }
                }
            }
            // Always returns true. An error such as an unreadable starting folder surfaces as an
            // exception, not false.
            return true;
        }
    }
}
