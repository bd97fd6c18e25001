/*
 * Creates a StringBuilder through AbstractionsProvider.Activator, writes two values under a
 * current-user registry key with RegistryAccessor and reads them back, lists the Software subkeys,
 * then deletes the example key tree. It ends by printing a shell command's output from
 * AbstractionsProvider.CommandLine.
 */
using System;
using System.Text;
using Microsoft.Win32;
using Telravio.Common.Abstractions;

namespace Telravio.Common.Abstractions.Example
{
    /// <summary>
    /// Uses each seam as a caller would: object creation, registry values and keys, shell commands.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The cast is needed because CreateInstance returns object, as the IActivator fakes in
            // the tests show.
            var builder = (StringBuilder)AbstractionsProvider.Activator.CreateInstance(typeof(StringBuilder));
            builder.Append("created through the activator");
            Console.WriteLine($"{builder.GetType().Name}: {builder}");

            const string keyName = @"HKEY_CURRENT_USER\Software\TelravioExample";
            RegistryAccessor.SetValue(keyName, "Greeting", "hello registry");
            RegistryAccessor.SetValue(keyName, "Runs", 1, RegistryValueKind.DWord);
            Console.WriteLine($"Greeting = {RegistryAccessor.GetValue(keyName, "Greeting")}, Runs = {RegistryAccessor.GetValue(keyName, "Runs")}");

            using (var currentUser = RegistryAccessor.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default))
            using (var software = currentUser.OpenSubKey("Software"))
            {
                Console.WriteLine($"{software.Name} holds: {string.Join(", ", software.GetSubKeyNames())}");
                // The delete comes after the listing, so TelravioExample still shows up in it.
                // Deleting the tree removes both values written above.
                currentUser.DeleteSubKeyTree(@"Software\TelravioExample");
            }

            // Write rather than WriteLine, because Run's output keeps the command's own trailing
            // newline, as the tests expect.
            Console.Write("hostname: " + AbstractionsProvider.CommandLine.Run("/c hostname"));
        }
    }
}
