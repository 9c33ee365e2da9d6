using System;
using System.Data;

namespace IEHelper
{
    /// <summary>
    /// print every file under a folder that fits an extension pattern, one line a file
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: dotnet run --project example -- <folder> <pattern, such as * or *.txt>");
                return 1;
            }
            SearchFile search = new SearchFile();
            search.searchfile(args[0], args[1]);
            foreach (DataRow row in search.getDatatable().Rows)
            {
                Console.WriteLine(string.Join("  ", row.ItemArray));
            }
            return 0;
        }
    }
}
