using System;
using Microsoft.Win32;
using TuikSch;

namespace Example
{
    // Does the host program's part: records its install folder as its setup does, then asks
    // the validator about a form folder.
    public class Example
    {
        public static void Install(string folder)
        {
            string key = Environment.Is64BitOperatingSystem ? @"Software\Wow6432Node\Netsis\8.0\Ticari" : @"Software\Netsis\8.0\Ticari";
            using (RegistryKey host = Registry.LocalMachine.CreateSubKey(key))
            {
                host.SetValue("ProgramDizini", folder);
                // Without it, Mono's registry does not show the value to the validator in this run.
                host.Flush();
            }
        }

        static void Main(string[] args)
        {
            Install(args[0]);
            Console.WriteLine(new TUIKValidator().tuikvalidate(args[1]));
        }
    }
}
