/*
 * Adapts a RegistryKey to IRegistryKey by forwarding each member to the wrapped key unchanged.
 * Every member that returns a key passes it back through Wrap, so a missing sub-key comes back as
 * null instead of a wrapper around null. Callers therefore only ever handle the interface.
 * Disposing the wrapper disposes the wrapped key.
 */
using Microsoft.Win32;
using System;

namespace Telravio.Common.Abstractions
{
    internal class RegistryKeyWrapper : IRegistryKey, IDisposable
    {
        private readonly RegistryKey _key;

        /// <summary>
        /// The constructor is private, so Wrap is the only way to build a wrapper, and that keeps
        /// _key non-null.
        /// </summary>
        private RegistryKeyWrapper(RegistryKey key)
        {
            _key = key;
        }

        /// <summary>
        /// For example, Wrap(null) returns null, while a real key gets a new wrapper on each call,
        /// so two wrappers can share one key.
        /// </summary>
        public static RegistryKeyWrapper Wrap(RegistryKey key)
        {
            if (key != null)
                return new RegistryKeyWrapper(key);
            return null;
        }

        public string Name => _key.Name;

        public object GetValue(string name, object defaultValue = null) => _key.GetValue(name, defaultValue);

        public void SetValue(string name, object value) => _key.SetValue(name, value);

        public void SetValue(string name, object value, RegistryValueKind valueKind) => _key.SetValue(name, value, valueKind);

        public void DeleteValue(string name, bool throwOnMissingSubKey = false) => _key.DeleteValue(name, throwOnMissingSubKey);

        public string[] GetValueNames() => _key.GetValueNames();

        public IRegistryKey OpenSubKey(string name, bool writable = false) => Wrap(_key.OpenSubKey(name, writable));

        public IRegistryKey OpenSubKey(string name, RegistryKeyPermissionCheck permissionCheck) => Wrap(_key.OpenSubKey(name, permissionCheck));

        public IRegistryKey CreateSubKey(string name, bool writable = true) => Wrap(_key.CreateSubKey(name, writable));

        public IRegistryKey CreateSubKey(string name, RegistryKeyPermissionCheck permissionCheck) => Wrap(_key.CreateSubKey(name, permissionCheck));

        public void DeleteSubKey(string name, bool throwOnMissingSubKey = false) => _key.DeleteSubKey(name, throwOnMissingSubKey);

        public void DeleteSubKeyTree(string subkey, bool throwOnMissingSubKey = false) => _key.DeleteSubKeyTree(subkey, throwOnMissingSubKey);

        public string[] GetSubKeyNames() => _key.GetSubKeyNames();

        /// <summary>
        /// Wrappers built from the same RegistryKey share it, so disposing one leaves the others
        /// holding a disposed key.
        /// </summary>
        public void Dispose() => _key.Dispose();
    }
}
