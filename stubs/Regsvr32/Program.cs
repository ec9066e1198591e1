// Stand-in for Windows' Regsvr32.exe ("Regsvr32 [/s] file"). A control file here is a placeholder
// that holds only the class id its DllRegisterServer would register; the stand-in writes that
// class in Mono's registry: HKCR\CLSID\{id}\InprocServer32 = the file's full path.
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Regsvr32
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Switches are "/s" and the like; the file (an absolute path here starts with '/') comes last.
            string file = args.LastOrDefault(a => !(a.Length == 2 && a[0] == '/'));
            if (file == null || !File.Exists(file))
            {
                Console.Error.WriteLine("The module \"" + file + "\" failed to load.");
                return 3;
            }
            string clsid = File.ReadAllText(file).Trim();
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid + @"\InprocServer32"))
            {
                key.SetValue("", Path.GetFullPath(file));
                key.SetValue("ThreadingModel", "Apartment");
            }
            return 0;
        }
    }
}
