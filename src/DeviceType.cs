using System;

namespace evbelor
{
    /// <summary>
    /// A device type, named by the "type" attribute of a device in the template. Two device types
    /// are equal when their names are.
    /// </summary>
    public class DeviceType
    {
        public static readonly DeviceType Unknown = new DeviceType("Unknown");
        public static readonly DeviceType Network = new DeviceType("Network");

        private readonly string _name;

        public DeviceType(string name)
        {
            _name = name ?? String.Empty;
        }

        public override bool Equals(object obj)
        {
            DeviceType other = obj as DeviceType;
            return other != null && other._name == _name;
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }

        public static bool operator ==(DeviceType a, DeviceType b)
        {
            if (ReferenceEquals(a, null))
                return ReferenceEquals(b, null);
            return a.Equals(b);
        }

        public static bool operator !=(DeviceType a, DeviceType b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
