/*
 * Mirrors the subset of Microsoft.Win32.RegistryKey that this code needs, so a registry key can be
 * replaced behind an interface. Sub-key operations return the same interface, and disposing
 * releases the underlying key.
 */
using Microsoft.Win32;
using System;

namespace Telravio.Common.Abstractions
{
    public interface IRegistryKey : IDisposable
    {
        string Name { get; }
        object GetValue(string name, object defaultValue = null);
        void SetValue(string name, object value);
        void SetValue(string name, object value, RegistryValueKind valueKind);
        /// <summary>
        /// The wrapper passes this flag to RegistryKey.DeleteValue, so it governs what happens when
        /// the value is missing.
        /// </summary>
        void DeleteValue(string name, bool throwOnMissingSubKey = false);
        string[] GetValueNames();

        /// <summary>
        /// Returns null when the sub-key does not exist, because the wrapper passes RegistryKey's
        /// null result through unchanged.
        /// </summary>
        IRegistryKey OpenSubKey(string name, bool writable = false);
        IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck);
        /// <summary>
        /// A key created by name alone is writable, the same as RegistryKey.CreateSubKey(name).
        /// </summary>
        IRegistryKey CreateSubKey(string name, bool writable = true);
        IRegistryKey CreateSubKey(string name, RegistryKeyPermissionCheck permissionCheck);
        void DeleteSubKey(string name, bool throwOnMissingSubKey = false);
        void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey = false);
        string[] GetSubKeyNames();
    }
}
